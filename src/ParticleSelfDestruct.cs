/*
 * Waits for the attached particle system's duration plus its start lifetime, then hands it to
 * Recycle. Objects without a particle system are left alone.
 */
using UnityEngine;
using System.Collections;

public class ParticleSelfDestruct : LittleMissBehaviour {

	void Start () {
		if (gameObject.GetComponent<ParticleSystem>()) {
			StartCoroutine(RecycleMe(gameObject.GetComponent<ParticleSystem>().duration + gameObject.GetComponent<ParticleSystem>().startLifetime));
		}
	}

	IEnumerator RecycleMe(float wait) {
		yield return new WaitForSeconds(wait);
		particleSystem.Recycle();
	}
}
