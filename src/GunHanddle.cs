using UnityEngine;

/// <summary>
/// Sits on the player and holds its weapons in WeaponName order. Start shows the one chosen in the
/// menu and announces its index on chooseWeaponEvent; the input methods act on the weapon in hand.
/// </summary>
public class GunHanddle : MonoBehaviour
{
    public static GunHanddle instance;

    public Weapon[] guns = new Weapon[0];

    private int gunIndex;

    void Awake()
    {
        instance = this;
        // Each level starts in the normal weapon state, whatever the level left before it was in.
        BHWeaponEventAggregator.state = BHWeaponEventAggregator.State.normal;
    }

    /// <summary>
    /// Runs after every Awake and OnEnable of the scene, so the HUD listeners hear the first choice.
    /// An index outside the list falls back to the first weapon.
    /// </summary>
    void Start()
    {
        int gun = BraviLinetting.Gun;
        ChooseGun(gun >= 0 && gun < guns.Length ? gun : 0);
    }

    void ChooseGun(int index)
    {
        gunIndex = index;
        for (int i = 0; i < guns.Length; i++)
        {
            if (guns[i])
                guns[i].SetActive(i == index);
        }
        BHWeaponEventAggregator.chooseWeaponEvent.Invoke(index);
    }

    Weapon Current
    {
        get { return gunIndex < guns.Length ? guns[gunIndex] : null; }
    }

    public void Shoot()
    {
        if (Current)
            Current.OnShot();
    }

    public void Reload()
    {
        if (Current)
            Current.OnReload();
    }

    public void Zoom()
    {
        if (Current)
            Current.Zoom();
    }

    /// <summary>
    /// Takes the next weapon in the list, wrapping round after the last.
    /// </summary>
    public void SwitchGun()
    {
        if (guns.Length > 0)
            ChooseGun((gunIndex + 1) % guns.Length);
    }

    public void ZoomAdjust(int i)
    {
        if (Current)
            Current.ZoomDelta(i);
    }
}
