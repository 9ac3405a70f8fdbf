/*
 * Lays out a grid of pooled particles and moves each one up and down along a travelling sine wave.
 * The wave's speed and how quickly the particles respond both follow the base class's ratio.
 */
using UnityEngine;

public class Ocean : Visualizer {

	private const int WIDTH = 50;
	private const int LENGTH = 35;
	private const float PARTICLE_SIZE = 1.5f;

	public Transform particlePrefab;

	[Range(0,2*Mathf.PI)]
	public float xOffset;
	[Range(0,2*Mathf.PI)]
	public float yOffset;
	[Range(0.1f,4)]
	public float amplitude;
	[Range(0.1f,4)]
	public float frequency;

	Transform[][] particles;
	float defaultFrequency;
	float frequencyVelocity;
	/// <summary>
	/// Holds the SmoothDamp velocity for each particle, sized to the same grid as particles.
	/// </summary>
	float[,] heightVelocities = new float[WIDTH, LENGTH];

	void Start () {
		defaultFrequency = frequency;
		// Centers the grid on x and sets it a quarter of its length back. WIDTH / 2 is integer
		// division, so (25, 0, 8.75) times 1.5 gives (37.5, 0, 13.125).
		Vector3 offset = PARTICLE_SIZE * new Vector3(WIDTH / 2, 0, LENGTH / 4f);
		particles = new Transform[WIDTH][];
		particlePrefab.CreatePool(WIDTH * LENGTH);
		for (int i = 0; i < WIDTH; i++) {
			particles[i] = new Transform[LENGTH];
			for (int j = 0; j < LENGTH; j++) {
				Vector3 pos = transform.position - offset + new Vector3(i * PARTICLE_SIZE, 0, j * PARTICLE_SIZE);
				Transform p = particlePrefab.Spawn(pos);
				particles[i][j] = p;
				p.parent = transform;
			}
		}
	}

	protected override void Update () {
		base.Update();
		// Eases frequency toward a target that runs from 0.25 times its starting value at ratio 0
		// up to the full value at ratio 1.
		frequency = Mathf.SmoothDamp(frequency, defaultFrequency * Mathf.Lerp(0.25f,1,ratio), ref frequencyVelocity, 0.1f);
		// A higher ratio gives a shorter smoothing time, so the heights track the wave more
		// closely.
		float smoothTime = Mathf.Lerp(0.5f, 0.05f, ratio);
		for (int z = 0; z < LENGTH; z++) {
			for (int x = 0; x < WIDTH; x++) {
				float targetHeight = amplitude * Mathf.Sin(z*yOffset + x*xOffset + frequency*Time.timeSinceLevelLoad);
				float currentHeight = particles[x][z].localPosition.y;
				float height = Mathf.SmoothDamp(currentHeight, targetHeight, ref heightVelocities[x, z], smoothTime);
				particles[x][z].SetLocalPosY(height);
			}
		}
	}
}
