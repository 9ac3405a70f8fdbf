/*
 * Raises a visualizer above its setup position in proportion to the score ratio, optionally adding
 * the player's per-side oscillation offset, smoothed each frame.
 */
using UnityEngine;

public class VisualizerVertical : Visualizer
{

	public float minDist;
	public float maxDist;
	public bool oscillateWithPlayer;

	Vector3 localStartPos;
	float yPos;
	float dist;

	float maxRatio;

	float smoothTime;
	Vector3 velocity;
	public float smoothTimeMin = 0.05f;
	public float smoothTimeMax = 0.1f;
	public float oscillateFactor = 1f;
	// Use this for initialization
	void Start () {
		dist = UnityEngine.Random.Range (minDist, maxDist);
		smoothTime = UnityEngine.Random.Range (smoothTimeMin, smoothTimeMax);
	}
	
	public override void Setup() {
		base.Setup ();
		localStartPos = transform.localPosition;
	}

	// Update is called once per frame
	protected override void Update () {
		base.Update ();

		maxRatio = Mathf.Max (maxRatio, ratio);

		Vector3 oscillateOffset = Vector3.zero;

		if (oscillateWithPlayer) {
			// Objects left of world x 0 follow the left offset; all others follow the right.
			if(transform.position.x < 0f)
				  oscillateOffset = Player.Instance.oscillateOffsetLeft;
			else
				oscillateOffset = Player.Instance.oscillateOffsetRight;
		}

		// For example, dist 3 and ratio 0.5 target a point 1.5 units above the start position.
		transform.localPosition = Vector3.SmoothDamp (transform.localPosition, localStartPos + Vector3.up * ratio * dist + oscillateOffset*oscillateFactor, ref velocity, smoothTime);
	}
}
