using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The small parts the scenes (and the tests) build objects from: UI objects, labels, buttons and
/// children placed under a parent, blank art and sounds, and serialized fields set as the editor sets them.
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

	public static Texture2D Texture(string name) { return new Texture2D(1, 1) { name = name }; }
	public static Sprite Icon(string name) { return Sprite.Create(Texture(name), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f)); }
	public static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false); }

	/// <summary>Sets a serialized field, public or private; returns the target (a boxed struct comes back changed).</summary>
	public static object Set(object target, string field, object value)
	{
		target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
		return target;
	}
}
