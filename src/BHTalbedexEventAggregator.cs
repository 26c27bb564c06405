/*
 * Declares serializable UnityEvent types and a component that relays game events through static
 * instances of them, so listeners subscribe without a scene reference. Awake publishes the
 * component as a static instance and caches the scope and the weapons; each public method invokes
 * its event, and Death also runs the loss and damage reactions.
 */
using UnityEngine;

[System.Serializable] public class ContainerInt : UnityEngine.Events.UnityEvent<int> { }
[System.Serializable] public class ContainerGameObject: UnityEngine.Events.UnityEvent<GameObject> { }
[System.Serializable] public class ContainerStateGame : UnityEngine.Events.UnityEvent<string> { }
[System.Serializable] public class ContainerTransform : UnityEngine.Events.UnityEvent<Transform> { }
public class BHEventAggregator : MonoBehaviour {

	/// <summary>
	/// Each Awake overwrites this, so the last one to wake wins.
	/// </summary>
	public static BHEventAggregator instance;

	public static ContainerInt exp = new ContainerInt();
	public static ContainerInt coin = new ContainerInt();
	public static ContainerGameObject resourceHarvested = new ContainerGameObject();
	public static ContainerStateGame gameState = new ContainerStateGame();
	public static ContainerTransform death = new ContainerTransform();
	public Weapon[] weaponControllers;
	BHScope bhScope;
	// Use this for initialization
	void Awake () {
		instance = this;
		bhScope = (BHScope)FindObjectOfType(typeof(BHScope));
		// FindObjectsOfType returns only active objects, so weapons activated later are not
		// listed.
		weaponControllers = FindObjectsOfType(typeof(Weapon)) as Weapon[];
	}

	void Start() {
		
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void Exp (int value) {

		exp.Invoke(value);
	}
	public void Coin (int value) {
		coin.Invoke(value);
	}

	public void ResourceHarvested (GameObject value) {
		resourceHarvested.Invoke(value);
	}

	public void GameState (string value) {
		gameState.Invoke(value);
	}

	public void Death (Transform target) {
		death.Invoke(target);
		// Listeners hear the death before the level runs its loss and blood effects; both calls
		// need BHGameLogic.instance and BHDamage.instance to exist.
		BHGameLogic.instance.GameLoss();
		BHDamage.instance.OnDeath();
	}

	void Zoom (bool zoom) {
		// Relies on a BHScope existing at Awake; otherwise bhScope is null here.
		bhScope.PlayOscuramento(zoom);
	}
}
