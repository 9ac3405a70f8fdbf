/*
 * Base for scene tests: captures Console output as Log, seeds Unity's random generator with 1 and
 * starts the named scene through Host. Console redirection is process-wide, so parallel tests are
 * disabled.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene as the example does, drives it with the example's commands and reads its log.
/// </summary>
public abstract class Scene {
	readonly StringWriter log = new StringWriter();

	protected Scene(string scene) {
		Console.SetOut(log);
		UnityEngine.Random.InitState(1);
		Host.Start(scene);
	}

	protected string Log { get { return log.ToString(); } }

	protected int Count(string pattern) {
		return Regex.Matches(Log, pattern).Count;
	}

	/// <summary>
	/// Passes each command to Host.Run in order and joins their outputs.
	/// </summary>
	protected string Run(params string[] commands) {
		return string.Concat(commands.Select(Host.Run));
	}

	protected static void AssertNear(Vector3 expected, Vector3 actual) {
		Xunit.Assert.Equal(0f, (expected - actual).magnitude, 3);
	}

	protected static T[] Live<T>() where T : UnityEngine.Object {
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	/// <summary>
	/// Throws unless exactly one live object of the type exists.
	/// </summary>
	protected static T One<T>() where T : UnityEngine.Object {
		return Live<T>().Single();
	}
}
