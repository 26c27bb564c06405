// Stands in for the first-person kit's FPSInputController: keyboard and mouse play (move, look,
// fire, reload, zoom) through FPSController and GunHanddle; it turns itself off on mobile.
using UnityEngine;

public class FPSInputController : MonoBehaviour
{
    FPSController motor;

    void Awake()
    {
        motor = GetComponent<FPSController>();
        if (Application.isMobilePlatform) enabled = false;
    }

    void Update()
    {
        if (motor != null)
        {
            motor.Move(new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical")));
            motor.Aim(new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y")));
        }
        GunHanddle gun = GunHanddle.instance;
        if (gun == null) return;
        if (Input.GetMouseButtonDown(0)) gun.Shoot();
        if (Input.GetKeyDown(KeyCode.R)) gun.Reload();
        if (Input.GetMouseButtonDown(1)) gun.Zoom();
    }
}
