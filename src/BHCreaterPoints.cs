/*
 * Lays a square grid of probe objects under objToSpawn, casts a ray straight down from each, and
 * keeps in points only those whose ray hits a collider tagged ground, moved down to the hit
 * height.
 */
using System.Collections.Generic;
using UnityEngine;

public class BHCreaterPoints : MonoBehaviour
{
    public GameObject objToSpawn;
    public List<Transform> points = new List<Transform>();
    public int step;
    public int scale;
    public float y;
    public bool gizmos;
    int x;
    int z;
    Ray ray;
    RaycastHit hit;
    bool generate;

    void Start()
    {
        // x starts one step left of -scale/2 so the first increment lands on it; integer division
        // truncates, so scale 9 gives -4 and side 4.
        x = -scale / 2;
        x -= step;
        z = -scale / 2;
        int side = scale / 2;
        generate = true;
        while (generate)
        {
            print("1");
            // A new object is made every pass; those whose downward ray misses or hits something
            // other than ground, and the one of the last pass, are destroyed.
            GameObject g = new GameObject("Cool GameObject made from Code");
            g.transform.parent = objToSpawn.transform;
            // With scale 10 and step 5 both axes take -5, 0, 5; a value is stepped while below
            // side, so with step 3 they run -5, -2, 1, 4, 7 and pass side.
            if (x < side)
            {
                x += step;
            }
            else if (z >= side)
            {
                generate = false;
            }
            else
            {
                z += step;
                x = -scale / 2;
            }
            g.transform.position = new Vector3(x, y, z);
            ray = new Ray(g.transform.position, -g.transform.up);
            if (generate && Physics.Raycast(g.transform.position, -g.transform.up, out hit))
            {
                if (hit.collider.tag == "ground")
                {
                    points.Add(g.transform);
                    g.transform.position = new Vector3(g.transform.position.x, hit.point.y, g.transform.position.z);
                }
                else
                {
                    Destroy(g);
                }
            }
            else
            {
                Destroy(g);
            }
        }
    }
}
