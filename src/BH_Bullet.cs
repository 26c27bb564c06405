/*
 * Plays a bullet-camera sequence for a shot. FlightBullets takes the raycast hit and, if its
 * distance lies inside the current bullet's range, puts this object at the muzzle, picks a camera
 * mode, slows time, swaps cameras, sends the action state and detaches. Update then moves the
 * bullet toward the hit point and runs the mode's handler each frame. After arrival, each handler
 * restores the time scale, hides its objects, sends the normal state and reattaches the object to
 * its stored parent. All modes share the global Time.timeScale.
 */
using System.Collections.Generic;
using UnityEngine;

public class BH_Bullet : MonoBehaviour
{
    /// <summary>
    /// Per-bullet setup: the model, its spin speed and the open distance window in which a hit
    /// triggers the sequence.
    /// </summary>
    [System.Serializable]
    public class Bullets
    {
        public GameObject bulletObj;
        public float speedRotBulletToFly;
        public float minimumDistanceOfDefeat;
        public float maximumDistanceOfDefeat;
    }

    public enum TypeAcktion { FlyingPastTheCamera, CameraTracking, SlowMotion }

    public TypeAcktion typeAcktion;
    public Bullets[] bullets;
    public List<GameObject> camera = new List<GameObject>();
    public GameObject bulletCamera;
    public float CameraFieldMin;
    public float CameraFieldMax;

    private float timeDirection;
    private float timeFly;
    private float StartPawerBullet;
    /// <summary>
    /// Selects which bullets entry all methods use.
    /// </summary>
    public int identifiBuletIndex;
    private bool fly;
    private RaycastHit hitedBullet;
    private Transform targetCam;
    private Vector3 randomCam;
    private Vector3 smooth;
    private Transform parent;

    private void Start()
    {
        // The weapon and normal cameras from the parent WeaponController are turned off while the
        // bullet camera runs and back on afterwards.
        camera.Clear();
        camera.Add(GetComponentInParent<WeaponController>().WeaponCamera.gameObject);
        camera.Add(GetComponentInParent<WeaponController>().NormalCamera.gameObject);
        if (gameObject.activeSelf) gameObject.SetActive(false);
        // Stored so the object can be reattached after FlightBullets detaches it.
        parent = transform.parent;
    }

    private void SetActive(int index)
    {
        identifiBuletIndex = index;
    }

    private void Update()
    {
        if (fly)
        {
            // Scaled by deltaTime, so lowering timeScale slows the bullet too. The equality checks
            // below rely on MoveTowards landing exactly on the point.
            transform.position = Vector3.MoveTowards(transform.position, hitedBullet.point, StartPawerBullet * Time.deltaTime);
            if (transform.position == hitedBullet.point && bullets[identifiBuletIndex].bulletObj.activeSelf)
            {
                bullets[identifiBuletIndex].bulletObj.SetActive(false);
            }
            if (typeAcktion == TypeAcktion.FlyingPastTheCamera) FlyingPastTheCamera();
            if (typeAcktion == TypeAcktion.CameraTracking) CameraTracking();
            if (typeAcktion == TypeAcktion.SlowMotion) SlowMotion();

            // While flying, the Pause and Energy menu states force timeScale to 0 each frame.
            if (NGameMenu.Instance != null)
            {
                if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause || 
                    NGameMenu.Instance.State == NGameMenu.NGameMenuState.Energy)
                    SetTimeScale(0);
            }
        }
    }

    public void FlightBullets(RaycastHit hited, float speed, Transform muzzle, Transform hitTarget)
    {
        // Both bounds are strict. With a range of 50 to 300, a hit at exactly 50 starts nothing.
        if (hited.distance > bullets[identifiBuletIndex].minimumDistanceOfDefeat &&
            hited.distance < bullets[identifiBuletIndex].maximumDistanceOfDefeat)
        {
            transform.position = muzzle.transform.position;
            transform.rotation = muzzle.transform.rotation;
            targetCam = hitTarget;
            hitedBullet = hited;
            StartPawerBullet = speed;
            timeDirection = 0;
            timeFly = 0;
            // Random.Range with ints excludes the upper bound, so this yields 0 or 1:
            // FlyingPastTheCamera or CameraTracking.
            typeAcktion = (TypeAcktion)Random.Range(0, 2);
            // Since the bullet now sits at the muzzle, the camera goes 20% of the way from the hit
            // point back toward the muzzle. A 100-unit shot puts it about 20 units from the
            // target, plus jitter.
            if (typeAcktion == TypeAcktion.FlyingPastTheCamera) SelectionActionCamera(0.2f);
            if (typeAcktion == TypeAcktion.CameraTracking)
            {
                // Tracking starts the camera at the muzzle facing along the bullet, with a fixed
                // offset that MoveCamera keeps adding.
                SelectionActionCamera(muzzle);
                randomCam = RandomOffset();
            }
            SetTimeScale(0.75f);
            if(typeAcktion != TypeAcktion.SlowMotion) EnabledObjects(true);
            else EnabledObjectsSlowMotion(true);
            fly = true;
            BHWeaponEventAggregator.SwichState(BHWeaponEventAggregator.State.action);
            transform.parent = null;
        }
    }

    private void SlowMotion()
    {
        // After arrival, time climbs 0.75 per frame, for example 0.1 to 0.85 to 1, and the next
        // frame ends the sequence. Before arrival, time eases down toward 0.1.
        if (transform.position == hitedBullet.point)
        {
            if (Time.timeScale < 1)
                Time.timeScale = Mathf.MoveTowards(Time.timeScale, 1, 0.75f);
            else
            {
                SetTimeScale(1);
                EnabledObjectsSlowMotion(false);
                fly = false;
                BHWeaponEventAggregator.SwichState(BHWeaponEventAggregator.State.normal);
                transform.parent = parent;
            }
        }
        else if (Time.timeScale > 0.1f)
            Time.timeScale = Mathf.MoveTowards(Time.timeScale, 0.1f, 0.75f);
    }

    private void CameraTracking()
    {
        // Squared distance, so 50 means about 7.07 units.
        float dist = (hitedBullet.point - transform.position).sqrMagnitude;
        if (dist > 50)
        {
            MoveCamera(transform);
            FollowCamera(transform, 100);
            // Time scale follows shot length: a 200-unit hit gives 0.2.
            SetTimeScale(hitedBullet.distance / 1000);
            if (bulletCamera.GetComponent<Camera>().fieldOfView != CameraFieldMin)
                bulletCamera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(bulletCamera.GetComponent<Camera>().fieldOfView, CameraFieldMin, 0.01f);
        }
        else
        {
            // Near the end the camera turns to face the collider that was hit.
            FollowCamera(hitedBullet.collider.transform, 3);
            SetTimeScale(0.5f);
            if (bulletCamera.GetComponent<Camera>().fieldOfView != CameraFieldMax)
                bulletCamera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(bulletCamera.GetComponent<Camera>().fieldOfView, CameraFieldMax, 0.01f);
        }
        if (transform.position == hitedBullet.point)
        {
            // The time scale is 0.5 here, so 2 seconds of scaled time is about 4 real seconds.
            timeFly += Time.deltaTime;
            if (timeFly > 2f)
            {
                SetTimeScale(1f);
                EnabledObjects(false);
                fly = false;
                BHWeaponEventAggregator.SwichState(BHWeaponEventAggregator.State.normal);
                transform.parent = parent;
            }
        }

        BulletRotation();
    }

    private void FlyingPastTheCamera()
    {
        float dist = (bulletCamera.transform.position - transform.position).sqrMagnitude;
        // The squared distance is never negative, so this means within 1 unit of the camera. Each
        // frame time moves 75% of the way toward 0.00075 near the camera, or toward 0.1 elsewhere.
        if (dist < 1 && dist > -1) Time.timeScale = Mathf.Lerp(Time.timeScale, 0.00075f, 0.75f);
        else if (Time.timeScale != 1) Time.timeScale = Mathf.Lerp(Time.timeScale, 0.1f, 0.75f);
        // On arrival the camera turns to the hitTarget given to FlightBullets.
        if (transform.position == hitedBullet.point)
        {
            FollowCamera(targetCam, 0.5f);
            if (bulletCamera.GetComponent<Camera>().fieldOfView != CameraFieldMax)
                bulletCamera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(bulletCamera.GetComponent<Camera>().fieldOfView, CameraFieldMax, 0.01f);
            SetTimeScale(0.5f);
            timeFly += Time.deltaTime;
            if (timeFly > 2f)
            {
                SetTimeScale(1f);
                EnabledObjects(false);
                fly = false;
                BHWeaponEventAggregator.SwichState(BHWeaponEventAggregator.State.normal);
                transform.parent = parent;
            }
        }
        else
        {
            FollowCamera(transform, 0.5f);
            if (bulletCamera.GetComponent<Camera>().fieldOfView != CameraFieldMin)
                bulletCamera.GetComponent<Camera>().fieldOfView = Mathf.Lerp(bulletCamera.GetComponent<Camera>().fieldOfView, CameraFieldMin, 0.01f);
        }

        BulletRotation();
    }

    /// <summary>
    /// Unscaled time keeps the spin at full speed during slow motion.
    /// </summary>
    private void BulletRotation()
    {
        bullets[identifiBuletIndex].bulletObj.transform.Rotate(Vector3.forward * Time.unscaledDeltaTime * bullets[identifiBuletIndex].speedRotBulletToFly);
    }

    /// <summary>
    /// Lerp with t equal to 1 returns the target, so the camera snaps to the bullet plus randomCam
    /// each frame.
    /// </summary>
    private void MoveCamera(Transform target)
    {
        Vector3 targetPos = new Vector3(
            target.position.x + randomCam.x,
            target.position.y + randomCam.y,
            target.position.z + randomCam.z);
        bulletCamera.transform.position = Vector3.Lerp(bulletCamera.transform.position, targetPos, 1);
    }

    /// <summary>
    /// Each axis lies in the range -0.25 to 0.25.
    /// </summary>
    private Vector3 RandomOffset()
    {
        Vector3 center = Vector3.zero;
        center = new Vector3(center.x + UnityEngine.Random.Range(-0.25f, 0.25f),
            center.y + UnityEngine.Random.Range(-0.25f, 0.25f),
            center.z + UnityEngine.Random.Range(-0.25f, 0.25f));
        return center;
    }

    private void SelectionActionCamera(float factor)
    {
        bulletCamera.transform.position = (transform.position - hitedBullet.point) * factor + hitedBullet.point;
        bulletCamera.transform.position = new Vector3(
            bulletCamera.transform.position.x + UnityEngine.Random.Range(-0.25f, 0.25f),
            bulletCamera.transform.position.y + UnityEngine.Random.Range(-0.25f, 0.25f),
            bulletCamera.transform.position.z + UnityEngine.Random.Range(-0.25f, 0.25f));
    }

    private void SelectionActionCamera(Transform position)
    {
        bulletCamera.transform.position = position.position;
        bulletCamera.transform.rotation = transform.rotation;
    }

    /// <summary>
    /// True detaches the object, shows the bullet and its camera, and turns the player cameras off.
    /// False reverses this and deactivates this object, which stops its Update.
    /// </summary>
    private void EnabledObjects(bool enabled)
    {
        if(enabled) gameObject.transform.SetParent(null);
        gameObject.SetActive(enabled);
        bulletCamera.SetActive(enabled);
        bullets[identifiBuletIndex].bulletObj.SetActive(enabled);
        for (int i = 0; i < camera.Count; i++)
        {
            camera[i].SetActive(!enabled);
        }
    }

    /// <summary>
    /// Slow motion leaves the cameras as they are and only toggles the object and the bullet model.
    /// </summary>
    private void EnabledObjectsSlowMotion(bool enabled)
    {
        gameObject.SetActive(enabled);
        bullets[identifiBuletIndex].bulletObj.SetActive(enabled);
    }

    /// <summary>
    /// Only the camera's facing changes here; it turns toward target.
    /// </summary>
    void FollowCamera(Transform target, float step)
    {
        smooth = Vector3.MoveTowards(smooth, target.position, step);
        bulletCamera.transform.LookAt(target);
    }

    /// <summary>
    /// Time.timeScale is global and affects all scaled time in the game.
    /// </summary>
    private void SetTimeScale(float value)
    {
        Time.timeScale = value;
    }
}
