/*
 * Drives a companion dog's NavMeshAgent and Animator through four states. In Normal it follows the
 * player, in Search it hunts the nearest animal, in Attack it closes on an entry from
 * targetsAttack, and in End it follows carTransform once no animals remain. Update runs the
 * current state's routine each frame, but only while the game menu is in its Normal state.
 * CheckDistance runs once a second to switch into Attack and to pick a search target. Every state
 * change goes through SwichState or an On* method, which invokes the static dogevent so listeners
 * can refresh, and shows or hides the bl_Hud.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// Parameterless UnityEvent subclass, so the dog's state change can be held in a static field that
/// other components listen to.
/// </summary>
public class StateEvent : UnityEvent { }

public class BHDogControll : MonoBehaviour
{
    public static BHDogControll instance;

    /// <summary>
    /// Static, so it outlives any one dog and any one listener; listeners must remove themselves
    /// when destroyed.
    /// </summary>
    public static StateEvent dogevent = new StateEvent();

    public NavMeshAgent agent;
    public Animator anim;

    public Transform player;
    public Vector3 offset;

    public float normalSpeed;
    public float searchSpeed;

    /// <summary>
    /// Both distances are compared against squared distances times 100 (or 200), not raw distance,
    /// so a value of 2 gives a radius of about 14 units in the times-100 tests.
    /// </summary>
    public float waitDistance;
    public float attackDistance;
    /// <summary>
    /// Inspector toggle: when set, the next Update calls SwichState once and clears it again.
    /// </summary>
    public bool ActiveTest = false;
    Vector3 target;
    public Transform animalsTarget, attackAnimalsTarget;
    public bl_Hud hud;
    public enum State
    {
        Normal,
        Search,
        Attack,
        End
    }
    public State state;
    State postState;
    public List<BHAnimalsLogic> targets = new List<BHAnimalsLogic>();
    public List<Transform> targetsAttack = new List<Transform>();

    public Transform carTransform;

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        // Runs CheckDistance at once and then every second, without the menu state check that
        // Update does.
        InvokeRepeating("CheckDistance", 0f, 1f);
        // Overwrites any player set in the inspector; a scene object named DogPoint must exist or
        // this throws.
        player = GameObject.Find("DogPoint").transform;
        hud = GetComponent<bl_Hud>();
        state = State.Normal;
    }
    void Update()
    {
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {
            if (State.Normal == state)
            {
                Normal(player);
                if (postState != state)
                {
                    postState = state;
                }
            }
            else if (State.Search == state)
            {
                Search();
                if (postState != state)
                {
                    postState = state;
                }
            }
            else if (State.Attack == state)
            {
                Attack();

            }
            else if (State.End == state)
            {
                Normal(carTransform);
                if (postState != state)
                {
                    postState = state;
                }
            }

            if(ActiveTest == true)
            {
                SwichState();
                ActiveTest = false;
            }
        }


    }

    /// <summary>
    /// Heads for targetDog's position plus offset and eases speed toward normalSpeed by 0.5 per
    /// frame. It sets only the Normal animator bool. Used for the player in Normal and for
    /// carTransform in End.
    /// </summary>
    void Normal(Transform targetDog)
    {
        target = new Vector3(targetDog.position.x + offset.x, targetDog.position.y + offset.y, targetDog.position.z + offset.z);

        // Skips all work while the agent already steers to that exact point.
        if (agent.steeringTarget != target)
        {
            agent.SetDestination(target);
            // While the agent stands still, it turns 5% per frame toward the followed transform's
            // rotation, so the dog ends up facing the same way.
            if (agent.desiredVelocity.magnitude == 0)
            {
                agent.transform.rotation = Quaternion.Lerp(agent.transform.rotation, targetDog.rotation, 0.05f);
            }

            if (agent.speed != normalSpeed)
            {
                agent.speed = Mathf.MoveTowards(agent.speed, normalSpeed, 0.5f);
            }
            if (!anim.GetBool("Normal"))
            {
                anim.SetBool("Normal", true);
            }
            if (anim.GetBool("Search"))
            {
                anim.SetBool("Search", false);
            }
            if (anim.GetBool("Attack"))
            {
                anim.SetBool("Attack", false);
            }
        }

    }
    /// <summary>
    /// Chases animalsTarget, picking one through GetTarget when it is null, and throttles speed by
    /// the player's distance.
    /// </summary>
    void Search()
    {
        Vector3 lookPos = player.transform.position - agent.transform.position;
        float lookD = lookPos.sqrMagnitude;

        if (animalsTarget == null)
        {
            animalsTarget = GetTarget();
        }
        else
        {

            agent.SetDestination(animalsTarget.transform.position);
        }
        // With waitDistance 4 the threshold is 400, so the dog slows to a halt once the player is
        // over 20 units away and eases back to searchSpeed when the player is closer.
        if (lookD > waitDistance * 100)
        {
            if (agent.speed != 0)
            {
                agent.speed = Mathf.MoveTowards(agent.speed, 0, 0.5f);
            }

        }
        else if (agent.speed != searchSpeed)
        {
            agent.speed = Mathf.MoveTowards(agent.speed, searchSpeed, 0.5f);
        }
        // Beyond the larger radius (about 28.3 units for waitDistance 4, from 800), the search is
        // abandoned and the dog returns to Normal.
        if (lookD > waitDistance * 200)
        {
            OnNormal();
        }

        if (!anim.GetBool("Search"))
        {
            anim.SetBool("Search", true);
        }
        if (anim.GetBool("Normal"))
        {
            anim.SetBool("Normal", false);
        }
        if (anim.GetBool("Attack"))
        {
            anim.SetBool("Attack", false);
        }
    }
    /// <summary>
    /// Moves toward and faces attackAnimalsTarget while the speed decays to zero. It drops back to
    /// Normal once that target is gone or farther than the attack radius.
    /// </summary>
    void Attack()
    {
        // Clearing the search target makes Search pick a fresh nearest animal after the attack.
        if (animalsTarget)
        {
            animalsTarget = null;
        }

        if (attackAnimalsTarget)
        {
            agent.SetDestination(attackAnimalsTarget.position);
            agent.transform.LookAt(attackAnimalsTarget);
        }

        if (agent.speed != 0)
        {
            agent.speed = Mathf.MoveTowards(agent.speed, 0, 0.5f);
        }


        if (attackAnimalsTarget == null)
        {
            OnNormal();

        }
        if (attackAnimalsTarget != null)
        {
            Vector3 lookPos = attackAnimalsTarget.position - agent.transform.position;
            float lookD = lookPos.sqrMagnitude;
            if (lookD > attackDistance * 100)
            {
                OnNormal();
            }
        }
        else
        {
            OnNormal();
        }


        if (!anim.GetBool("Attack"))
        {
            anim.SetBool("Attack", true);
        }
    }
    /// <summary>
    /// Enters Attack when any targetsAttack entry is inside the attack radius. When several are,
    /// the last in-range entry in list order becomes the attack target.
    /// </summary>
    void CheckDistance()
    {



        for (int i = 0; i < targetsAttack.Count; i++)
        {
            Vector3 lookPos = targetsAttack[i].position - agent.transform.position;
            float lookD = lookPos.sqrMagnitude;
            if (lookD < attackDistance * 100)
            {
                if (state != State.Attack)
                {
                    OnAttack();
                }
                if (attackAnimalsTarget != targetsAttack[i])
                {
                    attackAnimalsTarget = targetsAttack[i];
                }

            }

        }


        // Retries target selection once a second while searching without a target.
        if (state == State.Search)
        {
            if (animalsTarget == null && targets != null)
            {
                animalsTarget = GetTarget();
            }
        }
    }
    /// <summary>
    /// Rebuilds targets from every BHAnimalsLogic in the scene and returns the transform of the
    /// nearest one's NavMeshAgent found through GetComponentInChildren, or null.
    /// </summary>
    Transform GetTarget()
    {


        targets.Clear();
        targets.AddRange(FindObjectsOfType<BHAnimalsLogic>());
        // No animals left: switch to End so Update follows carTransform.
        if (targets.Count == 0)
        {

            OnEnd();
        }

        // Only animals with a squared distance under 1,000,000, that is closer than 1000 units,
        // can be picked.
        float closestDistanceSqr = 1000000f;
        Transform trackedTransform = null;

        for (int i = 0; i < targets.Count; i++)
        {
            Vector3 directionToTarget = transform.position - targets[i].transform.position;
            float dSqrToTarget = directionToTarget.sqrMagnitude;
            if (closestDistanceSqr > dSqrToTarget)
            {
                closestDistanceSqr = dSqrToTarget;
                trackedTransform = targets[i].transform;
            }

        }
        if (trackedTransform != null)
        {
            return trackedTransform.GetComponentInChildren<NavMeshAgent>().transform;
        }
        else
        {
            return null;
        }
    }
    /// <summary>
    /// Toggle used by the button and ActiveTest. Normal goes to Search, and any other state,
    /// including Attack and End, goes to Normal. The HUD is shown only in Search.
    /// </summary>
    public void SwichState()
    {
        state = state == State.Normal ? State.Search : State.Normal;
        dogevent.Invoke();
        if (state == State.Normal)
        {
            hud.Hide();
        }
        if (state == State.Search)
        {
            hud.Show();

        }

    }
    /// <summary>
    /// Also hides the HUD, since Search is the only state that shows it.
    /// </summary>
    void OnNormal()
    {
        state = State.Normal;
        hud.Hide();
        dogevent.Invoke();
    }
    void OnEnd()
    {
        state = State.End;
        dogevent.Invoke();
    }
    void OnSearch()
    {
        state = State.Search;
        hud.Show();
        dogevent.Invoke();
    }
    void OnAttack()
    {
        state = State.Attack;
        dogevent.Invoke();
    }
}
