/*
 * A serializable UnityEvent with one int argument, so the Inspector can list it.
 */
using System;
using UnityEngine.Events;

[Serializable]
public class ScrollBagEvent : UnityEvent<int> {
}
