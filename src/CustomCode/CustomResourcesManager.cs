using System;
using UnityEngine;

namespace CustomCode
{
	/// <summary>
	/// Entry point of the custom-resources plugin. The plugin is ready as soon as it is asked, so
	/// isInitPlugin calls back at once. Instance is set only while one sits in the scene.
	/// </summary>
	public class CustomResourcesManager : MonoBehaviour
	{
		public static CustomResourcesManager Instance;

		void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Runs the callback once the plugin is ready: here, before returning.
		/// </summary>
		public static void isInitPlugin(Action callback)
		{
			if (callback != null)
			{
				callback();
			}
		}

		/// <summary>
		/// Called before a level restart so the reload starts clean: lets go of the assets loaded for
		/// the level that are no longer in use.
		/// </summary>
		public void OnApplicationInactive()
		{
			Resources.UnloadUnusedAssets();
		}
	}
}
