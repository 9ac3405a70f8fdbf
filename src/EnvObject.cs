/*
 * Recycles itself once the player is 50 or more units past it along z.
 */
using UnityEngine;

public class EnvObject : LittleMissBehaviour {
	const float RECYCLE_DIST = 50;
	public Renderer meshRenderer;
	
	void Update() {
		var zDist = Player.Instance.transform.position.z - transform.position.z;
		if( zDist >= RECYCLE_DIST ) {
			this.Recycle();
		}
	}
}
