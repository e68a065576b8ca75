// Stand-in for the Unity player loop: the scene, its messages, coroutines and destroys, plus the
// host-side calls that play Unity's part (start a run, load a scene, run frames, deliver a key or a
// click, pause, quit). Messages are called by name on private methods, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>One fixed step of game time a frame.</summary>
		public const float Step = 0.02f;
		public static int frameCount { get; private set; }
		public static bool quitRequested;

		internal static List<GameObject> objects;
		internal static List<Object> destroys;
		static List<Routine> routines;
		static List<Vector2> clicks;
		internal static HashSet<KeyCode> keys, keysDown;
		static bool loading;
		static Dictionary<FieldInfo, object> startValues;
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		class Routine {
			public MonoBehaviour owner;
			public IEnumerator steps;
			public int frame;
			public float until;
		}

		/// <summary>
		/// A new run of the player: an empty scene, every static field of the game and the stand-ins
		/// back to its value at the first run, and saved data kept under dataPath.
		/// </summary>
		public static void NewRun(string dataPath) {
			var statics = typeof(Engine).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				.Where(f => !f.IsLiteral && !f.IsInitOnly && f.DeclaringType != typeof(Engine));
			if(startValues == null) startValues = statics.ToDictionary(f => f, f => f.GetValue(null));
			else foreach(var pair in startValues) pair.Key.SetValue(null, pair.Value);
			objects = new List<GameObject>();
			destroys = new List<Object>();
			routines = new List<Routine>();
			clicks = new List<Vector2>();
			keys = new HashSet<KeyCode>();
			keysDown = new HashSet<KeyCode>();
			Resources.assets = new Dictionary<string, Object>();
			GUI.drawn = new List<GUI.Drawn>();
			frameCount = 0;
			quitRequested = false;
			Application.persistentDataPath = dataPath;
		}

		/// <summary>Builds a scene as loading its file does: Awake and OnEnable come once all is built.</summary>
		public static void Load(Action build) {
			loading = true;
			try { build(); } finally { loading = false; }
			foreach(var g in objects.Where(g => g.transform.parent == null).ToList()) Wake(g);
		}

		/// <summary>Takes a GameObject and its children out of the scene, as a prefab asset.</summary>
		public static GameObject Prefab(GameObject asset) {
			foreach(var g in Tree(asset)) {
				g.inScene = false;
				objects.Remove(g);
			}
			return asset;
		}

		public static IEnumerable<GameObject> Scene() { return objects.Where(g => !g.destroyed); }
		internal static IEnumerable<GameObject> Active() { return Scene().Where(g => g.activeInHierarchy).ToList(); }
		internal static IEnumerable<GameObject> Tree(GameObject g) {
			return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
		}

		public static void Press(KeyCode key) { keys.Add(key); }
		public static void Click(float x, float y) { clicks.Add(new Vector2(x, y)); }
		public static void Pause(bool paused) { Each("OnApplicationPause", false, paused); }
		public static void Quit() {
			Each("OnApplicationQuit", false);
			PlayerPrefs.Save();
		}

		public static void Frames(float seconds) {
			for(int i = Mathf.CeilToInt(seconds / Step); i > 0 && !quitRequested; i--) Frame();
		}

		/// <summary>
		/// Start, FixedUpdate (not while timeScale is 0), Update, coroutines, OnGUI for each queued
		/// click and then to draw, the frame's destroys, and last the coroutines waiting for its end.
		/// </summary>
		public static void Frame() {
			frameCount++;
			Time.deltaTime = Step * Time.timeScale;
			Time.time += Time.deltaTime;
			keysDown = keys;
			keys = new HashSet<KeyCode>();
			Each(null, true);
			if(Time.timeScale > 0) Each("FixedUpdate", true);
			Each("Update", true);
			foreach(var r in routines.ToList()) {
				if(r.frame < frameCount && (r.steps.Current == null || r.steps.Current is WaitForSeconds && Time.time >= r.until)) Resume(r);
			}
			foreach(var click in clicks) {
				Event.current = new Event { type = EventType.MouseDown, mousePosition = click };
				Each("OnGUI", true);
			}
			clicks.Clear();
			GUI.drawn = new List<GUI.Drawn>();
			Event.current = new Event { type = EventType.Repaint };
			Each("OnGUI", true);
			foreach(var o in destroys.ToList()) Remove(o);
			destroys.Clear();
			foreach(var r in routines.Where(r => r.steps.Current is WaitForEndOfFrame).ToList()) Resume(r);
			keysDown.Clear();
		}

		static void Each(string message, bool start, params object[] args) {
			var behaviours = Active().Where(g => !g.dying).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach(var b in behaviours) {
				if(start && !b.started && Live(b)) {
					b.started = true;
					Send(b, "Start");
				}
				if(message != null && Live(b)) Send(b, message, args);
			}
		}

		static bool Live(MonoBehaviour b) {
			return b && !b.dying && b.enabled && !b.gameObject.dying && b.gameObject.inScene && b.gameObject.activeInHierarchy;
		}

		/// <summary>Calls the named method, public or not, as Unity's messages do; its exception is logged.</summary>
		public static void Send(Object target, string message, params object[] args) {
			var key = (target.GetType(), message);
			if(!methods.TryGetValue(key, out MethodInfo method)) {
				for(Type t = target.GetType(); method == null && t != null; t = t.BaseType)
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
				methods[key] = method;
			}
			if(method == null) return;
			try { method.Invoke(target, args); } catch(TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		internal static void Add(GameObject g) {
			g.inScene = true;
			objects.Add(g);
		}

		internal static void Added(Component c) {
			if(!loading && c.gameObject.inScene && c.gameObject.activeInHierarchy && c is Behaviour b) Awaken(b);
		}

		static void Awaken(Behaviour b) {
			if(!b.awoke) {
				b.awoke = true;
				Send(b, "Awake");
			}
			if(b.enabled) Send(b, "OnEnable");
		}

		static void Wake(GameObject root) {
			foreach(var g in Tree(root).ToList())
				if(g.inScene && g.activeInHierarchy) foreach(var b in g.components.OfType<Behaviour>().ToList()) Awaken(b);
		}

		internal static void SetActive(GameObject go, bool value) {
			var tree = Tree(go).ToList();
			var before = tree.Select(g => g.activeInHierarchy).ToList();
			go.active = value;
			if(loading) return;
			for(int i = 0; i < tree.Count; i++) {
				if(!tree[i].inScene || tree[i].activeInHierarchy == before[i]) continue;
				foreach(var b in tree[i].components.OfType<Behaviour>().ToList()) {
					if(value) Awaken(b);
					else if(b.enabled) Send(b, "OnDisable");
				}
			}
		}

		internal static void Remove(Object o) {
			if(o is GameObject go) {
				foreach(var g in Tree(go).ToList()) {
					g.destroyed = true;
					objects.Remove(g);
					foreach(var c in g.components) c.destroyed = true;
				}
				go.transform.parent = null;
			} else {
				o.destroyed = true;
				if(o is Component c) c.owner.components.Remove(c);
			}
		}

		/// <summary>
		/// Copies a GameObject with its children and components; references and handlers inside the
		/// copied hierarchy are pointed at the copies, as Unity's Instantiate does.
		/// </summary>
		internal static GameObject Copy(GameObject original, Vector3 position, Quaternion rotation) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			foreach(var c in map.Values.OfType<Component>()) {
				for(Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach(var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(c);
						if(v is Object o && map.TryGetValue(o, out Object to)) f.SetValue(c, to);
						else if(v is Delegate d && d.Target is Object target && map.TryGetValue(target, out to)) f.SetValue(c, Delegate.CreateDelegate(d.GetType(), to, d.Method));
					}
			}
			Vector3 offset = position - original.transform.position;
			foreach(var g in Tree(copy)) g.transform.position = g.transform.position + offset;
			copy.transform.rotation = rotation;
			copy.name = original.name + "(Clone)";
			if(!loading) Wake(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject original, Transform parent, Dictionary<Object, Object> map) {
			var copy = (GameObject)original.Clone();
			map[original] = copy;
			copy.components = original.components.Select(c => {
				var k = (Component)c.Clone();
				k.gameObject = copy;
				if(k is Behaviour b) b.awoke = b.started = false;
				map[c] = k;
				return k;
			}).ToList();
			copy.transform.children = new List<Transform>();
			copy.transform.parent = parent;
			Add(copy);
			foreach(var child in original.transform.children) CopyTree(child.gameObject, copy.transform, map);
			return copy;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator steps) {
			Resume(new Routine { owner = owner, steps = steps });
			return new Coroutine();
		}

		static void Resume(Routine r) {
			bool more = false;
			if(r.owner) {
				try { more = r.steps.MoveNext(); } catch(Exception e) { Debug.LogException(e); }
			}
			routines.Remove(r);
			if(!more) return;
			r.frame = frameCount;
			if(r.steps.Current is WaitForSeconds w) r.until = Time.time + w.seconds;
			routines.Add(r);
		}
	}
}
