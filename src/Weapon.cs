using UnityEngine;

/// <summary>
/// Base of the player's weapons. Setting state runs the matching hook (Idle, Shot, Bolt, Reload);
/// GunHanddle drives the weapon in hand through the virtual input methods, which do nothing here.
/// </summary>
public class Weapon : MonoBehaviour
{
    public enum GunState
    {
        idle, shot, bolt, reload
    }

    private GunState gunState;

    /// <summary>
    /// The hook runs on every assignment, also when the state does not change.
    /// </summary>
    public GunState state
    {
        get { return gunState; }
        set
        {
            gunState = value;
            switch (value)
            {
                case GunState.idle: Idle(); break;
                case GunState.shot: Shot(); break;
                case GunState.bolt: Bolt(); break;
                case GunState.reload: Reload(); break;
            }
        }
    }

    [HideInInspector]
    public bool Zooming;
    [HideInInspector]
    public string ammoLabel;

    /// <summary>
    /// Shows or hides the weapon's object.
    /// </summary>
    public virtual void SetActive(bool active)
    {
        gameObject.SetActive(active);
    }

    public virtual void OnShot() { }
    public virtual void OnReload() { }
    public virtual void Zoom() { }
    public virtual void ZoomDelta(int plus) { }
    public virtual void RetutnAmmo() { }

    public virtual void Idle() { }
    public virtual void Shot() { }
    public virtual void Bolt() { }
    public virtual void Reload() { }
}
