using UnityEngine;

/// <summary>
/// Plays the game's short sounds by clip name ("no", "win", "lose", "bonus", "reload_rifle",
/// "click") on this object's AudioSource, while sound is switched on and scaled by the sound
/// volume. The first instance is kept across scene loads (when it sits on a root object).
/// </summary>
public class SoundPlayer : MonoBehaviour {

	public static SoundPlayer Instance;

	/// <summary>
	/// Set in the scene; each clip is found by its name.
	/// </summary>
	public AudioClip[] clips;

	private AudioSource source;

	void Awake () {
		// A later copy, e.g. from reloading the scene that holds it, removes only itself.
		if (Instance != null && Instance != this) {
			Destroy(this);
			return;
		}
		Instance = this;
		if (transform.parent == null) {
			DontDestroyOnLoad(gameObject);
		}
		source = GetComponent<AudioSource>();
		if (source == null) {
			source = gameObject.AddComponent<AudioSource>();
		}
	}

	/// <summary>
	/// volume is 0 to 1 and is multiplied by the user's sound volume. An unknown name logs a warning
	/// and plays nothing.
	/// </summary>
	public void Play (string name, float volume) {
		AudioClip clip = null;
		if (clips != null) {
			for (int i = 0; i < clips.Length; i++) {
				if (clips[i] != null && clips[i].name == name) {
					clip = clips[i];
					break;
				}
			}
		}
		if (clip == null) {
			Debug.LogWarning("SoundPlayer: no clip named \"" + name + "\"");
			return;
		}
		if (!UserSettings.SoundEnabled) {
			return;
		}
		source.PlayOneShot(clip, volume * UserSettings.SoundVolume);
	}

	public void PlayClick () {
		Play("click", 1f);
	}
}
