/*
 * While death is set, each frame turns off FPS control and the weapon camera, then rotates the
 * camera toward the rotation Euler angles.
 */
using UnityEngine;

public class DeathControll : MonoBehaviour {

    public bool death;
    public Vector3 rotation;
    public Transform camera; 
    public Camera WeaponCamera; 

    public FPSController FPS; 
    public float speed;

	// Use this for initialization
	void Start () 
    {
        
    }
    
	// Update is called once per frame
	void Update () 
    {
        if (death) // при смерти
        {
            if (FPS.enabled)
            {
                FPS.enabled = false;
            }
            if (WeaponCamera.enabled)
            {
                WeaponCamera.enabled = false;
            }
           
            // Turns at most speed degrees per frame and stops exactly on the target, so the turn
            // rate follows the frame rate.
            camera.transform.localRotation = Quaternion.RotateTowards(camera.transform.localRotation, Quaternion.Euler(rotation.x, rotation.y, rotation.z), speed);
        }
	}
}
