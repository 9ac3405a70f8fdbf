using PathologicalGames;
using UnityEngine;

/// <summary>
/// Spawns one side's waves from the pool "Waves", under this transform, so that a wave finds its
/// SongStructure above it and moves with the spinners.
/// </summary>
public class WaveSpawnManager : LittleMissBehaviour {
	public GameObject wavePrefab;

	public Wave SpawnWave(MusicNote note, float length, Color color, float phase, float frequency, float amplitude, float rotation = 0f) {
		Wave wave = PoolManager.Pools ["Waves"].Spawn (wavePrefab, transform.position, transform.rotation, transform).GetComponent<Wave> ();
		wave.SetupPacket (note, length, color, phase, frequency, amplitude, rotation);
		return wave;
	}
}
