/*
 * Runs the title and credits screen and shows the score. One instance is kept in Instance. Update
 * polls Player.Instance.hasStartedGame, and the first time it is true it starts a sequence: the
 * title slides, then three credit groups fade in and out one after another. Player pushes the
 * score through SetScore every frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameGUI : LittleMissBehaviour {

	public Text scoreText;
	public CanvasGroup instructionsGroup;

	public CanvasGroup credits1;
	public CanvasGroup credits2;
	public CanvasGroup credits3;

	public RectTransform titleTransform;

	private bool hasStarted;
	
	public static GameGUI Instance {get; private set;}	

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
	
	}

	void Update () {
		if (!hasStarted && Player.Instance.hasStartedGame) {
			StartCoroutine(StartGame());
		}
	}

	IEnumerator StartGame() {
		// StartCoroutine runs the coroutine at once up to its first yield, so this flag is already
		// set when Update returns, and the sequence starts only once.
		hasStarted = true;
		StartCoroutine(MoveTitle());
		yield return new WaitForSeconds(1);
		yield return StartCoroutine(FadeGroupIn(credits1, 1));
		yield return new WaitForSeconds(2);
		// This fade-out is not awaited, so it overlaps the next group's fade-in.
		StartCoroutine(FadeGroupOut(credits1, 1));
		yield return StartCoroutine(FadeGroupIn(credits2, 1));
		yield return new WaitForSeconds(2);
		StartCoroutine(FadeGroupOut(credits2, 1));
		yield return StartCoroutine(FadeGroupIn(credits3, 1));
		yield return new WaitForSeconds(2);
		StartCoroutine(FadeGroupOut(credits3, 1));
	}

	IEnumerator MoveTitle() {
		float time = 4;
		Vector3 startPos = titleTransform.position;
		Vector3 endPos = new Vector3(0,startPos.y,5);
		// This uses scaled time, while the fades use unscaled time and still run when
		// Time.timeScale is zero.
		for (float t = 0; t < time; t += Time.deltaTime) {
			titleTransform.position = Vector3.Lerp(startPos, endPos, t / time);
			yield return null;
		}
	}

	public void SetScore(float score) {
		// Shows one decimal place, so 3.14159 shows as 3.1.
		scoreText.text = score.ToString("0.0");
	}

	public void FadeInstructions() {
		StartCoroutine(FadeGroupOut(instructionsGroup, 1));
	}

	IEnumerator FadeGroupIn(CanvasGroup group, float time) {
		group.gameObject.SetActive(true);
		// With time 1, alpha is 0.5 half a second in. The loop stops just short of 1, so the line
		// after it sets the final value exactly.
		for (float t = 0; t < time; t += Time.unscaledDeltaTime) {
			group.alpha = t / time;
			yield return null;
		}
		group.alpha = 1;
	}

	IEnumerator FadeGroupOut(CanvasGroup group, float time) {
		for (float t = 0; t < time; t += Time.unscaledDeltaTime) {
			group.alpha = 1 - t / time;
			yield return null;
		}
		group.alpha = 0;
		group.gameObject.SetActive(false);
	}
}
