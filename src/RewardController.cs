/*
 * Relays rewarded-video ad callbacks from AMEvents to inspector UnityEvents. Awake stores each
 * handler in a field while subscribing, so OnDestroy can remove the same delegates. After an ad
 * closes, a pause of pauseShow seconds starts, during which Ready callbacks are dropped;
 * eventPauseEnd fires when it ends. Show plays an ad when the network is connected and raises
 * eventNoConnect otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardController : MonoBehaviour
{
    public NotificationReward NR;
    public Button btnReward;

    public float pauseShow;

        [Header("Видео готово к просмотру")]
        public UnityEngine.Events.UnityEvent eventReady;
        [Header("Начало показа рекламы")]
        public UnityEngine.Events.UnityEvent eventStartShow;
        [Header("Пользовател досмотрел видео до конца")]
        public UnityEngine.Events.UnityEvent eventDone;
        [Header("Пользователь закрыл видео после просмотра")]
        public UnityEngine.Events.UnityEvent eventClose;
        [Header("Вызов видео при отстутствии соединения")]
        public UnityEngine.Events.UnityEvent eventNoConnect;
        [Header("Конец паузы между просмотрами")]
        public UnityEngine.Events.UnityEvent eventPauseEnd;
        private bool isPause;
        private System.Action startShow, ready, close;
        private System.Action<int> done;


        void Awake()
        {
            // The assignment inside += keeps the delegate in startShow so the exact instance can
            // be unsubscribed later.
            AMEvents.Ad.RewardedVideo.Impression += startShow = delegate { eventStartShow.Invoke(); };
            AMEvents.Ad.RewardedVideo.Ready += ready = delegate {
                // A Ready during the pause is dropped, not queued; eventReady fires only on a
                // later Ready.
                if (!isPause) { eventReady.Invoke(); }
            };
            // The int passed by Success is ignored.
            AMEvents.Ad.RewardedVideo.Success += done = delegate(int i){ eventDone.Invoke(); };

            AMEvents.Ad.RewardedVideo.Closed += close = delegate
            {
                eventClose.Invoke();
                isPause = true;
                // PauseEnd is called by name after pauseShow seconds, which ends the pause and
                // lets Ready through again.
                Invoke("PauseEnd", pauseShow);

            };
        }




        public static bool IsReady()
        {
            return (AMEvents.Ad.RewardedVideo.IsReady());
        }

        public void Show()
        {
            if (AMUtils.AMNetwork.IsConnected()) AMEvents.Ad.RewardedVideo.Show();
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



    public void OnEnableEnergyPanel()
    {
        // Reads readiness once when called; the button is not updated if readiness changes later.
        btnReward.interactable = IsReady();
    }

    private void OnDestroy()
    {
        AMEvents.Ad.RewardedVideo.Impression -= startShow;
        AMEvents.Ad.RewardedVideo.Ready -= ready;
        AMEvents.Ad.RewardedVideo.Success -= done;

        AMEvents.Ad.RewardedVideo.Closed -= close;
    }
}
