/*
 * Shows the map image for the current level by indexing capMaps with BraviLinetting.ThisLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BearIcons : MonoBehaviour
{

    [Header("CapMap")]

    public Image capMap;
    public Sprite[] capMaps;

	void Start ()
    {
        capMap.sprite = capMaps[BraviLinetting.ThisLevel];
	}
	
	void Update () {
		
	}
}
