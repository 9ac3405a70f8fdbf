// The example host: does the engine's part for the game's scripts. It registers the scenes, loads
// one, and steps the frames as typed commands say.
using System;
using System.Collections.Generic;
using System.Linq;
using OvrTouch.Controllers;
using UnityEngine;

public static class Host {
	const float FRAME = 1f / 60f;
	/// <summary>
	/// For each stick name, the balls it has already entered. Repeated hit commands then move on to
	/// a new ball, and Hit trims the set to the live balls each time.
	/// </summary>
	static Dictionary<string, HashSet<SphereHelper>> hitBalls = new Dictionary<string, HashSet<SphereHelper>>();

	public static void Main(string[] args) {
		// With no argument the Main scene is loaded. Start must run before any command, since Run
		// steps the world that Start builds.
		Start(args.Length > 0 ? args[0] : "Main");
		string line;
		while ((line = Console.ReadLine()) != null) {
			string reply = Run(line);
			// Run answers null only for quit, which ends the loop; an empty reply prints nothing.
			if (reply == null) return;
			if (reply != "") Console.WriteLine(reply);
		}
	}

	public static void Start(string scene) {
		Scenes.Register();
		Application.LoadLevel(scene);
	}

	/// <summary>
	/// Runs one typed command; answers null for quit.
	/// </summary>
	public static string Run(string command) {
		// Commands are matched in lower case with runs of spaces collapsed, so "Key  G" reads as
		// key g.
		string[] words = command.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.Length == 0 ? "" : words[0]) {
		case "":
			return "";
		case "wait":
			Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
			return "";
		case "key":
			// Any key word other than g presses Space.
			KeyCode key = words[1] == "g" ? KeyCode.G : KeyCode.Space;
			Input.Press(key);
			// The key is down for one frame and up the next. GetKeyUp sees the release in the
			// second frame, and Step clears it after that frame.
			Application.Step(FRAME);
			Input.Release(key);
			Application.Step(FRAME);
			return "";
		case "button":
			// Any hand word other than left means the right controller.
			TrackedController controller = TrackedController.FindOrCreate(words[1] == "left" ? HandednessId.Left : HandednessId.Right);
			SetButton(controller, words[2], true);
			// The button is held for exactly one frame and is released without a further step, so
			// the next frame sees it up.
			Application.Step(FRAME);
			SetButton(controller, words[2], false);
			return "";
		case "hit":
			return Hit(words[1] == "left" ? "LeftStick" : "RightStick");
		case "show":
			return Show();
		case "quit":
			Application.Quit();
			return null;
		}
		return "unknown command: " + command;
	}

	public static void Wait(float seconds) {
		// Seconds are rounded to whole frames: wait 0.5 gives 30 steps, and half a frame (about
		// 0.0083 s) or less gives none.
		for (int i = (int)Math.Round(seconds / FRAME); i > 0; i--) Application.Step(FRAME);
	}

	static void SetButton(TrackedController controller, string button, bool down) {
		// Any button name other than 1 or 2 sets the joystick button.
		if (button == "1") controller.Button1 = down;
		else if (button == "2") controller.Button2 = down;
		else controller.ButtonJoystick = down;
	}

	/// <summary>
	/// The host's physics: in the next frame the stick enters the oldest live ball that it has not
	/// hit yet.
	/// </summary>
	static string Hit(string stick) {
		Application.Step(FRAME);
		HashSet<SphereHelper> hit;
		if (!hitBalls.TryGetValue(stick, out hit)) hitBalls[stick] = hit = new HashSet<SphereHelper>();
		SphereHelper[] live = UnityEngine.Object.FindObjectsOfType<SphereHelper>();
		// Dropping balls that no longer exist keeps the set from growing.
		hit.IntersectWith(live);
		// The target is the first live ball this stick has not hit. The other stick keeps its own
		// set, so both sticks can hit the same ball.
		SphereHelper ball = live.FirstOrDefault(b => !hit.Contains(b));
		if (ball == null) return "no ball to hit";
		hit.Add(ball);
		// The trigger message is delivered by hand with the stick's Collider, found by the object
		// names that the Main scene gives the sticks.
		ball.gameObject.SendMessage("OnTriggerEnter", GameObject.Find(stick).GetComponent<Collider>());
		return "";
	}

	static string Show() {
		// Only the Main scene builds a GameGUI, so the pool scenes answer with this line.
		if (GameGUI.Instance == null) return "nothing to show in " + Application.loadedLevelName;
		GameGUI gui = GameGUI.Instance;
		return "score " + gui.scoreText.text
			+ " | instructions " + gui.instructionsGroup.alpha.ToString("0.00")
			+ " | credits " + gui.credits1.alpha.ToString("0.00") + " " + gui.credits2.alpha.ToString("0.00") + " " + gui.credits3.alpha.ToString("0.00")
			+ " | title " + gui.titleTransform.position
			+ " | player z " + Player.Instance.transform.position.z.ToString("0.0")
			+ " | fog " + RenderSettings.fogDensity.ToString("0.000")
			+ " | light " + UnityEngine.Object.FindObjectsOfType<ColorChanger>()[0].light.color
			+ " | waves " + Count<Wave>() + " balls " + Count<SphereHelper>() + " visualizers " + Count<Visualizer>() + " env objects " + Count<EnvObject>();
	}

	static int Count<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectsOfType<T>().Length;
	}
}
