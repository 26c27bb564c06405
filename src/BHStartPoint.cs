/*
 * Sets up the player at this point on Awake: the first FPSController found is moved to this
 * transform and any others are destroyed. With none in the scene and spawnPlayerToStart set, a
 * prefab is spawned here instead.
 */
using UnityEngine;

public class BHStartPoint : MonoBehaviour {

    public bool spawnPlayerToStart;
    public string spawnObject;

    void Awake()
    {
        // Find to scene Player
        FPSController[] go = FindObjectsOfType(typeof(FPSController)) as FPSController[];

        // Chek on scene Player
        if (go.Length != 0)
        {
            // Destroy to singl Player
            for (int i = 0; i < go.Length; i++)
            {
                // Index 0 is kept; with three controllers found, indices 1 and 2 are destroyed.
                if (i < 1)
                {
                    go[i].gameObject.transform.position = transform.position;
                    go[i].gameObject.transform.rotation = transform.rotation;
                }
                else Destroy(go[i].gameObject);
            }
        }
        else
        {
            // Spawn to Player to level
            if (spawnPlayerToStart)
            {
                Instantiate(Resources.Load("Prefabs/Player/" + spawnObject) as GameObject, transform.position, transform.rotation);
            }
        }
    }
}
