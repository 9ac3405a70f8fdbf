// Stand-in for the Unity engine's player loop, scenes, time, input and log. The host registers its
// scenes, loads one, steps the frames and presses the keys.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class World {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> doomed = new List<Object>();
		internal static bool building, inFrame;
		internal static string pendingLevel;
		internal static double time, levelStartTime;
		static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		/// <summary>
		/// Finds the message by name on the type or its base types, public or not. An exception
		/// is logged and ends this call alone.
		/// </summary>
		internal static object Call(MonoBehaviour b, string name, object value = null) {
			var key = (b.GetType(), name);
			MethodInfo method;
			if (!methods.TryGetValue(key, out method)) {
				for (System.Type type = b.GetType(); method == null && type != null; type = type.BaseType) {
					foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters().Length <= 1) method = m;
					}
				}
				methods[key] = method;
			}
			if (method == null) return null;
			try {
				return method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { value });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		internal static void Each(string message) {
			foreach (MonoBehaviour b in behaviours.ToArray()) {
				if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, message);
			}
		}

		internal static void Flush() {
			while (doomed.Count > 0) {
				Object o = doomed[0];
				doomed.RemoveAt(0);
				if (o.destroyed) continue;
				if (o is Component) {
					Remove((Component)o);
					continue;
				}
				var g = (GameObject)o;
				g.transform.SetParent(null, false);
				foreach (GameObject part in new List<GameObject>(g.Hierarchy())) {
					foreach (Component c in part.components.ToArray()) Remove(c);
					part.destroyed = true;
					objects.Remove(part);
				}
			}
		}

		static void Remove(Component c) {
			if (c is MonoBehaviour) {
				Call((MonoBehaviour)c, "OnDestroy");
				((MonoBehaviour)c).StopAllCoroutines();
				behaviours.Remove((MonoBehaviour)c);
			}
			c.gameObject.components.Remove(c);
			c.destroyed = true;
		}

		/// <summary>
		/// Destroys all that is not kept, runs the scene's builder, and only then wakes the new
		/// objects in creation order.
		/// </summary>
		internal static void Load(string name) {
			foreach (GameObject g in objects.ToArray()) {
				if (g.transform.parent == null && !g.keep) doomed.Add(g);
			}
			Flush();
			int first = objects.Count;
			building = true;
			Application.loadedLevelName = name;
			levelStartTime = time;
			Application.scenes[name]();
			building = false;
			foreach (GameObject g in objects.GetRange(first, objects.Count - first)) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) c.Activate();
			}
			Flush();
		}
	}

	public static class Application {
		public static Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();

		public static string loadedLevelName { get; internal set; }

		/// <summary>
		/// Asked during a frame, the load is done at its end.
		/// </summary>
		public static void LoadLevel(string name) {
			if (World.inFrame) World.pendingLevel = name;
			else World.Load(name);
		}

		/// <summary>
		/// One frame: Start for all not yet started, Update, the coroutines that are due,
		/// LateUpdate, then the destroys and the level load asked for.
		/// </summary>
		public static void Step(float deltaTime) {
			World.inFrame = true;
			Time.deltaTime = deltaTime;
			World.time += deltaTime;
			Time.frameCount++;
			foreach (MonoBehaviour b in World.behaviours.ToArray()) {
				if (b.started || b.destroyed || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				var routine = World.Call(b, "Start") as IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			}
			World.Each("Update");
			foreach (Coroutine c in World.coroutines.ToArray()) {
				if (c.Due) c.Step();
			}
			World.coroutines.RemoveAll(c => c.done);
			World.Each("LateUpdate");
			World.inFrame = false;
			World.Flush();
			Input.released.Clear();
			if (World.pendingLevel == null) return;
			string level = World.pendingLevel;
			World.pendingLevel = null;
			World.Load(level);
		}

		/// <summary>
		/// Sends OnApplicationQuit to every behaviour.
		/// </summary>
		public static void Quit() {
			World.Each("OnApplicationQuit");
		}
	}

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get { return deltaTime; } }
		public static float time { get { return (float)World.time; } }
		public static float timeSinceLevelLoad { get { return (float)(World.time - World.levelStartTime); } }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { Space, G }

	public static class Input {
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static HashSet<KeyCode> released = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) { return held.Contains(key); }

		public static bool GetKeyUp(KeyCode key) { return released.Contains(key); }

		public static void Press(KeyCode key) { held.Add(key); }

		/// <summary>
		/// GetKeyUp answers true through the next frame.
		/// </summary>
		public static void Release(KeyCode key) {
			held.Remove(key);
			released.Add(key);
		}
	}

	public static class Debug {
		public static void Log(object message) {
			System.Console.WriteLine("[" + Time.time.ToString("0.00") + "] " + message);
		}

		public static void LogException(System.Exception e) {
			Log(e.GetType().Name + ": " + e.Message);
		}
	}
}

namespace UnityEngine.VR {
	public static class InputTracking {
		public static void Recenter() {
			Debug.Log("Tracking recentered");
		}
	}
}
