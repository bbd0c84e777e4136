// Stands in for UnityEngine's Object, GameObject, Component and Transform: a headless scene graph.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum HideFlags { HideInHierarchy = 1 }
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object
	{
		string _name = "";
		internal bool destroyed;
		public HideFlags hideFlags;
		public virtual string name { get => _name; set => _name = value; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = x is null || x.destroyed, yn = y is null || y.destroyed;
			return xn || yn ? xn && yn : ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);
		public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object Copy() { var o = (Object)MemberwiseClone(); o.destroyed = false; return o; }

		public static Object Instantiate(Object original) => Engine.Clone(original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, (position, rotation));
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
		public static void Destroy(Object obj) => Engine.Destroy(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			var g = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the whole hierarchy above the target, up to its root, as kept, even when the
			// target has a parent. Unity's DontDestroyOnLoad only works on root objects and warns
			// otherwise.
			if (g != null) g.transform.root.gameObject.keep = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool self = true, asset, keep;
		public int layer;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { go = this };
			components.Add(transform);
			Engine.roots.Add(this);
		}

		public bool activeSelf => self;
		public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (self == value) return;
			bool was = Engine.Live(this);
			self = value;
			Engine.Changed(this, was);
		}

		public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);
		public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(false); return a.Length > 0 ? a[0] : default; }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			var l = new List<T>();
			if (includeInactive || activeInHierarchy) Collect(this, includeInactive, l);
			return l.ToArray();
		}
		static void Collect<T>(GameObject g, bool all, List<T> l)
		{
			foreach (var c in g.components) if (c is T t) l.Add(t);
			foreach (var ch in g.transform.children) if (all || ch.go.self) Collect(ch.go, all, l);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(Engine.Concrete(r.m_Type0));
			return Engine.NewComponent(this, componentType);
		}

		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Broadcast(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		static bool Broadcast(GameObject g, string methodName, object value)
		{
			bool got = Engine.Send(g, methodName, value);
			foreach (var t in g.transform.children.ToArray()) if (t.go.self) got |= Broadcast(t.go, methodName, value);
			return got;
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = false;
			for (var t = transform; !(t is null); t = t.parent) got |= Engine.Send(t.go, methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name) => Engine.FindIn(name, true);
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, value, options);
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessageUpwards(methodName, value, options);
	}

	public class Transform : Component
	{
		[NonSerialized] Transform _parent;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => _parent; set => SetParent(value, true); }
		public Transform root { get { var t = this; while (!(t._parent is null)) t = t._parent; return t; } }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 position
		{
			get => _parent is null ? localPosition : _parent.TransformPoint(localPosition);
			set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => _parent is null ? localRotation : _parent.rotation * localRotation;
			set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 forward => rotation * Vector3.forward;
		/// <summary>
		/// This is internal here, while Unity exposes lossyScale as a public read-only property.
		/// </summary>
		internal Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

		public Vector3 TransformPoint(Vector3 position)
		{
			var v = localPosition + localRotation * Vector3.Scale(localScale, position);
			return _parent is null ? v : _parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 position)
		{
			if (!(_parent is null)) position = _parent.InverseTransformPoint(position);
			return Vector3.Divide(Quaternion.Inverse(localRotation) * (position - localPosition), localScale);
		}
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void SetParent(Transform parent, bool worldPositionStays = true)
		{
			if (ReferenceEquals(parent, _parent)) return;
			bool was = Engine.Live(go);
			Vector3 p = position, s = lossyScale;
			Quaternion r = rotation;
			if (_parent is null) Engine.roots.Remove(go); else _parent.children.Remove(this);
			_parent = parent;
			if (parent is null) { if (!go.asset) Engine.roots.Add(go); }
			else parent.children.Add(this);
			if (worldPositionStays)
			{
				position = p;
				rotation = r;
				localScale = Vector3.Divide(s, parent is null ? Vector3.one : parent.lossyScale);
			}
			Engine.Changed(go, was);
		}
	}
}
