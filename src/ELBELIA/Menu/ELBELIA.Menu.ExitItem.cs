/*
 * Wires one button to the CustomMenuController in Awake: either to SetState with ExitName or, when
 * OnBack is set, to stepping back through the history.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELBELIA.Menu
{
    public class ExitItem : MonoBehaviour
    {
        public string ExitName;
        public Button exitButton;
        public bool OnBack;

        private void Awake()
        {
            // This reads CustomMenuController.Instance, which is set in that controller's Awake;
            // Unity does not fix the Awake order between objects.
            if (!OnBack)
                exitButton.onClick.AddListener(() => 
                {
                    CustomMenuController.Instance.SetState(ExitName); 
                });
            else
                exitButton.onClick.AddListener(CustomMenuController.Instance.OnBack);
        }
    }
}
