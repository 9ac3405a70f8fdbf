/*
 * Spins the object around a pivot, one full turn every revolutionTime seconds. Slow has to be
 * called every frame to keep a changed speed, because LateUpdate restores the default unless Slow
 * ran since the last LateUpdate.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {

	public Vector3 axis;
	public bool local = true;
	public float revolutionTime = 5;
	public Vector3 pivot;
	bool canBeSlowed = true;
	bool paused;
	float defaultRevolutionTime;
	bool hasSlowed;
	bool resetSlow;

	void Start () {
		defaultRevolutionTime = revolutionTime;
	}

	void Update () {
		if (paused) {
			return;
		}
		Vector3 truePivot = local ? transform.position+pivot : pivot;
		transform.RotateAround(truePivot, axis, 360 * Time.deltaTime / revolutionTime);
	}

	public void Pause() {
		paused = true;
	}

	public void Unpause() {
		paused = false;
	}

	protected virtual void LateUpdate() {
		if (resetSlow) {
			Unslow();
		}
		resetSlow = true;
	}

	public void Slow(float rate) {
		if (!canBeSlowed) {
			return;
		}
		resetSlow = false;
		if (!hasSlowed) {
			// Divides the default time, so with 5 and rate 2 a turn takes 2.5 seconds. Later rates
			// are ignored until Unslow runs.
			revolutionTime = defaultRevolutionTime / rate;
		}
		hasSlowed = true;
	}

	public void Unslow() {
		if (!canBeSlowed) {
			return;
		}
		if (hasSlowed) {
			revolutionTime = defaultRevolutionTime;
		}
		hasSlowed = false;
	}
}
