/*
 * Passes an empty callback to CustomCode.CustomResourcesManager.isInitPlugin at Start.
 */
using UnityEngine;
using DDD;

public class InitGCCS : MonoBehaviour
{
	void Start()
	{
		CustomCode.CustomResourcesManager.isInitPlugin(OnCustomCodeLoaded);
	}

	void OnCustomCodeLoaded()
	{

	}
}
