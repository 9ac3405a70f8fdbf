/*
 * Loops over a named pool forever. Each pass spawns a particle system and polls until it has
 * finished, then spawns one that despawns after 2 seconds. After a further 2 seconds it spawns a
 * third.
 */
using System.Collections;
using UnityEngine;
using PathologicalGames;

public class ParticleWaitTest : MonoBehaviour
{
	public string particlesPoolName;
	public ParticleSystem particleSystemPrefab;
	public float spawnInterval = 0.25f;
	
	IEnumerator Start()
	{
		// Looked up once, so the named pool must already be registered when Start runs.
		SpawnPool particlesPool = PoolManager.Pools[particlesPoolName];
		Vector3 prefabPosition = particleSystemPrefab.transform.position;
		Quaternion prefabRot = particleSystemPrefab.transform.rotation;
		
		for (;;)
		{
			yield return new WaitForSeconds( spawnInterval );
			
			// Spawn a new particle
			ParticleSystem particleEmitter = particlesPool.Spawn( particleSystemPrefab, prefabPosition, prefabRot );
			
			// Now wait until the emitter has expired
			while (particleEmitter.IsAlive(true))
			{
				// IsAlive(true) includes child systems, so the loop checks every 3 seconds until
				// all of them stop.
				yield return new WaitForSeconds( 3 );
			}
						
			ParticleSystem inst = particlesPool.Spawn( particleSystemPrefab, prefabPosition, prefabRot );
			
			// Despawn it after a delay of 2 seconds
			particlesPool.Despawn( inst.transform, 2);
			

			// Just spawn
			yield return new WaitForSeconds( 2 );
			// This instance is not despawned here.
			particlesPool.Spawn( particleSystemPrefab, prefabPosition, prefabRot );
			
		}
	}
}
