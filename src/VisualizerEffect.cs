/*
 * Drives a particle effect from the smoothed score ratio: both emission rate and start-colour
 * opacity follow it.
 */
using UnityEngine;

public class VisualizerEffect : Visualizer
{

	public ParticleSystem effect;
	// Use this for initialization
	void Start () {
		// Each instance gets its own smoothing time, so neighbouring effects respond at slightly
		// different speeds.
		smoothTime = UnityEngine.Random.Range (smoothTimeMin, smoothTimeMax);
		defaultColor = effect.main.startColor;
		defaultSize = effect.main.startSize;
	}

	Vector3 localStartPos;
	float maxRatio;
	public int minRate;
	public int maxRate;
	public float minOpacity;
	public float maxOpacity;
	float lerpedRatio;
	float smoothTime;
	float velocity;
	public float smoothTimeMin = 0.05f;
	public float smoothTimeMax = 0.1f;
	ParticleSystem.MinMaxGradient defaultColor;
	ParticleSystem.MinMaxCurve defaultSize;

	protected override void Update () {
		base.Update ();

		maxRatio = Mathf.Max (maxRatio, ratio);

		// velocity is kept between frames, so SmoothDamp carries its momentum.
		lerpedRatio = Mathf.SmoothDamp (lerpedRatio, ratio, ref velocity, smoothTime);

		ParticleSystem.EmissionModule emission = effect.emission;
		// Emission runs from 1 to 50 particles per second; a smoothed ratio of 0.5 gives 25.5.
		emission.rate = new ParticleSystem.MinMaxCurve(Mathf.Lerp (1f, 50f, lerpedRatio));

		float opacity = Mathf.Lerp (minOpacity, maxOpacity, lerpedRatio);
		
		ParticleSystem.MainModule main = effect.main;
		// Only alpha changes; the colour recorded in Start is kept.
		main.startColor = new ParticleSystem.MinMaxGradient(defaultColor.color.SetAlpha (opacity));		
	}
}
