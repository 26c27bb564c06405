/*
 * Fires the configured event every time this object becomes enabled.
 */
using UnityEngine;
using UnityEngine.Events;
public class RewardUtility : MonoBehaviour {
	public UnityEvent onEnable;
	void OnEnable () {
		onEnable.Invoke ();
	}
}
