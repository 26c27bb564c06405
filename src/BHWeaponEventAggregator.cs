using UnityEngine.Events;

/// <summary>
/// Static hub between the weapon in hand and the HUD: ammo text, reload offer, shot, zoom and the
/// chosen weapon index, plus the player's weapon state (normal, slow-motion action, backpack, death).
/// The events are static, so listeners stay registered for the whole run.
/// </summary>
public static class BHWeaponEventAggregator
{
    public enum State
    {
        normal, action, addToBackpack, freeBackpack, death
    }

    public static State state;

    public static UnityEvent<string> ammoWeaponEvent = new UnityEvent<string>();
    public static GunEvent weaponReloadEvent = new GunEvent();
    public static GunEvent weaponShotEvent = new GunEvent();
    public static GunEvent weaponZoomEvent = new GunEvent();
    public static UnityEvent<int> chooseWeaponEvent = new UnityEvent<int>();
    public static UnityEvent<State> stateEvent = new UnityEvent<State>();

    /// <summary>
    /// The state is set before the event is raised, so listeners already read the new state.
    /// </summary>
    public static void SwichState(State value)
    {
        state = value;
        stateEvent.Invoke(value);
    }
}
