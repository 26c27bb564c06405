/*
 * Cycles random hints on a banner. Each pass picks one index into both hintText and hintImage, so
 * the two arrays are read in parallel. It then slides the banner in, holds for 5 seconds, slides
 * it out and waits 2 seconds. The cycle starts only if Localizator is already initialized at
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerHints : MonoBehaviour
{
	public string[] hintText;
	public Text text;
	public Sprite[] hintImage;
	public Image img;
	TweenPosition twPos;
	
	#region Unity methods
	void Start()
	{
		twPos = GetComponent<TweenPosition>();
		if (Localizator.isInited)
			StartCoroutine(Cycle());
	}
	#endregion

	#region My methods
	System.Collections.IEnumerator Cycle()
	{
		twPos.enabled = true;
		while (true)
		{
			
			int value = Random.Range(0, hintText.Length);
			text.text = Localizator.GetString(hintText[value]);
			img.sprite = hintImage[value];
			twPos.PlayForward();
			yield return new WaitForSeconds(5f);
			twPos.PlayReverse();
			yield return new WaitForSeconds(2f);
		}
	}
	#endregion
}
