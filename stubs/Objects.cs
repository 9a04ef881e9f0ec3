// Stand-in for the Unity engine's objects (UnityEngine.dll): Object, GameObject, Component,
// Transform, Behaviour and MonoBehaviour, with tags, activation, messages and Invoke.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage (AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage (AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull (Object o) { return ReferenceEquals (o, null) || o.destroyed; }
		public static implicit operator bool (Object o) { return !IsNull (o); }
		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b)) {
				return IsNull (a) && IsNull (b);
			}
			return ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }

		// Destroyed at the end of the frame.
		public static void Destroy (Object obj)
		{
			if (obj) {
				Engine.destroyQueue.Add (obj);
			}
		}
		public static void DestroyObject (Object obj) { Destroy (obj); }
		public static Object Instantiate (Object original) { return Engine.Clone (original, false, Vector3.zero, Quaternion.identity); }
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) { return Engine.Clone (original, true, position, rotation); }
		/// <summary>
		/// Gives just the name, while Unity's ToString adds the type in brackets after it.
		/// </summary>
		public override string ToString () { return name; }
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Animation animation { get { return owner.animation; } }
		public Renderer renderer { get { return owner.renderer; } }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public T GetComponent<T> () where T : Component { return owner.GetComponent<T> (); }
		public T[] GetComponentsInChildren<T> () where T : Component { return owner.GetComponentsInChildren<T> (); }
		public void SendMessage (string method) { owner.SendMessage (method); }
		public void SendMessage (string method, SendMessageOptions options) { owner.SendMessage (method, options); }
		public void SendMessage (string method, object value, SendMessageOptions options) { owner.SendMessage (method, value, options); }
		public void BroadcastMessage (string method) { owner.BroadcastMessage (method); }
		public void BroadcastMessage (string method, SendMessageOptions options) { owner.BroadcastMessage (method, null, options); }
		public void SendMessageUpwards (string method, object value) { owner.SendMessageUpwards (method, value); }
		// Advanced by the engine once a frame while the object is active.
		internal virtual void Tick (float dt) { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public void Invoke (string method, float delay)
		{
			Engine.invokes.Add (new Engine.Pending { target = this, method = method, time = Time.time + delay });
		}
	}

	public class Transform : Component
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		// Set by the scene's builder: the local position and rotation are kept.
		public Transform parent {
			get { return parentTransform; }
			set {
				// Unity's parent setter keeps the world position and rotation instead, so an
				// object reparented here may jump to a new place.
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
			}
		}
		public Vector3 position {
			// Parent scale takes no part in these conversions, as the stub has no scale; Unity's
			// position includes the parents' scale.
			get { return parentTransform == null ? localPosition : parentTransform.rotation * localPosition + parentTransform.position; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * (value - parentTransform.position); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse (parentTransform.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler (value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public void Translate (Vector3 translation) { position = position + rotation * translation; }
		public Vector3 TransformDirection (Vector3 direction) { return rotation * direction; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelf = true;
		internal bool inScene;
		internal List<Component> components = new List<Component> ();
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = new Transform ();
			Attach (transform);
			inScene = true;
			Engine.scene.Add (this);
		}

		internal void Attach (Component c)
		{
			c.owner = this;
			components.Add (c);
		}

		public GameObject gameObject { get { return this; } }
		public bool active {
			get { return activeSelf; }
			set {
				activeSelf = value;
				if (value) {
					Engine.Wake (this);
				}
			}
		}

		public void SetActiveRecursively (bool state)
		{
			active = state;
			foreach (Transform t in transform.children.ToArray ()) {
				t.gameObject.SetActiveRecursively (state);
			}
		}

		public Animation animation { get { return GetComponent<Animation> (); } }
		public Renderer renderer { get { return GetComponent<Renderer> (); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody> (); } }

		public T GetComponent<T> () where T : Component { return components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () where T : Component { return components.OfType<T> ().ToArray (); }

		// Active objects of the hierarchy only, as Unity does.
		public T[] GetComponentsInChildren<T> () where T : Component
		{
			return Tree ().Where (g => g.active).SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}

		internal IEnumerable<GameObject> Tree ()
		{
			yield return this;
			foreach (Transform t in transform.children.ToArray ()) {
				foreach (GameObject g in t.gameObject.Tree ()) {
					yield return g;
				}
			}
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (string className)
		{
			Type type = AppDomain.CurrentDomain.GetAssemblies ().Select (a => a.GetType (className) ?? a.GetType ("UnityEngine." + className)).FirstOrDefault (t => t != null);
			return AddComponent (type);
		}
		public Component AddComponent (Type type)
		{
			Component c = (Component)Activator.CreateInstance (type, true);
			Attach (c);
			Engine.Wake (this);
			return c;
		}

		// Live, active scene objects only.
		public static GameObject Find (string name) { return Engine.Live ().FirstOrDefault (g => g.name == name); }
		/// <summary>
		/// An undefined tag gives null here and an empty array below; Unity throws a UnityException
		/// for a tag missing from its tag manager.
		/// </summary>
		public static GameObject FindGameObjectWithTag (string tag) { return Engine.Live ().FirstOrDefault (g => g.tag == tag); }
		public static GameObject[] FindGameObjectsWithTag (string tag) { return Engine.Live ().Where (g => g.tag == tag).ToArray (); }

		public void SendMessage (string method) { SendMessage (method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string method, object value) { SendMessage (method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage (string method, SendMessageOptions options) { SendMessage (method, null, options); }
		public void SendMessage (string method, object value, SendMessageOptions options)
		{
			Engine.Deliver (new[] { this }, method, value, options);
		}
		public void SendMessageUpwards (string method, object value)
		{
			List<GameObject> gos = new List<GameObject> ();
			for (Transform t = transform; t != null; t = t.parent) {
				gos.Add (t.gameObject);
			}
			Engine.Deliver (gos, method, value, SendMessageOptions.RequireReceiver);
		}
		public void BroadcastMessage (string method) { BroadcastMessage (method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage (string method, object value, SendMessageOptions options)
		{
			Engine.Deliver (Tree ().ToList (), method, value, options);
		}
	}
}
