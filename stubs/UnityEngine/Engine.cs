// Stands in for Unity's player: the host side (not Unity API) that builds scenes and prefabs from the
// host's tables, wires empty inspector references, sends the messages and runs the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
		public static Dictionary<string, Func<GameObject>> Prefabs = new Dictionary<string, Func<GameObject>>();
		public static Func<Type, bool> SharedInScene = t => t == typeof(Camera) || t.Assembly != typeof(Engine).Assembly;
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static float FrameTime = 0.05f;
		public static bool Running { get; internal set; } = true;
		public static IEnumerable<GameObject> Roots => roots.ToArray();

		internal sealed class Invocation { public MonoBehaviour b; public string m; public float at, every; }
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<(int, AsyncOperation)> additive = new List<(int, AsyncOperation)>();
		internal static int pendingLevel = -1, building;
		static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
		static readonly List<Object> dying = new List<Object>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly HashSet<Component> autoMade = new HashSet<Component>();
		static float fixedTime;

		// ---- host API ----
		public static void LoadScene(int index)
		{
			if (!Scenes.ContainsKey(index)) { Debug.LogError("Scene " + index + " is not in Engine.Scenes"); return; }
			foreach (var g in roots.ToArray()) if (!g.keep) DestroyNow(g);
			prefabs.Clear();
			Build(index);
		}

		public static void Frame()
		{
			WWW.Settle();
			// Each frame moves time by the fixed FrameTime instead of by the real time that
			// passed, as Unity's player does.
			Time.Advance(FrameTime);
			Input.BeginFrame();
			while (starting.Count > 0)
			{
				var s = starting.ToArray();
				starting.Clear();
				foreach (var b in s) if (!b.started && b.onEnabled && !b.destroyed && !dying.Contains(b) && !dying.Contains(b.gameObject)) { b.started = true; Call(b, "Start"); }
			}
			for (fixedTime += Time.deltaTime; fixedTime >= 0.02f; fixedTime -= 0.02f) Each("FixedUpdate");
			Each("Update");
			foreach (var c in coroutines.ToArray())
				if (!c.done && c.frame < Time.frameCount && Ready(c))
				{
					if (c.owner.destroyed || !Live(c.owner.gameObject)) c.done = true;
					else Step(c);
				}
			coroutines.RemoveAll(c => c.done);
			foreach (var i in invokes.OrderBy(i => i.at).ToArray())
			{
				if (!invokes.Contains(i) || i.at > Time.time) continue;
				if (i.every > 0 && !i.b.destroyed) i.at += i.every; else invokes.Remove(i);
				if (!i.b.destroyed && !Send(i.b, i.m, null)) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.m + " couldn't be called.");
			}
			Each("LateUpdate");
			Visibility();
			Input.EndFrame();
			while (dying.Count > 0)
			{
				var d = dying.ToArray();
				dying.Clear();
				foreach (var o in d) DestroyNow(o);
			}
			if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadScene(l); }
			var adds = additive.ToArray();
			additive.Clear();
			foreach (var (l, op) in adds) { if (Scenes.ContainsKey(l)) Build(l); op.isDone = true; op.progress = 1f; }
		}

		public static void Run(float seconds)
		{
			for (float t = 0; t < seconds - 1e-4f && Running; t += FrameTime) Frame();
		}

		public static GameObject Add(Type component, string name = null)
		{
			GameObject g;
			building++;
			try { g = new GameObject(name ?? component.Name); g.AddComponent(Concrete(component)); Wire(g, 0, g); }
			finally { building--; }
			Activate(g);
			return g;
		}

		/// <summary>
		/// The match may be an inactive object when no active one has the path. Unity's
		/// GameObject.Find returns only active objects.
		/// </summary>
		public static GameObject Find(string nameOrPath) => FindIn(nameOrPath, false);

		public static void Reset()
		{
			foreach (var g in roots.ToArray()) DestroyNow(g);
			roots.Clear(); prefabs.Clear(); starting.Clear(); dying.Clear(); coroutines.Clear(); invokes.Clear();
			additive.Clear(); autoMade.Clear(); seen.Clear();
			pendingLevel = -1; building = 0; fixedTime = 0; Running = true;
			Time.Reset(); Input.Reset(); WWW.inFlight.Clear(); Debug.History.Clear(); Application.LastURL = null;
		}

		// ---- scene graph ----
		internal static bool Live(GameObject g) => !g.destroyed && g.activeInHierarchy && !g.transform.root.gameObject.asset;

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (var t in g.transform.children.ToArray()) foreach (var x in Tree(t.gameObject)) yield return x;
		}
		internal static IEnumerable<GameObject> SceneObjects() => roots.ToArray().SelectMany(Tree);

		// "path#N" picks the N-th active object of that path (0 first), e.g. one of several tiles.
		internal static GameObject FindIn(string path, bool activeOnly)
		{
			int hash = path.LastIndexOf('#'), nth = 0;
			if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash); else nth = 0;
			var parts = path.Trim('/').Split('/');
			GameObject any = null;
			foreach (var g in SceneObjects())
			{
				var t = g.transform;
				int i = parts.Length - 1;
				for (; i >= 0 && !(t is null) && t.gameObject.name == parts[i]; i--) t = t.parent;
				if (i >= 0) continue;
				if (g.activeInHierarchy && nth-- == 0) return g;
				any ??= g;
			}
			return activeOnly ? null : any;
		}

		static void Build(int index)
		{
			var before = new HashSet<GameObject>(roots);
			building++;
			try
			{
				Scenes[index]();
				foreach (var g in roots.ToArray()) if (!before.Contains(g)) Wire(g, 0, null);
			}
			finally { building--; }
			foreach (var g in roots.ToArray()) if (!before.Contains(g)) Activate(g);
		}

		internal static GameObject Prefab(string path)
		{
			if (prefabs.TryGetValue(path, out var p)) return p;
			if (!Prefabs.TryGetValue(path, out var make)) return null;
			building++;
			try { p = make(); p.asset = true; roots.Remove(p); Wire(p, 0, p); }
			finally { building--; }
			return prefabs[path] = p;
		}

		// ---- lifecycle ----
		internal static Component NewComponent(GameObject g, Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = g;
			g.components.Add(c);
			if (c is MonoBehaviour b && building == 0 && Live(g))
			{
				b.awoken = true;
				Call(b, "Awake");
				if (b.on && !b.destroyed && Live(g)) Enable(b);
			}
			return c;
		}

		internal static void Changed(GameObject g, bool was)
		{
			if (building > 0) return;
			bool now = Live(g);
			if (now && !was) Activate(g);
			else if (was && !now) Deactivate(g);
		}

		internal static void Activate(GameObject g)
		{
			if (building > 0 || !Live(g)) return;
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && Live(g))
				{
					if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
					if (b.on && !b.onEnabled && Live(g)) Enable(b);
				}
			foreach (var t in g.transform.children.ToArray()) if (t.gameObject.self) Activate(t.gameObject);
		}

		static void Enable(MonoBehaviour b)
		{
			b.onEnabled = true;
			if (!b.started && !starting.Contains(b)) starting.Add(b);
			Call(b, "OnEnable");
		}

		static void Disable(MonoBehaviour b) { if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); } }

		internal static void Deactivate(GameObject g)
		{
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour b) { StopCoroutines(b); Disable(b); }
			foreach (var t in g.transform.children.ToArray()) if (t.gameObject.self) Deactivate(t.gameObject);
		}

		internal static void SetEnabled(MonoBehaviour b, bool on)
		{
			if (building > 0 || b.go == null || !b.awoken || !Live(b.go)) return;
			if (on && !b.onEnabled) Enable(b);
			else if (!on) Disable(b);
		}

		internal static void Destroy(Object o)
		{
			if (!(o is null) && !o.destroyed && !dying.Contains(o)) dying.Add(o);
		}

		static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			if (o is GameObject g)
			{
				if (Live(g)) Deactivate(g);
				foreach (var x in Tree(g).ToArray())
					foreach (var c in x.components.ToArray())
						if (c is MonoBehaviour b && b.awoken && !b.destroyed) Call(b, "OnDestroy");
				if (g.transform.parent is null) roots.Remove(g); else g.transform.parent.children.Remove(g.transform);
				foreach (var x in Tree(g).ToArray()) { x.destroyed = true; foreach (var c in x.components) c.destroyed = true; }
			}
			else if (o is Component c)
			{
				// Destroying a Transform is ignored without a message. Unity also keeps the
				// Transform but logs an error.
				if (c is Transform) return;
				if (c is MonoBehaviour b) { StopCoroutines(b); Disable(b); if (b.awoken) Call(b, "OnDestroy"); }
				c.go.components.Remove(c);
				c.destroyed = true;
			}
			else o.destroyed = true;
		}

		// OnBecameVisible/OnBecameInvisible: a renderer is seen while its position falls on the screen of an enabled camera.
		static readonly HashSet<Renderer> seen = new HashSet<Renderer>();
		static void Visibility()
		{
			var cams = SceneObjects().Where(Live).Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled).ToArray();
			seen.RemoveWhere(r => r.destroyed);
			foreach (var g in SceneObjects())
				foreach (var r in g.components.OfType<Renderer>().ToArray())
				{
					// Only the object's position point is tested. Unity uses the renderer's
					// bounds, so an object whose centre is off screen but whose edge shows counts
					// as visible there and as unseen here.
					bool now = r.enabled && Live(g) && cams.Any(c => c.WorldToScreenPoint(g.transform.position) is var p
						&& p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height);
					if (now == seen.Contains(r)) continue;
					if (now) seen.Add(r); else seen.Remove(r);
					Send(g, now ? "OnBecameVisible" : "OnBecameInvisible", null);
				}
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		static MethodInfo[] Methods(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var m)) return m;
			var l = new List<MethodInfo>();
			for (var x = t; x != null && x.Assembly != typeof(Engine).Assembly; x = x.BaseType)
				foreach (var mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1
						&& !l.Exists(o => o.GetParameters().Select(p => p.ParameterType).SequenceEqual(mi.GetParameters().Select(p => p.ParameterType))))
						l.Add(mi);
			return methods[(t, name)] = l.ToArray();
		}

		// Calls the method `name` on b with no argument, or with value when it takes one; false when b has none.
		static bool Invoke(MonoBehaviour b, string name, object value)
		{
			foreach (var mi in Methods(b.GetType(), name))
			{
				var ps = mi.GetParameters();
				if (ps.Length == 1 && (value == null ? ps[0].ParameterType.IsValueType : !ps[0].ParameterType.IsInstanceOfType(value))) continue;
				object r = null;
				try { r = mi.Invoke(b, ps.Length == 0 ? null : new[] { value }); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
				if (r is IEnumerator ie) b.StartCoroutine(ie);
				return true;
			}
			return false;
		}
		static void Call(MonoBehaviour b, string name) => Invoke(b, name, null);

		internal static bool Send(GameObject g, string name, object value)
		{
			if (!Live(g)) return false;
			bool got = false;
			foreach (var c in g.components.ToArray()) if (c is MonoBehaviour b && !b.destroyed) got |= Invoke(b, name, value);
			return got;
		}
		internal static bool Send(MonoBehaviour b, string name, object value) => Invoke(b, name, value);

		static void Each(string name)
		{
			var list = new List<MonoBehaviour>();
			foreach (var r in roots.ToArray()) if (Live(r)) Collect(r, name, list);
			foreach (var b in list) if (b.started && b.onEnabled && !b.destroyed) Call(b, name);
		}
		static void Collect(GameObject g, string name, List<MonoBehaviour> list)
		{
			foreach (var c in g.components) if (c is MonoBehaviour b && Methods(b.GetType(), name).Length > 0) list.Add(b);
			foreach (var t in g.transform.children) if (t.gameObject.self) Collect(t.gameObject, name, list);
		}

		// ---- coroutines ----
		internal static void Step(Coroutine c)
		{
			while (!c.done)
			{
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Debug.LogException(x); c.done = true; break; }
				if (c.done) break;
				if (!more) { c.stack.Pop(); c.done = c.stack.Count == 0; continue; }
				var y = e.Current;
				if (y is IEnumerator n) { c.stack.Push(n); continue; }
				c.wait = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
				return;
			}
		}
		static bool Ready(Coroutine c) => c.wait switch
		{
			WaitForSeconds _ => Time.time >= c.until,
			WWW w => w.isDone,
			AsyncOperation a => a.isDone,
			Coroutine o => o.done,
			_ => true,
		};
		internal static void StopCoroutines(MonoBehaviour b) { foreach (var c in coroutines) if (ReferenceEquals(c.owner, b)) c.done = true; }

		// ---- Instantiate ----
		internal static Object Clone(Object original, (Vector3 p, Quaternion r)? at)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) return original.Copy();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root;
			building++;
			try
			{
				root = CloneTree(src, null, map);
				root.name = src.name + "(Clone)";
				foreach (var kv in map.ToArray()) if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
				if (at != null) { root.transform.position = at.Value.p; root.transform.rotation = at.Value.r; }
			}
			finally { building--; }
			Activate(root);
			return original is Component oc ? (Object)map[oc] : root;
		}

		static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map)
		{
			var d = new GameObject(s.name) { layer = s.layer, self = s.self };
			if (parent != null) d.transform.SetParent(parent, false);
			map[s] = d;
			map[s.transform] = d.transform;
			d.transform.localPosition = s.transform.localPosition;
			d.transform.localRotation = s.transform.localRotation;
			d.transform.localScale = s.transform.localScale;
			foreach (var c in s.components) if (!(c is Transform)) map[c] = NewComponent(d, c.GetType());
			foreach (var t in s.transform.children) CloneTree(t.gameObject, d.transform, map);
			return d;
		}

		static void CopyFields(object s, object d, Dictionary<object, object> map, int depth)
		{
			foreach (var f in Fields(s.GetType())) f.SetValue(d, CopyValue(f.GetValue(s), map, depth));
			if (s is Behaviour b) ((Behaviour)d).on = b.on;
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v is null || v is string) return v;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return n;
			}
			var t = v.GetType();
			if (t.IsValueType || depth > 8) return v;
			if (v is IList l && t.IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in l) n.Add(CopyValue(e, map, depth));
				return n;
			}
			var copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		// ---- serialized fields and auto-wiring ----
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		// The fields a saved scene holds: all of an engine type's own fields (but [NonSerialized]), and a
		// script's public or [SerializeField] fields of a type Unity can store.
		static FieldInfo[] Fields(Type t)
		{
			if (fields.TryGetValue(t, out var fs)) return fs;
			var l = new List<FieldInfo>();
			for (var x = t; x != null && x != typeof(object) && x != typeof(Object) && x != typeof(Component) && x != typeof(Behaviour) && x != typeof(MonoBehaviour); x = x.BaseType)
				foreach (var f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && (x.Assembly == typeof(Engine).Assembly
						|| !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Storable(f.FieldType)))
						l.Add(f);
			return fields[t] = l.ToArray();
		}

		static bool Storable(Type t)
		{
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Storable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Storable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface || t.Assembly == typeof(object).Assembly) return false;
			return t.IsValueType && t.Assembly == typeof(Engine).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
		}

		internal static Type Concrete(Type t) =>
			t == typeof(Collider) ? typeof(BoxCollider) : t == typeof(Renderer) ? typeof(SpriteRenderer)
			: t.IsAbstract || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) ? null : t;

		const int WireDepth = 3;
		static void Wire(GameObject g, int depth, GameObject scope)
		{
			var kids = g.transform.children.ToArray();
			foreach (var c in g.components.ToArray())
				if (c is MonoBehaviour b && b.GetType().Assembly != typeof(Engine).Assembly) WireObject(b, g, depth, 0, scope);
			foreach (var t in kids) Wire(t.gameObject, depth, scope);
		}

		static void WireObject(object o, GameObject owner, int depth, int nest, GameObject scope)
		{
			foreach (var f in Fields(o.GetType()))
			{
				var v = f.GetValue(o);
				var n = Fill(v, f.FieldType, f.Name, o, null, owner, depth, nest, scope);
				if (!ReferenceEquals(n, v)) f.SetValue(o, n);
			}
		}

		static object Fill(object v, Type t, string name, object self, Array peers, GameObject owner, int depth, int nest, GameObject scope)
		{
			if (t == typeof(string)) return v ?? "";
			if (t.IsArray)
			{
				var a = (Array)v ?? Array.CreateInstance(t.GetElementType(), 0);
				for (int i = 0; i < a.Length; i++) a.SetValue(Fill(a.GetValue(i), t.GetElementType(), name + "[" + i + "]", self, a, owner, depth, nest, scope), i);
				return a;
			}
			if (t.IsGenericType) return v ?? Activator.CreateInstance(t);
			if (v != null)
			{
				if (!t.IsValueType && !(v is Object) && nest < 4) WireObject(v, owner, depth, nest + 1, scope);
				return v;
			}
			// An empty GameObject field gets a new child named after the field. An empty Component
			// field first takes a matching shared component, else a new child holding a concrete
			// component. New children are made only while the wiring depth is under three. Unity
			// leaves both kinds of field null.
			if (t == typeof(GameObject)) return depth < WireDepth ? NewChild(owner, name, null, depth, scope).gameObject : null;
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (SharedInScene(t) && Shared(t, self, peers, scope) is Component s) return s;
				var ct = Concrete(t);
				return ct != null && depth < WireDepth ? NewChild(owner, name, ct, depth, scope) : null;
			}
			// Empty Sprite and Texture fields get new objects named after the field, where Unity
			// leaves them null. A texture made here is 2×2.
			if (t == typeof(Sprite)) return new Sprite { name = name };
			if (t == typeof(Texture) || t == typeof(Texture2D)) return new Texture2D(2, 2) { name = name };
			if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t) && nest < 4 && t.GetConstructor(Type.EmptyTypes) != null)
			{
				var n = Activator.CreateInstance(t);
				WireObject(n, owner, depth, nest + 1, scope);
				return n;
			}
			return v;
		}

		static Component NewChild(GameObject owner, string name, Type type, int depth, GameObject scope)
		{
			var g = new GameObject(name) { layer = owner.layer };
			g.transform.SetParent(owner.transform, false);
			var c = type == null || type == typeof(Transform) ? g.transform : g.AddComponent(type);
			autoMade.Add(c);
			Wire(g, depth + 1, scope);
			return c;
		}

		// A component of exactly type t (not self, nor one the array already holds): in scope first, then in the
		// scene; one the table made before one wiring made.
		static Component Shared(Type t, object self, Array peers, GameObject scope)
		{
			Component made = null;
			var where = scope == null ? SceneObjects() : Tree(scope).Concat(SceneObjects());
			foreach (var g in where)
				foreach (var c in g.components)
					if (c.GetType() == t && !ReferenceEquals(c, self) && !c.destroyed && (peers == null || Array.IndexOf(peers, c) < 0))
					{
						if (!autoMade.Contains(c)) return c;
						made ??= c;
					}
			return made;
		}
	}
}
