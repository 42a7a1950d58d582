// Stands in for the Unity engine's object model: Object (life, destroy, instantiate), GameObject, Component,
// Behaviour, MonoBehaviour and Transform (the parent/child tree with local and world poses).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model in plain memory: the components and the parent/child transform
	/// tree are kept in fields, while destruction, registration, activation, messages, invokes and
	/// coroutines are handed to Engine.
	/// </summary>
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int lastId;
		[NonSerialized] internal int id = ++lastId;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] string objName = "";

		public HideFlags hideFlags;

		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objName; }
		internal virtual void SetName(string value) { objName = value; }

		// A destroyed object tests false and equals null, as in the engine.
		public static implicit operator bool(Object o) { return o is not null && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (a is null || b is null) return (a is null || a.destroyed) && (b is null || b.destroyed);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o is null && destroyed; }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj, float t = 0f) { Engine.Destroy(obj, t); }
		public static void DestroyObject(Object obj, float t = 0f) { Engine.Destroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is null) return;
			foreach (GameObject g in go.Hierarchy()) g.dontDestroy = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Instantiate(original, position, rotation);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool dontDestroy;
		internal bool act = true;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			if (withTransform)
			{
				tr = new Transform();
				tr.go = this;
				components.Add(tr);
			}
			Engine.Register(this);
		}

		public Transform transform { get { return tr; } }

		// The object's own flag (engine generation 3): a child's flag is independent of its parent's.
		public bool active
		{
			get { return act; }
			set
			{
				if (act == value) return;
				act = value;
				if (value) Engine.Activated(this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject g in Hierarchy()) g.active = state;
		}

		internal IEnumerable<GameObject> Hierarchy()
		{
			yield return this;
			foreach (Transform c in tr.children.ToArray())
				foreach (GameObject g in c.go.Hierarchy()) yield return g;
		}

		public bool CompareTag(string tag) { return this.tag == tag; }

		internal Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) is null) AddComponent(rc.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					if (t.Name == type) return c;
			return null;
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.SendMessage(new[] { this }, methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var chain = new List<GameObject>();
			for (Transform t = tr; t is not null; t = t.parent) chain.Add(t.go);
			Engine.SendMessage(chain, methodName, value, options);
		}

		public static GameObject Find(string name)
		{
			return Engine.SceneObjects().FirstOrDefault(g => g.name == name);
		}
		public static GameObject FindWithTag(string tag)
		{
			return Engine.SceneObjects().FirstOrDefault(g => g.tag == tag);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.SceneObjects().Where(g => g.tag == tag).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tr; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		internal override string GetName() { return go is null ? base.GetName() : go.name; }
		internal override void SetName(string value) { if (go is null) base.SetName(value); else go.name = value; }

		public bool CompareTag(string tag) { return go.tag == tag; }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }

		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public AudioSource audio { get { return go.audio; } }
		public Light light { get { return go.light; } }
		public GUIText guiText { get { return go.guiText; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessage(methodName, value, options);
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			go.SendMessageUpwards(methodName, value, options);
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting this only stores the flag, whereas Unity also calls OnEnable or OnDisable on a
		/// script when the flag changes on an active object.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }
		public static void print(object message) { Debug.Log(message); }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	public class Transform : Component
	{
		// The local pose is copied by Instantiate; the tree links are rebuilt by it.
		internal Vector3 lp;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;
		[NonSerialized] internal Transform par;
		[NonSerialized] internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = Norm(value); } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return par is null ? lp : par.TransformPoint(lp); }
			set { lp = par is null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par is null ? lr : par.rotation * lr; }
			set { lr = Norm(par is null ? value : Quaternion.Inverse(par.rotation) * Norm(value)); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return par is null ? ls : Vector3.Scale(par.lossyScale, ls); } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public Transform root { get { Transform t = this; while (t.par is not null) t = t.par; return t; } }

		// Setting the parent keeps the world pose.
		public Transform parent
		{
			get { return par; }
			set
			{
				if (ReferenceEquals(par, value)) return;
				for (Transform t = value; t is not null; t = t.par) if (ReferenceEquals(t, this)) return;
				Vector3 wp = position, ws = lossyScale;
				Quaternion wr = rotation;
				par?.children.Remove(this);
				par = value;
				value?.children.Add(this);
				position = wp;
				rotation = wr;
				if (value is not null)
				{
					Vector3 s = value.lossyScale;
					ws = new Vector3(s.x != 0 ? ws.x / s.x : ls.x, s.y != 0 ? ws.y / s.y : ls.y, s.z != 0 ? ws.z / s.z : ls.z);
				}
				ls = ws;
			}
		}

		public void DetachChildren() { foreach (Transform c in children.ToArray()) c.parent = null; }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t is null) return null;
			}
			return t;
		}

		internal Vector3 TransformPoint(Vector3 p)
		{
			p = lp + lr * Vector3.Scale(ls, p);
			return par is null ? p : par.TransformPoint(p);
		}
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			if (par is not null) p = par.InverseTransformPoint(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(ls.x != 0 ? p.x / ls.x : 0, ls.y != 0 ? p.y / ls.y : 0, ls.z != 0 ? p.z / ls.z : 0);
		}

		public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self) { Rotate(Quaternion.Euler(eulerAngles), relativeTo); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
		public void Rotate(Vector3 axis, float angle) { Rotate(Quaternion.AngleAxis(angle, axis), Space.Self); }
		void Rotate(Quaternion q, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotation = lr * q;
			else rotation = q * rotation;
		}

		// Along the object's own axes.
		public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }

		public void LookAt(Transform target)
		{
			Vector3 d = target.position - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d);
		}

		static Quaternion Norm(Quaternion q)
		{
			float m = Mathf.Sqrt(Quaternion.Dot(q, q));
			return m > 1e-6f ? new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m) : Quaternion.identity;
		}
	}
}
