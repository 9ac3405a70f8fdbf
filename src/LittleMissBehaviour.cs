using UnityEngine;

/// <summary>
/// The project's base behaviour.
/// </summary>
public class LittleMissBehaviour : MonoBehaviour {

	public ParticleSystem particleSystem {
		get { return GetComponent<ParticleSystem>(); }
	}
}
