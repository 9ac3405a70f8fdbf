/*
 * Repeatedly instantiates a pool prefab, destroys it by name after 2 seconds, creates a new one in
 * the same frame, and then destroys every pool 2 seconds later.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class DeleteAndCreateInSameFrame : MonoBehaviour
{
	public SpawnPool poolPrefab;
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine( DoIt() );
	}
	
	IEnumerator DoIt()
	{
		for (;;)
		{
			SpawnPool pool = Instantiate( poolPrefab );
			yield return new WaitForSeconds(2);
			PoolManager.Pools.Destroy( pool.poolName );
			pool = Instantiate( poolPrefab );
			yield return new WaitForSeconds(2);
			PoolManager.Pools.DestroyAll();
		}
		
	}
}
