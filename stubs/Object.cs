// Stand-in for the engine: not the engine, only the object model, frame loop (scripts, invokes,
// animations, physics, destroys) and messages that the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		/// <summary>A destroyed object compares equal to null, as in the engine.</summary>
		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.destroyed;
			bool bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public override bool Equals (object other) { return other is Object o ? this == o : other == null && destroyed; }
		public override int GetHashCode () { return base.GetHashCode(); }

		/// <summary>Deferred to the end of the frame.</summary>
		public static void Destroy (Object obj) {
			if (obj != null) Engine.doomed.Add(obj);
		}

		/// <summary>
		/// Clones a GameObject with its children and components; fields that point inside the
		/// original point at the clone's counterparts. The clone is active (prefabs are kept as
		/// inactive objects in the scene).
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject clone = Clone((GameObject)original, null, map);
			clone.name = original.name + "(Clone)";
			foreach (Component c in map.Values.OfType<Component>()) {
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object inner)) f.SetValue(c, inner);
					}
				}
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			// Unity's clone keeps the original's active state; this stub always activates it.
			clone.SetActive(true);
			return clone;
		}

		private static GameObject Clone (GameObject source, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			go.self = source.self;
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.SetParent(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Where(c => !(c is Transform))) {
				// This stub's field copy copies every field, private and unserialized ones
				// included, and leaves arrays and lists shared with the original. Unity copies
				// only serialized fields, and copies those collections too.
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				if (copy is MonoBehaviour b) b.started = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) Clone(child.gameObject, go.transform, map);
			return go;
		}

		public static Object FindObjectOfType (Type type) {
			return Engine.objects.Where(o => o.activeInHierarchy)
				.SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c));
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool self = true;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy {
			get { return self && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			List<MonoBehaviour> before = Engine.Live(this);
			self = value;
			List<MonoBehaviour> after = Engine.Live(this);
			foreach (MonoBehaviour b in before.Except(after)) Engine.Send(b, "OnDisable");
			foreach (MonoBehaviour b in after.Except(before)) Engine.Send(b, "OnEnable");
		}

		public T AddComponent<T> () where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			// No Awake is sent. Unity calls Awake on an added component before OnEnable.
			if (c is MonoBehaviour b && b.Live) Engine.Send(b, "OnEnable");
			return c;
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T>().FirstOrDefault(c => !c.destroyed);
		}

		/// <summary>The newest object of that name, shown or not (for the example's show).</summary>
		public static GameObject Find (string name) {
			// Unity's GameObject.Find returns only active objects.
			return Engine.objects.LastOrDefault(o => o.name == name);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public T GetComponent<T> () where T : Component { return gameObject.GetComponent<T>(); }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Light light { get { return GetComponent<Light>(); } }
	}

	public class Behaviour : Component {
		private bool on = true;
		internal bool Live { get { return on && !destroyed && gameObject.activeInHierarchy; } }

		public bool enabled {
			get { return on; }
			set {
				bool was = Live;
				on = value;
				if (this is MonoBehaviour && was != Live) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		/// <summary>Calls the method after that many seconds of game time.</summary>
		public void Invoke (string methodName, float time) {
			Engine.invokes.Add((Time.time + time, this, methodName));
		}

		public static void print (object message) {
			Console.WriteLine(message);
		}
	}

	/// <summary>
	/// The engine's loop, run by the example: one call is one frame with the touches of that frame.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(float due, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
		internal static List<Object> doomed = new List<Object>();
		private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static void Frame (float seconds, params Touch[] touches) {
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.touches = touches;
			List<MonoBehaviour> live = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.Live).ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started && b.Live)) {
				b.started = true;
				Send(b, "Start");
			}
			// Each frame sends only Start and Update; FixedUpdate and LateUpdate are never called,
			// unlike in Unity.
			foreach (MonoBehaviour b in live.Where(b => b.Live)) Send(b, "Update");
			foreach (var call in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList()) {
				invokes.Remove(call);
				if (!call.target.destroyed) Send(call.target, call.method);
			}
			foreach (Animation a in objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Animation>()).Where(a => a.isPlaying).ToList()) a.Step();
			Physics.Step(touching);
			while (doomed.Count > 0) {
				List<Object> now = doomed.Distinct().ToList();
				doomed.Clear();
				now.ForEach(Kill);
			}
		}

		/// <summary>Empties the scene and puts time, sound, settings and input back as at start.</summary>
		public static void Reset () {
			foreach (GameObject o in objects) {
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
			}
			objects.Clear();
			invokes.Clear();
			doomed.Clear();
			touching.Clear();
			Time.timeScale = 1;
			Time.time = 0;
			AudioListener.volume = 1;
			PlayerPrefs.values.Clear();
			QualitySettings.SetQualityLevel(2);
			Input.touches = new Touch[0];
		}

		internal static IEnumerable<GameObject> Tree (GameObject root) {
			return new[] { root }.Concat(root.transform.children.SelectMany(c => Tree(c.gameObject)));
		}

		internal static List<MonoBehaviour> Live (GameObject root) {
			return Tree(root).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.Live).ToList();
		}

		internal static void SendAll (GameObject target, string message, object argument) {
			foreach (MonoBehaviour b in target.components.OfType<MonoBehaviour>().Where(b => b.Live).ToList()) {
				Send(b, message, argument);
			}
		}

		/// <summary>Calls the message method by name, whatever its visibility, with or without the argument.</summary>
		internal static void Send (Component target, string message, object argument = null) {
			MethodInfo m = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return;
			object[] args = m.GetParameters().Length == 1 ? new[] { argument } : null;
			m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}

		private static void Kill (Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				Live(go).ForEach(b => Send(b, "OnDisable"));
				List<GameObject> tree = Tree(go).ToList();
				tree.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList().ForEach(b => Send(b, "OnDestroy"));
				go.transform.SetParent(null);
				foreach (GameObject o in tree) {
					o.destroyed = true;
					o.components.ForEach(c => c.destroyed = true);
					objects.Remove(o);
				}
			} else if (obj is Component c) {
				if (c is MonoBehaviour b) {
					if (b.Live) Send(b, "OnDisable");
					Send(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}
	}
}
