using UnityEngine;
using System.Collections;
using PathologicalGames;


// This class very simply spawns particles at a given interval
public class ReallySimpleParticleSpawner : MonoBehaviour
{
	public string poolName;
	public ParticleSystem prefab;
	public float spawnInterval = 1f;
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(ParticleSpawner());
	}
	
	
	IEnumerator ParticleSpawner()
	{
		for (;;)
		{
			// Looks the pool up by name on every spawn, not once in Start.
			PoolManager.Pools[poolName].Spawn( prefab, transform.position, transform.rotation );
			yield return new WaitForSeconds(spawnInterval);
		}
	}
}
