// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform) and for its player loop (Engine): Awake on first activation,
// Start before the next frame, coroutines and tweens on a simulated clock that the host advances.
// Unity itself is not here; this does only what the game's scripts rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator == (Object x, Object y) {
			bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
			return xNull || yNull ? xNull && yNull : ReferenceEquals (x, y);
		}

		public static bool operator != (Object x, Object y) => !(x == y);

		public static Object Instantiate (Object original) => Engine.instantiate ((GameObject) original);

		/// <summary>
		/// Destroy acts at once here, whereas Unity waits until the end of the frame; this stub
		/// also casts to GameObject, so a component passed in would fail the cast.
		/// </summary>
		public static void Destroy (Object obj) => Engine.destroy ((GameObject) obj);

		public static Object FindObjectOfType (Type type) =>
			Engine.all ().Where (g => g.activeInHierarchy).SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);

		/// <summary>
		/// Empty in this stub, whereas Unity keeps the object alive across scene loads.
		/// </summary>
		public static void DontDestroyOnLoad (Object target) {
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		/// <summary>
		/// Every object gets a RectTransform here, whereas Unity gives a plain Transform to objects
		/// outside a UI.
		/// </summary>
		public readonly RectTransform transform;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name) {
			this.name = name;
			transform = new RectTransform { gameObject = this };
			components.Add (transform);
			Engine.roots.Add (this);
		}

		public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T> () where T : Component, new () {
			T component = new T { gameObject = this };
			components.Add (component);
			Engine.awake (this);
			return component;
		}

		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();

		public T GetComponentInChildren<T> (bool includeInactive) =>
			Engine.tree (this).Where (g => includeInactive || g.activeInHierarchy).SelectMany (g => g.components).OfType<T> ().FirstOrDefault ();

		public void SetActive (bool value) {
			activeSelf = value;
			// OnEnable and OnDisable are never sent in this stub, unlike Unity, which calls them
			// on activation changes.
			if (value) {
				Engine.awake (this);
			} else {
				Engine.routines.RemoveAll (r => !r.owner.gameObject.activeInHierarchy);
			}
		}

		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();

		/// <summary>
		/// An undefined tag just gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag) =>
			Engine.all ().Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform => gameObject.transform;

		public T GetComponent<T> () => gameObject.GetComponent<T> ();

		internal Component copy () => (Component) MemberwiseClone ();

		// Calls a message such as Awake or Start, as the engine does, when the script has one.
		internal void call (string method) {
			try {
				GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke (this, null);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Throw (e.InnerException);
			}
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public readonly List<Transform> children = new List<Transform> ();
		Transform mParent;

		public Transform parent {
			get => mParent;
			set {
				if (mParent == null) Engine.roots.Remove (gameObject); else mParent.children.Remove (this);
				mParent = value;
				if (value == null) Engine.roots.Add (gameObject); else value.children.Add (this);
			}
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition {
			get => localPosition;
			set => localPosition = new Vector3 (value.x, value.y, localPosition.z);
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;

		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void StartCoroutine (IEnumerator routine) => Engine.start (this, routine, null);

		public void StartCoroutine (string methodName) =>
			Engine.start (this, (IEnumerator) GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, null), methodName);

		public void StopCoroutine (string methodName) => Engine.routines.RemoveAll (r => ReferenceEquals (r.owner, this) && r.name == methodName);
	}

	/// <summary>
	/// The player loop. The host builds the scene, calls Load as the engine does after loading it, and
	/// then Advance to run frames; nothing waits in real time except a WWW request.
	/// </summary>
	public static class Engine {
		const float Step = 0.02f;
		static double time;
		public static readonly List<GameObject> roots = new List<GameObject> ();
		internal static readonly List<Routine> routines = new List<Routine> ();
		static readonly List<Tween> tweens = new List<Tween> ();
		static bool loaded;
		static int frame;

		internal class Routine {
			public MonoBehaviour owner;
			public IEnumerator it;
			public string name;
			public double until;
			public int frame;
			public WWW www;
		}

		class Tween {
			public GameObject owner;
			public double start;
			public float duration;
			public Action<float> apply;
		}

		/// <summary>Destroys the whole scene, so that a new one can be built.</summary>
		public static void Reset () {
			foreach (GameObject g in roots.ToArray ()) destroy (g);
			tweens.Clear ();
			loaded = false;
		}

		/// <summary>Wakes every active script of the built scene; Start follows on the next frame.</summary>
		public static void Load () {
			loaded = true;
			foreach (GameObject g in roots.ToArray ()) awake (g);
		}

		public static void Advance (float seconds) {
			for (int i = 0; i < Math.Round (seconds / Step); i++) runFrame ();
		}

		/// <summary>Every object of the scene, in hierarchy order.</summary>
		internal static IEnumerable<GameObject> all () => roots.ToArray ().SelectMany (tree);

		public static IEnumerable<GameObject> tree (GameObject g) =>
			new[] { g }.Concat (g.transform.children.ToArray ().SelectMany (c => tree (c.gameObject)));

		static void runFrame () {
			frame++;
			time += Step;
			// Only Start is sent on a frame; Update, LateUpdate and FixedUpdate are never called
			// in this stub, unlike Unity.
			foreach (MonoBehaviour b in all ().SelectMany (g => g.components).OfType<MonoBehaviour> ().ToArray ()) {
				if (b.awoken && !b.started && b.isActiveAndEnabled) {
					b.started = true;
					b.call ("Start");
				}
			}
			foreach (Tween t in tweens.ToArray ()) {
				float progress = Math.Min (1, (float) ((time - t.start) / t.duration));
				if (t.owner != null) t.apply (progress);
				if (progress >= 1 || t.owner == null) tweens.Remove (t);
			}
			foreach (Routine r in routines.ToArray ()) {
				if (routines.Contains (r) && frame > r.frame && time >= r.until - 1e-4 && (r.www == null || r.www.finish ())) step (r);
			}
		}

		internal static void tween (GameObject owner, float duration, Action<float> apply) =>
			tweens.Add (new Tween { owner = owner, start = time, duration = duration, apply = apply });

		internal static void awake (GameObject g) {
			if (!loaded || !g.activeInHierarchy) return;
			foreach (MonoBehaviour b in tree (g).Where (o => o.activeInHierarchy).SelectMany (o => o.components).OfType<MonoBehaviour> ().ToArray ()) {
				if (!b.awoken) {
					b.awoken = true;
					b.call ("Awake");
				}
			}
		}

		// A coroutine runs at once up to its first yield, and never starts on an inactive object.
		internal static void start (MonoBehaviour owner, IEnumerator it, string name) {
			if (!owner.gameObject.activeInHierarchy) return;
			Routine r = new Routine { owner = owner, it = it, name = name };
			routines.Add (r);
			step (r);
		}

		static void step (Routine r) {
			if (!r.it.MoveNext ()) {
				routines.Remove (r);
				return;
			}
			r.frame = frame;
			r.until = time + ((r.it.Current as WaitForSeconds)?.seconds ?? 0);
			r.www = r.it.Current as WWW;
		}

		internal static GameObject instantiate (GameObject original) {
			Dictionary<object, object> map = new Dictionary<object, object> ();
			GameObject clone = copy (original, map);
			// References inside the copied hierarchy point at the copies, and each Button gets its own onClick.
			foreach (Component c in map.Values.OfType<Component> ().Where (c => !(c is Transform))) {
				for (Type t = c.GetType (); t != typeof (Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue (c);
						if (value != null && map.TryGetValue (value, out object mapped)) {
							f.SetValue (c, mapped);
						} else if (value is UI.Button.ButtonClickedEvent e) {
							f.SetValue (c, new UI.Button.ButtonClickedEvent { listeners = e.listeners.ToList () });
						}
					}
				}
			}
			awake (clone);
			return clone;
		}

		static GameObject copy (GameObject o, Dictionary<object, object> map) {
			GameObject c = new GameObject (o.name) { tag = o.tag, activeSelf = o.activeSelf };
			c.transform.localPosition = o.transform.localPosition;
			c.transform.localScale = o.transform.localScale;
			c.transform.sizeDelta = o.transform.sizeDelta;
			map [o] = c;
			map [o.transform] = c.transform;
			foreach (Component k in o.components.Where (k => !(k is Transform))) {
				Component n = k.copy ();
				n.gameObject = c;
				c.components.Add (n);
				map [k] = n;
			}
			foreach (Transform child in o.transform.children.ToArray ()) copy (child.gameObject, map).transform.parent = c.transform;
			return c;
		}

		internal static void destroy (GameObject g) {
			GameObject[] gone = tree (g).ToArray ();
			foreach (MonoBehaviour b in gone.SelectMany (o => o.components).OfType<MonoBehaviour> ()) b.call ("OnDestroy");
			foreach (GameObject o in gone) {
				o.destroyed = true;
				o.components.ForEach (c => c.destroyed = true);
			}
			g.transform.parent = null;
			roots.Remove (g);
			routines.RemoveAll (r => r.owner.destroyed);
		}
	}
}
