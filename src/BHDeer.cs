/*
 * Deer behaviour: flees from the player to random points and stops once it arrives. Update, which
 * runs whenever the deer is alive, calls Master, which moves the deer only in Escape, and Flair,
 * which watches the distance to the player. A hit stops the agent, and two seconds later Danger
 * sends the deer back into Escape. Start also copies the live mesh's materials to the dead mesh,
 * and death swaps the animated deer for that ragdoll posed bone for bone before scoring and
 * recording the kill.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class BHDeer : BHAnimalsLogic
{
    /// <summary>
    /// Limited to 0–30 in the inspector.
    /// </summary>
    [Range(0, 30)]
    public float changeOfStation;
    public float seeDistance;

    GameObject player;

    float timeOfStation;//the time of the Animal standing predetermined
    float timer;//counter before changing position
    Vector3 offset;
    Vector3 vect;

    [Header("Ragdoll")]
    public GameObject deadbody;
    /// <summary>
    /// deer and deadbody need bone hierarchies in the same order, with deadbody holding at least as
    /// many transforms.
    /// </summary>
    public GameObject deer;
    public SkinnedMeshRenderer deerMesh;
    public SkinnedMeshRenderer deadbodyMesh;
    Transform[] deerHips;
    Transform[] deadHips;
    Rigidbody[] deadRigs;

    void Start()
    {
        if (!player) player = GameObject.FindWithTag("Player");
        OnEscape();
        Init();
        // The materials are copied half a second after Start.
        Invoke("CopyMaterialsToDeadBody", 0.5f);
    }
    /// <summary>
    /// Gives the ragdoll mesh the same materials as the living mesh, so swapping them at death
    /// keeps the deer's look.
    /// </summary>
    void CopyMaterialsToDeadBody()
    {
        deadbodyMesh.materials = deerMesh.materials;
    }
    void Update()
    {
        if (state != State.Death)
        {
            Master();
            Flair();
        }           
    }
    /// <summary>
    /// Only Escape moves the deer, so in Normal it stays where it arrived until Flair fires.
    /// </summary>
    void Master()
    {
        if (state == State.Escape)
        {
            Escape();
        }        
    }
    /// <summary>
    /// In Normal it waits a random whole number of seconds, 0 to 19, then wanders. In other states
    /// it follows the target, or holds its own position when none is set, at one below the run
    /// speed.
    /// </summary>
    void Slave()
    {
        if (state == State.Normal)
        {
            if (agent.speed != SpeedWalk)
            {
                agent.speed = Mathf.MoveTowards(agent.speed, SpeedWalk, 0.1f);
            }
            timer += Time.deltaTime;
            if (timer > timeOfStation)
            {
                timer = 0;
                // Integer Random.Range leaves out 20, so the next wait is between 0 and 19
                // seconds.
                timeOfStation = Random.Range(0, 20);

                SetPositionAgent();
            }
        }
        else
        {
            if (target != null)
            {
                SetAgentPosition(target.transform.position);
            }
            else
            {
                SetAgentPosition(agent.transform.position);
            }
            if (agent.speed != SpeedRun - 1)
            {
                agent.speed = Mathf.MoveTowards(agent.speed, SpeedRun - 1, 0.1f);
            }
        }
    }
    /// <summary>
    /// The value from GetRandomPoint is added to the current position, so it acts as an offset
    /// around the deer within the given 15.
    /// </summary>
    void SetPositionAgent()
    {
        if (agent.enabled)
        {
            if (state == State.Normal)
            {
                SetAgentPosition(agent.transform.position + BHPoints.instance.GetRandomPoint(agent.transform.position, 15));
            }
        }
    }
    void Escape()
    {
        if (target == null)
            target = BHPoints.instance.GetRandomPoint();

        if (target != null)
            SetAgentPosition(target.position);

        if (agent.speed != SpeedRun)
        {
            agent.speed = Mathf.MoveTowards(agent.speed, SpeedRun, 0.1f);
        }
        if (target)
        {
            Vector3 v = (target.position - agent.transform.position);
            float distance = v.sqrMagnitude;
            // Squared distance below 200 is about 14 units, where the deer counts as arrived and
            // drops into Normal.
            if (distance < 200f)
            {
                target = null;
                OnNormal();
            }
        }
    }        
    public override void Flair()
    {
        // The player is found by tag in Start; without one, detection is skipped instead of
        // failing each frame.
        if (player == null)
            return;

        Vector3 v = player.transform.position - agent.transform.position;
        float distance = v.sqrMagnitude;
        // seeDistance 2 gives 400, so the deer reacts within 20 units.
        if (distance < seeDistance * 100)
        {
            Danger();
        }
        base.Flair();
    }
    void DeerDeath()
    {
        if (state != State.Death)
        {
            state = State.Death;
            GQ.gameObject.SetActive(false);
            anim.enabled = false;
            GetComponentInChildren<NavMeshObstacle>().enabled = true;
            agent.enabled = false;
            this.enabled = false;
            // Cancels the delayed Danger from a stagger so it cannot re-enable the agent on the
            // corpse.
            CancelInvoke("Danger");

            if (!death)
            {
                if (BHDogControll.instance)
                {
                    BHDogControll.instance.targetsAttack.Remove(agent.transform);
                }
                if (BHGameLogics.instance != null)
                {
                    BHGameLogics.instance.Scoring(key, 1);
                }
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

            deerHips = deer.GetComponentsInChildren<Transform>();
            deadHips = deadbody.GetComponentsInChildren<Transform>();
            deadRigs = deadbody.GetComponentsInChildren<Rigidbody>();

            // Poses the ragdoll by matching bone indices between the two hierarchies.
            for (int i = 0; i < deerHips.Length; i++)
            {
                deadHips[i].position = deerHips[i].position;
                deadHips[i].rotation = deerHips[i].rotation;
            }
            foreach (Rigidbody rigs in deadRigs)
            {
                rigs.velocity = Vector3.zero;
            }

            // Only one mesh is shown at a time: the living deer is hidden and the ragdoll shown.
            deer.SetActive(false);
            deadbody.SetActive(true);

            SetStatistic();
        }
        if (BH_Danger.instance != null && !BH_Danger.instance.Danger && AchivementsControll.instance != null)
        {
            AchivementsControll.instance.Event("danger", 1);
        }
        if (AchivementsControll.instance != null)
        {
            AchivementsControll.instance.Event(gameObject.name, 1);
        }
    }
    /// <summary>
    /// Strips Hit_Normal components, inactive ones included, before the ragdoll swap.
    /// </summary>
    public override void OnDeath()
    {
        Hit_Normal[] hits = GetComponentsInChildren<Hit_Normal>(true);
        for (int i = 0; i < hits.Length; i++)
        {
            Destroy(hits[i]);
        }
        DeerDeath();
    }
    /// <summary>
    /// Normal and Damage switch to Escape; an already fleeing deer keeps its target. The agent is
    /// re-enabled either way.
    /// </summary>
    public override void Danger()
    {
        if (state == State.Normal || state == State.Damage)
        {
            OnEscape();
        }
        agent.enabled = true;
        base.Danger();
    }
    /// <summary>
    /// Stops the agent and plays the damage animation; Danger resumes flight two seconds later
    /// unless death cancels it.
    /// </summary>
    public override void OnDamage()
    {
        state = State.Damage;
        anim.CrossFade("Damage", 0);
        Invoke("Danger", 2);

        agent.enabled = false;

        base.OnDamage();
    }
    public void OnNormal()
    {
        state = State.Normal;
    }
    public void OnEscape()
    {
        state = State.Escape;
    }
}
