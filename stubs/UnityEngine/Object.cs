// Stand-in for the Unity engine's objects: game objects, components, transforms, behaviours and
// their coroutines. It renders nothing; it keeps the world and its messages as the scripts expect.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return o != null; }

		public override bool Equals(object o) { return (object)this == o; }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Copies the game object with its children and components; serialized fields that point
		/// inside the copied object point at the copy's own parts.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = GameObject.Clone(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map) {
				if (!(pair.Key is Component)) continue;
				for (System.Type type = pair.Key.GetType(); type != typeof(Component); type = type.BaseType) {
					foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
						// Each value is copied as it is, so arrays, lists and other reference-type
						// fields are shared between original and copy, and Object references
						// inside them are not remapped. Unity's Instantiate serializes the fields,
						// which gives the copy its own arrays and lists. It also skips public
						// fields marked NonSerialized, which this loop copies.
						object value = field.GetValue(pair.Key);
						Object inside;
						if (value is Object && map.TryGetValue((Object)value, out inside)) value = inside;
						field.SetValue(pair.Value, value);
					}
				}
			}
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			copy.Activate();
			return (T)map[original];
		}

		/// <summary>
		/// Takes effect at the end of the frame.
		/// </summary>
		public static void Destroy(Object o) {
			World.doomed.Add(o);
		}

		public static void DontDestroyOnLoad(Object o) {
			(o as GameObject ?? ((Component)o).gameObject).keep = true;
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			var found = new List<T>();
			foreach (GameObject g in World.objects) {
				if (g.activeInHierarchy) found.AddRange(g.GetComponents<T>());
			}
			return found.ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool keep;

		public GameObject(string name) {
			this.name = name;
			Attach(new Transform());
			World.objects.Add(this);
		}

		public Transform transform { get; private set; }

		public bool activeSelf { get; private set; } = true;

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public static GameObject Find(string name) {
			foreach (GameObject g in World.objects) {
				// Names are compared whole, so a name containing '/' is not read as a path down
				// the hierarchy the way Unity's GameObject.Find reads it.
				if (g.name == name && g.activeInHierarchy) return g;
			}
			return null;
		}

		public void SetActive(bool value) {
			bool wasActive = activeInHierarchy;
			activeSelf = value;
			if (wasActive && !value) {
				foreach (GameObject g in Hierarchy()) {
					foreach (MonoBehaviour b in g.GetComponents<MonoBehaviour>()) b.StopAllCoroutines();
				}
			}
			if (!wasActive && activeInHierarchy) Activate();
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>() {
			var found = new List<T>();
			foreach (Component c in components) {
				if (c is T) found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = (T)Attach(new T());
			if (!World.building && activeInHierarchy) c.Activate();
			return c;
		}

		/// <summary>
		/// A method without parameters also takes a message sent with a value.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) World.Call(b, methodName, value);
		}

		public void BroadcastMessage(string methodName, object value = null) {
			foreach (GameObject g in new List<GameObject>(Hierarchy())) g.SendMessage(methodName, value);
		}

		internal Component Attach(Component c) {
			c.gameObject = this;
			if (c is Transform) {
				if (transform != null) components.Remove(transform);
				transform = (Transform)c;
				components.Insert(0, c);
			} else {
				components.Add(c);
			}
			if (c is MonoBehaviour) World.behaviours.Add((MonoBehaviour)c);
			return c;
		}

		internal IEnumerable<GameObject> Hierarchy() {
			yield return this;
			foreach (Transform child in transform.children.ToArray()) {
				foreach (GameObject g in child.gameObject.Hierarchy()) yield return g;
			}
		}

		internal void Activate() {
			if (World.building || !activeInHierarchy) return;
			foreach (GameObject g in new List<GameObject>(Hierarchy())) {
				if (!g.activeInHierarchy) continue;
				foreach (Component c in g.components.ToArray()) c.Activate();
			}
		}

		internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map) {
			var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (!(c is Transform)) map[c] = copy.Attach((Component)System.Activator.CreateInstance(c.GetType()));
			}
			foreach (Transform child in source.transform.children) {
				Clone(child.gameObject, map).transform.SetParent(copy.transform, false);
			}
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		/// <summary>
		/// Runs each time the component's object becomes active.
		/// </summary>
		internal virtual void Activate() {
		}
	}

	public class MonoBehaviour : Component {
		internal bool awoken, started;

		internal override void Activate() {
			if (awoken) return;
			awoken = true;
			World.Call(this, "Awake");
		}

		/// <summary>
		/// Runs the routine at once up to its first yield.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			// This starts the routine even when the object is inactive, whereas Unity refuses to
			// start a coroutine on an inactive game object and logs an error.
			var c = new Coroutine { owner = this, routine = routine };
			World.coroutines.Add(c);
			c.Step();
			return c;
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in World.coroutines) {
				if (c.owner == this) c.done = true;
			}
		}
	}

	public class YieldInstruction {
	}

	public class WaitForSeconds : YieldInstruction {
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		int frame;
		double resumeTime;
		Coroutine awaited;

		internal bool Due {
			get { return !done && Time.frameCount > frame && World.time >= resumeTime - 1e-6 && (awaited == null || awaited.done); }
		}

		internal void Step() {
			try {
				done = !routine.MoveNext();
			} catch (System.Exception e) {
				Debug.LogException(e);
				done = true;
			}
			if (done) return;
			frame = Time.frameCount;
			var wait = routine.Current as WaitForSeconds;
			resumeTime = wait == null ? 0 : World.time + wait.seconds;
			awaited = routine.Current as Coroutine;
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value); }
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint(localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public void SetParent(Transform newParent, bool worldPositionStays = true) {
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = newParent;
			if (newParent != null) newParent.children.Add(this);
			// Only world position and rotation are kept, not scale; Unity also adjusts localScale
			// to keep the world scale.
			if (!worldPositionStays) return;
			position = worldPosition;
			rotation = worldRotation;
		}

		public Vector3 TransformPoint(Vector3 point) {
			point = localPosition + localRotation * Vector3.Scale(localScale, point);
			return parent == null ? point : parent.TransformPoint(point);
		}

		public Vector3 InverseTransformPoint(Vector3 point) {
			if (parent != null) point = parent.InverseTransformPoint(point);
			Vector3 p = Quaternion.Inverse(localRotation) * (point - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		/// <summary>
		/// Moves in world space.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo) {
			// The relativeTo argument is ignored, so Space.Self also moves along world axes. In
			// Unity, Space.Self moves along the transform's own rotated axes.
			position += translation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}
	}

	public class RectTransform : Transform {
	}

	public enum Space { World, Self }

	public class SerializeField : System.Attribute {
	}

	public class HideInInspector : System.Attribute {
	}

	public class RangeAttribute : System.Attribute {
		public RangeAttribute(float min, float max) {
		}
	}
}
