using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One pool of inactive copies for each prefab, kept under a holder object.
/// </summary>
public static class ObjectPool {

	class Pool {
		public Transform holder;
		public int limit;
		public List<GameObject> free = new List<GameObject>();
		public List<GameObject> spawned = new List<GameObject>();
	}

	static Dictionary<Object, Pool> pools = new Dictionary<Object, Pool>();
	static Dictionary<GameObject, Pool> owners = new Dictionary<GameObject, Pool>();

	/// <summary>
	/// With limit, the pool never holds more than count copies: once all are out, Spawn recycles
	/// the oldest.
	/// </summary>
	public static void CreatePool<T>(this T prefab, int count, bool limit = false) where T : Component {
		if (pools.ContainsKey(prefab)) {
			return;
		}
		Pool pool = new Pool { holder = new GameObject(prefab.name + " Pool").transform, limit = limit ? count : int.MaxValue };
		pools[prefab] = pool;
		for (int i = 0; i < count; i++) {
			GameObject copy = Make(prefab, pool);
			copy.SetActive(false);
			pool.free.Add(copy);
		}
	}

	/// <summary>
	/// Hands out a free copy, active at position. underPool false leaves it at the root, so its
	/// local position is its world position.
	/// </summary>
	public static T Spawn<T>(this T prefab, Vector3 position, bool underPool = true) where T : Component {
		prefab.CreatePool(0);
		Pool pool = pools[prefab];
		if (pool.free.Count == 0 && pool.spawned.Count >= pool.limit) {
			pool.spawned[0].transform.Recycle();
		}
		GameObject copy = pool.free.Count > 0 ? pool.free[0] : Make(prefab, pool);
		pool.free.Remove(copy);
		pool.spawned.Add(copy);
		copy.transform.parent = underPool ? pool.holder : null;
		copy.transform.position = position;
		copy.SetActive(true);
		return copy.GetComponent<T>();
	}

	/// <summary>
	/// Gives a spawned copy back to its pool. An object that no pool made is destroyed.
	/// </summary>
	public static void Recycle<T>(this T obj) where T : Component {
		Pool pool;
		if (!owners.TryGetValue(obj.gameObject, out pool)) {
			Object.Destroy(obj.gameObject);
			return;
		}
		obj.gameObject.SetActive(false);
		obj.transform.parent = pool.holder;
		pool.spawned.Remove(obj.gameObject);
		pool.free.Add(obj.gameObject);
	}

	static GameObject Make(Component prefab, Pool pool) {
		GameObject copy = Object.Instantiate(prefab.gameObject);
		copy.transform.parent = pool.holder;
		owners[copy] = pool;
		return copy;
	}
}
