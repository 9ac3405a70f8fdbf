/*
 * Base for score-driven scenery: each frame it stores the player's score ratio for subclasses and
 * recycles itself once left behind.
 */
using UnityEngine;

public class Visualizer : LittleMissBehaviour
{

    private const float RECYCLE_DIST = 40;

    public bool shouldRecycle = true;
	// Use this for initialization
	void Start () {
		
	}
	
	public virtual void Setup() {

	}

	protected float ratio;
	// Update is called once per frame
	protected virtual void Update () {

		ratio = Player.Instance.GetScoreRatio ();

		if (shouldRecycle) {
			float dist = Player.Instance.transform.position.z - this.transform.position.z;
			// For example, player z 100 and object z 55 give 45, so it recycles.
			if (dist >= RECYCLE_DIST ) {
                this.Recycle();
            }
        }
	}
}
