/*
 * Drives a roaming creature that wanders, flees toward a cage, or chases and kills the player,
 * while the game menu is in its normal state. Each frame, Update runs the branch for the current
 * state and then Flair, which switches to Attack when the player is near. Damage pauses the nav
 * agent and re-enters Danger two seconds later. OnCatch and OnDeath both end the creature, score
 * it, and enable its pickup and HUD.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class BHMonster : BHAnimalsLogic
{

    private GameObject player;
    private Vector3 offset;
    private Vector3 vect;
    private float timeOfStation;
    private float timer;
    public float attackDistance;
    public float seeDistance;
    private Quaternion rotate;
    
    private bool isCatch;
    public Action actionDeath;
   

    private int stateINT;
    private float timeF;

    // Use this for initialization
    void Start()
    {


        // The player may already be set in the scene; otherwise it is found by tag. Flair and
        // Attack both read it.
        if (!player) {
            player = GameObject.FindWithTag("Player");
        }
        // Creatures start out fleeing, not wandering.
        this.OnEscape();
        this.Init();
    }
    void Update()
    {
        // A paused menu or a dead creature skips both the state logic and the player-distance
        // check.
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal && state != State.Death)
        {
            Master();
            Flair();
            
        }
    }
  
    void Master()
    {
        if (state == State.Escape)
        {
            Escape();
        }

        if (state == State.Attack)
        {
            Attack();
            if (BH_Danger.instance)
            {
                BH_Danger.instance.SetDanger(true, agent.transform);
            }
        }
        if (state == State.Normal)
        {
            Wander();
        }
    }
   

    /// <summary>
    /// From Normal, Damage or Escape, the creature switches to chasing the player and drops its old
    /// target. Attack and AttackAnimals keep their state. The agent is re-enabled in every case,
    /// which undoes OnDamage.
    /// </summary>
    override public void Danger()
    {
        if (state == State.Normal || state == State.Damage || state == State.Escape)
        {
            state = State.Attack;
            target = null;
        }
        agent.enabled = true;
        base.Danger();
    }
    override public void OnDamage()
    {
        state = State.Damage;
        anim.CrossFade("Damage", 0.0f);
        // This invoke is the only way out of Damage, because Master has no branch for that state.
        // OnDeath cancels it.
        Invoke("Danger", 2.0f);
        agent.enabled = false;
        base.OnDamage();
    }
    override public void Flair()
    {
        Vector3 newvect = player.transform.position - agent.transform.position;
        // The squared distance is compared with seeDistance*100, so the sight radius is
        // sqrt(seeDistance)*10. For example, seeDistance 4 gives 400, about 20 units.
        float mag = newvect.sqrMagnitude;
        if (mag < seeDistance * 100)
        {
            Danger();
        }
        base.Flair();
    }
    #region State Logic
    public void OnNormal() {
        state = State.Normal;
    }
    /// <summary>
    /// A three-step loop held in stateINT. Step 0 picks a point up to 20 units away on x and z
    /// (integer Random.Range, so -20 to 19). Step 1 waits until the creature is within sqrt(10),
    /// about 3.2 units, of that point. Step 2 idles for 3 to 6 whole seconds before picking again.
    /// </summary>
    void Wander() {
        if (stateINT == 0)
        {
            Vector3 vv = transform.position;
            vv.x += UnityEngine.Random.Range(-20, 20);
            vv.z += UnityEngine.Random.Range(-20, 20);
            this.agent.SetDestination(vv);
            stateINT = 1;
        }
        else if (stateINT == 1)
        {
            Vector3 _vect = agent.destination - transform.position;
            if (_vect.sqrMagnitude < 10f) {
                timeF = UnityEngine.Random.Range(3, 7);
                stateINT = 2;
            }
        }
        else if (stateINT == 2)
        {
            if (timeF > 0)
            {
                timeF -= Time.deltaTime;
            }
            else {
                stateINT = 0;
            }
        }
    }
    void Escape()
    {
        
        // A missing target, or the player left over from a chase, is replaced with the cage's
        // transform.
        if (!target || target.tag == "Player")
        {
            target = CageCreater.GetObjCage().transform;
        }
        if (target) {
            SetAgentPosition(target.position);
        }
       
        if (agent.speed != SpeedRun)
        {
            // Speed rises by 0.1 per frame, so going from 2 to 5 takes 30 frames.
            agent.speed = Mathf.MoveTowards(agent.speed, SpeedRun, 0.1f);
        }
     
    }
    void Attack()
    {
        Vector3 vec = player.transform.position - agent.transform.position;
        float mag = vec.sqrMagnitude;
        if (target != player.transform)
        {
            target = player.transform;
        }
        if (agent.speed != SpeedRun)
        {
            agent.speed = Mathf.MoveTowards(agent.speed, SpeedRun, 0.1f);
        }

        // Unlike Flair, this compares attackDistance with the squared distance directly. For
        // example, attackDistance 9 means a kill inside 3 units.
        if (mag < attackDistance)
        {
            agent.transform.LookAt(player.transform.position);
            BHDamage.instance.OnDeath();

        }
        else
        {
            SetAgentPosition(target.transform.position);
        }
    }
    /// <summary>
    /// Ends the creature as caught: stops the animation, disables the agent and this component,
    /// scores it and sets death. Because state becomes Death, a later OnDeath skips its whole
    /// cleanup block and only fires achievement events.
    /// </summary>
    public void OnCatch()
    {
        GetComponent<Animator>().SetFloat("Speed", 0.0f);
        state = State.Death;
        
        Destroy(animController);
        agent.enabled = false;
        enabled = false;
        if (BHDogControll.instance) {
            BHDogControll.instance.targetsAttack.Remove(agent.transform);
        }
        BHGameLogics.instance.Scoring(key, 1);
        death = true;
        if (GetComponentInChildren<Useable>()) {
            GetComponentInChildren<Useable>().enabled = true;
        }
        if (GetComponentInChildren<bl_Hud>()) {
            GetComponentInChildren<bl_Hud>().Show();
        }
        Invoke("AudioPlay", 0.75f);
        GetComponentInChildren<Projector>().enabled = false;

        isCatch = true;
    }
    public override void OnEscape()
    {
        state = State.Escape;
        base.OnEscape();
    }
    #endregion

    #region Animators Move
    public override void OnHit(RaycastHit hit, Vector3 direction, float Damage, bool headshot)
    {
        print("OnHit " + gameObject.name);
        base.OnHit(hit, direction, Damage, headshot);
    }
    public void OnAttack()
    {
        state = State.Attack;
    }
    public void OnAttackAnimals()
    {
        state = State.AttackAnimals;
    }
    public override void OnDeath()
    {
        print("OnDeath " + gameObject.name);
        // This guard keeps repeated hits from rerunning the physics setup and the death callback.
        if (state != State.Death)
        {
            state = State.Death;
            GQ.gameObject.SetActive(false);
            Destroy(animController);
            anim.SetBool("isDeath", true);
            GetComponentInChildren<NavMeshObstacle>().enabled = true;
            agent.enabled = false;
            enabled = false;
            CancelInvoke("Danger");
            // If OnCatch or an earlier path already set death, the creature is not scored again or
            // removed again from the dog's target list.
            if (!death)
            {
                if (BHDogControll.instance)
                {
                    BHDogControll.instance.targetsAttack.Remove(agent.transform);

                }
                BHGameLogics.instance.Scoring(key, 1);
                death = true;
            }
            if (GetComponentInChildren<Useable>())
            {
                GetComponentInChildren<Useable>().enabled = true;
            }
            if (GetComponentInChildren<bl_Hud>())
            {
                GetComponentInChildren<bl_Hud>().Show();
            }
            Invoke("AudioPlay", 0.75f);
            GetComponentInChildren<Projector>().enabled = false;
            // Making the rigidbodies non-kinematic with zero velocity hands the body over to
            // physics, starting from rest.
            Rigidbody[] rb = GetComponentsInChildren<Rigidbody>();
            for (int i = 0; i < rb.Length; i++)
            {
                rb[i].isKinematic = false;
                rb[i].velocity =  Vector3.zero;
            }
            ConstantForce[] cf = GetComponentsInChildren<ConstantForce>();
            if (cf.Length > 0)
            {
                for (int i = 0; i < cf.Length; i++)
                {
                    cf[i].enabled = true;
                }
            }
            SetStatistic();
            if (actionDeath != null) { actionDeath(); }
        }
        // Both achievement events fire on every call, even after death. The "danger" event counts
        // only while BH_Danger reports no danger.
        if (!BH_Danger.instance.Danger && AchivementsControll.instance != null)
        {
            AchivementsControll.instance.Event("danger", 1);
        }
        if (AchivementsControll.instance != null) { AchivementsControll.instance.Event(gameObject.name, 1); }
    }
    #endregion

}
