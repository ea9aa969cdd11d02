/*
 * Component on each prop instance that links it to the pool in PropManager.
 */
using UnityEngine;

public class PropControl : MonoBehaviour {
	private PropManager propManager;

	public DetectCollision DetectCollision;
	public Prop Prop;
	public Transform ApplyNPCTransform;
	public bool IsRandom;

	private void Awake() {
		// Awake runs when the prefab is instantiated, so each random instance gets its own scale
		// per axis, between 0.5 and 1.5.
		if (this.IsRandom) { // randomize scale
			this.transform.localScale = new Vector3(Random.Range(0.5f, 1.5f), Random.Range(0.5f, 1.5f), Random.Range(0.5f, 1.5f));
		}
	}

	public void Init(PropManager propManager) {
		this.propManager = propManager;
	}

	private void OnEnable() {
	}

	/// <summary>
	/// Disabling the object pushes it back into the PropManager pool, which is how pooled instances
	/// are stored; Init must have run before the first disable.
	/// </summary>
	private void OnDisable() {
		this.propManager.ReturnPropToPool(this);
	}
}
