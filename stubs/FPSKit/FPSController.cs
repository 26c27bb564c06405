// Stands in for the first-person kit's FPSController: turns the player (yaw on its transform, pitch
// on its camera), walks it, sways the view while zoomed (Noise) and kicks it up on Stun.
using UnityEngine;

public class FPSController : MonoBehaviour
{
    /// <summary>Walking speed in units per second at full input.</summary>
    public float speed = 5f;
    /// <summary>Look sensitivity: degrees turned per unit of aim (CrossPlatformAutoSensitivity sets it).</summary>
    public float sensitivityX = 5f;
    public float sensitivityY = 5f;
    /// <summary>Multipliers on the sensitivity, set by the weapon in hand (lower while zoomed).</summary>
    public float sensitivityXMult = 1f;
    public float sensitivityYMult = 1f;
    /// <summary>How far the camera may look down (positive) and up (negative), in degrees.</summary>
    public float minimumPitch = -80f;
    public float maximumPitch = 80f;
    /// <summary>While true the view sways by up to noiseX degrees of yaw and noiseY of pitch (an unsteady aim).</summary>
    public bool Noise;
    public float noiseX;
    public float noiseY;
    /// <summary>How fast a Stun kick wears off, per second.</summary>
    public float stunRecovery = 5f;

    /// <summary>The character motor: motor.controller.velocity is the walking velocity.</summary>
    public sealed class Motor
    {
        internal Motor(FPSController owner) { controller = new Controller(owner); }
        public Controller controller { get; private set; }
    }

    public sealed class Controller
    {
        readonly FPSController owner;
        internal Controller(FPSController owner) { this.owner = owner; }
        /// <summary>The velocity of the last Move (zero when the player was not walked this frame or the last).</summary>
        public Vector3 velocity { get { return owner.Recent(owner.moveFrame) ? owner.moveVelocity : Vector3.zero; } }
    }

    Motor motorValue;
    public Motor motor { get { return motorValue ??= new Motor(this); } }

    /// <summary>The last turn from Aim in degrees: x about the camera's x axis (pitch), y about the player's up (yaw).</summary>
    public Vector2 rotationDif { get { return Recent(aimFrame) ? turn : Vector2.zero; } }
    /// <summary>The last walking input of Move (x sideways, z forward), at most 1 long.</summary>
    public Vector3 direction { get { return Recent(moveFrame) ? moveInput : Vector3.zero; } }

    Vector3 moveVelocity, moveInput;
    Vector2 turn;
    int moveFrame = -10, aimFrame = -10;

    Transform view;
    bool viewFound;
    float pitch, appliedPitch, kick, swayYaw, swayPitch, appliedSwayYaw;

    bool Recent(int frame) { return enabled && Time.frameCount - frame <= 1; }

    /// <summary>The camera among the player's children (the one tagged MainCamera first); its
    /// starting pitch is where the look begins.</summary>
    Transform View
    {
        get
        {
            if (viewFound) return view;
            viewFound = true;
            foreach (Camera c in GetComponentsInChildren<Camera>(true))
                if (c.transform != transform && (view == null || c.CompareTag("MainCamera") && !view.CompareTag("MainCamera")))
                    view = c.transform;
            if (view != null)
            {
                float x = view.localEulerAngles.x;
                pitch = appliedPitch = x > 180f ? x - 360f : x;
            }
            return view;
        }
    }

    /// <summary>Turn the player: look.x turns it about its up axis, look.y tilts its camera (up for positive).</summary>
    public void Aim(Vector2 look)
    {
        if (!enabled) return;
        Transform cam = View;
        float yaw = look.x * sensitivityX * sensitivityXMult;
        float newPitch = Mathf.Clamp(pitch - look.y * sensitivityY * sensitivityYMult, minimumPitch, maximumPitch);
        turn = new Vector2(newPitch - pitch, yaw);
        aimFrame = Time.frameCount;
        pitch = newPitch;
        if (yaw != 0f) transform.Rotate(new Vector3(0f, yaw, 0f));
        ApplyPitch(cam);
    }

    /// <summary>Walk the player: input.x sideways, input.z forward (relative to where it faces), at
    /// `speed` units per second for this frame's Time.deltaTime.</summary>
    public void Move(Vector3 input)
    {
        if (!enabled) return;
        moveInput = Vector3.ClampMagnitude(new Vector3(input.x, 0f, input.z), 1f);
        Vector3 world = transform.TransformDirection(moveInput);
        world.y = 0f;
        if (world.sqrMagnitude > 0f) world = world.normalized * moveInput.magnitude;
        moveVelocity = world * speed;
        moveFrame = Time.frameCount;
        transform.position += moveVelocity * Time.deltaTime;
    }

    /// <summary>Kick the view up by <paramref name="power"/> degrees; it settles back over time.</summary>
    public void Stun(float power) { kick -= power; }

    void Update()
    {
        kick = Mathf.Lerp(kick, 0f, Time.deltaTime * stunRecovery);
        if (Mathf.Abs(kick) < 0.001f) kick = 0f;
        if (Noise)
        {
            float t = Time.time;
            swayYaw = Mathf.Sin(t * 1.1f) * noiseX;
            swayPitch = Mathf.Sin(t * 1.7f + 0.5f) * noiseY;
        }
        else swayYaw = swayPitch = 0f;

        float dy = swayYaw - appliedSwayYaw;
        appliedSwayYaw = swayYaw;
        if (dy != 0f) transform.Rotate(new Vector3(0f, dy, 0f));
        ApplyPitch(View);
    }

    // Tilts the camera by what changed in look pitch, kick and sway since it was last tilted.
    void ApplyPitch(Transform cam)
    {
        float want = pitch + kick + swayPitch;
        float d = want - appliedPitch;
        appliedPitch = want;
        if (cam != null && d != 0f) cam.localRotation = cam.localRotation * Quaternion.Euler(d, 0f, 0f);
    }
}
