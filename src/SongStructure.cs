/*
 * Runs the song: on start it plays five authored note segments one loopTime apart, then a final
 * section and two end sounds, and then resets the level. Each note spawns a left and right wave
 * through the two spawn managers, and both waves share one pooled AudioSource that starts silent,
 * begins playing after trackDelay, and is faded up by SphereHelper when a ball on either wave is
 * hit. From segment 2 on, the notes in playersLoop are replayed quietly alongside each new
 * segment. Update reads keyboard and controller buttons to start, reset or recenter, and a reset
 * stops every coroutine this component started.
 */
using PathologicalGames;
using DG.Tweening;
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class SongStructure : LittleMissBehaviour {
	public Transform spinnerRight;
	public Transform spinnerLeft;
	public Transform waveSpawnManagerRight;
	public Transform waveSpawnManagerLeft;
	/// <summary>
	/// Indexed by the integer value of MusicNote.SoundType, so the clip order must match that enum.
	/// </summary>
	public List<AudioClip> sounds;

	/// <summary>
	/// Length in seconds of one segment; RunGame starts each segment this long after the previous
	/// one, and the overhead patterns pass it to SpawnWave in place of the clip-based value.
	/// </summary>
	public float loopTime;

	/// <summary>
	/// Seconds between a wave spawning and its sound starting; it also delays each replay of
	/// playersLoop and the end melody.
	/// </summary>
	public float trackDelay;

	public List<MusicNote> segment1;
	public List<MusicNote> segment2;
	public List<MusicNote> segment3;
	public List<MusicNote> segment4;
	public List<MusicNote> segment5;
	public MusicNote finalNote;
	public MusicNote finalNote2;

	public Color segment1Color;
	public Color segment2Color;
	public Color segment3Color;
	public Color segment4Color;
	public Color segment5Color;
	public Color finalColor;

	public AudioSource windSource;
	public AudioSource musicSource;
	public AudioClip endMelody;
	public AudioClip endSound;

	[Range(0.0f, 1f)]
	public float lowerVolume;

	public WaveSpawnManager leftSide;
	public WaveSpawnManager rightSide;

	/// <summary>
	/// Notes replayed by PlayPlayersLoop; Awake preallocates room for 1000 and ResetGame empties
	/// it.
	/// </summary>
	public List<MusicNote> playersLoop;

	public Color defaultWaveColorLeft;
	public Color defaultWaveColorRight;

	public float songTimeElapsed;
	public bool songPlaying;
	public GameObject templateAudioSource;

	void Awake() {
		playersLoop = new List<MusicNote>(1000);

		// StartLoop waits the difference between neighbouring playTimes, so each segment must be
		// in ascending order before it plays.
		segment1.Sort ((MusicNote a, MusicNote b) => a.playTime.CompareTo(b.playTime));
		segment2.Sort ((MusicNote a, MusicNote b) => a.playTime.CompareTo(b.playTime));
		segment3.Sort ((MusicNote a, MusicNote b) => a.playTime.CompareTo(b.playTime));
		segment4.Sort ((MusicNote a, MusicNote b) => a.playTime.CompareTo(b.playTime));
		segment5.Sort ((MusicNote a, MusicNote b) => a.playTime.CompareTo(b.playTime));

		windSource = GameObject.Find ("WindSource").GetComponent<AudioSource>();
		musicSource = GameObject.Find ("MusicSource").GetComponent<AudioSource>();
	}

	void Start() {
		windSource.volume = 0f;
		windSource.Play ();
		// Completes any running tween on the source before the fade from 0 to 0.3 over 2 seconds;
		// SphereHelper fades the wind out on the first hit.
		windSource.DOKill (true);
		windSource.DOFade (0.3f, 2f);
	}

	void Update() {
		// Starting needs no song to be playing; because of the else-if chain, a start press in the
		// same frame takes precedence over reset and recenter.
		if ((Input.GetKeyUp (KeyCode.Space) || Player.Instance.controllerLeft.Button1 || Player.Instance.controllerRight.Button1) && !songPlaying) {
			StartGame ();
		} else if (Player.Instance.controllerLeft.ButtonJoystick || Player.Instance.controllerRight.ButtonJoystick) {
			ResetGame ();
		} else if (Player.Instance.controllerLeft.Button2 || Player.Instance.controllerRight.Button2) {
			UnityEngine.VR.InputTracking.Recenter ();
		}

		// Counts every frame, including before the game starts; RunGame sets it back to 0 when the
		// song begins.
		songTimeElapsed += Time.deltaTime;
	}

	public void ResetGame() {
		Debug.Log("Resetting Game");
		Player.Instance.hasStartedGame = false;
		// Ends RunGame and every loop and sound coroutine it started, so no further notes spawn
		// after the reset.
		StopAllCoroutines();
		playersLoop.Clear ();

		PoolManager.Pools ["Waves"].DespawnAll ();
		
		GameState.RestartLevel();
	}

	public void StartGame() {
		Debug.Log("Starting Game");
		Player.Instance.hasStartedGame = true;
		GameGUI.Instance.FadeInstructions ();
		songPlaying = true;

		StartCoroutine(RunGame());
	}
	
	private IEnumerator RunGame() {
		// Drops both spawn managers to -0.35 and levels the spinners almost at once before segment
		// 1.
		MoveSpawnManagers(0f, -0.35f, 0.01f);
		songTimeElapsed = 0f;

		UnityEngine.Debug.Log ("starting segment 1");
		StartCoroutine (StartLoop (segment1, segment1Color));
		
		yield return new WaitForSeconds (loopTime);

		
		UnityEngine.Debug.Log ("starting segment 2");
		StartCoroutine (StartLoop (segment2, segment2Color));
		
		// Each segment from 2 on is joined by a replay of playersLoop at lowerVolume, which itself
		// starts trackDelay later.
		StartCoroutine (PlayPlayersLoop (lowerVolume));
		
		yield return new WaitForSeconds (loopTime);


		UnityEngine.Debug.Log ("starting segment 3");
		StartCoroutine (StartLoop (segment3, segment3Color));
		
		StartCoroutine (PlayPlayersLoop (lowerVolume));

		yield return new WaitForSeconds (loopTime);
		

		UnityEngine.Debug.Log ("starting segment 4");
		StartCoroutine (StartLoop (segment4, segment4Color));
		
		StartCoroutine (PlayPlayersLoop (lowerVolume));
		
		yield return new WaitForSeconds (loopTime);

		
		UnityEngine.Debug.Log ("starting segment 5");
		StartCoroutine (StartLoop (segment5, segment5Color));
		
		StartCoroutine (PlayPlayersLoop (lowerVolume));

		yield return new WaitForSeconds (loopTime);
		
		// Timeline with, for example, loopTime 8 and trackDelay 1: segments start at 0, 8, 16, 24
		// and 32 s, the final loop at 40, the end melody at 41, a full-volume replay at 47.875,
		// the end sound at 56.875, and the reset 3 s after that sound ends.
		StartCoroutine (FinalLoop (finalColor));
		
		StartCoroutine (PlayPlayersLoop ());
		
		yield return new WaitForSeconds (trackDelay);
		PlayThenDestroy (endMelody);

		yield return new WaitForSeconds (loopTime - trackDelay - 0.125f);

		StartCoroutine (PlayPlayersLoop ());

		yield return new WaitForSeconds (loopTime + trackDelay);
		PlayThenDestroy (endSound);

		yield return new WaitForSeconds (endSound.length + 3f);
		
		ResetGame();
	}
	
	private IEnumerator StartLoop(List<MusicNote> noteList, Color color) {
		// Waits for the first note's playTime, then for the gap to each following note; notes
		// sharing a playTime spawn in the same frame, so times 0.5, 0.5, 1.25 give a 0.5 s wait,
		// two spawns, a 0.75 s wait, one spawn. noteList[0] is read, so the list needs at least
		// one note.
		yield return new WaitForSeconds (noteList [0].playTime);
		SpawnNote(noteList[0], color);
		for (int i = 1; i < noteList.Count; i++) {
			if(noteList[i].playTime != noteList[i-1].playTime) {
				Debug.Log("NoteList playtime: " + noteList[i].playTime + " and " + noteList[i-1].playTime);
				yield return new WaitForSeconds (noteList[i].playTime - noteList[i-1].playTime);
			}
			SpawnNote (noteList [i], color);
		}
	}

	/// <summary>
	/// With inverse the left spinner turns to the negated angle so the two mirror each other; the Y
	/// moves always take 0.1 s, and duration applies only to the rotations.
	/// </summary>
	private void MoveSpawnManagers(float degrees, float distance, float duration = 0.1f, bool inverse= false) {
		if(inverse) {
			spinnerRight.DOLocalRotate (new Vector3(0,0, degrees), duration, RotateMode.Fast);
			spinnerLeft.DOLocalRotate (new Vector3(0,0,-degrees), duration, RotateMode.Fast);
			waveSpawnManagerLeft.DOLocalMoveY (distance, 0.1f);
			waveSpawnManagerRight.DOLocalMoveY (distance, 0.1f);
		} else {
			spinnerRight.DOLocalRotate (new Vector3(0,0, degrees), duration, RotateMode.Fast);
			spinnerLeft.DOLocalRotate (new Vector3(0,0,degrees), duration, RotateMode.Fast);
			waveSpawnManagerLeft.DOLocalMoveY (distance, 0.1f);
			waveSpawnManagerRight.DOLocalMoveY (distance, 0.1f);
		}
	}
	
	/// <summary>
	/// Raises both managers to 0.3 and spawns finalNote, then after loopTime turns the spinners to
	/// 179 degrees over half a loop while spawning finalNote2, and turns them back to 0 over the
	/// next half.
	/// </summary>
	private IEnumerator FinalLoop(Color color) {
		MoveSpawnManagers (0f, 0.3f);
		SpawnNote (finalNote, color);
		yield return new WaitForSeconds (loopTime);
		MoveSpawnManagers (179f, 0.3f, loopTime/2);
		SpawnNote (finalNote2, color);
		yield return new WaitForSeconds (loopTime/2);
		MoveSpawnManagers (0f, 0.3f, loopTime/2);
	}

	private void PlayThenDestroy (AudioClip clip){
		
		// Plays the clip at full volume on a pooled copy of templateAudioSource placed at
		// musicSource, and returns it to the pool once the clip's length has passed.
		AudioSource audio = PoolManager.Pools ["Waves"].Spawn (templateAudioSource, musicSource.transform).GetComponent<AudioSource>();
		audio.transform.localPosition = Vector3.zero;
		audio.clip = clip;
		audio.volume = 1f;
		audio.Play ();
		
		// destroy
		PoolManager.Pools ["Waves"].Despawn (audio.transform, clip.length);
	}
	
	IEnumerator PlayPlayersLoop(float volume = 1f) {
		yield return new WaitForSeconds (trackDelay);
		
		// Works on a copy, so sorting leaves playersLoop untouched and notes added to it during
		// playback wait for the next replay.
		List<MusicNote> tempList = new List<MusicNote>(playersLoop);
		tempList.Sort ((MusicNote a, MusicNote b) => a.playTime.CompareTo(b.playTime));
		
		// Uses the same gap timing as StartLoop, counted from trackDelay after the call;
		// tempList[0] is read, so playersLoop must hold a note by then.
		yield return new WaitForSeconds (tempList[0].playTime);
		StartCoroutine(JustPlayNoteSound(tempList[0], volume));

		for (int i=1; i<tempList.Count; i++) {
			if(tempList[i].playTime != tempList[i-1].playTime) {
				yield return new WaitForSeconds (tempList[i].playTime - tempList[i-1].playTime);
			}
			StartCoroutine(JustPlayNoteSound(tempList[i], volume));
		}
	}

	void SpawnNote(MusicNote note, Color color) {
		// For example, a drums1 note has value 7 and takes sounds[7].
		AudioClip noteSound = sounds[(int)note.type];
		
		Wave left, right;
		switch (note.pattern) {
		case MusicNote.WavePattern.upSync:
			// The synced patterns pass 0 as the fourth argument for both waves, while the phased
			// ones pass 1 for the right wave; side and overhead patterns add 90 as a last
			// argument, and overhead ones use loopTime instead of the lesser of the clip length
			// and 1.57079633.
			left = leftSide.SpawnWave(note, Mathf.Min(noteSound.length, 1.57079633f), color, 0f, note.frequency, 0.25f);
			right = rightSide.SpawnWave(note, Mathf.Min(noteSound.length, 1.57079633f), color, 0f, note.frequency, 0.25f);
			break;
		case MusicNote.WavePattern.upPhased:
			left = leftSide.SpawnWave(note, Mathf.Min(noteSound.length, 1.57079633f), color, 0f, note.frequency, 0.25f);
			right = rightSide.SpawnWave(note, Mathf.Min(noteSound.length, 1.57079633f), color, 1f, note.frequency, 0.25f);
			break;
		case MusicNote.WavePattern.sideSwish:
			// Suggested Frequency 4
			left = leftSide.SpawnWave(note, Mathf.Min(noteSound.length, 1.57079633f), color, 0f, note.frequency, 0.25f, 90f);
			right = rightSide.SpawnWave(note, Mathf.Min(noteSound.length, 1.57079633f), color, 0f, note.frequency, 0.25f,90f);
			break;
		case MusicNote.WavePattern.sidePhased:
			// Suggested Frequency 4
			left = leftSide.SpawnWave(note, Mathf.Min(noteSound.length, 1.57079633f), color, 0f, note.frequency, 0.25f,90f);
			right = rightSide.SpawnWave(note, Mathf.Min(noteSound.length, 1.57079633f), color, 1f, note.frequency, 0.25f, 90f);
			break;
		case MusicNote.WavePattern.overhead:
			left = leftSide.SpawnWave(note, loopTime, color, 0f, note.frequency, 0.25f, 90f);
			right = rightSide.SpawnWave(note, loopTime, color, 0f, note.frequency, 0.25f, 90f);
			break;
		case MusicNote.WavePattern.overheadFlat:
			left = leftSide.SpawnWave(note, loopTime, color, 0f, note.frequency, 0.25f, 90f);
			right = rightSide.SpawnWave(note, loopTime, color, 1f, note.frequency, 0.25f, 90f);
			break;
		default:
			// This should never happen
			left = leftSide.SpawnWave(note, Mathf.Min(noteSound.length, 1.57079633f), color, 0f, note.frequency, 0.25f);
			right = rightSide.SpawnWave(note, Mathf.Min(noteSound.length, 1.57079633f), color, 0f, note.frequency, 0.25f);
			break;
		}

		// One pooled AudioSource serves both waves, so whichever wave is hit first fades the same
		// sound in.
		Transform audioSourceBase = PoolManager.Pools ["Waves"].Spawn (templateAudioSource, musicSource.transform);
		audioSourceBase.transform.localPosition = Vector3.zero;
		
		left.myAudioSource = audioSourceBase.GetComponent<AudioSource> ();
		right.myAudioSource = left.myAudioSource;
		left.myAudioSource.clip = sounds[(int)note.type];
		// Starts silent; SphereHelper fades it to 1 on a hit, so a note whose waves are never hit
		// plays but is not heard.
		left.myAudioSource.volume = 0f;
		
		left.SetOtherWave (right);
		right.SetOtherWave (left);
		
		StartCoroutine (SyncronizeAudioPlaying (left.myAudioSource));
	}
	
	private IEnumerator SyncronizeAudioPlaying(AudioSource source) {
		// Starts the sound trackDelay after the wave spawned and returns the source to the pool
		// when the clip's length has passed.
		yield return new WaitForSeconds (trackDelay);
		source.Play ();
		PoolManager.Pools ["Waves"].Despawn(source.transform, source.clip.length);
	}
	
	IEnumerator JustPlayNoteSound(MusicNote note, float volume = 1f) {
		// PlayOneShot lets many notes overlap on musicSource; the coroutine ends one frame after
		// playing.
		musicSource.PlayOneShot (sounds[(int)note.type], volume);
		yield return null;
	}
}
