using UnityEngine;
using PathologicalGames;

/// <summary>
/// The pool calls OnSpawned and OnDespawned on this instance as it leaves and rejoins the pool.
/// </summary>
public class OnSpawnedExample : MonoBehaviour
{	
	// This will run when this object is spawned.  Note the required method signature for OnSpawned must specify "SpawnPool"
	void OnSpawned( SpawnPool pool )
	{
		Debug.Log( string.Format("OnSpawnedExample | OnSpawned running for '{0}' in pool '{1}'.", name, pool.poolName) );
	}
	
	/// <summary>
	/// Same signature rule as OnSpawned.
	/// </summary>
	void OnDespawned( SpawnPool pool )
	{	
		Debug.Log( string.Format("OnSpawnedExample | OnDespawned unning for '{0}' in pool '{1}'.", name, pool.poolName) );
	}
}
