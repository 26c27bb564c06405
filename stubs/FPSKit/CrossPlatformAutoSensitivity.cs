// Stands in for the first-person kit's CrossPlatformAutoSensitivity: sets the player's look
// sensitivity from the settings slider and saves the slider value under "Sensivity".
using UnityEngine;

public class CrossPlatformAutoSensitivity : MonoBehaviour
{
    /// <summary>Degrees of turn per unit of aim at a slider value of 1.</summary>
    public float sensitivityScale = 5f;

    void Start()
    {
        if (PlayerPrefs.HasKey("Sensivity")) Apply(PlayerPrefs.GetFloat("Sensivity"));
    }

    public void ChangeSliderInGame(float value)
    {
        Apply(value);
        PlayerPrefs.SetFloat("Sensivity", value);
    }

    // The weapons set FPSController's sensitivity multipliers every frame (zoomed or not), so the
    // slider sets the base sensitivity they multiply.
    void Apply(float value)
    {
        FPSController fps = GetComponent<FPSController>();
        if (fps == null) return;
        fps.sensitivityX = value * sensitivityScale;
        fps.sensitivityY = value * sensitivityScale;
    }
}
