/*
 * Creates one pool of maxObjects per prefab. If startOn is set, it waits a random initial delay
 * and then loops forever, each time trying a random spawn and waiting a random delay. Each spawn
 * uses a random prefab, a random x and height offset at the spawner's z, a random scale and a
 * random y rotation.
 */
using UnityEngine;
using System.Collections;

using PathologicalGames;

// This controls your spawning and when to spawn
public class EnvSpawner : LittleMissBehaviour
{
	public EnvObject[] prefabs;
	
	public float maxHeight;
	public float minRotY;
	public float maxRotY;

	
	public bool startOn = true;

	[Range(0.0f,1000)]
	public float minInitialSpawnDelay = 10;

	[Range(0.0f,1000)]
	public float maxInitialSpawnDelay = 15;

	[Range(0.05f,1000)]
	public float minSpawnDelay = 10;

	[Range(0.05f,1000)]
	public float maxSpawnDelay = 15;

	public float minHeight = -5;

	public float minX = -5;
	public float maxX = 5;

	public float minScale = 0.75f;
	public float maxScale = 1;

	public int maxObjects = 10;

	public float chanceToSpawn = 1.0f;
	
	IEnumerator Start ()
	{
		for( int i = 0; i < prefabs.Length; i++ ) {
			prefabs[i].CreatePool(maxObjects);
		}
		
		if (!startOn)
			yield break;
		
		yield return new WaitForSeconds( Random.Range( minInitialSpawnDelay,maxInitialSpawnDelay ) );
		for (;;)
		{
			if (CanSpawn())
				Spawn();
			yield return new WaitForSeconds( Random.Range( minSpawnDelay,maxSpawnDelay ) );
		}
	}
	
	bool CanSpawn()
	{
		// Random.value lies in 0..1, so a chance of 1 always spawns and 0.3 spawns about 30% of
		// the time.
		if (Random.value > chanceToSpawn)
			return false;
		return true;
	}
	
		
	[Signal]
	void Spawn()
	{
		// The integer Random.Range excludes its maximum, so every index from 0 to Length-1 can be
		// picked.
		var prefab = prefabs[ Random.Range(0,prefabs.Length) ];
		var pos = transform.position + new Vector3( Random.Range( minX,maxX ), Random.Range( minHeight,maxHeight ), 0 );
		
		var inst = prefab.Spawn(pos);
		// Multiplies the instance's current localScale rather than assigning a new one.
		inst.transform.localScale *= Random.Range( minScale,maxScale );
		inst.transform.rotation = Quaternion.Euler( Vector3.up * Random.Range( minRotY,maxRotY ) );
	}
}
