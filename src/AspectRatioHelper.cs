/*
 * Copies the width-to-height ratio of this object's Image sprite into its AspectRatioFitter on
 * Awake, and every frame while running inside the editor, edit mode included; with no sprite the
 * ratio is left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AspectRatioHelper : MonoBehaviour {

	private AspectRatioFitter fitter;
	private Image img;

	void Awake () {
		UpdateAspectRatio ();
	}

	private void UpdateAspectRatio () {

		fitter = GetComponent<AspectRatioFitter> ();
		img = GetComponent<Image> ();

		if(img.sprite != null)
		{
			float ratio = img.sprite.rect.width / img.sprite.rect.height;
			fitter.aspectRatio = ratio;
		}


	}

	void Update () {
		if(Application.isEditor)
		{
			UpdateAspectRatio ();	
		}
	}




}
