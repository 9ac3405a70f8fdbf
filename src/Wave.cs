/*
 * Draws a pooled trail along a sine wave over song time and drops balls along it for a note.
 * SetupPacket sets the shape and colour, then starts PacketTimer, which turns on movement in
 * Update and spawns a first ball, regular balls every ballDistance seconds, and a final ball after
 * packetLength seconds. Each spawned ball points back to this wave and raises totalBalls. HitBall
 * scores hits across this wave and partnerWave, so SetOtherWave must be called before any ball is
 * hit. After 25 idle seconds the wave despawns itself, and OnSpawned resets the counters for
 * reuse.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class Wave : LittleMissBehaviour {
    public TrailRenderer trail;
    [Range(0.05f, 1f)] public float amplitude;
    [Range(1f, 8f)] public float frequency;
    [Range(0f, 10)] public float phase; //Beats wave time delay
    [Range(0f, 10)] public float packetLength; //Beats wave length
    [Range(0f, 0.5f)] public float ballDistance;

    [SerializeField]
    private bool moving;
    private SpawnPool myPool;
    public GameObject musicBall;
    public GameObject finalBall;
    public GameObject firstBall;
    public bool beenPlayed = false;
    public bool beenAdded = false;
    public SphereHelper lastBall;
    MusicNote myNote;
    public Wave partnerWave;
    SongStructure songStructure;
    public AudioSource myAudioSource;
    public int totalBalls;
    public int hitBalls;

    public AudioClip waveLockedSound;
    private Vector3 startPos;
    // Use this for initialization
    void Start () {
		myPool = PoolManager.Pools["Waves"];
        songStructure = GetComponentInParent<SongStructure>();
    }

    void OnSpawned() {
        beenPlayed = false;
        beenAdded = false;
        hitBalls = 0;
        totalBalls = 0;
    }

    // Update is called once per frame
    void Update () {
        if(moving) {
		    // The angle is frequency·(t/2)·π plus phase·π, and Z follows song time so the trail
		    // stretches forward. With frequency 4, one full cycle takes one unit of song time, and
		    // phase 1 flips the wave upside down.
		    trail.transform.localPosition = new Vector3(0f, amplitude * Mathf.Sin(frequency * (songStructure.songTimeElapsed / 2f * Mathf.PI) + phase * Mathf.PI), songStructure.songTimeElapsed);
        }
    }

    public void SetupPacket(MusicNote musicNote, float length, Color color, float phaseP = 0f, float freqencyP = 4f, float amplitudeP = 0.25f, float rotation = 0f) {
        packetLength = length;
        trail.startColor = color;
        trail.endColor = color;
        phase = phaseP;
        frequency = freqencyP;
        amplitude = amplitudeP;
        transform.parent.rotation = Quaternion.Euler(0f, 0f, rotation);
        trail.Clear();
        myNote = musicNote;
        StartCoroutine(PacketTimer());
    }

    public void HitBall() {
        hitBalls ++;
        Debug.Log("Hit Ball: " + hitBalls + " of " + totalBalls + " and partner: " + partnerWave.hitBalls + " of " + partnerWave.totalBalls);
        // Hits are pooled across both waves. For example, 3 of 5 here plus 1 of 1 on the partner
        // gives 4/6 ≈ 0.667, which passes the 0.666 threshold. The two beenAdded flags stop the
        // second wave from adding the same note again.
        if(((float)(hitBalls + partnerWave.hitBalls)/ (totalBalls + partnerWave.totalBalls) >= 0.666f) && !beenAdded && !partnerWave.beenAdded ) {
            Debug.Log("Last Balls Bursting");
            songStructure.playersLoop.Add(myNote);
            beenAdded = true;
            partnerWave.beenAdded = true;
        }
    }

    public void SetOtherWave(Wave otherWave) {
        partnerWave = otherWave;
    }

    IEnumerator PacketTimer() {
        moving = true;
        // Waiting one frame lets Update move the trail to its new start first. This clear then
        // drops the streak from its old position.
        yield return null;
        trail.Clear();
        float timer = packetLength; 
        float subTimer = ballDistance;
        DropFirstBall();
        while(timer > 0) {
            // The check runs before the subtraction, so the first regular ball appears about
            // ballDistance seconds after the first ball. With ballDistance 0, a ball spawns every
            // frame.
            if(subTimer <= 0f) {
                PoopOutBall();
                subTimer = ballDistance;
            }
            timer -= Time.deltaTime;
            subTimer -= Time.deltaTime;
            yield return null;
        }
        PoopOutBall(true);
        moving = false;
        trail.transform.SetParent(myPool.transform);
        yield return new WaitForSeconds(25f);
        // The guard skips the despawn if the wave was already returned to the pool during the
        // wait.
        if(myPool.IsSpawned(this.transform)) {
            myPool.Despawn(this.transform);
        }
        yield break;
    }

    void DropFirstBall() {
        GameObject NewObject = myPool.Spawn(firstBall, this.transform.position, Quaternion.identity, myPool.transform).gameObject;
        SphereHelper ball = NewObject.GetComponent<SphereHelper>();
        ball.SetupBall(myNote, trail.startColor);
        ball.myWave = this;
        totalBalls ++;
    }

    void PoopOutBall(bool endBall = false) {
        if(endBall) {
            GameObject NewObject = myPool.Spawn(finalBall, this.transform.position, Quaternion.identity, myPool.transform).gameObject;
            lastBall = NewObject.GetComponent<SphereHelper>();
            lastBall.SetupBall(myNote, trail.startColor);
            lastBall.myWave = this;
            lastBall.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }else {
            GameObject NewObject = myPool.Spawn(musicBall, this.transform.position, Quaternion.identity, myPool.transform).gameObject;
                        SphereHelper ball = NewObject.GetComponent<SphereHelper>();
            ball.SetupBall(myNote, trail.startColor);
            ball.myWave = this;
        }
        totalBalls ++;
    }

    /// <summary>
    /// Stopping the coroutine keeps a recycled wave from spawning balls or despawning itself on an
    /// old timer.
    /// </summary>
    void OnDespawned() {
        trail.Clear();
        StopAllCoroutines();
    }
}
