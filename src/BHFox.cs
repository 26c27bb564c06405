/*
 * Drives a fox on a NavMesh agent. Each frame while alive, it either wanders to random points at
 * walking speed or flees to random points at running speed, and Flair switches it to fleeing when
 * the player comes near. Damage stops the agent and schedules Danger two seconds later. OnDeath
 * removes hit components, then swaps the animated body for a ragdoll posed to match and reports
 * score once.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;


public class BHFox : BHAnimalsLogic
{
	public float seeDistance;
	private GameObject player;
	
	private float timeOfStation;
	private float timer;
	private Vector3 offset;
	private Vector3 vect;

	[Header("Ragdoll")]
	public GameObject deadbody;
	public GameObject body;
	private Transform[] hips;
	private Transform[] deadHips;
	private Rigidbody[] deadRigs;


	void Start () 
	{
		if (!player) 
		{
			player = GameObject.FindWithTag ("Player");
		}
		OnEscape ();
		Init ();
	}

	void Update () 
	{
		
		if (state != State.Death) 
		{
			
			Master (); 
			Flair ();
		}
	}

	void Master ()
	{
		if (state == State.Normal) { Walk(); }
		
		if (state == State.Escape) 
		{
			Escape();
		}
	}

	void Walk()
	{
		
		if(target == null)
		{
			target = BHPoints.instance.GetRandomPoint();
		}else
		{
			SetAgentPosition(target.position);
		}
		
		if(agent.speed != SpeedWalk)
		{
			// Speed eases by 0.1 per frame, so going from 0 to a walk speed of 2 takes 20 frames.
			agent.speed = Mathf.MoveTowards(agent.speed, SpeedWalk, 0.1f);
		}
		
		if (target)
		{
			Vector3 vect = (target.position - agent.transform.position);
			float dist = vect.sqrMagnitude;
			// This is a squared distance, so 200 means about 14.1 units. On arrival the target is
			// cleared and the fox returns to Normal.
			if(dist < 200.0f)
			{
				target = null;
				OnNormal();
			}
			
		}
		
	}
	void Escape()
	{
		if (target == null) 
		{
			target = BHPoints.instance.GetRandomPoint();
		}
		if (target != null)
		{
			SetAgentPosition(target.position);
		}
		
		if(agent.speed != SpeedRun)
		{
			agent.speed = Mathf.MoveTowards(agent.speed, SpeedRun, 0.1f);
		}
		
		
		if (target)
		{
			Vector3 vect = (target.position - agent.transform.position);
			float dist = vect.sqrMagnitude;
			// Reaching a flee point also ends the escape, so fleeing continues only while Flair
			// keeps calling Danger.
			if(dist < (200.0f))
			{
				target = null;
				OnNormal();
				
			}
			
		}
	}

	public override void Flair ()
	{
		Vector3 vect = (player.transform.position - agent.transform.position);

		float dist = vect.sqrMagnitude;
		// Squared distance is compared with seeDistance times 100; with seeDistance 4 the limit is
		// 400, which triggers within 20 units.
		if(dist < (seeDistance*100.0f))
		{
			Danger();
		}
	
		base.Flair ();
	}

	public override void Danger()
	{
		
		if (state == State.Normal||state == State.Damage) 
		{
			OnEscape();
		}
		
		// Re-enables the agent that OnDamage switched off.
		agent.enabled = true;
		base.Danger ();
	}

	public override void OnDamage ()
	{
		state = State.Damage;

		anim.CrossFade ("Damage", 0.0f);
		// FoxDeath cancels this pending call.
		Invoke ("Danger", 2.0f);
		agent.enabled = false;

		base.OnDamage ();
	}

	public void OnNormal()
	{
		state = State.Normal;
	}

	public void OnEscape()
	{
		state = State.Escape;
	}

	void FoxDeath ()
	{
		if (state != State.Death)
		{
			state = State.Death;
			GQ.gameObject.SetActive(false);
			anim.enabled = false;
			GetComponentInChildren<NavMeshObstacle>().enabled = true;
			agent.enabled = false;
			enabled = false;
			CancelInvoke ("Danger");
			
			// The death flag ensures the dog's target removal and scoring happen once.
			if (!death) 
			{
				if (BHDogControll.instance) {
					BHDogControll.instance.targetsAttack.Remove(agent.transform);
				}
				if (BHGameLogics.instance != null) BHGameLogics.instance.Scoring(key, 1);
				death = true;
			}
			
			
			if(GetComponentInChildren<Useable>())GetComponentInChildren<Useable>().enabled = true;
			if(GetComponentInChildren<bl_Hud>()) GetComponentInChildren<bl_Hud>().Show();
			Invoke ("AudioPlay", 0.75f);
			GetComponentInChildren<Projector>().enabled = false;
			
			//ragdoll
			hips = body.GetComponentsInChildren<Transform>();
			deadHips = deadbody.GetComponentsInChildren<Transform>();
			deadRigs = deadbody.GetComponentsInChildren<Rigidbody>();
			// The pose is copied by index, which relies on both hierarchies listing bones in the
			// same order.
			for (int i = 0; i < hips.Length; i++)
			{
				deadHips[i].position = hips[i].position;
				deadHips[i].rotation = hips[i].rotation;
			}
			
			foreach(Rigidbody rig in deadRigs)
			{
				rig.velocity = Vector3.zero;
			}
			body.SetActive(false);
			deadbody.SetActive(true);
			SetStatistic();
		}
		
		// These achievement events sit outside the state guard, so they fire on every call.
		if(BH_Danger.instance != null && !BH_Danger.instance.Danger && AchivementsControll.instance != null)
		{
			AchivementsControll.instance.Event ("danger",1);
		}
		if(AchivementsControll.instance != null)
		{
			AchivementsControll.instance.Event (gameObject.name ,1);
		}
	}

	public override void OnDeath ()
	{
		// The true argument includes inactive children.
		Hit_Normal[] hit = GetComponentsInChildren<Hit_Normal>(true);
		for (int i = 0; i < hit.Length; i++)
		{
			Destroy(hit[i]);	
		}
		
		FoxDeath ();
	}
}
