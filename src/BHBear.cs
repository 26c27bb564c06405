/*
 * Bear behaviour: starts fleeing to a random point, wanders between points when calm, and turns to
 * chase the player once they come close. Update runs Master for the current state and Flair for
 * detection each frame, unless the game menu is not in its Normal state. A hit staggers the bear
 * and, two seconds later, Danger sends it into Attack. Death replaces the animated body with a
 * separate ragdoll posed bone for bone, then scores and records the kill the same way the base
 * class does.
 */
using UnityEngine;
using UnityEngine.AI;

public class BHBear : BHAnimalsLogic
{
    /// <summary>
    /// Compared against the squared distance to the player, so a value of 4 triggers the attack
    /// within 2 units.
    /// </summary>
    public float attackDistance;
    public float seeDistance;

    /// <summary>
    /// Found by the "Player" tag in Start; Flair and Attack read it every frame.
    /// </summary>
    GameObject player;

    Vector3 offset;
    Vector3 vect;
    float timeOfStation;//the time of the Animal standing predetermined

    float timer;//counter before changing position

    Quaternion rotate;

    /// <summary>
    /// The living mesh and a separate ragdoll; their transform hierarchies must match in order,
    /// with the ragdoll holding at least as many transforms.
    /// </summary>
    [Header("Ragdoll")]
    public GameObject deadbody;
    public GameObject body;
    Transform[] hips;
    Transform[] deadHips;
    Rigidbody[] deadRigs;
    void Start()
    {
        if (!player)player = GameObject.FindWithTag("Player");
        OnEscape();
        Init();
    }
    void Update()
    {
        // The bear thinks only while the menu is in Normal, so pausing freezes its state changes.
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal && state != State.Death)
        {
            Master();
            Flair();
        }             
    }
    /// <summary>
    /// Attack also flags danger with this bear's transform every frame it lasts.
    /// </summary>
    void Master()
    {
        //В зависимости от состояния выполняется функция
        if (state == State.Escape)
        {
            Escape();
        }
        if (state == State.Attack)
        {
            Attack();
            if (BH_Danger.instance)
                BH_Danger.instance.SetDanger(true, agent.transform);
        }
        if (state == State.Normal)
        {
            Walk();
        }
    }
    /// <summary>
    /// Called each frame the player is in range and after the damage stagger; clearing target makes
    /// Attack lock onto the player. The agent is re-enabled in every state, which undoes the
    /// stagger.
    /// </summary>
    public override void Danger()
    {
        if (state == State.Normal || state == State.Damage || state == State.Escape)
        {
            state = State.Attack;
            target = null;
        }
        agent.enabled = true;
        base.Danger();
    }
    /// <summary>
    /// Stops the agent for the stagger; the delayed Danger restores it unless death cancels the
    /// call first.
    /// </summary>
    public override void OnDamage()
    {
        state = State.Damage;
        anim.CrossFade("Damage", 0);
        Invoke("Danger", 2);
        agent.enabled = false;
        base.OnDamage();
    }
    /// <summary>
    /// Squared distance against seeDistance times 100: seeDistance 4 gives 400, so the player is
    /// seen within 20 units.
    /// </summary>
    public override void Flair()
    {
        Vector3 v = player.transform.position - agent.transform.position;
        float distance = v.sqrMagnitude;
        if (distance < seeDistance * 100)
        {
            Danger();
        }
        base.Flair();
    }
    /// <summary>
    /// A new point is only picked here; the destination is set from the next frame onwards.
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

        // Speed moves 0.1 per frame toward the walk speed, so going from 5 down to 2 takes 30
        // frames.
        if (agent.speed != SpeedWalk)
        {
            agent.speed = Mathf.MoveTowards(agent.speed, SpeedWalk, 0.1f);
        }
        if (target)
        {
            Vector3 v = (target.position - agent.transform.position);//проверка расстояния до target
            float distance = v.sqrMagnitude;
            // Squared distance under 200 is about 14 units, where the point counts as reached and
            // is dropped.
            if (distance < 200f)
            {
                target = null;
                OnNormal();
            }
        }    
    }
    void Escape()
    {
        // A target tagged "Player", left from an attack, is replaced so the bear flees instead of
        // chasing.
        if (target == null || target.tag == "Player")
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
            // Arrival radius here is 10 units (100 squared).
            if (distance < (10 * 10f))
            {
                target = null;
                OnNormal();
            }
        }
    }
    void Attack()
    {
        Vector3 v = player.transform.position - agent.transform.position;
        float distance = v.sqrMagnitude;

        if (target != player.transform)
        {
            target = player.transform;
        }

        if (agent.speed != SpeedRun)
        {
            agent.speed = Mathf.MoveTowards(agent.speed, SpeedRun, 0.1f);
        }

        if (distance < attackDistance)
        {
            anim.SetBool("Attack", true);
            agent.transform.LookAt(player.transform.position);
            // Called every frame while the player stays within range.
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
    /// <summary>
    /// Same death steps as the base class, but the animator is only disabled and the body is
    /// swapped for the ragdoll instead of freeing the child rigidbodies.
    /// </summary>
    void BearDeath()
    {
        if (state != State.Death)
        {
            state = State.Death;
            GQ.gameObject.SetActive(false);
            anim.enabled = false;
            GetComponentInChildren<NavMeshObstacle>().enabled = true;
            agent.enabled = false;
            this.enabled = false;
            // Drops a pending stagger Danger so it cannot re-enable the agent on the corpse.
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

            // Copies each living bone's pose to the ragdoll bone at the same index, so the swap
            // happens without a visible jump.
            for (int i = 0; i < hips.Length; i++)
            {
                deadHips[i].position = hips[i].position;
                deadHips[i].rotation = hips[i].rotation;
            }
            foreach (Rigidbody rigs in deadRigs)
            {
                rigs.velocity = Vector3.zero;
            }

            // Hiding the living body before showing the ragdoll leaves only one mesh visible.
            body.SetActive(false);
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
    /// Removes the Hit_Normal components, inactive ones included, before the body swap.
    /// </summary>
    public override void OnDeath()
    {
        Hit_Normal[] hits = GetComponentsInChildren<Hit_Normal>(true);
        for (int i = 0; i < hits.Length; i++)
        {
            Destroy(hits[i]);
        }
        BearDeath();
    }
}
