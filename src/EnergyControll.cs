using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Energy kept in preferences under "energy", starting at startEnergy. Each level start costs one
/// (Energy); a rewarded video credits more (SetEnergy). With infinite energy nothing is spent. The
/// label, if set, shows the current amount.
/// </summary>
public class EnergyControll : MonoBehaviour {

	private const string energyKey = "energy";
	private const int startEnergy = 5;

	public Text energyLabel;

	private static int Count { get { return PlayerPrefsHelper.GetInt(energyKey, startEnergy); } }

	/// <summary>
	/// Spends one energy and returns true; returns false and spends nothing when none is left.
	/// Infinite energy returns true without spending.
	/// </summary>
	public static bool Energy() {
		if (BraviLinetting.InfinityEnergy) {
			return true;
		}
		int energy = Count;
		if (energy <= 0) {
			return false;
		}
		PlayerPrefsHelper.SetInt(energyKey, energy - 1);
		return true;
	}

	/// <summary>
	/// Adds value to the energy left (the reward of a video is 2).
	/// </summary>
	public void SetEnergy(int value) {
		PlayerPrefsHelper.SetInt(energyKey, Count + value);
		ShowEnergy();
	}

	void OnEnable() {
		ShowEnergy();
	}

	/// <summary>
	/// Energy is spent through the static Energy, so the label is refreshed every frame.
	/// </summary>
	void Update() {
		ShowEnergy();
	}

	void ShowEnergy() {
		if (energyLabel) {
			energyLabel.text = Count.ToString();
		}
	}
}
