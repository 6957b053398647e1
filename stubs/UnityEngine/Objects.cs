// Stand-in of Unity's engine (UnityEngine) for building and running the game without Unity: objects, the scene, components, transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal float destroyAt = float.PositiveInfinity;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }
		internal bool destroyed => Time.time >= destroyAt;
		internal static List<GameObject> Scene { get { scene.RemoveAll(g => g.destroyed); return scene; } }

		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static implicit operator bool(Object o) => !IsNull(o);
		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object other) => other is Object o ? ReferenceEquals(this, o) : other == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj == null) return;
			// Immediate destruction stays final even if the host winds Time.time back.
			float at = t > 0 ? Time.time + t : float.NegativeInfinity;
			if (obj is Transform tr) obj = tr.gameObject;
			if (obj is GameObject go)
			{
				foreach (var g in go.Tree())
				{
					g.destroyAt = Math.Min(g.destroyAt, at);
					foreach (var c in g.components) c.destroyAt = Math.Min(c.destroyAt, at);
				}
				if (t <= 0) scene.RemoveAll(g => g.destroyed);
				return;
			}
			obj.destroyAt = Math.Min(obj.destroyAt, at);
			if (t <= 0 && obj is Component comp && comp.go != null) comp.go.components.Remove(comp);
		}
		public static void DestroyObject(Object obj, float t = 0f) => Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.go;
			if (go != null) go.kept = true;
		}

		public static Object Instantiate(Object original) => Copy(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Copy(original, position, rotation);
		static Object Copy(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!(original is GameObject) && !(original is Component))
			{
				var o = (Object)original.MemberwiseClone();
				o.destroyAt = float.PositiveInfinity;
				o.name = original.name + "(Clone)";
				return o;
			}
			var root = original as GameObject ?? ((Component)original).go;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var tree = root.Tree();
			foreach (var g in tree)
			{
				var cg = (GameObject)g.MemberwiseClone();
				cg.components = new List<Component>();
				cg.kept = false;
				cg.destroyAt = float.PositiveInfinity;
				map[g] = cg;
				foreach (var c in g.components.Where(c => !c.destroyed))
				{
					// Every field is copied as is, private and unserialized ones included, where
					// Unity's Instantiate copies only serialized fields and leaves the rest at
					// their initial values.
					var cc = (Component)c.MemberwiseClone();
					cc.go = cg;
					cc.destroyAt = float.PositiveInfinity;
					cg.components.Add(cc);
					if (cc is Transform t) cg.tr = t;
					map[c] = cc;
				}
			}
			// Only fields that hold an engine object or a one-dimensional array of them are
			// redirected to the copies, so a List of them keeps pointing into the original, unlike
			// Unity, which remaps serialized lists too.
			foreach (var copy in map.Values.ToArray()) if (copy is Component) Remap(copy, map);
			foreach (var g in tree) ((GameObject)map[g]).tr.kids = g.tr.Kids().Select(k => (Transform)map[k]).ToList();
			var top = (GameObject)map[root];
			top.tr.par = null;
			top.tr.localPosition = position ?? root.tr.position;
			top.tr.localRotation = rotation ?? root.tr.rotation;
			top.name = root.name + "(Clone)";
			// The clone is always made active, where Unity gives it the original's active state.
			top.active = true;
			foreach (var g in tree) scene.Add((GameObject)map[g]);
			return map[original];
		}
		// Fields of a copy that point into the original tree, directly or in an array, point at the copies.
		static void Remap(object o, Dictionary<Object, Object> map)
		{
			for (var t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(o);
					if (v is Object ov && map.TryGetValue(ov, out var n)) f.SetValue(o, n);
					else if (v is System.Array a && a.Rank == 1 && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
					{
						var na = (System.Array)a.Clone();
						for (int i = 0; i < na.Length; i++)
							if (na.GetValue(i) is Object e && map.TryGetValue(e, out var ne)) na.SetValue(ne, i);
						f.SetValue(o, na);
					}
				}
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (var g in Scene.ToArray())
			{
				if (g.destroyed || !g.active) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (var c in g.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			var arr = (Object[])System.Array.CreateInstance(type, found.Count);
			for (int i = 0; i < arr.Length; i++) arr[i] = found[i];
			return arr;
		}
		public static Object FindObjectOfType(Type type) { var all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }

		// Host hooks: MakePrefab takes an object tree out of the scene; ClearScene destroys the scene's objects.
		public static void MakePrefab(GameObject go) { foreach (var g in go.Tree()) scene.Remove(g); }
		public static void ClearScene(bool alsoKept = false)
		{
			foreach (var g in Scene.ToArray()) if (alsoKept || !g.Kept()) Destroy(g);
			scene.RemoveAll(g => g.destroyed);
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool kept;

		/// <summary>
		/// Any string is accepted as a tag here, while Unity throws for a tag not defined in its
		/// tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public bool active { get; set; } = true;
		public Transform transform => tr;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			tr = new Transform();
			Attach(tr);
			if (inScene) scene.Add(this);
		}
		void Attach(Component c) { c.go = this; components.Add(c); }
		internal List<GameObject> Tree()
		{
			var list = new List<GameObject> { this };
			foreach (var k in tr.Kids()) list.AddRange(k.go.Tree());
			return list;
		}
		internal bool Kept() { for (var t = tr; t != null; t = t.par) if (t.go.kept) return true; return false; }

		public static GameObject FindWithTag(string tag) => Scene.FirstOrDefault(g => g.active && g.tag == tag);

		public Component AddComponent(Type componentType)
		{
			// No Awake, OnEnable or Start is called on the new component, unlike Unity, which
			// calls Awake at once.
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (var c in components)
				for (var t = c.GetType(); t != null && !c.destroyed; t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			var found = Tree().Where(g => includeInactive || g.active).SelectMany(g => g.components).Where(c => !c.destroyed && type.IsInstanceOfType(c)).ToList();
			var arr = (Component[])System.Array.CreateInstance(type, found.Count);
			for (int i = 0; i < arr.Length; i++) arr[i] = found[i];
			return arr;
		}
		/// <summary>
		/// A message that no component takes is dropped silently, where Unity's default options log
		/// an error for a missing receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour b && !b.destroyed && b.enabled) Reflect.Message(b, methodName, value);
		}

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public Collider collider => GetComponent<Collider>();
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go?.tr;
		public override string name { get => go?.name; set { if (go != null) go.name = value; } }
		public string tag { get => go?.tag; set => go.tag = value; }

		public Rigidbody rigidbody => go?.rigidbody;
		public Renderer renderer => go?.renderer;
		public AudioSource audio => go?.audio;
		public ParticleEmitter particleEmitter => go?.particleEmitter;
		public Collider collider => go?.collider;

		public Component GetComponent(Type type) => go?.GetComponent(type);
		public T GetComponent<T>() where T : Component { return go?.GetComponent<T>(); }
		public Component GetComponent(string type) => go?.GetComponent(type);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
		public void SendMessage(string methodName, object value = null) => go?.SendMessage(methodName, value);
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public sealed class Coroutine { internal Coroutine() { } }

	public class MonoBehaviour : Behaviour
	{
		// Every delay is run as 0: the method is called at once.
		public void Invoke(string methodName, float time)
		{
			var m = Reflect.Find(GetType(), methodName, mi => !mi.IsStatic && mi.GetParameters().Length == 0);
			if (m == null) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
			else Reflect.Call(m, this, null);
		}
		// A coroutine runs to its end at once; a yielded WWW has already completed.
		public Coroutine StartCoroutine(string methodName)
		{
			var m = Reflect.Find(GetType(), methodName, mi => !mi.IsStatic && mi.GetParameters().Length == 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine(Reflect.Call(m, this, null) as IEnumerator);
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine != null) Run(routine);
			return new Coroutine();
		}
		static void Run(IEnumerator e) { while (e.MoveNext()) if (e.Current is IEnumerator inner) Run(inner); }
	}

	public class Transform : Component
	{
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// World values follow the parent's position and rotation (scale is left out).
		public Vector3 position
		{
			get => par == null ? localPosition : par.position + par.rotation * localPosition;
			set => localPosition = par == null ? value : Quaternion.Inverse(par.rotation) * (value - par.position);
		}
		public Quaternion rotation
		{
			get => par == null ? localRotation : par.rotation * localRotation;
			set => localRotation = par == null ? value : Quaternion.Inverse(par.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Transform parent
		{
			get => par;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				par?.kids.Remove(this);
				par = value;
				value?.kids.Add(this);
				position = p;
				rotation = r;
			}
		}
		internal List<Transform> Kids() { kids.RemoveAll(k => k.destroyed || !ReferenceEquals(k.par, this)); return kids; }
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
				if ((t = t.Kids().FirstOrDefault(k => k.name == part)) == null) return null;
			return t;
		}

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		public void Rotate(Vector3 eulerAngles) => localRotation = localRotation * Quaternion.Euler(eulerAngles);
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) => rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
		public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	internal static class Reflect
	{
		internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static MethodInfo Find(Type type, string name, Func<MethodInfo, bool> fits)
		{
			for (var t = type; t != null; t = t.BaseType)
				foreach (var m in t.GetMethods(All))
					if (m.Name == name && !m.IsGenericMethodDefinition && fits(m)) return m;
			return null;
		}
		internal static object Call(MethodBase m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
		// A message with a value goes to a one-parameter method that takes it, else to one without parameters.
		internal static void Message(object target, string name, object value)
		{
			MethodInfo m = null;
			if (value != null) m = Find(target.GetType(), name, mi => !mi.IsStatic && mi.GetParameters().Length == 1 && mi.GetParameters()[0].ParameterType.IsInstanceOfType(value));
			m = m ?? Find(target.GetType(), name, mi => !mi.IsStatic && mi.GetParameters().Length == 0);
			if (m != null) Call(m, target, m.GetParameters().Length == 0 ? null : new[] { value });
		}
	}
}
