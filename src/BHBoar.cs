/*
 * Boar behaviour: a timid animal that flees to random points and never attacks. Update, which runs
 * whenever the boar is alive, calls Master for walking or fleeing and Flair to check how close the
 * player is. When the player comes within range, or two seconds after a hit, Danger sends it back
 * into Escape. Death swaps the animated body for a ragdoll posed bone for bone, then scores and
 * records the kill as in the base class.
 */
using RootMotion.FinalIK;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class BHBoar : BHAnimalsLogic
{
    public float seeDistance;

    GameObject player;

    float timeOfStation;//the time of the Animal standing predetermined
    float timer;//counter before changing position
    Vector3 offset;
    Vector3 vect;

    [Header("Ragdoll")]
    public GameObject deadbody;
    public GameObject body;
    /// <summary>
    /// Filled at death from body and deadbody; both hierarchies must list bones in the same order,
    /// with deadbody holding at least as many transforms.
    /// </summary>
    public Transform[] hips;
    public Transform[] deadHips;
    public Rigidbody[] deadRigs;
    void Start()
    {
        if (!player)player = GameObject.FindWithTag("Player");
        OnEscape();
        Init();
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
    /// Damage and other states have no movement here; the agent waits until Danger runs.
    /// </summary>
    void Master()
    {
        if (state == State.Normal)
        {
            Walk();
        }
        if (state == State.Escape)
        {
            Escape();
        }
    }
    /// <summary>
    /// A fresh point is chosen one frame and set as the destination on the next.
    /// </summary>
    void Walk()
    {
        if (target == null)
        {
            target = BHPoints.instance.GetRandomPoint();
        }
        else
        {
            SetAgentPosition(target.position);
        }

        // Speed creeps 0.1 per frame toward the walk speed instead of snapping.
        if (agent.speed != SpeedWalk)
        {
            agent.speed = Mathf.MoveTowards(agent.speed, SpeedWalk, 0.1f);
        }
        if (target)
        {
            Vector3 v = (target.position - agent.transform.position);//проверка расстояния до target
            float distance = v.sqrMagnitude;
            // Squared distance 200 is about 14 units; inside it the point is dropped and a new one
            // picked next frame.
            if (distance < 200f)
            {
                target = null;
                OnNormal();
            }
        }      
    }
    /// <summary>
    /// Reaching the escape point drops the boar back to Normal, so it wanders until the player is
    /// seen again.
    /// </summary>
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
            if (distance < 200f)
            {
                target = null;
                OnNormal();
            }
        }
    }
    public override void Flair()
    {
        Vector3 v = player.transform.position - agent.transform.position;
        float distance = v.sqrMagnitude;
        // seeDistance 3 gives 900, so detection happens within 30 units.
        if (distance < seeDistance * 100)
        {
            Danger();
        }
        base.Flair();
    }
    /// <summary>
    /// Escape is left alone, so a fleeing boar keeps its target; re-enabling the agent ends the
    /// stagger begun by OnDamage.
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
    /// The agent stops for two seconds while the damage animation plays, then the delayed Danger
    /// restarts flight.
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
    /// <summary>
    /// Mirrors the base death steps but disables the animator and shows the separate ragdoll.
    /// </summary>
    void BoarDeath()
    {
        if (state != State.Death)
        {
            state = State.Death;
            GQ.gameObject.SetActive(false);
            anim.enabled = false;
            GetComponentInChildren<NavMeshObstacle>().enabled = true;
            agent.enabled = false;
            this.enabled = false;
            // Stops a pending stagger Danger from re-enabling the agent after death.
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
            hips = body.GetComponentsInChildren<Transform>();
            deadHips = deadbody.GetComponentsInChildren<Transform>();
            deadRigs = deadbody.GetComponentsInChildren<Rigidbody>();

            // Index-by-index copy from the living bones to the ragdoll bones, so the corpse
            // appears in the pose the boar died in.
            for (int i = 0; i < hips.Length; i++)
            {
                deadHips[i].position = hips[i].position;
                deadHips[i].rotation = hips[i].rotation;
            }
            foreach (Rigidbody rigs in deadRigs)
            {
                rigs.velocity = Vector3.zero;
            }

            body.SetActive(false);
            deadbody.SetActive(true);

            SetStatistic();
        }
        // These events sit outside the death guard and fire on each call.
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
    /// Removes every Hit_Normal, inactive ones included, before the boar becomes a ragdoll.
    /// </summary>
    public override void OnDeath()
    {
        Hit_Normal[] hits = GetComponentsInChildren<Hit_Normal>(true);
        for (int i = 0; i < hits.Length; i++)
        {
            Destroy(hits[i]);
        }
        BoarDeath();
    }
}
