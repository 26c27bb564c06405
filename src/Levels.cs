/*
 * Holds the serialized list of levels, each with its animals, extra animals, time and map scene
 * name, on one object kept across scene loads. LoadLevel opens the map of the level at
 * BraviLinetting.ThisLevel.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Levels : MonoBehaviour 
{
	[Serializable]public class Level
	{
		public string Name;

		[Header("Animals")]

		public InfoAnimals infoAnimals;

		[Header("AdditionalAnimals")]

		public AdditionalAnimals additionalAnimals;   

		[Header("TimeLevel")]

		public int TimeLevel;

		public string map;

		public string LogicPrefabsName;
	}

	[Serializable]public class InfoAnimals
	{
		public string Name = "animal";
		public List<GameObject> animals = new List<GameObject>();
		public Sprite icon;
		public Sprite ChooseIcon;
		public int size;
	}

	[Serializable]public class AdditionalAnimals
	{
		public List<GameObject> animals = new List<GameObject>();       
		public int sizeAdditional; 
	}


	public static Levels instance;

	public bool mobile;


	public int ThisMap
	{
		get
		{
			return BraviLinetting.Map;
			
		}
	}

	public Level[] level;

	void Awake()
	{
		// The first Levels survives scene loads; any later copy destroys its own GameObject, so
		// each scene can carry one without leaving duplicates.
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
		}
		// Runs for a copy being destroyed too, since Destroy takes effect at the end of the frame.
		BraviLinetting.ReadPrefs();
	}

	public void LoadLevel()
	{
		CustomLevelLoader.LoadLevel(level[BraviLinetting.ThisLevel].map);
	}
}
