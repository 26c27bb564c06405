/*
 * Toggles a two-tab view between a weapon group and a bag group, each made of a list panel, a
 * characteristics panel and a pair of active/inactive button images. OnEnable resets to the weapon
 * tab, and ChangePanel flips to the other tab, so the eight objects always end in one of two
 * matching states.
 */
using UnityEngine;
using DDD;

public class BHScrollSelectControll : MonoBehaviour
{
	[Header("Buttons")]
	public GameObject activeWeaponButton;
	public GameObject inActiveWeaponButton;

	public GameObject activeBagButton;
	public GameObject inActiveBagButton;

	[Header("Panels")]
	public GameObject weaponPanel;
	public GameObject characteristicWeaponPanel;

	public GameObject bagsPanel;
	public GameObject characteristicBagPanel;

	#region Unity methods
	/// <summary>
	/// Every enable starts on the whole weapon view, with the bag button shown as inactive.
	/// </summary>
	void OnEnable()
	{
		weaponPanel.SetActive(true);
		characteristicWeaponPanel.SetActive(true);
		bagsPanel.SetActive(false);
		characteristicBagPanel.SetActive(false);
		activeWeaponButton.SetActive(true);
		inActiveWeaponButton.SetActive(false);
		activeBagButton.SetActive(false);
		inActiveBagButton.SetActive(true);
	}

	public void ChangePanel()
	{
		// The branch looks only at weaponPanel; activeInHierarchy is also false when a parent is
		// inactive, and in that case the call switches to the weapon tab.
		if (!weaponPanel.activeInHierarchy)
		{
			weaponPanel.SetActive(true);
			characteristicWeaponPanel.SetActive(true);

			bagsPanel.SetActive(false);
			characteristicBagPanel.SetActive(false);

			activeWeaponButton.SetActive(true);
			inActiveWeaponButton.SetActive(false);
			activeBagButton.SetActive(false);
			inActiveBagButton.SetActive(true);
		}
		else
		{
			weaponPanel.SetActive(false);
			characteristicWeaponPanel.SetActive(false);

			bagsPanel.SetActive(true);
			characteristicBagPanel.SetActive(true);

			activeWeaponButton.SetActive(false);
			inActiveWeaponButton.SetActive(true);
			activeBagButton.SetActive(true);
			inActiveBagButton.SetActive(false);
		}
	}
	#endregion
}
