using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Bool event: true shows the no-connection panel, false hides it.
/// </summary>
public class NoConnect : UnityEvent<bool> { }

public class NoConnectPanel : MonoBehaviour
{
     public static NoConnect noconectevent = new NoConnect();
    public GameObject noConnectPanel;

    /// <summary>
    /// Listener is added per instance at Start and removed when the panel is destroyed.
    /// </summary>
    void Start() { noconectevent.AddListener(TreatmentNoConnect); }
    void OnDestroy() { noconectevent.RemoveListener(TreatmentNoConnect); }
    public void TreatmentNoConnect(bool show) { (show ? (System.Action)ShowNoConnect : HideNoConnect)(); }

    void ShowNoConnect()
    {
        noConnectPanel.SetActive(true);
    }


    /// <summary>
    /// Hiding the panel also shows an interstitial ad and records a video view.
    /// </summary>
    void HideNoConnect()
    {
        noConnectPanel.SetActive(false);
        
        AMEvents.Ad.Interstitial.Show();
        Voronki.VideoViewed();
    }
}
