// Stand-in for the PathologicalGames pool library (PoolManager, SpawnPool): pools of inactive
// instances that are spawned, despawned and told so, written from the project's calls.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames {
	public static class PoolManager {
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict {
		public delegate void OnCreatedDelegate(SpawnPool pool);

		Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
		Dictionary<string, OnCreatedDelegate> onCreated = new Dictionary<string, OnCreatedDelegate>();

		public SpawnPool this[string poolName] { get { return pools[poolName]; } }

		public void AddOnCreatedDelegate(string poolName, OnCreatedDelegate createdDelegate) {
			OnCreatedDelegate existing;
			onCreated.TryGetValue(poolName, out existing);
			onCreated[poolName] = existing + createdDelegate;
		}

		/// <summary>
		/// Takes the pool out at once; its object goes at the end of the frame.
		/// </summary>
		public void Destroy(string poolName) {
			SpawnPool pool;
			if (!pools.TryGetValue(poolName, out pool)) return;
			pools.Remove(poolName);
			Object.Destroy(pool.gameObject);
		}

		public void DestroyAll() {
			foreach (string poolName in new List<string>(pools.Keys)) Destroy(poolName);
		}

		internal void Add(SpawnPool pool) {
			pools[pool.poolName] = pool;
			OnCreatedDelegate created;
			if (onCreated.TryGetValue(pool.poolName, out created)) created(pool);
		}

		internal void Remove(SpawnPool pool) {
			SpawnPool registered;
			if (pools.TryGetValue(pool.poolName, out registered) && registered == pool) pools.Remove(pool.poolName);
		}
	}

	public class SpawnPool : MonoBehaviour {
		public string poolName = "";
		Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();
		List<Transform> spawned = new List<Transform>();
		Dictionary<Transform, Transform> prefabs = new Dictionary<Transform, Transform>();
		Dictionary<Transform, int> spawnCounts = new Dictionary<Transform, int>();

		void Awake() {
			if (poolName == "") poolName = name;
			PoolManager.Pools.Add(this);
		}

		void OnDestroy() {
			PoolManager.Pools.Remove(this);
		}

		public Transform Spawn(GameObject prefab, Transform parent) {
			return Spawn(prefab.transform, prefab.transform.position, prefab.transform.rotation, parent);
		}

		public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent) {
			return Spawn(prefab.transform, position, rotation, parent);
		}

		/// <summary>
		/// Plays at once and comes back when it no longer lives.
		/// </summary>
		public ParticleSystem Spawn(ParticleSystem prefab, Vector3 position, Quaternion rotation) {
			ParticleSystem system = Spawn(prefab.transform, position, rotation, null).GetComponent<ParticleSystem>();
			system.Play();
			StartCoroutine(DespawnWhenDone(system.transform, () => system.IsAlive(true)));
			return system;
		}

		public AudioSource Spawn(AudioSource prefab) {
			return Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
		}

		/// <summary>
		/// Plays at once and comes back when it has stopped playing.
		/// </summary>
		public AudioSource Spawn(AudioSource prefab, Vector3 position, Quaternion rotation) {
			AudioSource source = Spawn(prefab.transform, position, rotation, null).GetComponent<AudioSource>();
			source.Play();
			StartCoroutine(DespawnWhenDone(source.transform, () => source.isPlaying));
			return source;
		}

		Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation, Transform parent) {
			List<Transform> free;
			if (!despawned.TryGetValue(prefab, out free)) despawned[prefab] = free = new List<Transform>();
			Transform instance;
			if (free.Count > 0) {
				instance = free[0];
				free.RemoveAt(0);
			} else {
				// Every spawn with no free instance makes a new one. The library's per-prefab
				// preloading, instance limits and culling have no counterpart here.
				instance = Object.Instantiate(prefab);
				prefabs[instance] = prefab;
				spawnCounts[instance] = 0;
			}
			instance.SetParent(parent == null ? transform : parent);
			instance.position = position;
			instance.rotation = rotation;
			spawned.Add(instance);
			spawnCounts[instance]++;
			instance.gameObject.SetActive(true);
			instance.gameObject.BroadcastMessage("OnSpawned", this);
			return instance;
		}

		public void Despawn(Transform instance) {
			if (!spawned.Remove(instance)) return;
			instance.gameObject.BroadcastMessage("OnDespawned", this);
			instance.gameObject.SetActive(false);
			instance.SetParent(transform);
			despawned[prefabs[instance]].Add(instance);
		}

		/// <summary>
		/// Skipped when the instance is despawned before then.
		/// </summary>
		public void Despawn(Transform instance, float seconds) {
			StartCoroutine(DespawnLater(instance, seconds, spawnCounts[instance]));
		}

		public void DespawnAll() {
			foreach (Transform instance in spawned.ToArray()) Despawn(instance);
		}

		public bool IsSpawned(Transform instance) {
			return spawned.Contains(instance);
		}

		IEnumerator DespawnLater(Transform instance, float seconds, int spawnCount) {
			yield return new WaitForSeconds(seconds);
			if (spawnCounts[instance] == spawnCount) Despawn(instance);
		}

		IEnumerator DespawnWhenDone(Transform instance, System.Func<bool> playing) {
			int spawnCount = spawnCounts[instance];
			while (playing()) yield return null;
			if (spawnCounts[instance] == spawnCount) Despawn(instance);
		}
	}
}
