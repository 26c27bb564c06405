using UnityEngine;

/// <summary>
/// Put on a hittable collider of an animal or a zombie: a bullet's hit is handed to the
/// BHAnimalsLogic or ZombieControl above it. headshot marks a head part, which the animal counts in
/// its statistics.
/// </summary>
public class AS_BulletHiter : MonoBehaviour
{
    public bool headshot;
    // An AS_SoundOnHit prefab, which plays one of its clips and removes itself.
    public GameObject hitSound;

    public virtual void OnHit(RaycastHit hit, Vector3 direction, Transform bullet, float Damage)
    {
        BHAnimalsLogic animal = GetComponentInParent<BHAnimalsLogic>();
        if (animal)
        {
            animal.OnHit(hit, direction, Damage, headshot);
            return;
        }
        ZombieControl zombie = GetComponentInParent<ZombieControl>();
        if (zombie)
        {
            zombie.OnHit(hit, direction, Damage);
        }
    }

    public void AddAudio(Vector3 point)
    {
        if (hitSound)
        {
            Instantiate(hitSound, point, Quaternion.identity);
        }
    }
}
