/*
 * Handles pickups entered as triggers: Ammo disables its HBBonus and refills every child Weapon,
 * and Med disables its bonus and sets health to 100.
 */
using UnityEngine;

public class BonusSelection : MonoBehaviour
{

	void Start ()
    {
		
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Ammo") other.gameObject.GetComponent<HBBonus>().DisableBonus();
        if (other.tag == "Ammo") foreach (Weapon weapon in GetComponentsInChildren<Weapon>()) weapon.RetutnAmmo();
        if (other.tag == "Med")
        {
            other.gameObject.GetComponent<HBBonus>().DisableBonus();
            BHDamageControll.instance.SetHealth(100);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
