/*
 * Plays the player's death once: it shows the blood overlay, plays a sound and broadcasts the
 * death weapon state, and the flag makes later calls no-ops.
 */
using UnityEngine;
using UnityEngine.UI;

public class BHDamage : MonoBehaviour {
    public static BHDamage instance;
    public CanvasGroup blood;
    public AudioSource source;

    bool death;

    void Awake()
    {
        instance = this;
    }
	public void OnDeath()
    {
        if (!death)
        {
            blood.alpha = 1;
            source.Play();
            death = true;
            BHWeaponEventAggregator.stateEvent.Invoke(BHWeaponEventAggregator.State.death);
        }
    }
}
