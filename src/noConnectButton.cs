/*
 * Shows a purchase offer only when the internet check succeeds and the item is still unbought.
 * OnEnable starts the check and subscribes both handlers, and OnDisable removes them. On failure
 * the noConnect object is shown and DisableObjects are hidden. On success, once the store is
 * initialised, the reverse happens if item numberOfInapp in the nonconsumable or consumable list
 * is not yet bought.
 */
using UnityEngine;

public class noConnectButton : MonoBehaviour {
    public GameObject[] DisableObjects;
    public GameObject noConnect;
    public int numberOfInapp;
    public bool isNonConsumable;

    void OnEnable()
    {
            AMEvents.Internet.StartInternetChecking(string.Empty, 5);
            AMEvents.Internet.Succeeded += YourSucceededHandler;
            AMEvents.Internet.NotEstablished += YourNotEstablishedHandler;
    }

    void YourSucceededHandler()
    {
                // If the store is not initialised or the item is bought, success changes nothing
                // and the objects stay as they are.
                if (DDDStoreManager.Instance.inited)
                {
                        if (isNonConsumable)
                        {
                                if (!DDDStoreManager.Instance.nonconsumables[numberOfInapp].bought)
                                {
                                        noConnect.SetActive(false);
                                        for (int i = 0; i < DisableObjects.Length; i++)
                                        {
                                                DisableObjects[i].SetActive(true);
                                        }
                                }

                        }
                        else
                        if (!DDDStoreManager.Instance.consumables[numberOfInapp].bought)
                        {
                                noConnect.SetActive(false);
                                for (int i = 0; i < DisableObjects.Length; i++)
                                {
                                        DisableObjects[i].SetActive(true);
                                }
                        }
                }

    }

    void YourNotEstablishedHandler()
    {
        noConnect.SetActive(true);
        for (int i = 0; i < DisableObjects.Length; i++)
        {
            DisableObjects[i].SetActive(false);
        }
    }

    void OnDisable()
    {
        AMEvents.Internet.Succeeded -= YourSucceededHandler;
        AMEvents.Internet.NotEstablished -= YourNotEstablishedHandler;
    }
}
