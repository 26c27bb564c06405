/*
 * Start wires the on-screen shot, reload and zoom buttons to FPSInputMobileController's static
 * handlers. When a Console exists in the scene, its ShowConsole is added to zoom before the zoom
 * handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class SubscriptionButtonsEvent : MonoBehaviour {

    public Button shot;
    public Button reload;
    public Button zoom;
    public string openSwichButtonKey;
    private Console console;

    void Start () {
        console = (Console)FindObjectOfType(typeof(Console));
        if(console)
            zoom.onClick.AddListener(console.ShowConsole);
        zoom.onClick.AddListener(FPSInputMobileController.OnZoom);
        shot.onClick.AddListener(FPSInputMobileController.OnShot);
        reload.onClick.AddListener(FPSInputMobileController.OnReload);
    }
}
