/*
 * Plays one random hit clip on start, routed to the mixer's first group matching "Sound", keeps
 * the pitch tied to game time scale, and destroys the object five seconds later.
 */
using UnityEngine;
using UnityEngine.Audio;

[RequireComponent(typeof(AudioSource))]
public class AS_SoundOnHit : MonoBehaviour
{
	private AudioSource audiosource;
	public AudioClip[] Sounds;
	public AudioMixerGroup MG;

	// Use this for initialization
	void Start()
	{
        if (GetComponent<AudioSource>() != null && Sounds != null && Sounds.Length > 0)
        {
			audiosource = GetComponent<AudioSource>();
			audiosource.outputAudioMixerGroup = MG.audioMixer.FindMatchingGroups("Sound")[0];
            // Pitch follows Time.timeScale but never drops below 0.5; e.g. a timeScale of 0.2
            // gives pitch 0.5, while 1.5 stays 1.5.
            audiosource.pitch = Time.timeScale;
            if (audiosource.pitch < 0.5f)
            {
                audiosource.pitch = 0.5f;
            }
            audiosource.PlayOneShot(Sounds[Random.Range(0, Sounds.Length)]);
        }
		// Scheduled even when no clip plays, so the object is removed after five seconds.
		Invoke("Dest", 5f);
	}

	void Update()
	{
		if (audiosource != null && Sounds != null && Sounds.Length > 0)
		{
			audiosource.pitch = Time.timeScale;
			if (audiosource.pitch < 0.5f)
			{
				audiosource.pitch = 0.5f;
			}
		}
	}

	void Dest()
	{
		Destroy(gameObject);
	}
}
