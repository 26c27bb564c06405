/*
 * A component whose Start and Update are empty, so it has no behavior.
 */
using UnityEngine;

public class CoinPlusPanel : MonoBehaviour
{   
	void Start () 
	{   
	}

	void Update () 
	{
	}
}
