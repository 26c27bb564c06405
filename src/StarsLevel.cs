using UnityEngine;

/// <summary>
/// Reveals the saved star count one star every 0.25 seconds.
/// </summary>
public class StarsLevel : MonoBehaviour {

	public TweenScale[] stars;
	int star;
	int iterator;

	void Start () {
		// Set ckeck scoring
		star = BraviLinetting.GetStars(BraviLinetting.GetStarsName());
        // Start Tween
        InvokeRepeating("TweenPlay", 0.25f, 0.25f);
	}
	
	// Play Forward stars Tween
	void TweenPlay()
	{
		// star must not exceed stars.Length, or indexing past the array throws.
		if(iterator < star)
		{
            // Enable star GameObject
            stars[iterator].gameObject.SetActive(true);
            stars[iterator].PlayForward();
			iterator ++;
		}
		else
		{
			// Cancel invoke repeat
			CancelInvoke("TweenPlay");
		}
	}
}
