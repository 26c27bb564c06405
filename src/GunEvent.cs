using UnityEngine.Events;

/// <summary>
/// Bool event of the weapons: hit or miss of a shot, zoom on or off, arms raised or lowered.
/// </summary>
[System.Serializable]
public class GunEvent : UnityEvent<bool> { }
