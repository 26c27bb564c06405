/*
 * Tracks player health on a 0–100 scale and drives a slider, gradient color, pulse animator and
 * damage flash from it. Zombie damage events lower health. A one-second cooldown limits the hurt
 * sound. Reaching zero health ends the game through BHGameLogic. A static instance gives other
 * code access to the component.
 */
using UnityEngine;
using UnityEngine.UI;

public class BHDamageControll : MonoBehaviour {

	public static BHDamageControll instance;
	public Animator healthAnimator;
	public Slider healthBar;
	public Image healthBarForeground;
	public CanvasGroup damage;
	public float health;
	public Gradient healthBarGradient;
	private float timeDamare;
	public Audio audio;

	[System.Serializable]
	public class Audio{
		public AudioSource source;
		public AudioClip damage;
		public AudioClip death;
	}
	void Awake () {
		// The last instance to wake becomes the shared singleton.
		instance = this;
	}

	void Start () {
		HealthBar();
		ZombieControl.damageEvent.AddListener(Damege);
	}

	void Update () {
		if(damage.alpha > 0){
			// The flash fades by healthBar.value/10 per frame, so at low health it fades more
			// slowly, and at zero health it stays lit.
			damage.alpha = Mathf.MoveTowards(damage.alpha, 0, healthBar.value/10);
		}
		// Seconds since the last hurt sound; Damege compares it with one second.
		timeDamare += Time.deltaTime;
	}

	public void SetHealth (float value) {
		health = value;
		HealthBar();
	}

	/// <summary>
	/// Once the game has ended, further damage is ignored entirely, so health and the bar freeze.
	/// </summary>
	public void Damege(int value){
		if(!BHGameLogic.instance.gameEnd){
			health -= value;
			damage.alpha = 1;
			HealthBar();
			if(timeDamare >= 1){
				AudioPlay(audio.damage);
				timeDamare = 0;
			}
		}
	}

	void HealthBar () {
		healthBar.value = health/100;
		healthBarForeground.color = healthBarGradient.Evaluate(healthBar.value);
		// The pulse speeds up as health drops: health 100 gives speed 0.5, health 50 gives 1.0 and
		// health 0 gives 1.5.
		float f = 0.5f - health/100;
		healthAnimator.speed = 1+f;
		if(health <= 0){
			OnLoss();
		}
	}

	void OnLoss () {
		// Damege calls HealthBar after every hit, so this runs on each hit at or below zero; the
		// gameEnd check keeps it from acting once the game has ended.
		if(!BHGameLogic.instance.gameEnd){
			BHGameLogic.instance.GameLoss();
			AudioPlay(audio.death);
		}
	}

	void AudioPlay (AudioClip clip) {
		audio.source.PlayOneShot(clip);
	}
}
