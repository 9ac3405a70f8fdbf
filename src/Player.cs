/*
 * Once the game has started, moves the player forward and measures each hand's movement per frame
 * in x and y. It also keeps a score that pulses raise and that decays faster the longer no pulse
 * arrives, and sends that score to GameGUI every frame.
 */
using UnityEngine;
using OvrTouch.Controllers;

public class Player : LittleMissBehaviour {
	
	private const float MAX_SCORE = 20;
	private const float SCORE_DECAY_RATE = 4;
	private const float SCORE_INCREMENT = 0.2f;
	private const float DECAY_RAMP_TIME_AFTER_PULSE = 1;

	[HideInInspector]
	public TrackedController controllerLeft;
	[HideInInspector]
	public TrackedController controllerRight;
	public Transform leftHandAnchor;
	public Transform rightHandAnchor;

	[HideInInspector]
	public float score;
	float lastPulseTime;

	[HideInInspector]
	public bool hasStartedGame;

	Vector3 controllerLeftLastPos;
	Vector3 controllerRightLastPos;

	[HideInInspector]
	public Vector3 oscillateOffsetLeft;
	[HideInInspector]
	public Vector3 oscillateOffsetRight;
	
	
	public static Player Instance {get; private set;}	

	void Awake() {
		if (Instance != null && Instance != this) {
			Destroy(this);
			return;
		}
		Instance = this;

		Init();
	}
	
	void Init() {
	}

	void Start () {
		controllerLeft = TrackedController.FindOrCreate(HandednessId.Left);
		controllerRight = TrackedController.FindOrCreate(HandednessId.Right);
	}

	void Update () {
		if (!hasStartedGame) {
			return;
		}
		// Moves one world unit per second along z.
		transform.Translate(Vector3.forward * Time.deltaTime, Space.World);

		oscillateOffsetLeft = leftHandAnchor.position - controllerLeftLastPos;
		oscillateOffsetRight = rightHandAnchor.position - controllerRightLastPos;
		// Only sideways and vertical hand motion counts; forward travel is dropped.
		oscillateOffsetLeft.z = oscillateOffsetRight.z = 0;

		controllerLeftLastPos = leftHandAnchor.position;
		controllerRightLastPos = rightHandAnchor.position;

		// Decay ramps from 0 to 4 per second over the second after a pulse. Lerp clamps its input,
		// so half a second after a pulse the rate is 2, and from one second on it stays at 4.
		float decayRate = Mathf.Lerp(0, SCORE_DECAY_RATE, (Time.time - lastPulseTime) / DECAY_RAMP_TIME_AFTER_PULSE);
		score = Mathf.Max(score - decayRate * Time.deltaTime, 0);
		GameGUI.Instance.SetScore(score);
		if (Input.GetKey(KeyCode.G)) {
			IncrementScore();
		}
	}

	public void IncrementScore() {
		// Each pulse adds 0.2, capped at 20, and resets the decay ramp to zero.
		score = Mathf.Min(score + SCORE_INCREMENT, MAX_SCORE);
		lastPulseTime = Time.time;
	}

	public float GetScoreRatio() {
		// Returns a value from 0 to 1; a score of 10 gives 0.5.
		return score / MAX_SCORE;
	}


}
