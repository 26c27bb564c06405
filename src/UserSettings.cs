using UnityEngine;

/// <summary>
/// Static sound and music settings, saved to preferences by each setter. A switched-off channel
/// reads as volume 0, so the mixer mutes it; its stored volume is kept and comes back when it is
/// switched on again.
/// </summary>
public static class UserSettings {
	public delegate void ChangeUserSettingsEvent();
	/// <summary>
	/// Starting each event with an empty delegate lets the setters invoke it without a null check.
	/// </summary>
	public static event ChangeUserSettingsEvent MusicChanged = delegate(){};
	public static event ChangeUserSettingsEvent SoundVolumeChanged = delegate(){};
	public static event ChangeUserSettingsEvent MusicVolumeChanged = delegate(){};

	private static bool soundEnabled = true;
	public static bool SoundEnabled{ get{return soundEnabled;}}

	private static bool musicEnabled = true;
	public static bool MusicEnabled{ get{return musicEnabled;}}

	private static float soundVolume = 1f;
	/// <summary>
	/// 0 to 1; 0 while sound is switched off.
	/// </summary>
	public static float SoundVolume{ get{return soundEnabled ? soundVolume : 0f;}}

	private static float musicVolume = 1f;
	/// <summary>
	/// 0 to 1; 0 while music is switched off.
	/// </summary>
	public static float MusicVolume{ get{return musicEnabled ? musicVolume : 0f;}}

	/// <summary>
	/// Switching sound changes the volume it reads as, so SoundVolumeChanged is raised.
	/// </summary>
	public static void SetSoundEnabled(bool value) {
		soundEnabled = value;
		PlayerPrefsHelper.SetBool("sound", value);
		SoundVolumeChanged();
	}

	/// <summary>
	/// MusicChanged runs first (its listeners may set the volume), then MusicVolumeChanged.
	/// </summary>
	public static void SetMusicEnabled(bool value) {
		musicEnabled = value;
		PlayerPrefsHelper.SetBool("music", value);
		MusicChanged();
		MusicVolumeChanged();
	}

	/// <summary>
	/// Stores the volume, clamped to 0..1, whether or not music is switched on.
	/// </summary>
	public static void SetMusicVolume(float value) {
		musicVolume = Mathf.Clamp01(value);
		PlayerPrefsHelper.SetFloat("musicVolume", musicVolume);
		MusicVolumeChanged();
	}

	/// <summary>
	/// Until this runs the settings hold their defaults: both switched on at full volume. A key never
	/// saved keeps its default.
	/// </summary>
	public static void ReadPrefs() {
		soundEnabled = PlayerPrefsHelper.GetInt("sound", 1) != 0;
		musicEnabled = PlayerPrefsHelper.GetInt("music", 1) != 0;
		soundVolume = Mathf.Clamp01(PlayerPrefsHelper.GetFloat("soundVolume", 1f));
		musicVolume = Mathf.Clamp01(PlayerPrefsHelper.GetFloat("musicVolume", 1f));
	}
}
