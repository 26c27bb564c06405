/*
 * Holds inspector-set level data (locations, each with missions carrying a hint, time, money and
 * skin values, spawn objects with counts, and a trophy object) and keeps one instance alive across
 * scenes through a static field.
 */
using System;
using UnityEngine;

public class BHLevelInfo : MonoBehaviour
{
    public static BHLevelInfo instance;

    /// <summary>
    /// The nested classes are marked Serializable so Unity can show and save them inside this
    /// array.
    /// </summary>
    public BHLevelInfo.Location[] location;

    [Serializable]
    public class Location
    {
        public string name;

        public BHLevelInfo.Missions[] mission;
    }

    [Serializable]
    public class Missions
    {
        public Mission mission;

        public BHLevelInfo.Info info;

        public BHLevelInfo.ParametersLevel parametersLevel;

        public BHLevelInfo.ObjectSpawn[] objectSpawn;

        public BHLevelInfo.TrophyObject trophyObject;
    }

    [Serializable]
    public class Info
    {
        public string hint;
    }

    [Serializable]
    public class ParametersLevel
    {
        public int time;

        public int money;

        public int skin;
    }

    [Serializable]
    public class ObjectSpawn
    {
        public GameObject spawnObject;

        public int count;
    }

    [Serializable]
    public class TrophyObject
    {
        public GameObject trophyObject;
    }

    private void Awake()
    {
        // Unity's bool check treats a destroyed instance as false, so a new copy can claim the
        // field then.
        if (!BHLevelInfo.instance)
        {
            BHLevelInfo.instance = this;
            UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
            return;
        }
        // A later copy, such as one from reloading this scene, removes its whole GameObject so the
        // first data stays in use.
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
