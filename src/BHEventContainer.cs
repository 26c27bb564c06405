using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Concrete subclasses of the generic UnityEvent for each argument type.
/// </summary>
public class ContainerInt : UnityEvent<int> {}
public class ContainerGameObject : UnityEvent<GameObject> {}
public class ContainerStateGame : UnityEvent<string>{}
public class ContainerTransform : UnityEvent<Transform>{}
