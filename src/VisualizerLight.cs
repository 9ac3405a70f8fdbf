using UnityEngine;

public class VisualizerLight : Visualizer
{
	public float minIntensity;
	public float maxIntensity;
	public Light light;

	float smoothTime;
	float velocity;
	public float smoothTimeMin = 0.05f;
	public float smoothTimeMax = 0.1f;

	// Use this for initialization
	void Start () {
		smoothTime = UnityEngine.Random.Range (smoothTimeMin, smoothTimeMax);
	}
	
	public override void Setup() {
		base.Setup ();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update ();

		// The target uses the raw ratio. velocity is kept between frames, so SmoothDamp carries
		// its momentum.
		float newIntensity = Mathf.Lerp (minIntensity, maxIntensity, ratio);
		light.intensity = Mathf.SmoothDamp (light.intensity, newIntensity, ref velocity, smoothTime);
	}
}
