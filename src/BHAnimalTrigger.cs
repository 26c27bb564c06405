/*
 * Relays shots and pick-ups from a child object to its parent animal's logic and to the backpack.
 */
using UnityEngine;

public class BHAnimalTrigger : MonoBehaviour
{
    public BHAnimalsLogic animalsLogic;

    void Start()
    {
        animalsLogic = GetComponentInParent<BHAnimalsLogic>();
    }

    public void OnShot()
    {
        Invoke("OnDanger", 1);
    }

    private void OnDanger()
    {
        // Lynx and wolf deaths disable this logic, so the delayed call after a killing shot does
        // nothing.
        if(animalsLogic.enabled)
            animalsLogic.Danger(); 
    }

    public void PickUp()
    {
        if (animalsLogic is BHMonster && BHBagControll.instance.items < BHBagControll.instance.slots) CageCreater.StatPickUpSkin();
        BHBagControll.instance.AddToBackpack(animalsLogic); 
    }
} 
