/*
 * Each frame until Death, Master runs Escape, Attack or Normal and Flair calls Danger when the
 * player is near; state, agent, target and the animator come from BHAnimalsLogic. A hit disables
 * the agent until Danger, and death swaps in a ragdoll posed like the body, scores once and raises
 * achievement events.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Wolf predator with the same state machine as the lynx, but it only senses the player while
/// wandering or in AttackAnimals and does not turn from Escape to Attack.
/// </summary>
public class BHWolf : BHAnimalsLogic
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
    Transform[] hips;
    Transform[] deadHips;
    Rigidbody[] deadRigs;

    void Start()
    {
        if (!player)
        {
            player = GameObject.FindWithTag("Player");
        }
        // In Escape, Flair ignores the player, so the wolf first runs to a random point and only
        // then can notice the player.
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
            // The danger marker is refreshed every frame of the attack.
            BH_Danger.instance.SetDanger(true, agent.transform);
        }
        if (state == State.Normal)
        {
            Walk();
        }
    }

    private void Walk()
    {
        // A newly drawn point is steered to from the next frame; 200 is squared, so within about
        // 14.1 units the wolf picks another.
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
            // At 0.1 per frame, going from a SpeedRun of 7 down to a SpeedWalk of 3 takes 40
            // frames.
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

    private void Slave()
    {
        if (state == State.Normal)
        {
            if (agent.speed != SpeedWalk)
                agent.speed = Mathf.MoveTowards(agent.speed, SpeedWalk, 0.1f);
            timer += Time.deltaTime;
            if (timer > timeOfStation)
            {
                timer = 0;
                timeOfStation = Random.Range(0, 20);
                SetPositionAgent();
            }
        }
        if (state != State.Normal)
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

    private void SetPositionAgent()
    {
        if (agent.enabled && state == State.Normal)
            SetAgentPosition(agent.transform.position + BHPoints.instance.GetRandomPoint(agent.transform.position, 15));
    }

    public override void Danger()
    {
        // Escape is left out, so a fleeing wolf keeps fleeing while Danger is called. Master does
        // not drive AttackAnimals, so that state picks again.
        if (state == State.Normal || state == State.Damage || state == State.AttackAnimals)
        {
            int rand = Random.Range(0, 2);
            // Near the player this rerolls every frame while in AttackAnimals, at even odds, so
            // Attack is reached within three frames seven times in eight.
            state = rand == 0 ? State.Attack : State.AttackAnimals;
            target = null;
        }
        // Danger always re-enables the agent, which OnDamage turned off.
        agent.enabled = true;
        base.Danger();
    }

    public override void OnDamage()
    {
        state = State.Damage;
        anim.CrossFade("Damage", 0);
        // Flair ignores the Damage state, so the player's nearness does not cut the stun short;
        // this Invoke ends it after two seconds unless another Danger call comes first.
        Invoke("Danger", 2);
        agent.enabled = false;
        base.OnDamage();
    }

    public override void Flair()
    {
        vect = player.transform.position - agent.transform.position;
        float dist = vect.sqrMagnitude;
        // Only reacts in the Normal or AttackAnimals state; seeDistance is squared-scaled, so 4
        // means 20 units.
        if (dist < seeDistance * 100 && (state == State.Normal || state == State.AttackAnimals))
        {
            Danger();
        }

        base.Flair();
    }

    private void Escape()
    {
        if (target == null || target.tag == "Player")
        {
            target = BHPoints.instance.GetRandomPoint();
        }
        if (target != null)
        {
            SetAgentPosition(target.position);
        }
        // 100 is squared, so the wolf counts as arrived within 10 units and returns to wandering;
        // a player target is replaced first.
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
        // attackDistance meets a squared distance, so 9 means 3 units; inside it the wolf skips
        // the chase step, faces the player and triggers the player's death through BHDamage.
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

    void WolfDeath()
    {
        if (state != State.Death)
        {
            // Death is set before anything else, so a second call skips this block; the
            // achievement events below it run on every call.
            state = State.Death;
            GQ.gameObject.SetActive(false);
            anim.enabled = false;
            GetComponentInChildren<NavMeshObstacle>().enabled = true;
            this.agent.enabled = false;
            this.enabled = false;
            CancelInvoke("Danger");

            // The inherited death flag keeps scoring and dog-target removal to once.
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
            // The pose is copied by index, so body and deadbody need matching bone order, with
            // deadbody holding at least as many transforms.
            for (int i = 0; i < hips.Length; i++)
            {
                deadHips[i].position = hips[i].position;
                deadHips[i].rotation = hips[i].rotation;
            }
            foreach (Rigidbody dRig in deadRigs)
            {
                // Ragdoll parts begin at rest.
                dRig.velocity = Vector3.zero;
            }
            body.SetActive(false);
            deadbody.SetActive(true);

            SetStatistic();
        }

        // The danger achievement only counts while BH_Danger reports no current danger.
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
        WolfDeath();
    }
}
