/*
 * Spawns random visualizer prefabs beside its own position at random intervals. Start pools every
 * prefab, waits a random initial delay, then loops forever, spawning with probability
 * chanceToSpawn between random waits.
 */
using UnityEngine;
using System.Collections;

public class VisualizerSpawner : LittleMissBehaviour
{

    public Visualizer[] prefabs;
    public float maxHeight;
    public bool startOn = true;
    [Range(0, 1000)]
    public float minInitialSpawnDelay = 10;
    [Range(0, 1000)]
    public float maxInitialSpawnDelay = 15;
    [Range(0.05f, 1000)]
    public float minSpawnDelay = 10;
    [Range(0.05f, 1000)]
    public float maxSpawnDelay = 15;
    public float minHeight = -5;
    public float minX = -5;
    public float maxX = 5;
    public float excludeMinX = -5;
    public float excludeMaxX = 5;
    public float minScale = 0.75f;
    public float maxScale = 1f;
    public int maxObjects = 10;
    public float chanceToSpawn = 1f;
    // Use this for initialization
    IEnumerator Start()
    {
        for (int i = 0; i < prefabs.Length; i++)
        {
            // Each prefab gets a pool of maxObjects instances before anything is spawned.
            prefabs[i].CreatePool(maxObjects, true);
        }
        if (startOn)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(minInitialSpawnDelay, maxInitialSpawnDelay));
            while (true)
            {
                if (CanSpawn())
                {
                    Spawn();
                }
                yield return new WaitForSeconds(UnityEngine.Random.Range(minSpawnDelay, maxSpawnDelay));
            }
        }
    }

    private bool CanSpawn()
    {
        // Random.value lies between 0 and 1, so a chanceToSpawn of 1 always spawns and 0.3 spawns
        // about 30% of the time.
        if (UnityEngine.Random.value > chanceToSpawn)
        {
            return false;
        }
        return true;
    }

    [Signal]
    private void Spawn()
    {
        Visualizer prefab = prefabs[UnityEngine.Random.Range(0, prefabs.Length)];

        // A coin toss picks the side, so X falls either between minX and excludeMinX or between
        // excludeMaxX and maxX, leaving the band between them empty; with the defaults the offset
        // is exactly -5 or 5.
        float xOffset = Util.Cointoss() ? UnityEngine.Random.Range(minX, excludeMinX) : UnityEngine.Random.Range(excludeMaxX, maxX);
        Vector3 pos = this.transform.position + new Vector3(xOffset, UnityEngine.Random.Range(this.minHeight, maxHeight), 0);

        Visualizer visualizer = prefab.Spawn(pos, false);
        visualizer.Setup();

        visualizer.transform.localScale *= UnityEngine.Random.Range(minScale, maxScale);

        visualizer.transform.parent = this.transform.parent;
    }
}
