/*
 * Holds Unity UI references for one animal entry and has no logic of its own; being serializable
 * lets Unity show its fields in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

[Serializable]
public class Animal
{
    public Transform LevelSelectionSprite;
    public Transform levelSelektionTransform;
    public List<Image> animalSprite = new List<Image>();
    public List<Image> ChaseAnimalSprite = new List<Image>();
    public List<GameObject> complete = new List<GameObject>();
    public List<Text> infoLabel = new List<Text>();
}
