using System;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Horizontal page list: each child of content is one page, pageWidth apart, page i sitting at
/// x = -i * pageWidth. While the mouse button is held the content follows the pointer; once it is
/// released the content slides to the nearest page. The first page shown and every change of page
/// raise scrollWeaponEvent with the page index.
/// </summary>
public class ScrollSnapRect : MonoBehaviour {

	[Serializable]
	public class ScrollWeaponEvent : UnityEvent<int> {}

	public static ScrollWeaponEvent scrollWeaponEvent = new ScrollWeaponEvent();

	public RectTransform content;
	public float pageWidth = 400f;
	public int startingPage;
	/// <summary>
	/// Units per second (unscaled time, so it also snaps while the game is paused).
	/// </summary>
	public float snapSpeed = 2000f;

	private int page = -1;
	private bool dragging;
	private float dragStartPointer;
	private float dragStartContent;

	private int PageCount { get { return Mathf.Max(1, content.childCount); } }

	void Start() {
		SetPage(Mathf.Clamp(startingPage, 0, PageCount - 1));
		content.anchoredPosition = PagePosition(page);
	}

	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			dragging = true;
			dragStartPointer = Input.mousePosition.x;
			dragStartContent = content.anchoredPosition.x;
		}
		if (dragging && Input.GetMouseButton(0)) {
			content.anchoredPosition = new Vector2(dragStartContent + Input.mousePosition.x - dragStartPointer, content.anchoredPosition.y);
			return;
		}
		if (dragging) {
			dragging = false;
			SetPage(Mathf.Clamp(Mathf.RoundToInt(-content.anchoredPosition.x / pageWidth), 0, PageCount - 1));
		}
		content.anchoredPosition = Vector2.MoveTowards(content.anchoredPosition, PagePosition(page), snapSpeed * Time.unscaledDeltaTime);
	}

	Vector2 PagePosition(int index) {
		return new Vector2(-index * pageWidth, content.anchoredPosition.y);
	}

	void SetPage(int index) {
		if (index != page) {
			page = index;
			OnPageChanged(page);
		}
	}

	/// <summary>
	/// Raises this list's event; ScrollSnapRectBag raises the bag one instead.
	/// </summary>
	protected virtual void OnPageChanged(int index) {
		scrollWeaponEvent.Invoke(index);
	}
}
