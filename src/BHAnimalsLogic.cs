/*
 * Shared base for hunted animals: holds stats, the behaviour state, the navigation agent and scene
 * references, and turns hits into damage or death. Subclasses drive movement from their own Update
 * and override the Danger, Flair, OnEscape and OnDamage hooks, which are empty here. OnHit
 * subtracts damage and routes to OnDamage or OnDeath. OnDeath switches the animal to a physics
 * ragdoll, scores it once and adds to the saved kill counters through SetStatistic. Init is meant
 * to run at startup so the animal is registered as a dog target, and death removes it again.
 */
using RootMotion.FinalIK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class BHAnimalsLogic : MonoBehaviour
{
    public string key;
    public int size;
    public bool trophy;
    public NavMeshAgent agent;
    public Animator anim;
    public GrounderQuadruped GQ;

    public float Health;
    public float SpeedRun;
    public float SpeedWalk;
    public bool fear;

    /// <summary>
    /// Set once scoring and dog-target removal have run, so those steps happen at most once per
    /// animal whatever later happens to state.
    /// </summary>
    protected bool death;
    /// <summary>
    /// Captured from the latest OnHit so SetStatistic can add to the headshot counters on the
    /// killing blow.
    /// </summary>
    bool Headshot;
    public Transform target;

    public BHAnimalsAnimatorController animController;
    public Trophy trophySetting;
    public Audio audio;

    [System.Serializable]
    public class Trophy
    {
        public string SetPrefs;
        public string key;
        public Texture2D icon;
        public Texture2D arrow;
    }
    [System.Serializable]
    public class Audio
    {
        public AudioSource audio;
        public AudioClip[] clips;
    }

    #region Logic

    public State state = State.Normal;
    public enum State
    {
        Normal,
        Escape,
        Attack,
        AttackAnimals,
        Damage,
        Death,
    }

    #endregion
    /// <summary>
    /// Registers the agent as something the dog may attack, and hides the HUD marker until death
    /// shows it; trophy animals also swap in their own icon and arrow.
    /// </summary>
    public void Init()
    {
        if (BHDogControll.instance)
        {
            BHDogControll.instance.targetsAttack.Add(agent.transform);
        }
        if (GetComponentInChildren<bl_Hud>())
        {
            bl_Hud hud = GetComponentInChildren<bl_Hud>();
            hud.Hide();
            if (trophy)
            {
                hud.HudInfo.m_Icon = trophySetting.icon;
                hud.HudInfo.Arrow.ArrowIcon = trophySetting.arrow;
            }
        }
    }
    /// <summary>
    /// Skips the call while the agent is disabled, as during the damage stagger or after death.
    /// </summary>
    public void SetAgentPosition(Vector3 target)
    {
        if (agent.enabled)
            agent.SetDestination(target);
    }
    public void GenerationRandomPoint()
    {

    }
    public virtual void Danger()
    {

    }
    public virtual void Flair()
    {

    }
    public virtual void OnEscape()
    {

    }
    public virtual void OnDamage()
    {

    }
    /// <summary>
    /// Damage is subtracted first, so Health 30 hit for 45 drops to -15 and takes the death branch,
    /// while a hit for 10 leaves 20 and calls OnDamage. Once dead, further hits keep lowering
    /// Health but never call OnDeath again.
    /// </summary>
    public virtual void OnHit(RaycastHit hit, Vector3 direction, float Damage, bool headshot)
    {
        Health -= Damage;
        Headshot = headshot;
        if (Health <= 0)
        {
            if (state != State.Death)
                OnDeath();        
        }
        else
        {
            OnDamage();      
        }
    }
    public virtual void OnDeath()
    {
        if (state != State.Death)
        {
            state = State.Death;
            // Shuts the living rig down: grounding IK off, animator and its controller destroyed,
            // obstacle on so other agents path around the body, agent off and this script's Update
            // stopped.
            GQ.gameObject.SetActive(false);
            Destroy(animController);
            Destroy(anim);
            GetComponentInChildren<NavMeshObstacle>().enabled = true;
            agent.enabled = false;
            this.enabled = false;

            if (!death)
            {
                if (BHDogControll.instance)
                {
                    BHDogControll.instance.targetsAttack.Remove(agent.transform);
                }
                BHGameLogics.instance.Scoring(key,1);
                death = true;
            }
            // Makes the carcass usable and reveals the HUD marker that Init hid.
            if (GetComponentInChildren<Useable>())
            {
                GetComponentInChildren<Useable>().enabled = true;
            }
            if (GetComponentInChildren<bl_Hud>())
            {
                GetComponentInChildren<bl_Hud>().Show();
            }
            // The death sound is scheduled 0.75 seconds after the kill.
            Invoke("AudioPlay", 0.75f);
            GetComponentInChildren<Projector>().enabled = false;
            //Kinetic false, all rigidbodies true
            Rigidbody[] rigs = GetComponentsInChildren<Rigidbody>();
            // Hands every child body to physics with zero starting velocity so the corpse falls
            // from rest.
            for (int i = 0; i < rigs.Length; i++)
            {
                rigs[i].isKinematic = false;
                rigs[i].velocity = Vector3.zero;
            }
            ConstantForce[] constantForces = GetComponentsInChildren<ConstantForce>();
            if (constantForces.Length > 0)
            {
                for (int i = 0; i < constantForces.Length; i++)
                {
                    constantForces[i].enabled = true;
                }
            }
            SetStatistic();
        }        
        //агрессивность
        if (!BH_Danger.instance.Danger)
        {
            // Runs outside the death guard, so each call to OnDeath reports these achievement
            // events; the "danger" event only while no danger is flagged.
            AchivementsControll.instance.Event("danger", 1);
        }
         AchivementsControll.instance.Event(gameObject.name, 1);        
    }
    void AudioPlay()
    {
        if(BHWeaponEventAggregator.state == BHWeaponEventAggregator.State.action)
            audio.audio.pitch = 1;

        // Integer Random.Range excludes its upper bound, so any index from 0 to Length-1 can be
        // picked; clips must hold at least one entry.
        int i = Random.Range(0, audio.clips.Length);
        audio.audio.PlayOneShot(audio.clips[i]);
    }
    /// <summary>
    /// Increments saved counters keyed by the object's name plus two global totals; a stored count
    /// of 4 becomes 5. Animals sharing a name share one counter.
    /// </summary>
    protected void SetStatistic()
    {
        //lastKill
        int kills = PlayerPrefsHelper.GetInt("Death" + this.gameObject.name, 0) + 1;
        PlayerPrefsHelper.SetInt("Death" + this.gameObject.name, kills);
        //LastkillAll
        int allKills = PlayerPrefsHelper.GetInt("AllDeath", 0) + 1;
        PlayerPrefsHelper.SetInt("AllDeath", allKills);
        //Headshot
        if (Headshot)
        {
            int headshots = PlayerPrefsHelper.GetInt("Headshot" + gameObject.name, 0) + 1;
            PlayerPrefsHelper.SetInt("Headshot" + gameObject.name, headshots);

            int allHeadshots = PlayerPrefsHelper.GetInt("AllHeadshot", 0) + 1;
            PlayerPrefsHelper.SetInt("AllHeadshot", allHeadshots);
        }
    }
}
