/*
 * Steers a particle system toward a target: each frame, force over lifetime is set to the
 * world-space offset from this object to tTarget, so the pull grows with distance.
 */
using UnityEngine;

public class Delete : MonoBehaviour
{
	public Transform tTarget;
	ParticleSystem particle;

	void Start()
	{
		particle = GetComponent<ParticleSystem>();
	}

	void Update()
	{
		var forseModule = particle.forceOverLifetime;
		forseModule.x = tTarget.position.x - transform.position.x;
		forseModule.y = tTarget.position.y - transform.position.y;
		forseModule.z = tTarget.position.z - transform.position.z;
	}
}
