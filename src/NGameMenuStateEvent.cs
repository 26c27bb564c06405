using UnityEngine.Events;

/// <summary>
/// Raised by NGameMenu with its new state on every state change; serializable so it can be wired
/// in the Inspector.
/// </summary>
[System.Serializable]
public class NGameMenuStateEvent : UnityEvent<NGameMenu.NGameMenuState> {}
