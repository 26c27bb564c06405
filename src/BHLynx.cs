/*
 * Runs a lynx on the state, agent, target and animator it shares with BHAnimalsLogic. Start finds
 * the player, enters Escape and calls Init; every frame until Death, Master runs the routine for
 * Escape, Attack or Normal, and Flair calls Danger whenever the player is close. A hit stuns it
 * for up to two seconds before Danger, and death swaps the animated body for a ragdoll posed the
 * same, scoring once and sending achievement events.
 */
using UnityEngine;
using UnityEngine.AI;

public class BHLynx : BHAnimalsLogic
{
    GameObject player;
    Vector3 offset;
    Vector3 vect;
    private float timeOfStation;
    private float timer;
    public float attackDistance;
    public float seeDistance;
    Quaternion rotate;

    [Header("Ragdoll")]
    public GameObject deadbody;
    public GameObject body;
    public Transform[] hips;
    public Transform[] deadHips;
    public Rigidbody[] deadRigs;

    void Start()
    {
        if (!player)
        {
            player = GameObject.FindWithTag("Player");
        }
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

    private void Master()
    {
        if (state == State.Escape)
        {
            Escape();
        }
        if (state == State.Attack)
        {
            Attack();
            // The danger marker is set every frame the lynx is attacking.
            BH_Danger.instance.SetDanger(true, agent.transform);
        }
        if (state == State.Normal)
        {
            Walk();
        }
    }

    private void Walk()
    {
        // A fresh point is only steered to from the next frame; 200 below is a squared distance,
        // so arrival means within about 14.1 units, after which a new point is drawn.
        if (target == null)
        {
            target = BHPoints.instance.GetRandomPoint();
        }
        else
        {
            SetAgentPosition(target.position);
        }
        if (agent.speed != SpeedWalk)
        {
            // Speed changes by 0.1 per frame, so going from 6 to 2 takes 40 frames.
            agent.speed = Mathf.MoveTowards(agent.speed, SpeedWalk, 0.1f);
        }
        if (target)
        {
            vect = target.position - agent.transform.position;
            float dist = vect.sqrMagnitude;
            if (dist < 200)
            {
                target = null;
                OnNormal();
            }
        }
    }

    public override void Danger()
    {
        // Escape is included, so a fleeing lynx that senses the player turns and fights; it picks
        // Attack or AttackAnimals with equal odds. Master does not drive AttackAnimals, so that
        // state picks again the next time the lynx senses danger.
        if (state == State.Normal || state == State.Damage || state == State.Escape || state == State.AttackAnimals)
        {
            int rand = Random.Range(0, 2);
            state = rand == 0 ? State.Attack : State.AttackAnimals;
            target = null;
        }
        agent.enabled = true;
        base.Danger();
    }

    public override void OnDamage()
    {
        state = State.Damage;
        anim.CrossFade("Damage", 0);
        // The agent stays off while the damage animation plays; if the player comes within see
        // range first, Flair calls Danger at once, since Damage is one of its accepted states, and
        // the agent resumes.
        Invoke("Danger", 2);
        agent.enabled = false;
        base.OnDamage();
    }

    public override void Flair()
    {
        vect = player.transform.position - agent.transform.position;
        float dist = vect.sqrMagnitude;
        // Squared distance against seeDistance*100 means a radius of 10*sqrt(seeDistance):
        // seeDistance 3 gives about 17.3 units. This runs in every state, Attack included, where
        // Danger leaves the state as it is.
        if (dist < seeDistance * 100)
        {
            Danger();
        }

        base.Flair();
    }

    private void Escape()
    {
        // A player target left over from Attack is swapped for a random point; 100 below means
        // arrival within 10 units, after which the lynx wanders.
        if (target == null || target.tag == "Player")
        {
            target = BHPoints.instance.GetRandomPoint();
        }
        if (target != null)
        {
            SetAgentPosition(target.position);
        }
        if (agent.speed != SpeedRun)
        {
            agent.speed = Mathf.MoveTowards(agent.speed, SpeedRun, 0.1f);
        }
        if (target)
        {
            vect = target.position - agent.transform.position;

            float dist = vect.sqrMagnitude;
            if (dist < 100)
            {
                target = null;
                OnNormal();
            }
        }
    }

    private void Attack()
    {
        vect = player.transform.position - agent.transform.position;
        float dist = vect.sqrMagnitude;

        if (target != player.transform)
        {
            target = player.transform;
        }
        if (agent.speed != SpeedRun)
        {
            agent.speed = Mathf.MoveTowards(agent.speed, SpeedRun, 0.1f);
        }
        // attackDistance is compared with a squared distance, so 4 means 2 units; in range the
        // lynx faces the player and triggers the player's death through BHDamage, which acts only
        // once.
        if (dist < attackDistance)
        {
            anim.SetBool("Attack", true);
            agent.transform.LookAt(player.transform.position);
            BHDamage.instance.OnDeath();
        }
        else
        {
            SetAgentPosition(target.transform.position);
        }
    }

    public void OnNormal()
    {
        state = State.Normal;
    }

    public override void OnEscape()
    {
        state = State.Escape;
        base.OnEscape();
    }

    public void OnAttack()
    {
        state = State.Attack;
    }

    public void OnAttackAnimals()
    {
        state = State.AttackAnimals;
    }

    void LynxDeath()
    {
        if (state != State.Death)
        {
            // Setting Death first makes a repeat call skip this block, though the achievement
            // events after it run on each call.
            state = State.Death;
            GQ.gameObject.SetActive(false);
            anim.enabled = false;
            GetComponentInChildren<NavMeshObstacle>().enabled = true;
            this.agent.enabled = false;
            this.enabled = false;
            CancelInvoke("Danger");

            // death, kept by the base class, limits scoring and removal from the dog's targets to
            // one time.
            if (!death)
            {
                if (BHDogControll.instance)
                {
                    BHDogControll.instance.targetsAttack.Remove(this.agent.transform);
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
            // Bones are paired by index, so both hierarchies must list transforms in the same
            // order and deadbody needs at least as many as body.
            for (int i = 0; i < hips.Length; i++)
            {
                deadHips[i].position = hips[i].position;
                deadHips[i].rotation = hips[i].rotation;
            }
            foreach (Rigidbody dRig in deadRigs)
            {
                // Zeroing velocity makes the ragdoll start from rest.
                dRig.velocity = Vector3.zero;
            }
            body.SetActive(false);
            deadbody.SetActive(true);

            SetStatistic();
        }

        // The danger achievement counts only kills made while BH_Danger reports no danger.
        if (BH_Danger.instance != null && !BH_Danger.instance.Danger && AchivementsControll.instance != null)
        {
            AchivementsControll.instance.Event("danger", 1);
        }
        if (AchivementsControll.instance != null)
        {
            AchivementsControll.instance.Event(gameObject.name, 1);
        }
    }

    public override void OnDeath()
    {
        Hit_Normal[] hits = GetComponentsInChildren<Hit_Normal>(true);
        for (int i = 0; i < hits.Length; i++)
            Destroy(hits[i]);
        LynxDeath();
    }
}
