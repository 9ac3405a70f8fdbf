using UnityEngine;
using System.Collections;
using PathologicalGames;

// This class very simply spawns sounds.  It's for testing pooling of sound emitters
public class ReallySimpleAudioSpawner : MonoBehaviour
{
	public AudioSource prefab;
	public AudioSource musicPrefab;
	public float spawnInterval = 2f;
	SpawnPool pool;
	
	
	// Use this for initialization
	void Start ()
	{
		// The SpawnPool must sit on this same GameObject.
		pool = GetComponent<SpawnPool>();
		StartCoroutine(Spawner());
		
		// The music test is optional; the looping spawner runs either way.
		if (musicPrefab != null)
			StartCoroutine(MusicSpawner());
 	}
	
	IEnumerator MusicSpawner()
	{
		// Finish playing
		AudioSource music = pool.Spawn( musicPrefab );
		yield return new WaitForSeconds(2);
		// Despawns two seconds in, while the clip may still be playing.
		pool.Despawn( music.transform );
		
		yield return new WaitForSeconds(1);
		
		// Force play
		music = pool.Spawn( musicPrefab );
		yield return new WaitForSeconds(2);
		// Stops playback but leaves the instance spawned.
		music.Stop();
		
		yield return new WaitForSeconds(1);

		// Force play
		music = pool.Spawn( musicPrefab );
		yield return new WaitForSeconds(2);
		music.Stop();
	}
	
	
	
	IEnumerator Spawner()
	{
		for (;;)
		{
			AudioSource s = pool.Spawn( prefab, transform.position, transform.rotation );
			// Pitch is set on every spawn, so a reused source never keeps its previous pitch.
			s.pitch = Random.Range(0.7f, 1.4f);
			yield return new WaitForSeconds(spawnInterval);
		}
	}

}
