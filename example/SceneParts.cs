using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The small parts the scenes (and the tests) build objects from: UI objects, labels, buttons and
/// children placed under a parent.
/// </summary>
public static class SceneParts
{
	/// <summary>A UI object (with a RectTransform) under the parent, if any, switched on or off.</summary>
	public static GameObject UI(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		go.AddComponent<RectTransform>();
		if (parent != null) go.transform.SetParent(parent, false);
		go.SetActive(active);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = null)
	{
		var label = UI(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	public static Button Btn(string name, Transform parent, UnityAction onClick = null)
	{
		GameObject go = UI(name, parent);
		go.AddComponent<Image>();
		var button = go.AddComponent<Button>();
		if (onClick != null) button.onClick.AddListener(onClick);
		return button;
	}

	public static GameObject Child(string name, GameObject parent, Vector3 localPosition = default)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = localPosition;
		return go;
	}
}
