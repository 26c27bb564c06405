/*
 * Feeds a nav-mesh agent's motion into an animator, picks one of two attack animations at random,
 * and hands the bones to physics on death.
 */
using UnityEngine;
using UnityEngine.AI;

public class BHAnimalsAnimatorController : MonoBehaviour {
    public NavMeshAgent agent;
    public Animator animator;
    public float speed;
    float timeAttack;
    
    void Update()
    {
        // Eases 10% of the gap each frame: from 0 toward 5 it reads 0.5, then 0.95, so the
        // smoothing depends on frame rate.
        speed = Mathf.Lerp(speed , agent.desiredVelocity.magnitude, 0.1f);  
        animator.SetFloat("Speed", speed); 
    }

    public void PlayerDamage()
    {
    }

    public void Attack()
    { 
        int rand = Random.Range(0, 2);
        if(rand == 0)
            animator.SetTrigger("attack1");
        if(rand == 1)
            animator.SetTrigger("attack2");
    }

    public void OnDeath()
    { 
        animator.enabled = false;
        Rigidbody[] rigs = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rig in rigs)
            rig.isKinematic = false;
    }
}
