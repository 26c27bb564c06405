/*
 * Declares inspector-editable data: panels with start events, each holding exit buttons that carry
 * their own events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Serializable so Unity can show and save it as a nested field.
/// </summary>
[System.Serializable]
public class MenuItems
{
	public string Name;
	public GameObject panel;
	public UnityEvent OnStart;
	public bool last;
	public Exit[] exits;
}

[System.Serializable]
public class Exit
{
	public string ExitName;
	public Button exitButton;
	public UnityEvent OnExit;
}
