/*
 * Counts carried carcasses against a slot limit and animates the backpack panel and fill bar. Each
 * change stops every coroutine on this behaviour and restarts ShowChangesTo, which starts
 * ShowBackpack and then eases the bar toward items/slots. ShowBackpack fades the panel in, holds,
 * restores the normal weapon state and fades out; after FreeBackpack has emptied the bag it also
 * raises the back-door event.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;

public class BackpackEvent : UnityEvent
{
}
public class BHBagControll : MonoBehaviour 
{
    public static BHBagControll instance;
    [System.Serializable]
    public class Interface
    {
        public CanvasGroup backpack;
        public Image progress;
        public Image message;
        public float alphaSpeed;
        public float progressSpeed;
    }
    public static BackpackEvent showBackpack = new BackpackEvent();

    public float slots;
    public float items;
    public float doneItem;
    public Text capacityText;

    public Interface backpackInterface;
    public GameObject PickUpMassage, BagDoneMassage;
    bool pickup;
    void Awake()
    {
        instance = this;
        PickUpEvents.FreeBackpack.AddListener(FreeBackpack);
    }
    void OnDestroy()
    {
        PickUpEvents.FreeBackpack.RemoveListener(FreeBackpack);
    }
    void Start ()
    {
        // Three base slots plus the stored "bag" value, so a stored 2 gives 5.
        slots = PlayerPrefsHelper.GetInt("bag", 0) + 3;
    }

    public void AddToBackpack(BHAnimalsLogic animal)
    {
         print("AddToBackpack()");
        // With room, the skin is recorded and counted, the carcass is destroyed after 1.5 s and
        // the camera is pointed at it; when full, its Useable is set back to not hidden and the
        // panel only flashes.
        if (items < slots)
        {
            print("P1");
            StatisticEvents.SetSkins(animal);
            items++;
            capacityText.text = items.ToString() + " / " + slots.ToString();
            // Stops any running show or progress animation (the carcass's timed Destroy is not one).
            StopAllCoroutines();
            StartCoroutine(ShowChangesTo());
            Destroy(animal.gameObject, 1.5f);
            CameraAnimation.animal = animal.GetComponentInChildren<Useable>().transform;
            BHWeaponEventAggregator.SwichState(BHWeaponEventAggregator.State.addToBackpack); 
        }
        else
        {
            print("P2");
            animal.GetComponentInChildren<Useable>().hidden = false;
            StartCoroutine(ShowBackpack());
        }

    }

    public void AddToBackpack(int value)
    {
        items += value;
        StopAllCoroutines();
        StartCoroutine(ShowChangesTo());
    }

    public void FreeBackpack()
    {
        if (items > 0)
        { 
            BHWeaponEventAggregator.SwichState(BHWeaponEventAggregator.State.freeBackpack);
            // Moves the carried count into doneItem; pickup stays set, so later panel shows raise
            // the back-door event.
            doneItem += items;
            items = 0;
            pickup = true;
        }
        
        StopAllCoroutines();
        StartCoroutine(ShowChangesTo());
    }

    IEnumerator ShowBackpack()
    {
        while (backpackInterface.backpack.alpha < 1)
        {
            yield return null;
            backpackInterface.backpack.alpha = Mathf.MoveTowards(backpackInterface.backpack.alpha, 1, backpackInterface.alphaSpeed * Time.deltaTime);
        }
        
        // The panel stays fully visible 2 s before and 2 s after the weapon state returns to
        // normal, then fades at alphaSpeed per second.
        yield return new WaitForSeconds(2);
        if (pickup)
        {
            PickUpEvents.BackDoorEvent.Invoke(false);     
        }
        BHWeaponEventAggregator.SwichState(BHWeaponEventAggregator.State.normal); 
        yield return new WaitForSeconds(2); 

        while (backpackInterface.backpack.alpha > 0)
        {
            yield return null; 
            backpackInterface.backpack.alpha = Mathf.MoveTowards(backpackInterface.backpack.alpha, 0, backpackInterface.alphaSpeed * Time.deltaTime);
        }
    }


    IEnumerator ShowChangesTo()
    {
        
        StartCoroutine(ShowBackpack());
        yield return new WaitForSeconds(0.5f);
        // MoveTowards lands exactly on its target, so this equality test ends the loop; with 3
        // slots, going from 1 to 2 items moves the bar from 0.333 to 0.667 at progressSpeed per
        // second.
        while (backpackInterface.progress.fillAmount != items / slots)
       
        {
            yield return null;
            backpackInterface.progress.fillAmount = Mathf.MoveTowards(backpackInterface.progress.fillAmount, items / slots, backpackInterface.progressSpeed * Time.deltaTime);
            // The full-bag message replaces the pick-up message only once the fill reaches 1.
            bool enable = backpackInterface.progress.fillAmount >= 1 ? true : false;
            PickUpMassage.SetActive(!enable);
            BagDoneMassage.SetActive(enable);
        }
    }
}
