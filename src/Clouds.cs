/*
 * Builds a wave-animated grid of pooled cloud particles. Start waits 10 seconds, then spawns a 10
 * by 12 grid one particle at a time with 1 to 2 second pauses. Update moves each spawned
 * particle's local height toward a sine wave over grid position and time. The wave's speed and the
 * smoothing time both follow the inherited ratio.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class Clouds : Visualizer {
	#region LOCAL CONSTANTS
	const int WIDTH = 10;
	const int LENGTH = 12;
	#endregion
	
	#region EDITOR FIELDS
	public Transform particlePrefab;

	[Range(0, 2*Mathf.PI)]
	public float xOffset;

	[Range(0, 2*Mathf.PI)]
	public float yOffset;

	[Range(0.1f, 4)]
	public float amplitude;

	[Range(0.1f, 4)]
	public float frequency;

	public float minSpacing;
	public float maxSpacing;

	public float minScale;
	public float maxScale;
	#endregion
	
	#region LOCAL FIELDS
	Transform[][] particles;
	float defaultFrequency;
	float frequencyVelocity;
	/// <summary>
	/// Per-cell SmoothDamp velocity, kept across frames so each particle eases smoothly instead of
	/// restarting from rest.
	/// </summary>
	float[,] heightVelocities = new float[WIDTH, LENGTH];
	#endregion

	#region UNITY CALLBACKS
	IEnumerator Start() {
		defaultFrequency = frequency;
		// Centres the grid on this object using the average spacing; with spacings 1 and 3 and
		// integer halves 5 and 6, this gives (10, 0, 12).
		var offset = (minSpacing + maxSpacing) / 2 * new Vector3(WIDTH / 2, 0, LENGTH / 2);
		particles = new Transform[WIDTH][];
		// 120 equals WIDTH times LENGTH, so the pool covers the whole grid.
		particlePrefab.CreatePool( 120 );
		
		yield return new WaitForSeconds( 10 );
		
		for (int x = 0; x < WIDTH; x++) {
			particles[x] = new Transform[LENGTH];
			for (int y = 0; y < LENGTH; y++) {
				var pos = transform.position - offset + new Vector3( x * Random.Range(minSpacing, maxSpacing), 0, y * Random.Range(minSpacing, maxSpacing) );
				var particle = particlePrefab.Spawn(pos);
				particle.localScale = Vector3.one * Random.Range(minScale, maxScale);
				particles[x][y] = particle;
				particle.parent = transform.parent;
				
				yield return new WaitForSeconds( Random.Range(1f,2f) );
			}
		}
	}
	
	protected override void Update() {
		base.Update();
		
		// Mathf.Lerp clamps ratio to 0..1, so the target ranges from a quarter of the starting
		// frequency up to the full starting frequency.
		var freqTarget = defaultFrequency * Mathf.Lerp(0.25f, 1, ratio);
		frequency = Mathf.SmoothDamp(frequency, freqTarget, ref frequencyVelocity, 0.1f);
		
		// A higher ratio shortens smoothing from 0.5 to 0.05 seconds, so heights follow the wave
		// more tightly.
		var moveTime = Mathf.Lerp(0.5f, 0.05f, ratio);
		
		for (int y = 0; y < LENGTH; y++) {
			for (int x = 0; x < WIDTH; x++) {
				// Update runs during Start's waits, before the arrays or cells are filled.
				if (particles == null || particles[x] == null || particles[x][y] == null)
					continue;
				var posY = amplitude * Mathf.Sin( y * yOffset + x * xOffset + frequency * Time.time );
				var localPosY = Mathf.SmoothDamp( particles[x][y].localPosition.y, posY, ref heightVelocities[x, y], moveTime );
				Util.SetLocalPosY( particles[x][y], localPosY );
			}
		}
	}
	#endregion
}
