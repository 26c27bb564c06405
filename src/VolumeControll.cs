/*
 * Sets audio mixer levels and AudioSource volumes each frame from user settings, the game menu
 * state, time scale, weapon action state and danger. Start subscribes to UserSettings change
 * events, converts the current settings to decibels and records each child source's starting
 * volume; OnDestroy unsubscribes. Update cuts or fades music and ambient sound, mutes child
 * sources while NGameMenu is not Normal and restores them on return. It also makes pitch follow
 * Time.timeScale.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;

public class VolumeControll : MonoBehaviour {

	public static VolumeControll instance;

	public AudioMixer Mixer;
	
	public float soundVolume;
	public float musicVolume;
	[Range(0, 1)]
	public float soundPitch;

	public AudioSource musicSource;
    public AudioSource ambientSource;
	AudioSource[] source;
	
	public float actionValue;
	
	NGameMenu.NGameMenuState state;

    float musicLevel;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start () {
		UserSettings.SoundVolumeChanged += SoundVolume;
		UserSettings.MusicVolumeChanged += MusicVolume;
		SoundVolume();
		MusicVolume();
		
		// startVolumes[i] stores each child source's starting volume by the same index, so children must
		// not change after Start.
		source = GetComponentsInChildren<AudioSource>();
		for(int i = 0; i < source.Length; i ++)
		{
			// startVolumes is a field initializer, so it already exists when Start fills it.
			startVolumes.Add(source[i].volume);
		}
	}

	void OnDestroy()
	{
		UserSettings.SoundVolumeChanged -= SoundVolume;
		UserSettings.MusicVolumeChanged -= MusicVolume;
	}

	List<float> startVolumes = new List<float>();
	
	// Update is called once per frame
	void Update () 
	{
		if (NGameMenu.Instance != null)
		{
			if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Normal)
			{
				if (musicSource.volume != 0)
					musicSource.volume = Mathf.MoveTowards(musicSource.volume, 0, 1.0F);
			}
			else
			{
				if (musicSource.volume != 1)
					musicSource.volume = Mathf.MoveTowards(musicSource.volume, 0.5F, 1.0F);
			}
			
			if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Normal)
			{
				if (ambientSource.volume != 0)
					ambientSource.volume = Mathf.MoveTowards(ambientSource.volume, 0, 0.05F);
			}
			else
			{
				if (ambientSource.volume != 1)
					ambientSource.volume = Mathf.MoveTowards(ambientSource.volume, 0.5F, 0.05F);
			}
			
			if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Normal)
			{
				Mixer.SetFloat("PitchSound", 0);
			}
			else
			{
				Mixer.SetFloat("PitchSound", 1);
			}
			
			// state holds the menu state last handled, so child volumes are zeroed or restored
			// only on the frame the menu state changes.
			if (NGameMenu.Instance.State != state)
			{
				if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Normal)
				{ 
					for (int i = 0; i < source.Length; i++)
					{
						source[i].volume = 0;
					}
				}                       
				else
				{
					for (int i = 0; i < source.Length; i++)
					{
						source[i].volume = startVolumes[i];
					}
                }
					state = NGameMenu.Instance.State;
			}
		}
        
		// Pitch follows game speed; a timeScale of 0.5 plays weapon and forest sounds at half
		// pitch.
		soundPitch = Time.timeScale;
		
		Mixer.SetFloat("PitchWeapon", soundPitch);
		Mixer.SetFloat("PitchForest", soundPitch);

        if (BHWeaponEventAggregator.state != BHWeaponEventAggregator.State.action)
            Mixer.SetFloat("WeaponValue", soundVolume);
        else
            Mixer.SetFloat("WeaponValue", -40);

        if (BHWeaponEventAggregator.state == BHWeaponEventAggregator.State.action)
        {
            if (UserSettings.MusicVolume != 0)
            {
                // During action the music eases toward the midpoint of -20 and musicVolume,
                // closing 10% of the gap each frame; with a musicVolume of 0 the target is -10 dB.
                musicLevel = Mathf.Lerp(musicLevel, -20F + (musicVolume + 20F) / 2F, 0.1F);
                Mixer.SetFloat("MusicValue", musicLevel);
            }
            else
            {
                Mixer.SetFloat("MusicValue", -80);
            }
        }
        else
        {
            if (UserSettings.MusicVolume != 0)
            {
                musicLevel = Mathf.Lerp(musicLevel, musicVolume, 0.1F);
                Mixer.SetFloat("MusicValue", musicLevel);
            }
             else
                Mixer.SetFloat("MusicValue",- 80);
            
		}

        //Danger Sound effect
        if (BH_Danger.instance)
        {
            if (BH_Danger.instance.Danger == false)
            {
                // Both branches yield fixed levels: -79.9 with no danger and -0.1 with danger.
                actionValue = Mathf.MoveTowards(-80, 0, 0.1F);
                Mixer.SetFloat("ActionValue", actionValue);
            }
            else
            {
                actionValue = Mathf.MoveTowards(0, -80, 0.1F);
                Mixer.SetFloat("ActionValue", actionValue);
            }
        }

        // This comes after the weapon check above, so a sound setting of zero overrides
        // WeaponValue to -80 for this frame.
        if (UserSettings.SoundVolume == 0)
        {
            Mixer.SetFloat("SoundValue", -80);
            Mixer.SetFloat("WeaponValue", -80);
        }
        else
        {
            Mixer.SetFloat("SoundValue", soundVolume);
        }
    }
	
	// Min -40, Max 0
	void SoundVolume()
	{
		// A setting of 1 gives 0 dB, 0.5 gives -20 dB and 0 gives -40 dB.
		soundVolume = UserSettings.SoundVolume * 40 - 40;
		Mixer.SetFloat("SoundValue", soundVolume);
		Mixer.SetFloat("WeaponValue", soundVolume);
	}
	
	// Min -40, Max 0
	void MusicVolume()
	{
		musicVolume = UserSettings.MusicVolume * 40 - 40;
	}
}
