/*
 * Each time it is enabled, shows exactly one of two buttons. The plain restart button appears when
 * energy is infinite, and restartEnergyButton appears otherwise. As a next-level button, a current
 * level of 4 or more always shows the plain button, whatever the energy.
 */
using UnityEngine;

public class RestartEnergyButton : MonoBehaviour
{
    public GameObject restartEnergyButton;
    public GameObject restartButton;
    public bool isNextLevelButton;

    /// <summary>
    /// Running on enable makes the choice reflect the current energy and level each time the panel
    /// opens.
    /// </summary>
    private void OnEnable()
    {
        if (!isNextLevelButton)
        {
            if (BraviLinetting.InfinityEnergy)
            {
                restartButton.SetActive(true);
                restartEnergyButton.SetActive(false);
            }
            else
            {
                restartButton.SetActive(false);
                restartEnergyButton.SetActive(true);
            }
        }
        else
        {
            int level = BraviLinetting.ThisLevel;
            //более трех уровней - не даем пройти и удерживаем Игрока на карте
            if (level >= 4)
            {
                restartButton.SetActive(true);
                restartEnergyButton.SetActive(false);
            }
            else
            {
                if (BraviLinetting.InfinityEnergy)
                {
                    restartButton.SetActive(true);
                    restartEnergyButton.SetActive(false);
                }
                else
                {
                    restartButton.SetActive(false);
                    restartEnergyButton.SetActive(true);
                }
            }
        }
    }
}
