/*
 * While enabled, listens on the weapon event aggregator's ammoWeaponEvent and copies each received
 * string into AmmoLabel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BHAmmoControll : MonoBehaviour {
	public Text AmmoLabel;
	
	Weapon weapon;
	
	void OnEnable () {
		BHWeaponEventAggregator.ammoWeaponEvent.AddListener(SetGunAmmo);
	}
		
	void OnDisable () {
		BHWeaponEventAggregator.ammoWeaponEvent.RemoveListener(SetGunAmmo);
	}
	
	public void SetGunAmmo (string value) {
		AmmoLabel.text = value;
	}
}
