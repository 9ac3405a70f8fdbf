/*
 * Keeps this object's z at the offset from the player that it had at Start.
 */
using UnityEngine;

public class MoveWithPlayer : LittleMissBehaviour {

	float startZOffsetFromPlayer;

	void Start () {
		startZOffsetFromPlayer = transform.position.z - Player.Instance.transform.position.z;
	}
	
	void Update () {
		Util.SetZ(transform, Player.Instance.transform.position.z + startZOffsetFromPlayer);
	}
}
