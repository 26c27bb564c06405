/*
 * Keeps a music volume slider and UserSettings in step both ways. Dragging the slider writes the
 * volume and, when the slider crosses zero, calls the menu's music button handlers. A MusicChanged
 * event from elsewhere zeroes the slider or restores the last non-zero level.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BHMusicValueBar : MonoBehaviour {
	
	private Slider bar;
	/// <summary>
	/// Last non-zero slider value, restored when music is re-enabled; it starts at 0.5 and is only
	/// ever set from a value above zero.
	/// </summary>
	private float prevValue = 0.5f;
	/// <summary>
	/// Settings are read in Awake so MusicVolume is loaded before Start copies it into the slider.
	/// </summary>
	void Awake () { UserSettings.ReadPrefs(); }
	// Use this for initialization
	void Start () {	
		bar = GetComponent<Slider>();
		bar.value = UserSettings.MusicVolume;
		bar.onValueChanged.AddListener((float a) =>{ OnValueChange(); });
		UserSettings.MusicChanged += HandleMusicChanged;
	}

	void OnDestroy() { UserSettings.MusicChanged -= HandleMusicChanged; }
	
	public void HandleMusicChanged() {
		if (UserSettings.MusicEnabled) {
			if (bar.value == 0.0f) {
				UserSettings.SetMusicVolume(prevValue);
				// Setting bar.value fires OnValueChange again. Music is enabled here and the
				// restored value is above zero, so no button handler runs.
				bar.value = UserSettings.MusicVolume;
			}
		}
		else {
			if (bar.value > 0.0f) {
				prevValue = bar.value;
				UserSettings.SetMusicVolume(0.0f);
				// This re-entry into OnValueChange finds music disabled and the slider at zero, so
				// it does nothing further.
				bar.value = UserSettings.MusicVolume;
			}
		}
	}
	
	public void OnValueChange() {
		UserSettings.SetMusicVolume(bar.value);
		if (UserSettings.MusicEnabled) {
			if (bar.value == 0.0f) {
				if(TemplateMenuUI.Instance)
					TemplateMenuUI.Instance.OnMusicEnabledButton_Click();
			}
		}
		else {
			if (bar.value > 0.0f) {
				if(TemplateMenuUI.Instance)
					TemplateMenuUI.Instance.OnMusicDisabledButton_Click();
			}
		}
	}
}
