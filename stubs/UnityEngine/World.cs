// Stands in for UnityEngine's Time, Input, Screen, Camera, Physics, colliders, rigid bodies, renderers,
// sprites, textures, Animator and Gizmos: plain values and arithmetic, nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static void Advance(float dt) { unscaledDeltaTime = dt; deltaTime = dt * timeScale; time += deltaTime; unscaledTime += dt; frameCount++; }
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1f; frameCount = 0; }
	}

	public enum KeyCode { Escape = 27, P = 112 }
	public enum TouchPhase { Began = 0, Moved = 1, Ended = 3 }

	public struct Touch
	{
		public Vector2 position { get; internal set; }
		public Vector2 deltaPosition { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	// Fed by the host: one touch at a time, and keys released for one frame.
	public static class Input
	{
		static Touch[] touches = new Touch[0];
		static Vector2 mouse;
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		public static Vector3 mousePosition => new Vector3(mouse.x, mouse.y, 0);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);

		public static void SetTouch(Vector2 position, TouchPhase phase)
		{
			var delta = touches.Length > 0 && phase != TouchPhase.Began ? position - touches[0].position : Vector2.zero;
			touches = new[] { new Touch { position = position, deltaPosition = delta, phase = phase } };
			mouse = position;
		}
		public static void ClearTouches() => touches = new Touch[0];
		public static void PressKey(KeyCode key) => pressed.Add(key);
		internal static void BeginFrame() { up.UnionWith(pressed); pressed.Clear(); }
		internal static void EndFrame() => up.Clear();
		internal static void Reset() { touches = new Touch[0]; mouse = Vector2.zero; pressed.Clear(); up.Clear(); }
	}

	public static class Screen
	{
		/// <summary>
		/// Settable here, with fixed defaults of 960 by 640. In Unity, Screen.width and height are
		/// read-only and report the real window.
		/// </summary>
		public static int width { get; set; } = 960;
		public static int height { get; set; } = 640;
	}

	// An orthographic camera: the screen centre is on the camera's axis, orthographicSize is half the screen height in world units.
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (var g in Engine.SceneObjects())
					if (Engine.Live(g) && g.GetComponent<Camera>() is Camera c && c.enabled)
					{
						// Chooses a camera by the object name MainCamera, else falls back to the
						// first enabled camera. Unity's Camera.main looks for the MainCamera tag
						// and gives null when no enabled camera carries it.
						if (g.name == "MainCamera") return c;
						first ??= c;
					}
				return first;
			}
		}

		float Unit => orthographicSize * 2f / Screen.height;
		public Vector3 ScreenToWorldPoint(Vector3 position) =>
			transform.position + transform.rotation * new Vector3((position.x - Screen.width / 2f) * Unit, (position.y - Screen.height / 2f) * Unit, position.z);
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			return new Vector3(l.x / Unit + Screen.width / 2f, l.y / Unit + Screen.height / 2f, l.z);
		}
		public Ray ScreenPointToRay(Vector3 position) => new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.forward);
	}

	// Ray and sphere queries against the bounding boxes of the enabled colliders on active objects.
	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			foreach (var c in Colliders(layerMask))
				if (c.bounds.IntersectRay(ray, out float d) && d <= maxDistance && (hitInfo.collider is null || d < hitInfo.distance))
					hitInfo = new RaycastHit { collider = c, distance = d, point = ray.origin + ray.direction * d };
			return !(hitInfo.collider is null);
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) =>
			Colliders(layerMask).Where(c => (c.ClosestPointOnBounds(position) - position).sqrMagnitude <= radius * radius).ToArray();
		static IEnumerable<Collider> Colliders(int mask) =>
			Engine.SceneObjects().Where(g => (mask & (1 << g.layer)) != 0 && Engine.Live(g)).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);
	}

	public abstract class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public abstract Bounds bounds { get; }
		public Vector3 ClosestPointOnBounds(Vector3 position) { var b = bounds; return Vector3.Max(b.min, Vector3.Min(b.max, position)); }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
				for (int i = 0; i < 8; i++)
				{
					var p = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
					lo = Vector3.Min(lo, p);
					hi = Vector3.Max(hi, p);
				}
				return new Bounds((lo + hi) * 0.5f, hi - lo);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * r));
			}
		}
	}

	public enum ForceMode { Impulse = 1 }

	// No simulation: a torque impulse keeps the body awake for a second, after which it rests turned by the
	// torque and squared to the nearest axis (so a die shows one face).
	public class Rigidbody : Component
	{
		Vector3 spin;
		float wakeUntil = -1f;
		/// <summary>
		/// The mode argument is ignored. Unity uses it to decide whether the torque is scaled by
		/// mass and time step.
		/// </summary>
		public void AddTorque(Vector3 torque, ForceMode mode) { spin += torque; wakeUntil = Time.time + 1f; }
		public bool IsSleeping()
		{
			if (wakeUntil < 0) return true;
			if (Time.time < wakeUntil) return false;
			var q = Quaternion.AngleAxis(spin.magnitude * 60f, spin) * transform.rotation;
			var f = Snap(q * Vector3.forward, -1);
			int fa = Math.Abs(f.x) > 0 ? 0 : Math.Abs(f.y) > 0 ? 1 : 2;
			transform.rotation = Quaternion.LookRotation(f, Snap(q * Vector3.up, fa));
			spin = Vector3.zero;
			wakeUntil = -1f;
			return true;
		}
		static Vector3 Snap(Vector3 v, int skip)
		{
			int a = -1;
			for (int i = 0; i < 3; i++) if (i != skip && (a < 0 || Math.Abs(v[i]) > Math.Abs(v[a]))) a = i;
			float s = v[a] < 0 ? -1 : 1;
			return a == 0 ? new Vector3(s, 0, 0) : a == 1 ? new Vector3(0, s, 0) : new Vector3(0, 0, s);
		}
		/// <summary>
		/// Both moves set the transform at once. Unity's MovePosition and MoveRotation take effect
		/// at the next physics step.
		/// </summary>
		public void MovePosition(Vector3 position) => transform.position = position;
		public void MoveRotation(Quaternion rot) => transform.rotation = rot;
	}

	public class Joint : Component
	{
		public Vector3 connectedAnchor { get; set; }
	}

	public abstract class Renderer : Component
	{
		static readonly List<string> sortingLayers = new List<string> { "Default" };
		public bool enabled { get; set; } = true;
		public int sortingLayerID { get; set; }
		public string sortingLayerName
		{
			get => sortingLayerID >= 0 && sortingLayerID < sortingLayers.Count ? sortingLayers[sortingLayerID] : "";
			set { int i = sortingLayers.IndexOf(value); if (i < 0) { i = sortingLayers.Count; sortingLayers.Add(value); } sortingLayerID = i; }
		}
		public int sortingOrder { get; set; }
	}

	public enum SpriteDrawMode { Simple = 0, Sliced = 1 }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public SpriteDrawMode drawMode { get; set; }
	}

	// Art is not loaded: sprites and textures are blank placeholders with a name and a size.
	public class Sprite : Object { }

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	// Keeps its parameters (triggers read as true through GetBool once set) and speed; plays nothing.
	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, bool> values = new Dictionary<string, bool>();
		public float speed { get; set; } = 1f;
		public void SetBool(string name, bool value) => values[name] = value;
		/// <summary>
		/// A trigger stays true until SetBool sets it false. Unity resets a trigger once a
		/// transition consumes it.
		/// </summary>
		public void SetTrigger(string name) => values[name] = true;
		public bool GetBool(string name) => values.TryGetValue(name, out var v) && v;
	}

	// Editor drawing: nothing to do headless.
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}
}
