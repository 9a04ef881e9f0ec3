// Stand-in for the Unity engine's player loop (what UnityEngine.dll and the player do with a
// scene): loading a scene, Instantiate, messages, Invoke and the frames. The host (example/)
// builds the scene and drives the frames and the input through this class.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static float step = 0.02f;
		public static Action<string> Log = Console.WriteLine;
		public static bool quit;
		internal static List<GameObject> scene = new List<GameObject> ();
		internal static List<Object> destroyQueue = new List<Object> ();
		internal static List<Pending> invokes = new List<Pending> ();
		static bool loading;
		static int frames;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		internal class Pending
		{
			public MonoBehaviour target;
			public string method;
			public float time;
		}

		public static IEnumerable<GameObject> Live () { return scene.Where (g => g.active && !g.destroyed).ToList (); }

		// Destroys every object of the scene before, builds the new one, then runs Awake and Start.
		public static void LoadScene (Action build)
		{
			foreach (GameObject g in scene) {
				g.destroyed = true;
				g.components.ForEach (c => c.destroyed = true);
			}
			scene.Clear ();
			invokes.Clear ();
			destroyQueue.Clear ();
			MessengerInternal.eventTable.Clear ();
			PreviewLabs.PlayerPrefs.Reload ();
			Time.time = frames = 0;
			quit = false;
			loading = true;
			try {
				build ();
			} finally {
				loading = false;
			}
			foreach (GameObject g in scene.ToList ()) {
				Wake (g);
			}
			foreach (MonoBehaviour mb in Behaviours ()) {
				StartOnce (mb);
			}
		}

		// Takes an object and its children out of the scene: a prefab, with no lifecycle.
		public static GameObject Asset (GameObject go)
		{
			foreach (GameObject g in go.Tree ()) {
				g.inScene = false;
				scene.Remove (g);
			}
			return go;
		}

		public static void Frame ()
		{
			// deltaTime is always step, 0.02 s, whatever real time passes, unlike Unity's measured
			// frame time.
			Time.deltaTime = step;
			Time.time = ++frames * step;
			foreach (MonoBehaviour mb in Behaviours ()) {
				StartOnce (mb);
			}
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (mb.started && Runs (mb)) {
					Call (mb, "Update", null);
				}
			}
			foreach (Pending p in invokes.Where (p => p.time <= Time.time).OrderBy (p => p.time).ToList ()) {
				invokes.Remove (p);
				if (p.target) {
					Call (p.target, p.method, null);
				}
			}
			foreach (Component c in Live ().SelectMany (g => g.components).ToList ()) {
				c.Tick (step);
			}
			// OnGUI runs once per frame here; Unity calls it for each GUI event, layout and
			// repaint included, so several times a frame.
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (mb.started && Runs (mb)) {
					Call (mb, "OnGUI", null);
				}
			}
			Input.EndFrame ();
			foreach (Object o in destroyQueue.ToList ()) {
				if (o is Component c && !(o is Transform)) {
					c.owner.components.Remove (c);
					c.destroyed = true;
				} else if ((o as GameObject ?? (o as Transform)?.gameObject) is GameObject go) {
					foreach (GameObject g in go.Tree ().ToList ()) {
						g.destroyed = true;
						g.components.ForEach (k => k.destroyed = true);
						scene.Remove (g);
					}
					go.transform.parent = null;
				}
			}
			destroyQueue.Clear ();
		}

		public static void Run (float seconds)
		{
			for (float t = 0; t < seconds - step / 2 && !quit; t += step) {
				Frame ();
			}
		}

		static List<MonoBehaviour> Behaviours () { return Live ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList (); }
		static bool Runs (MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.active; }

		static void StartOnce (MonoBehaviour mb)
		{
			if (!mb.started && Runs (mb)) {
				mb.started = true;
				Call (mb, "Start", null);
			}
		}

		// Awake for the behaviours of an active scene object that have not had it.
		internal static void Wake (GameObject go)
		{
			if (loading || !go.inScene || !go.active) {
				return;
			}
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour> ().ToList ()) {
				if (!mb.awoken) {
					mb.awoken = true;
					Call (mb, "Awake", null);
				}
			}
		}

		static MethodInfo Method (Type type, string name)
		{
			if (!methods.TryGetValue ((type, name), out MethodInfo m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType) {
					m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault (x => x.Name == name && x.GetParameters ().Length <= 1);
				}
				methods [(type, name)] = m;
			}
			return m;
		}

		// An exception in a script is logged and the frame goes on.
		static bool Call (MonoBehaviour mb, string name, object value)
		{
			MethodInfo m = Method (mb.GetType (), name);
			if (m == null) {
				return false;
			}
			ParameterInfo[] ps = m.GetParameters ();
			object[] args = ps.Length == 0 ? null : new[] { value ?? (ps [0].ParameterType.IsValueType ? Activator.CreateInstance (ps [0].ParameterType) : null) };
			try {
				m.Invoke (mb, args);
			} catch (TargetInvocationException e) {
				Exception inner = e.InnerException;
				Log ("Exception in " + mb.GetType ().Name + "." + name + ": " + inner.GetType ().Name + ": " + inner.Message + " " + inner.StackTrace?.Split ('\n') [0].Trim ());
			}
			return true;
		}

		internal static void Deliver (IEnumerable<GameObject> gos, string method, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (GameObject g in gos.Where (g => g.active && !g.destroyed).ToList ()) {
				foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour> ().ToList ()) {
					received |= Call (mb, method, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError ("SendMessage " + method + " has no receiver!");
			}
		}

		// Clones the whole hierarchy with its components and their fields, gives the clone its own
		// arrays and points references into the original hierarchy at the clone's parts.
		internal static Object Clone (Object original, bool place, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject root = CloneTree (src, map);
			root.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map.Where (kv => kv.Key is Component && !(kv.Key is Transform)).ToList ()) {
				for (Type t = kv.Key.GetType (); t != typeof (Component); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if ((f.IsPublic || f.IsDefined (typeof (SerializeField))) && !f.IsDefined (typeof (NonSerializedAttribute))) {
							f.SetValue (kv.Value, Remap (f.GetValue (kv.Key), map));
						}
					}
				}
			}
			if (place) {
				root.transform.position = position;
				root.transform.rotation = rotation;
			}
			foreach (GameObject g in root.Tree ().ToList ()) {
				Wake (g);
			}
			return map [original];
		}

		static GameObject CloneTree (GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject (src.name) { tag = src.tag, layer = src.layer };
			go.activeSelf = src.activeSelf;
			map [src] = go;
			map [src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			foreach (Component c in src.components.Where (c => !(c is Transform))) {
				Component k = (Component)Activator.CreateInstance (c.GetType (), true);
				go.Attach (k);
				map [c] = k;
			}
			foreach (Transform t in src.transform.children) {
				CloneTree (t.gameObject, map).transform.parent = go.transform;
			}
			return go;
		}

		static object Remap (object value, Dictionary<Object, Object> map)
		{
			if (value is Object o && map.TryGetValue (o, out Object m)) {
				return m;
			}
			if (value is Array a) {
				Array copy = (Array)a.Clone ();
				for (int i = 0; i < copy.Length; i++) {
					copy.SetValue (Remap (copy.GetValue (i), map), i);
				}
				return copy;
			}
			// Any other value, such as a List, is shared with the original here, whereas Unity's
			// Instantiate gives the copy its own serialized lists and serializable objects.
			return value;
		}
	}
}
