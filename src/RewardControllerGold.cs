/*
 * Relays rewarded-video ad events from AMEvents to UnityEvents set in the Inspector, and holds
 * back the ready notice for a pause after each close. Awake stores each handler in a field before
 * subscribing, so OnDestroy can remove that same delegate. After Closed, isPause blocks eventReady
 * until PauseEnd runs pauseShow seconds later and raises eventPauseEnd. Show plays the video only
 * when connected; otherwise eventNoConnect fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RewardControllerGold : MonoBehaviour {

	public NotificationReward NR;
	public Button btnReward;

	public float pauseShow;

    [Header("Видео готово к просмотру")]
    public UnityEvent eventReady;
    [Header("Начало показа рекламы")]
    public UnityEvent eventStartShow;
    [Header("Пользовател досмотрел видео до конца")]
    public UnityEvent eventDone;
    [Header("Пользователь закрыл видео после просмотра")]
    public UnityEvent eventClose;
    [Header("Вызов видео при отстутствии соединения")]
    public UnityEvent eventNoConnect;
    [Header("Конец паузы между просмотрами")]
    public UnityEvent eventPauseEnd;

    bool isPause = false;
    System.Action startShow, ready, close;
    System.Action<int> done;

    void Awake()
	{
        AMEvents.Ad.RewardedVideo.Impression += startShow = () => { eventStartShow.Invoke(); };
        AMEvents.Ad.RewardedVideo.Ready += ready = ()=>{ if(isPause == false) { eventReady.Invoke(); } };
        AMEvents.Ad.RewardedVideo.Success += done = i => { eventDone.Invoke(); };
        // PauseEnd is invoked by its method name as a string, so renaming that method breaks this
        // call without a compile error.
        AMEvents.Ad.RewardedVideo.Closed += close = () => { eventClose.Invoke(); isPause = true; Invoke("PauseEnd", pauseShow); };
    }

    public static bool IsReady()
    {
        return AMEvents.Ad.RewardedVideo.IsReady();
    }

    public void Show()
    {
        if (AMUtils.AMNetwork.IsConnected())
        {
            AMEvents.Ad.RewardedVideo.Show();
        }
        else eventNoConnect.Invoke();
    }

    void PauseEnd()
    {
        eventPauseEnd.Invoke();
        isPause = false;
    }

    public void Dekete(string s)
    {
        print(s);
    }

    void OnDestroy()
	{
        AMEvents.Ad.RewardedVideo.Impression -= startShow;
        AMEvents.Ad.RewardedVideo.Ready -= ready;
        AMEvents.Ad.RewardedVideo.Success -= done;
        AMEvents.Ad.RewardedVideo.Closed -= close;
    }

	/// <summary>
	/// Sets the reward button's interactability from the ad's readiness at the moment of the call.
	/// </summary>
	public void OnEnableEnergyPanel()
	{
		btnReward.interactable = IsReady();
	}
}
