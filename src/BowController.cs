/*
 * Drives a bow weapon with a per-frame state machine that moves from idle to drawing (reload) to
 * shot and back, while a physics-step routine sways the bow with player movement. Update starts a
 * draw whenever the bow is idle with arrows left. OnShot accepts a release only after more than a
 * second of draw and toggles zoom, and Shot fires the arrow after shotDelay in a coroutine. The
 * center-screen raycast in Update leaves the hit that the firing coroutine reads to report whether
 * an enemy was aimed at.
 */
using UnityEngine;
using System.Collections;
using System;

public class BowController : Weapon
{
    public FPSController FPSmotor;
    public Camera WeaponCamera;
    public Camera NormalCamera;
    public Camera FPSCamera;
    public Animator animator;
    public GameObject arrow;
    public GameObject Bullet;
    public Animation animation;
    public Audio audio;
    public Ammo ammo;
    /// <summary>
    /// Raised once per fired arrow, with true when the aimed collider has an AS_BulletHiter.
    /// </summary>
    public static GunEvent shotEvent = new GunEvent();
    public static GunEvent zoomEvent = new GunEvent();
    public static GunEvent upArmsEvent = new GunEvent();
    public bool Active = true;
    public float MouseSensitive = 2f;
    public float MouseSensitiveZoom = 0.25f;
    public float LifeTimeBullet = 5f;
    [HideInInspector]
    public float noiseX, noiseY;
    [HideInInspector]
    public float fovTemp;

    public Vector2 Offset = Vector2.zero;
    
    private float shotTime = 0;
    private float reloadTime = 0;
    private float boltTime = 0;
    private bool upArms;

    public float shotDelay;
    public float KickPower;
    public int Spread;
    public float shotDistance;
    public float shotDistanceZoom;

    [Serializable]
    public class Animation
    {
        public string idle;
        public string startShot;
        public string endShot;
        public string bolt;
    }

    [Serializable]
    public class Audio
    {
        public AudioSource audioSource;
        public AudioClip startShot;
        public float startShotDelay;
        public AudioClip endShot;
        public float endShotDelay;
    }

    [Serializable]
    public class Ammo
    {
        public int ammo;
        public int returnAmmo;
    }

    private Ray ray;
    private RaycastHit hit;

    private Quaternion rotationTemp;
    private Vector3 positionTemp;

    /// <summary>
    /// Resets every timer and zoom so a re-enabled bow starts from idle with the arrow shown.
    /// </summary>
    public override void SetActive(bool active)
    {
        Active = active;

        gameObject.SetActive(active);
        Zooming = false;
        shotTime = 0;
        reloadTime = 0;
        boltTime = 0;
        OnIdle();
    }

    // Use this for initialization
    void Start ()
    {
        FPSmotor = GetComponentInParent<FPSController>();
        animator = GetComponentInChildren<Animator>();
        // This starting local pose is the rest point that FixedUpdate's bobbing and sway lerp back
        // toward.
        positionTemp = transform.localPosition;
        rotationTemp = transform.localRotation;
        WeaponCamera = GameObject.Find("WeaponCamera").GetComponent<Camera>();
        FPSCamera = GameObject.Find("FPSCamera").GetComponent<Camera>();
        // Both references resolve to the same camera found by name, so the scene needs GameObjects
        // named WeaponCamera and FPSCamera before Start runs.
        NormalCamera = GameObject.Find("FPSCamera").GetComponent<Camera>();
        OnIdle();

        if (NormalCamera)
        {
            NormalCamera.GetComponent<Camera>().fieldOfView = 60;
            fovTemp = NormalCamera.GetComponent<Camera>().fieldOfView;
        }
    }

    void FixedUpdate()
    {
        if (!FPSmotor || !Active)
            return;

        // Half the controller speed, clamped to 0..10, picks a tier. Above 2, the amplitudes are
        // 0.06 vertical and 0.04 horizontal. Below 1, runMultiply is 0, so cos gives 1 and sin
        // gives 0, which leaves a fixed 0.015 vertical offset with no sway.
        float speed = FPSmotor.motor.controller.velocity.magnitude * 0.5f;
        speed = Mathf.Clamp(speed, 0, 10);

        float runMultiply = 0;
        float Roffset = 0.1f;
        float Toffset = 0.1f;

        if (speed > 2)
        {
            runMultiply = 1.4f;
            Roffset = 0.2f;
            Toffset = 0.2f;
        }
        else if (speed < 1)
        {
            runMultiply = 0;
            Roffset = 0.05f;
            Toffset = 0.05f;
        }
        else
        {
            runMultiply = 1f;
            Roffset = 0.1f;
            Toffset = 0.1f;
        }

        var bobbingY = Mathf.Cos(Time.time * 10 * runMultiply) * 0.3f * Roffset;
        var bobbingX = Mathf.Sin(Time.time * 5 * runMultiply) * 0.2f * Toffset;

        if (!Zooming)
        {
            // Lerping by fixedDeltaTime*4 closes a fixed fraction of the gap each step, for
            // example 0.08 at a 0.02 s step, so the bow eases instead of snapping. Roll adds 7
            // degrees per unit of strafe direction.
            transform.localPosition = Vector3.Lerp(transform.localPosition, positionTemp + new Vector3(bobbingX, bobbingY, 0), Time.fixedDeltaTime * 4f);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(rotationTemp.eulerAngles.x + FPSmotor.rotationDif.x, rotationTemp.eulerAngles.y + FPSmotor.rotationDif.y, rotationTemp.eulerAngles.z + FPSmotor.direction.x * 7), Time.fixedDeltaTime * 3f);
        }
        else
        {
            // While zoomed, the bob amplitude is halved.
            transform.localPosition = Vector3.Lerp(transform.localPosition, positionTemp + new Vector3(bobbingX / 2, bobbingY / 2, 0), Time.fixedDeltaTime * 4f);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(rotationTemp.eulerAngles.x + FPSmotor.rotationDif.x, rotationTemp.eulerAngles.y + FPSmotor.rotationDif.y, rotationTemp.eulerAngles.z + FPSmotor.direction.x * 7), Time.fixedDeltaTime * 3f);
        }

        FPSmotor.noiseX = noiseX;
        FPSmotor.noiseY = noiseY;
    }

    // Update is called once per frame
    void Update ()
    {
        ammoLabel = "" + ammo.ammo;
        BHWeaponEventAggregator.ammoWeaponEvent.Invoke(ammoLabel);

        if (FPSmotor)
        {
            if (Zooming)
            {
                FPSmotor.sensitivityXMult = MouseSensitiveZoom;
                FPSmotor.sensitivityYMult = MouseSensitiveZoom;
                FPSmotor.Noise = true;
            }
            else
            {
                FPSmotor.sensitivityXMult = MouseSensitive;
                FPSmotor.sensitivityYMult = MouseSensitive;
                FPSmotor.Noise = false;
            }            
        }

        // Idle lasts only one frame when arrows remain, because OnReload immediately starts the
        // next draw; with zero ammo the bow stays idle.
        if (state == GunState.idle)
        {
            animator.CrossFade(animation.idle, 0);

            if (ammo.ammo > 0)
                OnReload();
        }

        if (state == GunState.reload)
        {
            animator.CrossFade(animation.startShot, 0);
            // reloadTime counts only once the animator has actually entered the draw state, so
            // cross-fade frames don't shorten the one-second draw that OnShot requires.
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(animation.startShot))
            {
                reloadTime += Time.deltaTime;
            }
        }
        
        if (state == GunState.shot)
        {
            AnimatorStateInfo animationInfo = animator.GetCurrentAnimatorStateInfo(0);
            float animationTime = animationInfo.length;
            shotTime += Time.deltaTime;

            // Returns to idle after one length of whatever state the animator is in, measured from
            // the reset of shotTime in OnShot or Shot.
            if (shotTime >= animationTime)
                OnIdle();
               
        }

        if (state == GunState.bolt)
        {
            animator.CrossFade(animation.bolt, 0);

            if (animator.GetCurrentAnimatorStateInfo(0).IsName(animation.bolt))
            {
                AnimatorStateInfo animationInfo = animator.GetCurrentAnimatorStateInfo(0);
                float animationTime = animationInfo.length;
                boltTime += Time.deltaTime;

                if (boltTime >= animationTime)
                    OnIdle();
            }
        }

            
        ray = FPSCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        if (Physics.Raycast(ray, out hit))
        {
            //Show debug ray
            Debug.DrawLine(ray.origin, hit.point, Color.red);
        }
    }

    void OnIdle()
    {
        state = GunState.idle;
        arrow.SetActive(true);
    }

    public void OnReload()
    {
        state = GunState.reload;
        reloadTime = 0;
        StartCoroutine(SoundPlay(audio.startShotDelay, audio.startShot));
    }

    public void OnBolt()
    {
        state = GunState.bolt;
        boltTime = 0;
    }

    public override void OnShot()
    {
        // A release is accepted only after more than one second in the draw state; it flips zoom
        // and sets camera noise to match.
        if (state == GunState.reload && reloadTime > 1)
        {
            state = GunState.shot;
            shotTime = 0;

            Zooming = !Zooming;
            FPSmotor.Noise = Zooming;
        }
    }

    public override void Zoom()
    {
    }

    public override void Shot()
    {
        shotTime = 0;
        StartCoroutine(Shot(shotDelay));
    }

    public override void RetutnAmmo()
    {
        ammo.ammo = ammo.returnAmmo;
    }

    private IEnumerator Shot(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Firing is skipped if the release animation is already playing or no arrows remain, which
        // also absorbs repeated Shot calls during the delay.
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animation.endShot) && ammo.ammo > 0)
        {
            animator.Play(animation.endShot);

            if (Bullet)
            {
                // A screen point at depth 0 maps to the camera's own position, so the arrow spawns
                // there.
                Vector3 position = FPSCamera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
              
                GameObject newBullet = Instantiate(Bullet, position, FPSCamera.gameObject.transform.rotation);

                // Integer Random.Range excludes its maximum, so each axis gets -Spread..Spread-1
                // plus the offset, scaled by 0.001. With Spread 10 and Offset.x 2, x adds -0.008
                // to 0.011 to the unit forward.
                newBullet.transform.forward = FPSCamera.transform.forward + new Vector3(UnityEngine.Random.Range(-Spread, Spread) + Offset.x, UnityEngine.Random.Range(-Spread, Spread) + Offset.y, UnityEngine.Random.Range(-Spread, Spread)) * 0.001f;

                Destroy(newBullet, LifeTimeBullet);
            }


            if (FPSmotor)
            {
                FPSmotor.Stun(KickPower);
            }

            ammo.ammo--;

            StartCoroutine(SoundPlay(audio.endShotDelay, audio.endShot));

            bool enemy = false;

            if (hit.collider && hit.collider.gameObject.GetComponent<AS_BulletHiter>())
                enemy = true;

            shotEvent.Invoke(enemy);
            // The nocked arrow model stays hidden until OnIdle shows it again.
            arrow.SetActive(false);
        }
    }

    public void OffsetAdjust(Vector2 adj)
    {
        // Adjustments accumulate and bias the x and y direction of every later arrow.
        Offset += adj;
    }

    IEnumerator SoundPlay(float delay, AudioClip sound)
    {
        yield return new WaitForSeconds(delay);
        // PlayOneShot lets delayed clips overlap instead of cutting off a sound that is already
        // playing.
        audio.audioSource.PlayOneShot(sound);
    }
}
