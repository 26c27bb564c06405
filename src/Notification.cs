using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// New-item badge: ShowNumberMessage counts one more new item and shows the badge with the count.
/// </summary>
public class Notification : MonoBehaviour {

	public static Notification Instance;

	public GameObject numberMessage;
	public Text numberText;

	private int number;

	void Awake() {
		Instance = this;
	}

	public void ShowNumberMessage() {
		number++;
		if (numberText) {
			numberText.text = number.ToString();
		}
		if (numberMessage) {
			numberMessage.SetActive(true);
		}
	}
}
