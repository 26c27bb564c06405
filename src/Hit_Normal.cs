/*
 * Plays a hit sound at the impact point, then runs the base hit handling.
 */
using UnityEngine;

public class Hit_Normal : AS_BulletHiter
{
    public override void OnHit(RaycastHit hit, Vector3 direction, Transform bullet, float Damage)
    {
        AddAudio(hit.point);
        base.OnHit(hit, direction, bullet, Damage);
    }
}
