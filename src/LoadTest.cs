/*
 * Instantiates a prefab named by loadMenu from Resources, parents it under root and zeroes its
 * RectTransform offsets. Unload destroys that instance and asks Unity to release assets no longer
 * referenced.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadTest : MonoBehaviour
{

    public string loadMenu;
    public GameObject root;
    GameObject instance;

    private Texture2D tex;

    void Start()
    {
        Resources.UnloadUnusedAssets();
    }


    public void Load()
    {

        // loadMenu is a path under a Resources folder; the result is cast to GameObject before
        // use.
        instance = Instantiate(Resources.Load(loadMenu, typeof(GameObject))) as GameObject;
        instance.transform.parent = root.transform;
        RectTransform rt = instance.GetComponent<RectTransform>();

        // With zero offsets the instance's rect exactly covers its anchor area inside root.
        rt.offsetMax = new Vector2(0, 0);
        rt.offsetMin = new Vector2(0, 0);
    }

    public void Unload()
    {
        UnloadUnusedAssets();
        Destroy(instance);
        UnloadUnusedAssets();
    }

    public void UnloadUnusedAssets()
    {
        Resources.UnloadUnusedAssets();
    }
}
