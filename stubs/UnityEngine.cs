// Stand-in for the Unity engine (UnityEngine): objects and hierarchy, lifecycle messages, frames,
// time, coroutines, invokes, keys, scene loading, PlayerPrefs, audio lines, Debug and Application.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side of the engine: the world, its frames and the scene builders.
	public static class Engine {
		public const float frame_time = 0.05f;
		public static Dictionary<string, Action> scene_builders = new Dictionary<string, Action> ();
		public static List<GameObject> objects = new List<GameObject> ();
		public static List<Exception> errors = new List<Exception> ();
		public static bool quit;
		public static bool making_assets;
		public static string data_folder = "saves";
		internal static double now;
		internal static float delta;
		internal static int frame;
		internal static bool loading;
		internal static string pending_scene;
		internal static HashSet<KeyCode> keys_next = new HashSet<KeyCode> ();
		internal static HashSet<KeyCode> keys_down = new HashSet<KeyCode> ();
		internal static List<MonoBehaviour> pending_wake = new List<MonoBehaviour> ();
		internal static List<Routine> routines = new List<Routine> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		static Dictionary<(Type, string), MethodInfo> method_cache = new Dictionary<(Type, string), MethodInfo> ();

		public static void Reset (string folder) {
			foreach (GameObject go in objects.ToArray ()) {
				go.MarkDestroyed ();
			}
			objects.Clear ();
			errors.Clear ();
			scene_builders.Clear ();
			pending_wake.Clear ();
			routines.Clear ();
			invokes.Clear ();
			keys_next.Clear ();
			keys_down.Clear ();
			now = 0;
			frame = 0;
			quit = false;
			pending_scene = null;
			data_folder = folder;
			PlayerPrefs.Reload ();
			Resources.assets.Clear ();
			MovementEffects.Timing.KillCoroutines ();
			DG.Tweening.DOTween.KillAll ();
			HedgehogTeam.EasyTouch.EasyTouch.Reset ();
			EasyMobile.AdManager.Reset ();
			EasyMobile.IAPManager.Reset ();
		}

		public static void PressKey (KeyCode key) {
			keys_next.Add (key);
		}

		// One frame: time, pending Starts, Updates, coroutines, invokes, MEC, tweens, then a pending scene load.
		public static void Step (float dt = frame_time) {
			frame++;
			now += dt;
			delta = dt;
			keys_down = keys_next;
			keys_next = new HashSet<KeyCode> ();
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (!mb.started && mb.isActiveAndEnabled) {
					mb.started = true;
					Send (mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (mb.isActiveAndEnabled) {
					Send (mb, "Update");
				}
			}
			foreach (Routine r in routines.ToArray ()) {
				if (!routines.Contains (r)) {
					continue;
				}
				if (r.owner == null || !r.owner.gameObject.activeInHierarchy) {
					routines.Remove (r);
				} else if (r.frame < frame && now + 1e-6 >= r.resume_at) {
					r.Advance ();
				}
			}
			foreach (Invocation inv in invokes.ToArray ()) {
				if (!invokes.Contains (inv)) {
					continue;
				}
				if (inv.owner == null) {
					invokes.Remove (inv);
				} else if (now + 1e-6 >= inv.at) {
					if (inv.rate > 0) {
						inv.at += inv.rate;
					} else {
						invokes.Remove (inv);
					}
					Send (inv.owner, inv.method);
				}
			}
			MovementEffects.Timing.Tick ();
			DG.Tweening.DOTween.Tick (dt);
			keys_down.Clear ();
			if (pending_scene != null) {
				string name = pending_scene;
				pending_scene = null;
				LoadScene (name);
			}
		}

		public static void Run (float seconds) {
			int frames = (int)Math.Round (seconds / frame_time);
			for (int i = 0; i < frames && !quit; i++) {
				Step ();
			}
		}

		// Drops every scene object not kept by DontDestroyOnLoad, then builds the scene.
		public static void LoadScene (string name) {
			if (!scene_builders.ContainsKey (name)) {
				throw new ArgumentException ("no scene named " + name);
			}
			foreach (GameObject go in objects.Where (o => o.transform.parent == null && !o.keep).ToArray ()) {
				Object.Destroy (go);
			}
			Console.WriteLine ("scene: " + name);
			loading = true;
			try {
				scene_builders[name] ();
			} finally {
				loading = false;
			}
			WakePending ();
		}

		internal static void WakePending () {
			List<MonoBehaviour> list = pending_wake;
			pending_wake = new List<MonoBehaviour> ();
			foreach (MonoBehaviour mb in list) {
				mb.Wake ();
			}
		}

		internal static IEnumerable<MonoBehaviour> Behaviours () {
			return objects.ToArray ().SelectMany (o => o.components.OfType<MonoBehaviour> ().ToArray ()).Where (mb => !mb.destroyed);
		}

		internal static void Send (object target, string message) {
			MethodInfo m = FindMethod (target.GetType (), message);
			if (m == null) {
				return;
			}
			try {
				m.Invoke (target, null);
			} catch (TargetInvocationException e) {
				Report (e.InnerException);
			}
		}

		internal static void Report (Exception e) {
			errors.Add (e);
			Console.WriteLine ("exception: " + e);
		}

		internal static MethodInfo FindMethod (Type type, string name) {
			if (!method_cache.TryGetValue ((type, name), out MethodInfo m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType) {
					m = t.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				method_cache[(type, name)] = m;
			}
			return m;
		}
	}

	internal class Routine {
		public MonoBehaviour owner;
		public IEnumerator body;
		public double resume_at;
		public int frame;

		public void Advance () {
			bool more;
			try {
				more = body.MoveNext ();
			} catch (Exception e) {
				Engine.Report (e);
				more = false;
			}
			if (!more) {
				Engine.routines.Remove (this);
				return;
			}
			WaitForSeconds wait = body.Current as WaitForSeconds;
			resume_at = wait != null ? Engine.now + wait.seconds : 0;
			frame = Engine.frame;
			if (!Engine.routines.Contains (this)) {
				Engine.routines.Add (this);
			}
		}
	}

	internal class Invocation {
		public MonoBehaviour owner;
		public string method;
		public double at;
		public float rate;
	}

	public class Object {
		public string name;
		internal bool destroyed;
		internal bool keep;

		public static bool operator == (Object a, Object b) {
			bool a_null = (object)a == null || a.destroyed;
			bool b_null = (object)b == null || b.destroyed;
			if (a_null || b_null) {
				return a_null && b_null;
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object o) {
			return o != null;
		}

		/// <summary>
		/// Gives just the name, where Unity adds the type in parentheses.
		/// </summary>
		public override string ToString () {
			return name;
		}

		public static void Destroy (Object obj) {
			// Unlike Unity, destruction happens at once rather than after the current frame's
			// updates. Destroying a component also destroys its whole GameObject, where Unity
			// would remove only that component.
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) {
				if (go.activeSelf) {
					go.SetActive (false);
				}
				go.DestroyNow ();
			}
		}

		public static void DontDestroyOnLoad (Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) {
				// Marks the topmost ancestor, so a child keeps its whole hierarchy alive across
				// loads. Unity accepts only root objects here.
				go.transform.root.gameObject.keep = true;
			}
		}

		public static Object Instantiate (Object original) {
			Transform t = (original as GameObject)?.transform ?? (original as Component)?.transform;
			return Instantiate (original, t.position, Quaternion.identity, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			return Instantiate (original, position, rotation, null);
		}

		// Copies the whole hierarchy with every component; a reference into the original points into the copy.
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation, Transform parent) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			bool was_making = Engine.making_assets;
			Engine.making_assets = false;
			GameObject copy = CopyTree (source, map);
			Engine.making_assets = was_making;
			foreach (KeyValuePair<Object, Object> pair in map.ToArray ()) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields (pair.Key, pair.Value, map);
				}
			}
			copy.transform.SetParent (parent, false);
			// Only the position is applied: the rotation argument is ignored, where Unity sets the
			// copy's rotation from it.
			copy.transform.position = position;
			copy.Activate ();
			return original is GameObject ? copy : map[original];
		}

		static GameObject CopyTree (GameObject source, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject (source.name);
			copy.tag = source.tag;
			copy.active_self = source.active_self;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.eulerAngles = source.transform.eulerAngles;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					Component cc = (Component)Activator.CreateInstance (c.GetType (), true);
					copy.Attach (cc);
					map[c] = cc;
				}
			}
			foreach (Transform child in source.transform.children) {
				CopyTree (child.gameObject, map).transform.SetParent (copy.transform, false);
			}
			return copy;
		}

		static void CopyFields (object from, object to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType (); t != typeof (Component) && t != typeof (object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsPublic || f.IsDefined (typeof (SerializeField))) {
						f.SetValue (to, MapValue (f.GetValue (from), map));
					}
				}
			}
		}

		static object MapValue (object value, Dictionary<Object, Object> map) {
			if (value is Object o) {
				return map.TryGetValue (o, out Object mapped) ? mapped : o;
			}
			if (value is Array array) {
				Array copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++) {
					copy.SetValue (MapValue (array.GetValue (i), map), i);
				}
				return copy;
			}
			if (value != null && !(value is string) && value.GetType ().IsClass && value.GetType ().IsDefined (typeof (SerializableAttribute)) && !(value is Delegate)) {
				object copy = Activator.CreateInstance (value.GetType (), true);
				CopyFields (value, copy, map);
				return copy;
			}
			return value;
		}

		public override bool Equals (object o) {
			return ReferenceEquals (this, o);
		}

		public override int GetHashCode () {
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (this);
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) {
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool active_self = true;
		bool is_asset;
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject (string name = "New Game Object") {
			this.name = name;
			is_asset = Engine.making_assets;
			transform = new Transform ();
			Attach (transform);
			if (!is_asset) {
				Engine.objects.Add (this);
			}
		}

		public bool activeSelf { get { return active_self; } }
		public bool activeInHierarchy {
			get { return !is_asset && !destroyed && active_self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal void Attach (Component c) {
			c.gameObject = this;
			c.name = name;
			components.Add (c);
		}

		public T AddComponent<T> () where T : Component, new() {
			T c = new T ();
			Attach (c);
			if (c is MonoBehaviour mb && activeInHierarchy) {
				if (Engine.loading) {
					Engine.pending_wake.Add (mb);
				} else {
					mb.Wake ();
				}
			}
			return c;
		}

		public T GetComponent<T> () where T : class {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public bool CompareTag (string tag) {
			return this.tag == tag;
		}

		// Calls the named method, private ones too, on each script of this object.
		public void SendMessage (string method_name) {
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour> ().ToArray ()) {
				// Unity's default RequireReceiver logs an error when no script has the method, but
				// here nothing happens. It also runs on inactive objects, which Unity skips.
				Engine.Send (mb, method_name);
			}
		}

		public void SetActive (bool value) {
			if (value == active_self) {
				return;
			}
			bool before = activeInHierarchy;
			active_self = value;
			if (before && !activeInHierarchy) {
				Deactivated ();
			} else if (!before && activeInHierarchy) {
				if (Engine.loading) {
					Engine.pending_wake.AddRange (Tree ().SelectMany (o => o.components.OfType<MonoBehaviour> ()));
				} else {
					Activate ();
				}
			}
		}

		// Awake on first activation, then OnEnable, for every component now active in the hierarchy.
		internal void Activate () {
			foreach (GameObject go in Tree ().Where (o => o.activeInHierarchy).ToArray ()) {
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToArray ()) {
					mb.Wake ();
				}
			}
		}

		void Deactivated () {
			foreach (GameObject go in Tree ().ToArray ()) {
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToArray ()) {
					if (mb.awake && mb.enabled && mb.on_enabled) {
						mb.on_enabled = false;
						Engine.Send (mb, "OnDisable");
					}
				}
			}
		}

		internal IEnumerable<GameObject> Tree () {
			yield return this;
			foreach (Transform child in transform.children.ToArray ()) {
				foreach (GameObject go in child.gameObject.Tree ()) {
					yield return go;
				}
			}
		}

		internal void DestroyNow () {
			foreach (GameObject go in Tree ().ToArray ()) {
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToArray ()) {
					if (mb.awake) {
						Engine.Send (mb, "OnDestroy");
					}
				}
			}
			transform.SetParent (null, true);
			MarkDestroyed ();
		}

		internal void MarkDestroyed () {
			foreach (GameObject go in Tree ().ToArray ()) {
				go.destroyed = true;
				foreach (Component c in go.components) {
					c.destroyed = true;
				}
				Engine.objects.Remove (go);
			}
		}

		public static GameObject FindWithTag (string tag) {
			// An undefined tag just finds nothing here, where Unity throws for a tag missing from
			// its tag list.
			return Engine.objects.FirstOrDefault (o => o.tag == tag && o.activeInHierarchy);
		}

		// A scene object by name, or by a path of names ending in it.
		public static GameObject Find (string name) {
			return Engine.objects.FirstOrDefault (o => o.activeInHierarchy && o.PathEndsIn (name));
		}

		public string Path () {
			return transform.parent == null ? name : transform.parent.gameObject.Path () + "/" + name;
		}

		// True when the object's path is the name or ends in it.
		public bool PathEndsIn (string name) {
			string path = Path ();
			return path == name || path.EndsWith ("/" + name);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> () where T : class {
			return gameObject.GetComponent<T> ();
		}

		public bool CompareTag (string tag) {
			return gameObject.CompareTag (tag);
		}
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform> ();
		Transform parent_;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3 (1, 1, 1);
		public Vector3 eulerAngles;

		public Transform parent {
			get { return parent_; }
			set { SetParent (value, true); }
		}

		public Transform root { get { return parent_ == null ? this : parent_.root; } }

		public Vector3 position {
			// The world position is the parent's position plus the local offset, so parent scale
			// and rotation are ignored, unlike Unity.
			get { return parent_ == null ? localPosition : parent_.position + localPosition; }
			set { localPosition = parent_ == null ? value : value - parent_.position; }
		}

		public void SetParent (Transform p, bool world_position_stays = true) {
			Vector3 world = position;
			parent_?.children.Remove (this);
			parent_ = p;
			p?.children.Add (this);
			if (world_position_stays) {
				position = world;
			}
		}

		public void Translate (Vector3 v) {
			localPosition = localPosition + v;
		}

		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t?.children.FirstOrDefault (c => c.gameObject.name == part);
			}
			return t;
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray ().GetEnumerator ();
		}
	}

	public class Behaviour : Component {
		bool enabled_ = true;
		internal bool awake;
		internal bool on_enabled;

		public bool enabled {
			get { return enabled_; }
			set {
				if (enabled_ == value) {
					return;
				}
				enabled_ = value;
				if (this is MonoBehaviour mb && awake && gameObject.activeInHierarchy) {
					mb.on_enabled = value;
					Engine.Send (this, value ? "OnEnable" : "OnDisable");
				}
			}
		}

		public bool isActiveAndEnabled { get { return !destroyed && enabled_ && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		internal void Wake () {
			if (destroyed || !gameObject.activeInHierarchy) {
				return;
			}
			if (!awake) {
				awake = true;
				Engine.Send (this, "Awake");
			}
			if (enabled && !on_enabled && gameObject.activeInHierarchy) {
				on_enabled = true;
				Engine.Send (this, "OnEnable");
			}
		}

		// Runs at once to the first yield; stops when its object is deactivated.
		public Coroutine StartCoroutine (IEnumerator routine) {
			// Any yielded value other than WaitForSeconds resumes on the next frame, a nested
			// coroutine included, where Unity waits for it to finish. The returned Coroutine
			// carries no link to the routine.
			Routine r = new Routine { owner = this, body = routine };
			r.Advance ();
			return new Coroutine ();
		}

		public void StopAllCoroutines () {
			Engine.routines.RemoveAll (r => r.owner == this);
		}

		public void Invoke (string method, float delay) {
			// A name that matches no method is skipped silently when it comes due, where Unity
			// logs an error.
			Engine.invokes.Add (new Invocation { owner = this, method = method, at = Engine.now + delay });
		}

		public void InvokeRepeating (string method, float delay, float rate) {
			Engine.invokes.Add (new Invocation { owner = this, method = method, at = Engine.now + delay, rate = rate });
		}

		public void CancelInvoke (string method) {
			Engine.invokes.RemoveAll (i => i.owner == this && i.method == method);
		}
	}

	public class Coroutine {
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get { return GameObject.FindWithTag ("MainCamera")?.GetComponent<Camera> (); }
		}
	}

	public class AudioClip : Object {
		public AudioClip (string name) {
			this.name = name;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		public float volume = 1;

		public void Play () {
			// Prints the clip, volume and loop flag instead of playing audio as Unity does.
			Console.WriteLine ("music: " + clip?.name + " (volume " + volume.ToString (CultureInfo.InvariantCulture) + (loop ? ", loop)" : ")"));
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position, float volume) {
			// Only prints: the position is ignored and no temporary audio object is made, unlike
			// Unity.
			Console.WriteLine ("sound: " + clip?.name + " (volume " + volume.ToString (CultureInfo.InvariantCulture) + ")");
		}
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }

		public void Play () {
			isPlaying = true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}

	// Assets: what is registered here is never in the scene.
	public static class Resources {
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static void Register (string path, Object asset) {
			assets[path] = asset;
		}

		public static Object Load (string path) {
			// Looks only in the table filled by Register, which Unity lacks. An unregistered path
			// gives null, as Unity does for a missing asset.
			return assets.TryGetValue (path, out Object o) ? o : null;
		}

		public static T Load<T> (string path) where T : Object {
			Object o = Load (path);
			return o as T ?? (o as GameObject)?.GetComponent<T> ();
		}
	}

	public static class Time {
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get { return Engine.delta; } }
	}

	public enum KeyCode {
		None,
		Escape,
	}

	public static class Input {
		public static bool GetKeyDown (KeyCode key) {
			return Engine.keys_down.Contains (key);
		}
	}

	public enum SystemLanguage {
		English,
		Korean,
	}

	public static class Application {
		public static SystemLanguage systemLanguage {
			// Read from the current UI culture and narrowed to Korean or English, so any other
			// language reports English. Unity reports the device language from many values.
			get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ko" ? SystemLanguage.Korean : SystemLanguage.English; }
		}

		public static void Quit () {
			Console.WriteLine ("quit");
			// Only sets the host's flag that stops Engine.Run: nothing is torn down and
			// OnApplicationQuit is not sent, unlike Unity.
			Engine.quit = true;
		}

		public static void OpenURL (string url) {
			// Prints the link instead of opening it.
			Console.WriteLine ("open: " + url);
		}
	}

	// Kept in a file in the data folder, written on every change.
	public static class PlayerPrefs {
		static Dictionary<string, string> values = new Dictionary<string, string> ();

		static string file { get { return System.IO.Path.Combine (Engine.data_folder, "prefs.txt"); } }

		internal static void Reload () {
			values.Clear ();
			if (File.Exists (file)) {
				foreach (string line in File.ReadAllLines (file)) {
					int tab = line.IndexOf ('\t');
					values[Unescape (line.Substring (0, tab))] = Unescape (line.Substring (tab + 1));
				}
			}
		}

		static string Escape (string s) {
			return s.Replace ("\\", "\\\\").Replace ("\t", "\\t").Replace ("\n", "\\n");
		}

		static string Unescape (string s) {
			return s.Replace ("\\n", "\n").Replace ("\\t", "\t").Replace ("\\\\", "\\");
		}

		public static bool HasKey (string key) {
			return values.ContainsKey (key);
		}

		public static string GetString (string key, string default_val = "") {
			return values.TryGetValue (key, out string v) ? v : default_val;
		}

		public static void SetString (string key, string value) {
			values[key] = value;
			Directory.CreateDirectory (Engine.data_folder);
			// Rewrites the whole file on each call, where Unity defers writing to PlayerPrefs.Save
			// or quitting.
			File.WriteAllLines (file, values.Select (p => Escape (p.Key) + "\t" + Escape (p.Value)));
		}

		public static int GetInt (string key, int default_val = 0) {
			return HasKey (key) ? int.Parse (GetString (key), CultureInfo.InvariantCulture) : default_val;
		}

		public static void SetInt (string key, int value) {
			SetString (key, value.ToString (CultureInfo.InvariantCulture));
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine ("log: " + message);
		}

		public static void LogFormat (string format, params object[] args) {
			Log (string.Format (format, args));
		}

		public static void LogError (object message) {
			Console.WriteLine ("error: " + message);
		}
	}

	public static class Random {
		static System.Random rng = new System.Random ();

		public static void InitState (int seed) {
			rng = new System.Random (seed);
		}

		public static int Range (int min, int max) {
			return max <= min ? min : rng.Next (min, max);
		}

		public static float Range (float min, float max) {
			// Never returns max here, while Unity's float Range includes max.
			return min + (float)rng.NextDouble () * (max - min);
		}
	}

	public static class Mathf {
		public static float Clamp (float v, float min, float max) {
			return v < min ? min : v > max ? max : v;
		}

		public static int Clamp (int v, int min, int max) {
			return v < min ? min : v > max ? max : v;
		}

		public static float Clamp01 (float v) {
			return Clamp (v, 0f, 1f);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 left { get { return new Vector3 (-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 down { get { return new Vector3 (0, -1, 0); } }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }

		public override string ToString () {
			return string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color black { get { return new Color (0, 0, 0); } }
		public static Color grey { get { return new Color (0.5f, 0.5f, 0.5f); } }
		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color blue { get { return new Color (0, 0, 1); } }
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Bounds {
		public Vector3 center;
		public Vector3 size;

		public Bounds (Vector3 center, Vector3 size) {
			this.center = center;
			this.size = size;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager {
		// Takes effect at the end of the current frame.
		public static void LoadScene (string name) {
			Engine.pending_scene = name;
		}
	}
}
