/*
 * Runs an ad-removal offer panel with a countdown. Unless the removal item is already bought or
 * the static Show flag was set earlier in the run, Timer counts down in steps of
 * waitingTimeInSecond, then shows an interstitial and destroys the panel. RemoveAds pauses the
 * countdown and starts a store purchase; its OnDone and OnFail callbacks raise the static events
 * and close the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RemoveADSEvent : UnityEvent
{
	public RemoveADSEvent()
	{
		
	}
}

public class BannerController : MonoBehaviour
{
	/// <summary>
	/// Static events let other code react to the purchase outcome without holding a reference to
	/// this panel, which destroys itself.
	/// </summary>
	public static RemoveADSEvent FailEvent = new RemoveADSEvent();
	public static RemoveADSEvent FinishedEvent = new RemoveADSEvent();
	public static RemoveADSEvent NoConnectEvent = new RemoveADSEvent();
	public static bool Show = false;

	public Text text1;
    public string removeADSkey;
    public float waitingTimeInSecond;
    private bool isPaused;

    private int timeAll = 10;

    void Start()
    {
        if (DDDStoreManager.Instance.FindItemByID(removeADSkey).bought || Show)
            CloseBannerPanel();
        else
        {
            Show = true;
            StartCoroutine(Timer());
        }
	}

    IEnumerator Timer()
    {
        // Starting from timeAll 10, the text shows 10 down to 0, and the loop exits when timeAll
        // reaches -1, after eleven waits; a set isPaused ends the loop after the current wait.
        do
        {
            text1.text = string.Format(Localizator.GetString("watchvideo"), timeAll);
            yield return new WaitForSeconds(waitingTimeInSecond);
            timeAll--;
        } while (timeAll >= 0 && !isPaused);

        // After a pause with time still left, this block is skipped, and closing the panel is left
        // to the purchase callbacks.
        if(timeAll <= 0)
        {
            timeAll = 0;
            text1.text = string.Format(Localizator.GetString("watchvideo"), timeAll);
            AMEvents.Ad.Interstitial.Show();
            CloseBannerPanel();
            StopCoroutine(Timer());
        }
    }

	public void RemoveAds()
	{
		isPaused = true;
		if (DDDStoreManager.Instance.inited)
			DDDStoreManager.Instance.BuyItem(DDDStoreManager.Instance.FindItemByID(removeADSkey), OnDone, OnFail);
		else
		{
			NoConnectPanel.noconectevent.Invoke(true);
			CloseBannerPanel();
		}
	}

	private void OnDone(DDDItemBase item)
	{
		Voronki.InnapIsBought(item.id);
		AMEvents.Ad.Banner.DisableAd();
        AMEvents.Ad.Banner.SetBannerVisible(false);
		FinishedEvent.Invoke();
		CloseBannerPanel();
	}

	private void OnFail(DDDItemBase item)
	{
		Voronki.InnapWasFailed(item.id);
		FailEvent.Invoke();
        AMEvents.Ad.Interstitial.Show();
        Voronki.VideoViewed();
        CloseBannerPanel();
    }

	private void CloseBannerPanel()
	{
		// Coroutines are stopped first, since Destroy only takes effect at the end of the frame.
		StopAllCoroutines();
		Destroy(gameObject);

	}
}
