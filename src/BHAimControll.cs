/*
 * Animates the crosshair parts of the selected weapon in response to movement input and weapon
 * events. Each frame, while either input axis goes past 0.25 in either direction, every part
 * slides toward its to position, otherwise back toward from. A shot event snaps parts to Shot and,
 * on a hit, shows the hit overlay, which then fades. weaponIndex, set by the weapon-choice event,
 * picks the set that every method uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class BHAimControll : MonoBehaviour
{
    public static BHAimControll instance;
    [System.Serializable]
    public class Aim
    {
        public Transform aim;
        public Vector3 from;
        public Vector3 to;
        public Vector3 Shot;
        public float speed;
    }

    [System.Serializable]
    public class Aims
    {
        public Aim[] aim;
    }

    public Aims[] aims;
    public CanvasGroup hitImage;
    private float move;
    private bool AinActive;
    private bool colorSwich;
    public int weaponIndex = 0;
    private void OnEnable()
    {
        // Listeners are added on enable and removed on disable, so the crosshair reacts to events
        // only while enabled.
        BHWeaponEventAggregator.weaponShotEvent.AddListener(SetAim);
        BHWeaponEventAggregator.chooseWeaponEvent.AddListener(SetWeaponIndex);
        WeaponController.upArmsEvent.AddListener(UpArms);
    }

    private void OnDisable()
    {
        BHWeaponEventAggregator.weaponShotEvent.RemoveListener(SetAim);
        BHWeaponEventAggregator.chooseWeaponEvent.RemoveListener(SetWeaponIndex);
        WeaponController.upArmsEvent.RemoveListener(UpArms);

    }

    void Awake()
    {
        instance = this;
    }

    public void SetActive()
    {
        for (int i = 0; i < aims[weaponIndex].aim.Length; i++)
        {
            // Resets parts to the local origin; Update then moves them back toward from or to on
            // later frames.
            aims[weaponIndex].aim[i].aim.localPosition = Vector3.zero;
        }
    }

    private void Update()
    {
        
        if (AinActive)
        {
            for (int i = 0; i < aims[weaponIndex].aim.Length; i++)
            {
                if (aims[weaponIndex].aim[i].aim.localPosition != aims[weaponIndex].aim[i].to)
                {
                    // speed is a per-frame step in local units, not scaled by deltaTime, so the
                    // motion rate depends on frame rate.
                    aims[weaponIndex].aim[i].aim.localPosition = Vector3.MoveTowards(aims[weaponIndex].aim[i].aim.localPosition, aims[weaponIndex].aim[i].to, aims[weaponIndex].aim[i].speed);
                }
            }
        }
        else
        {
            for (int i = 0; i < aims[weaponIndex].aim.Length; i++)
            {
                if (aims[weaponIndex].aim[i].aim.localPosition != aims[weaponIndex].aim[i].from)
                {
                    aims[weaponIndex].aim[i].aim.localPosition = Vector3.MoveTowards(aims[weaponIndex].aim[i].aim.localPosition, aims[weaponIndex].aim[i].from, aims[weaponIndex].aim[i].speed);
                }
            }
        }

        if (hitImage.alpha > 0)
        {
            // Fades by 0.1 per frame, so an overlay at alpha 1 is gone after ten frames.
            hitImage.alpha = Mathf.MoveTowards(hitImage.alpha, 0, 0.1f);
        }
		 
		// The dead zone is 0.25 on each axis; input of exactly 0.25 counts as idle.
		if (CnControls.CnInputManager.GetAxis("Horizontal") > 0.25f || CnControls.CnInputManager.GetAxis("Horizontal") < -0.25f || CnControls.CnInputManager.GetAxis("Vertical") > 0.25f || CnControls.CnInputManager.GetAxis("Vertical") < -0.25f)
        {
            if (!AinActive)
            {
                AinActive = true;
            }
        }
        else
        {
            if (AinActive)
            {
                AinActive = false;
            }
        }
        
    }

    public void SetAim(bool hit)
    {
        for (int i = 0; i < aims[weaponIndex].aim.Length; i++)
        {
            // Snaps parts straight to the recoil position; Update then eases them back toward to
            // or from.
            aims[weaponIndex].aim[i].aim.localPosition = aims[weaponIndex].aim[i].Shot;
        }
        if (hit) hitImage.alpha = 1;
    }

    public void SetWeaponIndex(int index)
    {
        // The index must be within aims, since every other method indexes aims with it.
        weaponIndex = index;
    }

    public void UpArms(bool value)
    {
        // Only the current weapon's parts are tinted, red when value is true and white otherwise,
        // so parts of other weapons keep their earlier color.
        for (int i = 0; i < aims[weaponIndex].aim.Length; i++)
        {
            if (value)
            {
                aims[weaponIndex].aim[i].aim.GetComponent<Image>().color = Color.red;
            }
            else
            {
                aims[weaponIndex].aim[i].aim.GetComponent<Image>().color = Color.white;
            }
        }
        if (value)
        {
            hitImage.GetComponent<Image>().color = Color.red;
        }
        else
        {
            hitImage.GetComponent<Image>().color = Color.white;
        }
    }
}
