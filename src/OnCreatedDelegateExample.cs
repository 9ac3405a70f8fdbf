using UnityEngine;
using PathologicalGames;


// This is the simplest example of using the pool.OnCreated delegate
public class OnCreatedDelegateExample : MonoBehaviour
{
	/// <summary>
	/// RunMe fires only for the pool created under this exact name.
	/// </summary>
	public string poolName = "Shapes";
	
	void Awake()
	{
		// Add our own method to the poolManager's OnCreated delegate.  
		// Our method will run when the pool is created 
		PoolManager.Pools.AddOnCreatedDelegate( poolName, RunMe );
	}
	
	
	// This method *must* match the SpawnPoolsDict.OnCreatedDelegate delegate
	public void RunMe( SpawnPool pool )
	{
		Debug.Log( "OnCreatedDelegateExample RunMe ran for pool " + pool.poolName );
	}
}
