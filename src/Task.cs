/*
 * Describes one serializable task entry with a key and count; Unity serializes the public fields
 * only, so value and done are not saved with it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Task {
	public string key;
	public int count;
	internal int value;
	internal bool done;
	public int additionallyStars;
	public bool additionally;
	public bool toggleType;
}
