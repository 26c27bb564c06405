/*
 * Plays reload and bolt sounds as one-shots on this object's AudioSource, which is fetched in
 * Start.
 */
using UnityEngine;

public class BennelliReload : MonoBehaviour {

	AudioSource source;

	public AudioClip reload;
	public AudioClip bolt;

	void Start () {
		source = GetComponent<AudioSource> ();
	}
		
	public void Reloads(){
		source.PlayOneShot (reload);
	}

	public void SoundBolt(){
		source.PlayOneShot (bolt);
	}
			
}
