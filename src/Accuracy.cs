/*
 * Shows saved hit accuracy once at start; integer division gives the percent, so 3 hits of 7 shots
 * shows 42% and a 0.42 fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class accuracy : MonoBehaviour {
	public Text text;
	public Image fill;
	private int onhit;
	private int shot;

	void Start () {
		shot = PlayerPrefs.GetInt("shot");
		onhit = PlayerPrefs.GetInt("onhit");		
		if(shot>0){
			float f = onhit*100/shot;
			text.text = f + "%";
			fill.fillAmount = f/100;
		}else{
			text.text = "0%";
			fill.fillAmount = 0;
		}
	}


}
