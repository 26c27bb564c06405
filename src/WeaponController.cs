/*
 * Runs one first-person gun as a state machine over the inherited state field (idle, shot, bolt,
 * reload). Update moves a state on once the animator has played the matching clip for its length,
 * and FixedUpdate adds movement bobbing and sway and slides the weapon camera between its rest and
 * zoom poses. Update also casts a ray from the screen centre every frame, and the hit it stores is
 * what the Shot coroutine fires at, with damage applied after a delay set by distance. Start needs
 * scene objects named WeaponCamera, FPSCamera and NormalWeaponPosition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeaponController : Weapon
{
    public bool Active = true;    
    public bool bolt = false;
    public bool scope = false;
    public bool chargeNumberCartridges = false;
    private bool conservazioneZoom;

    public float MouseSensitive = 2f;
    /// <summary>
    /// Applied as the FPSController's look multipliers while zooming; MouseSensitive applies
    /// otherwise.
    /// </summary>
    public float MouseSensitiveZoom = 0.25f;

    private bool zoom;
    public FPSController FPSmotor;
    public Camera WeaponCamera;
    public Camera NormalCamera, FPSCamera;
    public Animator animator;
    public BH_Bullet Bullet;

    public float noiseX;
    public float noiseY;
    /// <summary>
    /// The field of view eased back to when not zooming; Start sets it to 60.
    /// </summary>
    public float fovTemp;

    /// <summary>
    /// Ranges for raising the arms at a target: AutoshotDistance when not zooming,
    /// AutoShotDistanceZoom when zooming.
    /// </summary>
    public float AutoshotDistance;
    public float AutoShotDistanceZoom;
    public float MaxShotDistance;

    public float LifeTimeBullet = 5f;
    public Vector2 Offset = Vector2.zero;
    public int Spread;

    /// <summary>
    /// Target fields of view while zooming, chosen by IndexZoom, which ZoomDelta sets directly; it
    /// must be a valid index here whenever the list is not empty.
    /// </summary>
    public List<int> ZoomFOVLists = new List<int>();
    public bool shotToAnimations = false;
    public float firingRate = 0;
    /// <summary>
    /// Seconds spent in the shot, reload, closing reload_bolt and bolt clips, compared in Update
    /// with the clip length to leave the state.
    /// </summary>
    private float shotTime, reloadTime, reloadEndTime, boltTime;
    private float playbackTimeR;

    private int IndexZoom;

    /// <summary>
    /// Rounds moved in by the current Reload; with chargeNumberCartridges the reload_one clip
    /// repeats until iteratorAmmo, counted up by OnLoopAnimation, reaches it.
    /// </summary>
    private int numberAmmo;
    private int iteratorAmmo;
    
    /// <summary>
    /// upArms is the last value sent through upArmsEvent; startreload and endreload mark the phases
    /// of a cartridge-by-cartridge reload.
    /// </summary>
    private bool 
    upArms,
    startreload,
    endreload,
    plaingreload;

    private Quaternion rotationTemp;
    private Vector3 positionTemp;
    public LayerMask layerMask;
    private Ray ray;
    /// <summary>
    /// Latest screen-centre raycast from Update, read when the Shot coroutine resumes, so a shot
    /// uses the aim at the moment it fires rather than when it was requested.
    /// </summary>
    private RaycastHit hit;
    
    public static GunEvent shotEvent = new GunEvent();
    public static GunEvent zoomEvent = new GunEvent();
    public static GunEvent upArmsEvent = new GunEvent();

    [Serializable]
    public class Position
    {
        /// <summary>
        /// StartPos and WeaponCam are replaced in Start by the scene objects NormalWeaponPosition
        /// and WeaponCamera; ZoomPos is the pose the weapon camera moves to while zooming.
        /// </summary>
        public Transform StartPos;
        private Quaternion StartRot;
        public Transform WeaponCam;
        public Transform ZoomPos;
    }

    public Position position;

    [Serializable]
    public class Animation
    {
        public string idle;
        public string shot;
        public string reload;
        public string bolt;
    }    

    [Serializable]
    public class Audio
    {
        public AudioSource audioSource;
        public AudioClip shot;
        public AudioClip shotTimeScale;
        public float shotDelay;
        public AudioClip reload;
        public float reloadDelay;
        public AudioClip bolt;
        public float boltDelay;
        public AudioClip shell;
        public float shellDelay;
    }

    [Serializable]
    public class Effect
    {
        public GameObject particleSystem;
        public Transform muzzleTransform;
        public GameObject shell;
        public Transform shellTransform;
        public float shellTime;
        public bool shellReload;
        public GameObject ParticleHit;

    }

    [Serializable]
    public class Ammo
    {
        /// <summary>
        /// ammo is the rounds loaded, ammoPack the count a full load holds, ClipSize the reserve
        /// that Reload draws from, and returnAmmo the reserve RetutnAmmo restores; Damage is read
        /// when a hit lands.
        /// </summary>
        public float Damage;
        public int Clip;
        public int ClipSize;
        public int ammo;
        public int ammoPack;
        public int returnAmmo;
        public bool hideAmmoPack;
    }

    public float shotDelay;
    public float KickPower;
    public Animation animation;
    public Audio audio;
    public Effect effect;
    public Ammo ammo;

    bool iszoom = false;
    /// <summary>
    /// Also drops zoom and the shot, reload and bolt timers, and puts the weapon one unit below its
    /// rest pose so FixedUpdate eases it back up into view.
    /// </summary>
    public override void SetActive(bool active)
    {
        this.Active = active;
        gameObject.SetActive(active);
        this.Zooming = false;
        this.IndexZoom = 0;
        this.transform.localPosition = positionTemp - Vector3.up;
        shotTime = 0;
        reloadTime = 0;
        boltTime = 0;
    }

    // The rest pose FixedUpdate eases back to, kept before any SetActive moves the weapon.
    void Awake()
    {
        positionTemp = transform.localPosition;
        rotationTemp = transform.localRotation;
    }

    void Start()
    {
        // Components and cameras are looked up by name at start; NormalCamera and FPSCamera both
        // end up as the FPSCamera object's camera.
        FPSmotor = GetComponentInParent<FPSController>();
        animator = GetComponentInChildren<Animator>();
        WeaponCamera = GameObject.Find("WeaponCamera").GetComponent<Camera>();
        FPSCamera = GameObject.Find("FPSCamera").GetComponent<Camera>();

        NormalCamera = GameObject.Find("FPSCamera").GetComponent<Camera>();
        position.StartPos = GameObject.Find("NormalWeaponPosition").transform;
        position.WeaponCam = GameObject.Find("WeaponCamera").transform;

        // An empty load starts in reload, if OnReload's conditions allow it, rather than in idle.
        if (ammo.ammo == 0)
        {
            OnReload();
        }
        else
        {
            OnIdle();
        }

        if (NormalCamera)
        {
            // Fixes the base field of view at 60 and records it as the value unzoomed frames
            // return to.
            NormalCamera.GetComponent<Camera>().fieldOfView = 60;
            fovTemp = NormalCamera.GetComponent<Camera>().fieldOfView;
        }
    }

    void FixedUpdate()
    {
        if (!FPSmotor || !Active) return;

        // Speed is half the controller's velocity, clamped to 0..10, and picks one of three bob
        // bands; a velocity of 6 gives speed 3, so the weapon bobs vertically by cos(14t) times
        // 0.06 and sideways by sin(7t) times 0.04.
        float speed = FPSmotor.motor.controller.velocity.magnitude * 0.5f;
        speed = Mathf.Clamp(speed, 0, 10);
        float factorSpeed = 0;
        float yM = 0.1f, xM = 0.1f;
        if (speed > 2)
        {
            factorSpeed = 1.4f;
            yM = 0.2f;
            xM = 0.2f;
        }
        else if (speed < 1)
        {
            // With factorSpeed 0 the cosine stays at 1 and the sine at 0, so a nearly still player
            // gets a fixed small lift instead of motion.
            factorSpeed = 0;
            yM = 0.05f;
            xM = 0.05f;
        }
        else
        {
            factorSpeed = 1;
            yM = 0.1f;
            xM = 0.1f;
        }
        float bobbingYFactor = Mathf.Cos(Time.time * 10 * factorSpeed) * 0.3f * yM;
        float bobbingXFactor = Mathf.Sin(Time.time * 5 * factorSpeed) * 0.2f * xM;

        if (!Zooming)
        {
            // Eases toward the bobbed rest pose and toward a rotation that follows the
            // FPSController's look delta and rolls with its sideways direction; vertical bob is
            // halved here.
            transform.localPosition = Vector3.Lerp(transform.localPosition, positionTemp + new Vector3(bobbingXFactor, bobbingYFactor / 2, 0), Time.fixedDeltaTime * 4);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(rotationTemp.eulerAngles.x + FPSmotor.rotationDif.x, rotationTemp.eulerAngles.y + FPSmotor.rotationDif.y, rotationTemp.eulerAngles.z + FPSmotor.direction.x * 7), Time.fixedDeltaTime * 3);
        }
        else
        {
            // Zooming cuts the bob to a fifth, zeroes pitch and reduces the roll from 7 to 2
            // degrees per unit of sideways direction.
            transform.localPosition = Vector3.Lerp(transform.localPosition, positionTemp + new Vector3(bobbingXFactor / 5, bobbingYFactor / 5, 0), Time.fixedDeltaTime * 4);
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(0f, rotationTemp.eulerAngles.y + FPSmotor.rotationDif.y, rotationTemp.eulerAngles.z + FPSmotor.direction.x * 2), Time.fixedDeltaTime * 3);
        }
        FPSmotor.noiseX = noiseX;
        FPSmotor.noiseY = noiseY;

        // Notifies listeners only on frames where Zooming differs from the last value seen here.
        if (iszoom != Zooming)
        {
            BHWeaponEventAggregator.weaponZoomEvent.Invoke(this.iszoom);
            this.iszoom = Zooming;
        }

        // While zoomed outside bolt and reload, the weapon camera moves at most 0.025 units per
        // physics step toward ZoomPos; otherwise it returns to StartPos and turns faster (0.15
        // against 0.025).
        if ((Zooming) && !(state == Weapon.GunState.bolt) && !(state == Weapon.GunState.reload))
        {
            if (this.position.WeaponCam.position != this.position.ZoomPos.position)
            {
                this.position.WeaponCam.position = Vector3.MoveTowards(this.position.WeaponCam.position, this.position.ZoomPos.position, 0.025f);
                this.position.WeaponCam.rotation = Quaternion.Lerp(this.position.WeaponCam.rotation, position.ZoomPos.rotation, 0.025f);
                if (this.position.WeaponCam.position == this.position.ZoomPos.position)
                {
                    this.position.WeaponCam.position = this.position.ZoomPos.position;
                }
                return;
            }
            return;
        }
        else if (this.position.WeaponCam.position != this.position.StartPos.position)
        {
            this.position.WeaponCam.position = Vector3.MoveTowards(this.position.WeaponCam.position, this.position.StartPos.position, 0.025f);
            this.position.WeaponCam.rotation = Quaternion.Lerp(this.position.WeaponCam.rotation, position.StartPos.rotation, 0.15f);
        }
    }

    void Update()
    {
        if (Zooming)
        {
            if (ZoomFOVLists.Count > 0)
            {
                // Closes a tenth of the gap each frame: zooming from 60 toward 20 gives 56, then
                // 52.4, and so on.
                NormalCamera.GetComponent<Camera>().fieldOfView += (ZoomFOVLists[IndexZoom] - NormalCamera.GetComponent<Camera>().fieldOfView) / 10;
            }
        }
        else
        {
            NormalCamera.GetComponent<Camera>().fieldOfView += (fovTemp - NormalCamera.GetComponent<Camera>().fieldOfView) / 10;
        }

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

        // The label reads loaded / reserve, or their sum when hideAmmoPack is set; 3 loaded and 12
        // in reserve show as 3 / 12 or as 15.
        if (!this.ammo.hideAmmoPack)
        {
            this.ammoLabel = this.ammo.ammo.ToString() + " / " + this.ammo.ClipSize;
        }
        else
        {
            int total = this.ammo.ClipSize + this.ammo.ammo;
            this.ammoLabel = string.Empty + total;
        }
        BHWeaponEventAggregator.ammoWeaponEvent.Invoke(this.ammoLabel);
        // Tells listeners whether the load is below a full ammoPack.
        bool value = this.ammo.ammo != this.ammo.ammoPack;
        BHWeaponEventAggregator.weaponReloadEvent.Invoke(value);

        if ((state == Weapon.GunState.shot))
        {
            AnimatorStateInfo st = animator.GetCurrentAnimatorStateInfo(0);
            float time = st.length;
            shotTime += Time.deltaTime;
            // After the shot clip's length, the gun goes to idle (or to bolt when bolt is set) if
            // rounds remain, reloads if only the reserve has rounds, and otherwise stays in the
            // shot state.
            if (shotTime >= time)
            {
                if (this.ammo.ammo > 0)
                {
                    if (!bolt)
                    {
                        OnIdle();
                    }
                    else
                    {
                        OnBolt();
                    }
                }
                else
                {
                    if (this.ammo.ClipSize > 0)
                    {
                        OnReload();
                    }
                    
                }
            }
        }

        //Idle State//
        if (state == Weapon.GunState.idle)
        {
            if (!Zooming)
            {
                // Re-issued every idle frame; zooming switches the animator to a state named none.
                animator.CrossFade(animation.idle, .01f);
            }
            else
            {
                animator.CrossFade("none", 0.01f);
            }
        }

        //Bolt State//
        if (state == Weapon.GunState.bolt)
        {
            // The cross-fade is requested every frame and the timer only runs once the animator
            // reports the bolt state, so the clip's full length passes before returning to idle.
            animator.CrossFade(animation.bolt, 0);
            if (animator.GetCurrentAnimatorStateInfo(0).IsName(animation.bolt))
            {
                AnimatorStateInfo st = animator.GetCurrentAnimatorStateInfo(0);
                float time = st.length;
                boltTime += Time.deltaTime;

                if (boltTime >= time)
                {
                    OnIdle();
                }
            }
        }

        //Reload State//
        if (state == Weapon.GunState.reload)
        {
            // A single reload clip whose length ends the state, as with bolt.
            if (!chargeNumberCartridges) {
                animator.CrossFade(animation.reload, 0);
                if (animator.GetCurrentAnimatorStateInfo(0).IsName(animation.reload))
                {
                    AnimatorStateInfo st = animator.GetCurrentAnimatorStateInfo(0);
                    float time = st.length;
                    reloadTime += Time.deltaTime;
        
                    if (reloadTime >= time)
                    {
                        OnIdle();
                    }
                }
            }
            else {
                // Cartridge-by-cartridge reload in three phases: the reload clip until 90% played,
                // reload_one repeated until OnLoopAnimation has counted numberAmmo loops, then
                // reload_bolt for its length. With numberAmmo 3, three loops are needed before the
                // closing clip.
                if (!startreload)
                {
                    animator.CrossFade(animation.reload, 0);
                    if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.9f)
                    {
                        startreload = true;
                    }
                }
                if (startreload && !endreload)
                {
                    if (iteratorAmmo < numberAmmo)
                    {
                        animator.CrossFade("reload_one", 0f);
                    }
                    else
                    {
                        endreload = true;
                    }
                }
                if (endreload)
                {
                    animator.Play("reload_bolt");
                    if (animator.GetCurrentAnimatorStateInfo(0).IsName("reload_bolt"))
                    {
                        AnimatorStateInfo st = animator.GetCurrentAnimatorStateInfo(0);
                        float time = st.length;
                        reloadEndTime += Time.deltaTime;
        
                            if (reloadEndTime >= time)
                            {
                                // Resets every phase flag and counter so the next reload starts
                                // from the opening clip.
                                OnIdle();
                                startreload = false;
                                endreload = false;
                                plaingreload = false;
                                reloadEndTime = 0f;
                                numberAmmo = 0;
                                iteratorAmmo = 0;
                                reloadTime = 0f;
                            }
                    }
                }
            }
        }
        // Screen-centre ray from the FPS camera, unlimited range, filtered by layerMask.
        ray = FPSCamera.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, layerMask))
        {
            float dist = hit.distance;
            if (hit.collider)
            {
                // Raises the arms when a target with AS_BulletHiter lies within the range for the
                // current zoom mode; the event fires only on the change to true.
                if ((dist <= AutoshotDistance && !Zooming) || (dist <= AutoShotDistanceZoom && Zooming))
                {
                    if (hit.collider.gameObject.GetComponent<AS_BulletHiter>() && !upArms)
                    {
                        upArms = true;
                        upArmsEvent.Invoke(upArms);
                    }
                }
            }
            // Lowers them again when nothing is hit, the target is out of range or it lacks
            // AS_BulletHiter; when the ray hits nothing at all, upArms is left as it was.
            if (!hit.collider || dist >= AutoshotDistance && !Zooming || dist >= AutoShotDistanceZoom && Zooming || !hit.collider.gameObject.GetComponent<AS_BulletHiter>())
            {
                if (upArms)
                {
                    upArms = false;
                    upArmsEvent.Invoke(upArms);
                }
            }
        }
        
    }

    /// <summary>
    /// Each call counts one loaded cartridge in the chargeNumberCartridges reload.
    /// </summary>
    public void OnLoopAnimation() {
        iteratorAmmo++;
    }

    /// <summary>
    /// When entered while zoomed, re-applies the scope: since Zooming is true here, the weapon
    /// camera is switched off after 0.25 seconds.
    /// </summary>
    public override void Idle()
    {
        if (Zooming)
        {
            FPSmotor.Noise = Zooming;
            if (scope)
            {
                if (Zooming == true)
                {
                    StartCoroutine(Scope(0.25f, false));
                }
                else
                {
                    StartCoroutine(Scope(0f, true));
                }
            }
        }
    }

    /// <summary>
    /// Leaving zoom here means the scope branch always re-enables the weapon camera at once; a
    /// shell is ejected after shellTime on every bolt.
    /// </summary>
    public override void Bolt()
    {
        boltTime = 0;

        if (Zooming)
        {
            Zooming = !Zooming;
            FPSmotor.Noise = Zooming;
            if (scope)
            {
                if (Zooming == true)
                {
                    StartCoroutine(Scope(0.25f, false));
                }
                else
                {
                    StartCoroutine(Scope(0f, true));
                }
            }
        }
        if (audio.bolt)
        {
            StartCoroutine(SoundPlay(audio.boltDelay, audio.bolt));
        }
        StartCoroutine(ShellPlay(effect.shellTime));
    }

    public override void Reload()
    {
        reloadTime = 0;

        if (Zooming)
        {
            Zooming = !Zooming;
            FPSmotor.Noise = Zooming;
            if (scope)
            {
                if (Zooming == true)
                {
                    StartCoroutine(Scope(0.25f, false));
                }
                else
                {
                    StartCoroutine(Scope(0f, true));
                }
            }
        }

        // A reserve larger than a full load always covers the gap. With ammoPack 5 and 2 loaded, a
        // reserve of 10 gives 5 loaded and 7 left, while a reserve of 2 gives 4 loaded and 0 left;
        // numberAmmo records 3 or 2, and the counts change as the reload begins.
        if (ammo.ClipSize > this.ammo.ammoPack)
        {
            int missing = this.ammo.ammoPack - this.ammo.ammo;
            this.ammo.ammo += missing;
            this.ammo.ClipSize -= missing;
            this.numberAmmo = missing;
        }
        else
        {
            int missing = this.ammo.ammoPack - this.ammo.ammo;
            if (missing > this.ammo.ClipSize)
            {
                this.ammo.ammo += this.ammo.ClipSize;
                this.numberAmmo = this.ammo.ClipSize;
                this.ammo.ClipSize = 0;
            }
            else
            {
                this.ammo.ClipSize -= missing;
                this.ammo.ammo += missing;
                this.numberAmmo = missing;
            }
        }

        if (audio.reload)
        {
            StartCoroutine(SoundPlay(audio.reloadDelay, audio.reload));
        }
        // A reload only ejects a shell when shellReload is set and a shell prefab exists.
        if (effect.shellReload && effect.shell)
        {
            StartCoroutine(ShellPlay(effect.shellTime));
        }
    }

    public override void Shot()
    {
        shotTime = 0;
        // The actual firing waits shotDelay seconds in the Shot coroutine.
        StartCoroutine(Shot(shotDelay));
    }

    public void OnIdle()
    {
        state = Weapon.GunState.idle;
    }

    /// <summary>
    /// A shot can only start from idle.
    /// </summary>
    public override void OnShot()
    {
        if (state == Weapon.GunState.idle)
        {
            state = Weapon.GunState.shot;
        }
    }

    public void OnBolt()
    {
        state = Weapon.GunState.bolt;
    }

    public override void OnReload()
    {
        // Reload is entered only with reserve left and a load below ammoPack; base.OnReload runs
        // either way.
        if (ammo.ClipSize != 0 && ammo.ammo != ammo.ammoPack)
        {
            state = Weapon.GunState.reload;
        }
        base.OnReload();
    }

    public override void Zoom()
    {
        // Outside bolt, reload and shot the zoom toggles; in those states it is forced off.
        if (!(state == Weapon.GunState.bolt) && !(state == Weapon.GunState.reload) && !(state == Weapon.GunState.shot))
        {
            Zooming = !Zooming;
            FPSmotor.Noise = Zooming;
            if (scope)
            {
                if (Zooming == true)
                {
                    StartCoroutine(Scope(0.25f, false));
                }
                else
                {
                    StartCoroutine(Scope(0f, true));
                }
            }
        }
        else
        {
            Zooming = false;
            FPSmotor.Noise = Zooming;
            if (scope)
            {
                if (Zooming == true)
                {
                    StartCoroutine(Scope(0.25f, false));
                }
                else
                {
                    StartCoroutine(Scope(0f, true));
                }
            }
        }
    }

    public override void ZoomDelta(int plus)
    {
        if(!Active) return;
        // Sets rather than adds: the argument becomes the index into ZoomFOVLists, and it is
        // ignored while inactive.
        this.IndexZoom = plus;
    }

    public override void RetutnAmmo()
    {
        // Refills the reserve to returnAmmo; the loaded count is untouched.
        ammo.ClipSize = ammo.returnAmmo;
    }

    public void OffsetAdjust(Vector2 adj)
    {
        Offset += adj;
    }

    IEnumerator Shot(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Nothing fires if the shot clip is already playing or the load is empty; the round is
        // spent before the effects run.
        if (!animator.GetCurrentAnimatorStateInfo(0).IsName(animation.shot) && ammo.ammo > 0)
        {
                animator.Play(animation.shot);
                ammo.ammo--;
            

            if (effect.particleSystem)
            {
                GameObject tempParticle = Instantiate(effect.particleSystem, effect.muzzleTransform.position, effect.muzzleTransform.rotation);
                tempParticle.transform.parent = effect.muzzleTransform;
            }

            // RaycastHit is a struct, so this copy keeps the aim of this shot while Update
            // overwrites hit during the impact delay.
            RaycastHit shotHit = hit;
            Debug.DrawLine(ray.origin, hit.point, Color.red);

            float distans = hit.distance;

            // Impact waits distance / 450 seconds, so a target 90 units away is hit 0.2 s later.
            float speed = 450f;
            float time = distans / speed;

            StartCoroutine(OnHit(time, shotHit));

            bool hits = false;
            if (hit.collider)
            {
                if (hit.collider.gameObject.GetComponent<AS_BulletHiter>())
                {
                    hits = true;
                    if (Bullet)
                    {
                        Bullet.FlightBullets(shotHit, speed, WeaponCamera.transform, hit.collider.transform);
                    }
                }
            }
            // The shot sound is skipped while BHWeaponEventAggregator.state is action.
            if(BHWeaponEventAggregator.state != BHWeaponEventAggregator.State.action)
            if (audio.shot)
            {
                StartCoroutine(SoundPlay(audio.shotDelay, audio.shot));
            }

            // Every BHAnimalTrigger along the camera's forward line within 1000 units is told of
            // the shot, regardless of layerMask.
            RaycastHit[] rh = Physics.RaycastAll(NormalCamera.transform.position, NormalCamera.transform.forward, 1000);
            for (int i = 0; i < rh.Length; i++)
            {
                if (rh[i].collider.GetComponent<BHAnimalTrigger>())
                {
                    rh[i].collider.GetComponent<BHAnimalTrigger>().OnShot();
                }
            }

            if (shotHit.collider)
            {
                if (shotHit.collider.gameObject.GetComponent<AS_BulletHiter>())
                {
                    hits = true;
                }
            }
            BHWeaponEventAggregator.weaponShotEvent.Invoke(hits);
            AchivementsControll.instance.Event("shotall", 1);

            if (FPSmotor)
            {
                FPSmotor.Stun(KickPower);
            }

            StatisticEvents.OnShot();
        }
    }

    IEnumerator OnHit(float delay, RaycastHit hitPoint)
    {
        // The collider and its AS_BulletHiter are looked up again when the delay ends, and damage
        // uses ammo.Damage at that moment.
        yield return new WaitForSeconds(delay);

        if (hitPoint.collider)
        {
            if (hitPoint.collider.gameObject.GetComponent<AS_BulletHiter>())
            {
                AS_BulletHiter bulletHiter = hitPoint.collider.gameObject.GetComponent<AS_BulletHiter>();

                bulletHiter.OnHit(hitPoint, transform.forward, hitPoint.collider.transform, ammo.Damage);

                StatisticEvents.OnHit();
                AchivementsControll.instance.Event("accuracy", 1);
            }
            else
            {
                //Hit Effect//

                if (hitPoint.collider != null)
                {
                    GameObject hitParticle = null;

                    // Takes its rotation from the stored hit, then faces the surface normal.
                    hitParticle = Instantiate(effect.ParticleHit, hitPoint.point, hitPoint.transform.rotation);
                    hitParticle.transform.forward = hitPoint.normal;
                    // A surface hit records a miss and calls CleraAchivement for the accuracy
                    // achievement.
                    StatisticEvents.Miss();
                    AchivementsControll.instance.CleraAchivement("accuracy");
                }
            }
        }
    }

    IEnumerator Scope(float delay, bool value)
    {
        yield return new WaitForSeconds(delay);
        // Shows or hides the weapon camera after the delay; zooming with a scope hides it after
        // 0.25 s, and leaving zoom shows it at once.
        WeaponCamera.enabled = value;
    }

    IEnumerator SoundPlay(float delay, AudioClip sound)
    {
        yield return new WaitForSeconds(delay);

        // PlayOneShot lets overlapping shot, bolt and shell sounds play together.
        audio.audioSource.PlayOneShot(sound);
    }

    IEnumerator ShellPlay(float delay)
    {
        yield return new WaitForSeconds(delay);

        GameObject shell = Instantiate(effect.shell, effect.shellTransform.position, effect.shellTransform.rotation);
        // The shell prefab needs a Rigidbody; it gets a small push and spin along the shell
        // transform's forward axis.
        shell.GetComponent<Rigidbody>().AddForce(effect.shellTransform.forward);
        shell.GetComponent<Rigidbody>().AddTorque(effect.shellTransform.forward * 5);

        if (audio.shell)
        {
            StartCoroutine(SoundPlay(audio.shellDelay, audio.shell));
        }
    }
}
