// Stand-in for the Unity engine's built-in components and services (UnityEngine.dll): camera,
// box colliders and rays, character controller, nav agent, rigidbody, particles, legacy
// animation, audio, GUI textures, renderers, resources, light, input and the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop }
	public enum AudioRolloffMode { Logarithmic, Linear }
	public enum RuntimePlatform { LinuxPlayer, Android }
	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public class Camera : Behaviour
	{
		public float fov = 60;

		// The active camera tagged MainCamera.
		public static Camera mainCamera {
			get { return Engine.Live ().Where (g => g.tag == "MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null); }
		}

		public Ray ScreenPointToRay (Vector3 p)
		{
			float t = (float)Math.Tan (fov * 0.5f * Mathf.Deg2Rad);
			Vector3 dir = new Vector3 ((2 * p.x / Screen.width - 1) * t * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * t, 1);
			return new Ray (transform.position, transform.rotation * dir);
		}
	}

	public class Collider : Component
	{
	}

	// Axis-aligned at its transform.
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal bool Intersect (Ray ray, out float distance)
		{
			Vector3 min = transform.position + center - size * 0.5f, max = min + size;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
			float near = 0, far = float.MaxValue;
			bool inside = true;
			for (int i = 0; i < 3; i++) {
				inside &= o [i] > lo [i] && o [i] < hi [i];
				if (Math.Abs (d [i]) < 1e-8f) {
					if (o [i] < lo [i] || o [i] > hi [i]) {
						near = float.MaxValue;
					}
					continue;
				}
				float t1 = (lo [i] - o [i]) / d [i], t2 = (hi [i] - o [i]) / d [i];
				near = Math.Max (near, Math.Min (t1, t2));
				far = Math.Min (far, Math.Max (t1, t2));
			}
			distance = near;
			return !inside && near <= far;
		}
	}

	public static class Physics
	{
		// The nearest box in the mask along the ray; a box that holds the ray's origin is not hit.
		public static bool Raycast (Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit ();
			float best = distance;
			// Only BoxColliders are tested, so a CharacterController is never hit here, unlike
			// Unity, where it is a collider that rays can hit.
			foreach (BoxCollider box in Engine.Live ().Where (g => (layerMask & (1 << g.layer)) != 0).SelectMany (g => g.components.OfType<BoxCollider> ())) {
				if (box.Intersect (ray, out float d) && d <= best) {
					best = d;
					hit = new RaycastHit { collider = box, distance = d, point = ray.origin + ray.direction * d };
				}
			}
			return hit.collider != null;
		}

		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hit, int layerMask)
		{
			return Raycast (new Ray (start, end - start), out hit, Vector3.Distance (start, end), layerMask);
		}
	}

	// A flat ground at y = 0.
	public class CharacterController : Collider
	{
		public bool isGrounded { get { return transform.position.y <= 0.001f; } }

		/// <summary>
		/// Move goes through walls and other colliders and stops only at y = 0, unlike Unity's,
		/// which collisions block.
		/// </summary>
		public void Move (Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			p.y = Math.Max (p.y, 0);
			transform.position = p;
		}
	}

	// Walks straight to its destination at its speed.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		Vector3 target;
		bool walking;

		public Vector3 destination { get { return target; } set { SetDestination (value); } }
		public bool SetDestination (Vector3 target)
		{
			this.target = target;
			walking = true;
			return true;
		}
		public void Stop () { walking = false; }

		internal override void Tick (float dt)
		{
			Vector3 way = target - transform.position;
			if (walking && enabled) {
				transform.position = way.magnitude <= speed * dt ? target : transform.position + way.normalized * speed * dt;
			}
		}
	}

	// Moves under gravity down to the ground at y = 0.
	public class Rigidbody : Component
	{
		public Vector3 velocity;

		public void AddForce (Vector3 force) { velocity = velocity + force * Time.fixedDeltaTime; }

		internal override void Tick (float dt)
		{
			if (transform.position.y <= 0 && velocity.y <= 0) {
				velocity = Vector3.zero;
				return;
			}
			velocity.y -= 9.81f * dt;
			Vector3 p = transform.position + velocity * dt;
			p.y = Math.Max (p.y, 0);
			transform.position = p;
		}
	}

	public class ParticleSystem : Component
	{
		float left;

		public bool isPlaying { get { return left > 0; } }
		/// <summary>
		/// A system counts as playing for 0.1 s after Play whatever its settings, unlike Unity,
		/// where its duration decides.
		/// </summary>
		public void Play () { left = 0.1f; }
		internal override void Tick (float dt) { left -= dt; }
	}

	public class AnimationState
	{
		public float speed = 1, time, length = 0.5f;
		public WrapMode wrapMode;
		internal bool playing;
	}

	// Legacy animation: every clip is a blank placeholder of one fixed short length; a clip that
	// does not loop stops once its length has played at its speed.
	public class Animation : Behaviour
	{
		public WrapMode wrapMode;
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();

		/// <summary>
		/// An unknown name makes a new state here, where Unity's indexer gives null.
		/// </summary>
		public AnimationState this [string name] {
			get {
				if (!states.TryGetValue (name, out AnimationState s)) {
					states [name] = s = new AnimationState ();
				}
				return s;
			}
		}
		public bool isPlaying { get { return states.Values.Any (s => s.playing); } }
		public bool IsPlaying (string name) { return this [name].playing; }

		public void Stop ()
		{
			foreach (AnimationState s in states.Values) {
				s.playing = false;
			}
		}
		public bool Play (string name)
		{
			Stop ();
			this [name].time = 0;
			this [name].playing = true;
			return true;
		}
		public void CrossFade (string name)
		{
			if (!this [name].playing) {
				Play (name);
			}
		}

		internal override void Tick (float dt)
		{
			foreach (AnimationState s in states.Values.Where (s => s.playing)) {
				s.time += dt * s.speed;
				if ((s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode) != WrapMode.Loop && s.time >= s.length) {
					s.playing = false;
				}
			}
		}
	}

	// A placeholder clip of a fixed length.
	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>
		/// playOnAwake is ignored, since nothing plays a clip on Awake here, unlike Unity.
		/// </summary>
		public bool loop, playOnAwake = true;
		public float volume = 1, time;
		public AudioRolloffMode rolloffMode;
		bool playing;

		public bool isPlaying { get { return playing; } }
		public void Play ()
		{
			time = 0;
			playing = clip != null;
		}
		public void Pause () { playing = false; }

		internal override void Tick (float dt)
		{
			if (playing && (time += dt) >= clip.length) {
				time = loop ? time - clip.length : 0;
				playing = loop;
			}
		}
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Color color = Color.grey;

		public bool HitTest (Vector3 screenPosition) { return pixelInset.Contains (screenPosition); }
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material ();
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public static class Resources
	{
		// A file of that name under the game's Resources folder, else null.
		public static Object Load (string path)
		{
			return File.Exists (Path.Combine (AppContext.BaseDirectory, "Resources", path + ".png")) ? new Texture { name = path } : null;
		}
	}

	public static class Application
	{
		/// <summary>
		/// Always LinuxPlayer, so checks for Android, such as FingerEvent's touch branch, never
		/// pass.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string persistentDataPath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "sniper");
		public static void Quit () { Engine.quit = true; }
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position, deltaPosition;
	}

	// Keys, mouse and touches, set by the host between frames.
	public static class Input
	{
		public static Vector3 mousePosition;
		public static List<Touch> touches = new List<Touch> ();
		static HashSet<string> held = new HashSet<string> (), down = new HashSet<string> ();
		static bool mouseHeld, mouseDown, mouseUp;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch (int index) { return touches [index]; }
		public static bool GetKey (string name) { return held.Contains (name); }
		/// <summary>
		/// Matches the key's lower-cased enum name against names set by SetKey: KeyCode.Escape
		/// answers to "key escape".
		/// </summary>
		public static bool GetKeyDown (KeyCode key) { return down.Contains (key.ToString ().ToLower ()); }
		/// <summary>
		/// Only button 0 exists here; any other button reads as not held, unlike Unity.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && mouseUp; }

		public static void SetKey (string name, bool pressed)
		{
			if (pressed && held.Add (name)) {
				down.Add (name);
			} else if (!pressed) {
				held.Remove (name);
			}
		}
		public static void SetMouse (bool pressed, Vector3 position)
		{
			mouseDown |= pressed && !mouseHeld;
			mouseUp |= !pressed && mouseHeld;
			mouseHeld = pressed;
			mousePosition = position;
		}
		internal static void EndFrame ()
		{
			down.Clear ();
			mouseDown = mouseUp = false;
			touches.Clear ();
		}
	}
}
