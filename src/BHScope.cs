/*
 * Fades a scope overlay, a blackout layer and the crosshair in and out according to zoom and
 * whether the current weapon has a scope. Zoom and weapon-change events set the zooming and
 * oscuramento flags through PlayOscuramento. Update then moves the CanvasGroup alphas toward their
 * targets by a fixed step per frame, so the timing depends on frame rate. weaponIndex must stay
 * inside enable.enableScope, since both Update and PlayOscuramento index it.
 */
using System;
using UnityEngine;

public class BHScope : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other code reaches.
    /// </summary>
    public static BHScope instance;
    private bool oscuramento;
    private bool zooming;
    public Scope enable;
    public int weaponIndex;
    public CanvasGroup cieco;
    public CanvasGroup scope;
    public CanvasGroup aim;


    private void OnEnable()
    {
        BHWeaponEventAggregator.weaponZoomEvent.AddListener(PlayOscuramento);
        BHWeaponEventAggregator.chooseWeaponEvent.AddListener(SetWeaponIndex);
    }

    private void OnDisable()
    {
        BHWeaponEventAggregator.weaponZoomEvent.RemoveListener(PlayOscuramento);
        BHWeaponEventAggregator.chooseWeaponEvent.RemoveListener(SetWeaponIndex);
    }

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        // For a scoped weapon, zooming in plays a blackout: cieco rises to 1 over 10 frames, then
        // scope rises over 4 frames. Then oscuramento clears, so the next branch fades cieco back
        // to 0 and reveals the scope.
        if (enable.enableScope[weaponIndex])
        {
            if (oscuramento)
            {
                if (zooming)
                {
                    if (cieco && cieco.alpha != 1)
                    {
                        cieco.alpha = Mathf.MoveTowards(cieco.alpha, 1, 0.1f);
                    }
                    else if (scope && scope.alpha != 1)
                    {
                        scope.alpha = Mathf.MoveTowards(scope.alpha, 1, .25f);
                    }
                    else
                    {
                        oscuramento = false;
                    }
                }
                else
                {
                    // Zooming out skips the fade and hides both layers at once.
                    if (cieco && cieco.alpha != 0)
                    {
                        cieco.alpha = 0;
                    }
                    if (scope && scope.alpha != 0)
                    {
                        scope.alpha = 0;
                    }
                }
            }
            else if (zooming)
            {
                if (cieco && cieco.alpha != 0)
                {
                    cieco.alpha = Mathf.MoveTowards(cieco.alpha, 0, 0.1f);
                }
            }
            else
            {
                if (cieco && cieco.alpha != 0)
                {
                    cieco.alpha = 0;
                }
                if (scope && scope.alpha != 0)
                {
                    scope.alpha = 0;
                }
            }

            if (zooming)
            {
                if (aim.alpha != 0)
                {
                    aim.alpha = Mathf.MoveTowards(aim.alpha, 0, 0.1f);
                }
            }
            else
            {
                if (aim.alpha != 1)
                {
                    aim.alpha = Mathf.MoveTowards(aim.alpha, 1, 0.1f);
                }
            }
        }
        else if (zooming)
        {
            if (aim && aim.alpha != 0)
            {
                aim.alpha = Mathf.MoveTowards(aim.alpha, 0, 0.1f);
            }
        }
        else if (aim && aim.alpha != 1)
        {
            aim.alpha = Mathf.MoveTowards(aim.alpha, 1, 0.1f);
        }
    }

    public void SetWeaponIndex(int index)
    {
        weaponIndex = index;
        // Switching weapons always leaves zoom, and the scope check uses the new weapon's flag
        // because weaponIndex is set first.
        PlayOscuramento(true);
    }

    public void PlayOscuramento(bool zoom)
    {
        // The flag is inverted, so true turns zooming off; only scoped weapons start the blackout
        // sequence.
        if (enable.enableScope[weaponIndex])
        {
            oscuramento = true;
            zooming = !zoom;
        }
        else
        {
            zooming = !zoom;
        }
    }

    [Serializable]
    public class Scope
    {
        public bool[] enableScope;
    }
}
