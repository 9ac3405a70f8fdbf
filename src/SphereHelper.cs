/*
 * Handles a ball on a wave being struck. The first strike on either wave of a pair fades in their
 * shared note sound and fades out the wind. Every strike then plays a burst effect and a haptic
 * pulse, scores a point and returns the ball to the pool after 8 seconds.
 */
using PathologicalGames;
using DG.Tweening;
using UnityEngine;


public class SphereHelper : LittleMissBehaviour {

	public bool firstBall;
	public bool lastBall;

	public ParticleSystem smallBurstEffect;
	public ParticleSystem largeBurstEffect;

	SpawnPool myPool;

	MusicNote myNote;

	SongStructure songStructure;

	AudioSource musicSource;

	public Wave myWave;

	AudioSource windSource;

	void Start () {
		myPool = PoolManager.Pools ["Waves"];
		musicSource = GameObject.Find("MusicSource").GetComponent<AudioSource>();

		songStructure = GetComponentInParent<SongStructure> ();

		windSource = GameObject.Find ("WindSource").GetComponent<AudioSource>();
	}

	void OnTriggerEnter (Collider other){
		// Setting beenPlayed on both waves makes the fade-in happen once per pair.
		if(!myWave.beenPlayed && !myWave.partnerWave.beenPlayed) 
		{
			myWave.beenPlayed = true;
			myWave.partnerWave.beenPlayed = true;
			myWave.myAudioSource.DOFade (1f, 0.1f);

			if(windSource.volume > 0f) {
				// Stops the wind's start-up fade without finishing it, so the fade-out begins from
				// the current volume.
				windSource.DOKill (false);
				windSource.DOFade (0f, 1f).OnComplete(()=> { windSource.Stop(); });
			}
		}
		
		if (firstBall) {
			smallBurstEffect.Play();
			// Any collider not named LeftStick is treated as the right controller.
			if (other.name == "LeftStick")
				Player.Instance.controllerLeft.PlayHapticEvent (0f, 0.5f, 0.2f);
			else
				Player.Instance.controllerRight.PlayHapticEvent (0f, 0.5f, 0.2f);
			
		} else if (lastBall) {
			largeBurstEffect.Play();
			if (other.name == "LeftStick")
				Player.Instance.controllerLeft.PlayHapticEvent (1f, 1f, 0.5f);
			else
				Player.Instance.controllerRight.PlayHapticEvent (1f, 1f, 0.5f);
		} else {
			smallBurstEffect.Play();
			if (other.name == "LeftStick")
				Player.Instance.controllerLeft.PlayHapticEvent (0f, 0.25f, 0.1f);
			else
				Player.Instance.controllerRight.PlayHapticEvent (0f, 0.25f, 0.1f);
		}


		myWave.HitBall ();
		Player.Instance.IncrementScore ();
		
		myPool.Despawn (transform, 8f);
	}

	public void SetupBall(MusicNote note, Color color) {
		myNote = note;
	}
}
