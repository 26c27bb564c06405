/*
 * Connects static events to this scene's doors and HUD markers. Awake subscribes a handler to each
 * of the four static bool events. Each handler uses the bool to choose between the open and close
 * UnityEvents or the show and hide calls on a marker. EventLeftDoor and EventBackDoor raise the
 * static events, and the back-door one also fires FreeBackpack. Other code, such as CageCreater,
 * raises ShowLeftDoorHUD directly.
 */
using UnityEngine;
using UnityEngine.Events;

public class DoorEvents : UnityEvent<bool> { }
public class Backpack : UnityEvent { }

public class PickUpEvents : MonoBehaviour
{
    [System.Serializable]
    public class Events
    {
        public UnityEvent openLeftDoor;
        public UnityEvent openBackDoor;
        public UnityEvent closeLeftDoor;
        public UnityEvent closeBackDoor;
    }

    [System.Serializable]
    public class HUD
    {
        public bl_Hud leftDoorHUD;
        public bl_Hud backDorHUD;
    }


    public HUD hud;
    public Events events;

    /// <summary>
    /// These are static, so any script can raise them without holding a reference to a
    /// PickUpEvents.
    /// </summary>
    public static DoorEvents leftDoorEvent = new DoorEvents();
    public static DoorEvents BackDoorEvent = new DoorEvents();
    public static DoorEvents ShowLeftDoorHUD = new DoorEvents();
    public static DoorEvents ShowBackDoorHUD = new DoorEvents();
    public static Backpack FreeBackpack = new Backpack();

    /// <summary>
    /// Static events outlive the scene, so these listeners are removed again in OnDestroy.
    /// </summary>
    void Awake()
    {
        leftDoorEvent.AddListener(LeftDoor);
        BackDoorEvent.AddListener(BackDoor);
        ShowLeftDoorHUD.AddListener(ShowLeftHUD);
        ShowBackDoorHUD.AddListener(ShowBackHUD);
    }

    void OnDestroy()
    {
        leftDoorEvent.RemoveListener(LeftDoor);
        BackDoorEvent.RemoveListener(BackDoor);
        ShowLeftDoorHUD.RemoveListener(ShowLeftHUD);
        ShowBackDoorHUD.RemoveListener(ShowBackHUD);
    }



    //активация конпки левая дверь
    public void ShowLeftHUD(bool value) { (value ? (System.Action)hud.leftDoorHUD.Show : hud.leftDoorHUD.Hide)(); }
    //активация конпки правая дверь
    public void ShowBackHUD(bool value) { (value ? (System.Action)hud.backDorHUD.Show : hud.backDorHUD.Hide)(); }
    //открыть левую дверь
    public void LeftDoor(bool value) { (value ? events.openLeftDoor : events.closeLeftDoor).Invoke(); }
    //открыть правую дверь
    public void BackDoor(bool value) { (value ? events.openBackDoor : events.closeBackDoor).Invoke(); }

    public void EventLeftDoor(bool value)
    {

        // Raising the static event reaches every subscribed PickUpEvents, including this one
        // through LeftDoor.
        leftDoorEvent.Invoke(value);
    }

    public void EventBackDoor(bool value)
    {
        BackDoorEvent.Invoke(value);
        // FreeBackpack fires whether the door is opening or closing.
        FreeBackpack.Invoke();
    }
   
}
