/*
 * Shows the mission panel for the current map and hides the others each time
 * BraviLinetting.MapChanged fires, listening only while enabled.
 */
using DarkTonic.MasterAudio;
using UnityEngine;
using System;

public class BHMissionSelectionPanel : MonoBehaviour {

    [Serializable]
    public class MissionPanel {
        public string name;
        public GameObject panel;
    }

    public MissionPanel[] missionPanel;

    public GameObject[] allMissionsPanel;

    void OnEnable() {
        BraviLinetting.MapChanged += EnablePanel;
    }

    void OnDisable() {
        BraviLinetting.MapChanged -= EnablePanel;
    }

    private void EnablePanel() {
        for (int i = 0; i < missionPanel.Length; i++) {
            if (i == BraviLinetting.Map) {
                missionPanel[i].panel.SetActive(true);
            }
            else missionPanel[i].panel.SetActive(false);
        }
    }

    public void DeactivateAll() {
        for (int i = 0; i < missionPanel.Length; i++) {
            // The loop length comes from missionPanel, so allMissionsPanel needs at least that
            // many entries.
            allMissionsPanel[i].SetActive(false);
        }
    }

}
