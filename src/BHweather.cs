/*
 * Randomly picks normal or blizzard weather at start, then sets the global fog density and shows
 * or hides the blizzard object to match.
 */
using UnityEngine;
using UnityEngine.UI;
public class BHweather : MonoBehaviour {

	public enum WeatherSetting
	{
		normal,
		blizzard
	};

	public Camera mainCamera;
	public float blizzardFogIntensity;
	public float normalFogIntensity;


	public GameObject blizzardPart;

	public WeatherSetting weatherSetting;

	void Start () 
	{
		// Integer Range excludes the max, so this is 0 or 1, giving an even chance of each
		// weather.
		int randomRound = Random.Range(0, 2);

		if (randomRound > 0)
		{
			weatherSetting = WeatherSetting.blizzard;
		}
		else
		{
			weatherSetting = WeatherSetting.normal;
		}

		if (weatherSetting == WeatherSetting.normal) 
		{
			RenderSettings.fogDensity = normalFogIntensity;

			blizzardPart.SetActive(false);
		}
			
		if (weatherSetting == WeatherSetting.blizzard) 
		{
			RenderSettings.fogDensity = blizzardFogIntensity;

			blizzardPart.SetActive(true);
		}
	}

	void Update () 
	{
		
	}
}
