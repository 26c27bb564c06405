/*
 * Drives one NavMesh enemy that chases a target transform (the object named Player unless one is
 * assigned), attacks on a 1.5 second cooldown, loses Health from hits and dies once. Every
 * distance check compares the squared distance with a field times 10: an attackDistance of 10
 * gives a threshold of 100, so attacks happen inside 10 units, while 2.5 gives 25, so inside 5
 * units. OnDeath and OnKill report removal to BHGameLogic, and PlayerDamage sends attack damage
 * through the static damageEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.AI;

public class DamageEvent : UnityEngine.Events.UnityEvent<int> { }

public class ZombieControl : MonoBehaviour
{
    public static DamageEvent damageEvent = new DamageEvent();
    public ZombieState zombieState;

    public NavMeshAgent agent;
    public RagdollUtility ragdollUtility;
    public FullBodyBipedIK ik;
    public BHAnimalsAnimatorController AC;

    public enum ZombieTypeLogic
    {
        GoPlayer, PlayerToDistance
    }

    public enum ZombieState
    {
        Normal, Death
    }

    public ZombieTypeLogic zombieTypeLogic;
    public float attackDistance;
    public float seeDistance;
    public float deathDistance;

    public int PowerAttack;

    public Transform point;
    public float Health;

    private float TimeAttack;
    private float sqrLen;
    private float ZombieDamageTime;
    private bool death;

    [Serializable]
    public class Audio
    {
        public AudioSource source;
        public AudioClip[] damage;
        public AudioClip[] death;
        public AudioClip[] attack;
    }

    public Audio audio;

    void OnEnable()
    {
        Init();
    }

    void Start()
    {
    }

    void Init()
    {
        // Runs on every OnEnable; starting at 1.5 lets the first attack fire on the first frame in
        // range, and later attacks come more than 1.5 seconds apart.
        TimeAttack = 1.5f;
        zombieState = ZombieState.Normal;
        if (!point)
        {
            point = GameObject.Find("Player").transform;
        }
        
    }

    void Update()
    {
        //Movement
        if (zombieState == ZombieState.Normal)
        {
            if (this.point)
            {
                Vector3 direction = (point.position - this.transform.position);
                // sqrLen keeps its last value once point is cleared.
                sqrLen = direction.sqrMagnitude;
            }

            // A target beyond deathDistance, on the same squared scale, despawns the enemy through
            // OnKill.
            if (sqrLen > deathDistance * 10)
            {
                OnKill();
            }

            if (zombieTypeLogic == ZombieTypeLogic.PlayerToDistance)
            {
                // PlayerToDistance only chases within seeDistance; GoPlayer, below, always chases.
                if (sqrLen < seeDistance * 10 && agent && point)
                {
                    agent.SetDestination(point.position);
                    if (sqrLen < attackDistance * 10)
                    {
                        agent.updateRotation = true;
                        TimeAttack += Time.deltaTime;
                        if (TimeAttack > 1.5f)
                        {
                            AC.Attack();
                            TimeAttack = 0;
                        }
                    }
                }
            }

            if (zombieTypeLogic == ZombieTypeLogic.GoPlayer)
            {
                if (agent && point)
                {
                    agent.SetDestination(point.position);

                    if (sqrLen < attackDistance * 10)
                    {
                        agent.updateRotation = true;
                        TimeAttack += Time.deltaTime;
                        if (TimeAttack > 1.5f)
                        {
                            AC.Attack();
                            TimeAttack = 0;
                        }
                    }
                }
            }

            // Counts time since the last damage sound; OnHit plays one at most every 2 seconds.
            ZombieDamageTime += Time.deltaTime;
        }
    }

    public void PlayerDamage()
    {
        // Damage is dealt only if the target is still within attack range when this runs.
        if (sqrLen < attackDistance * 10)
        {
            damageEvent.Invoke(PowerAttack);

            // Each clip array picked from must hold at least one clip, since the integer
            // Random.Range returns 0 to Length - 1.
            int random = UnityEngine.Random.Range(0, audio.attack.Length);
            StartCoroutine(PlayAudio(audio.attack[random],0.0f));
        }
    }


    void RotateTowards(Transform target)
    {
        var dir = (target.position - this.transform.position).normalized;
        var rotDir = Quaternion.LookRotation(dir);
        transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(rotDir.x, rotDir.y, rotDir.z), Time.deltaTime * 10);
    }

    public void OnHit(RaycastHit hit, Vector3 direction, float Damage)
    {
        // Health is reduced on every hit, also after death; the death flag keeps OnDeath's work to
        // one run.
        Health -= Damage;
        if (Health <= 0)
        {
            OnDeath();
        }

        if (ZombieDamageTime > 2.0f)
        {
            int random = UnityEngine.Random.Range(0, audio.damage.Length);
            StartCoroutine(PlayAudio(audio.damage[random], 0.1f));
            ZombieDamageTime = 0;
        }
    }

    public void OnDeath()
    {
        if (!death)
        {
            AC.OnDeath();
            agent.speed = 0;
            point = null;
            BHGameLogic.instance.RemoveEnemy(gameObject);
            zombieState = ZombieState.Death;
            
            int random = UnityEngine.Random.Range(0, audio.death.Length);
            StartCoroutine(PlayAudio(audio.death[random], 0.1f));
            death = true;
        }
    }

    public void OnKill()
    {
        // Unlike OnDeath it has no guard and no sound, and uses BHGameLogic.AutoRemoveEnemy.
        AC.OnDeath();
        agent.speed = 0;
        point = null;
        BHGameLogic.instance.AutoRemoveEnemy(gameObject);
        zombieState = ZombieState.Death;
    }

    public void OnWon()
    {
        // Stops the enemy without reporting its removal to BHGameLogic.
        AC.OnDeath();
        agent.speed = 0;
        point = null;
        zombieState = ZombieState.Death;
    }

    IEnumerator PlayAudio(AudioClip clip, float delay)
    {
        yield return new WaitForSeconds(delay);
        audio.source.PlayOneShot(clip);
    }
}
