/*
 * Shows the current mission's localized hint in an info panel that fades in and out, and while the
 * panel is visible, a map-specific header image and mission title. The hint is refreshed at Start
 * and whenever BraviLinetting raises ThisChanged or MapChanged. Each back button hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BHInfoPanel : MonoBehaviour {

	[Header("Cap")]
	public Image cap;
	public Sprite[] caps;
	public Text capTitle;

	[Header("Hint")]
	public Text hintText;
	string hint;

	public CanvasGroup infoPanel;
	public Button[] backButton;

	bool showPanel;

	void Awake(){
		BraviLinetting.ThisChanged += UpdateInfo;
		BraviLinetting.MapChanged += UpdateInfo;
		for (int i = 0; i < backButton.Length; i++) {
			backButton[i].onClick.AddListener(() => HideInfoPanel());
		}
	}
	void OnDestroy(){
		BraviLinetting.ThisChanged -= UpdateInfo;
		BraviLinetting.MapChanged -= UpdateInfo;
	}
	void Start () {
		UpdateInfo ();
	}

	/// <summary>
	/// Alpha moves 0.1 per frame, so a full fade takes ten frames; the panel is deactivated only
	/// once alpha reaches 0.
	/// </summary>
	void Update(){
		if (showPanel) {
			if (infoPanel.alpha < 1)
				infoPanel.alpha = Mathf.MoveTowards (infoPanel.alpha, 1, 0.1f);
			if (!infoPanel.gameObject.activeSelf)
				infoPanel.gameObject.SetActive(true);
		} else {
			if(infoPanel.alpha>0)
				infoPanel.alpha = Mathf.MoveTowards (infoPanel.alpha, 0, 0.1f);
			if ((infoPanel.alpha == 0) && infoPanel.gameObject.activeSelf)
				infoPanel.gameObject.SetActive(false);
		}
		Cap ();	
	}

	void UpdateInfo()
	{
		Hint ();
	}

	void Hint()
	{
		hint = BHLevelInfo.instance.location [BraviLinetting.Map].mission [BraviLinetting.ThisLevel].info.hint;
		if (hintText) {
			hintText.text = Localizator.GetString(hint);
		}
	}
	void Cap()
	{
		if (infoPanel.gameObject.activeSelf) {
			if (cap.sprite) {
				cap.sprite = caps [BraviLinetting.Map];					
			}
			// ThisLevel is zero-based, so level 0 is titled with number 1.
			int missionNumber = BraviLinetting.ThisLevel+1;
			if (capTitle) {
				capTitle.text =Localizator.GetString("Mission")+ missionNumber;
			}
		}
	}
		
	public void ShowInfoPanel(){
		showPanel = true;
	}
	public void HideInfoPanel(){
		showPanel = false;
	}

}
