/*
 * Loads the current level's logic prefab from Resources/Interface/new by the name set for the
 * level at BraviLinetting.ThisLevel, then places it under this object.
 */
using UnityEngine;

public class BHLogicLoader : MonoBehaviour {
	
	void Awake () {
		
	}
	
	// Use this for initialization
	void Start () {
		GameObject levelPrefabs = Instantiate(Resources.Load("Interface/new/"+Levels.instance.level[BraviLinetting.ThisLevel].LogicPrefabsName, typeof(GameObject))) as GameObject;
		levelPrefabs.transform.parent = transform;
		levelPrefabs.GetComponent<RectTransform>().offsetMax = Vector2.zero;
		// Setting transform.parent keeps the world transform, so the local scale is reset to one
		// here.
		levelPrefabs.GetComponent<RectTransform>().localScale = new Vector3(1,1,1);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
