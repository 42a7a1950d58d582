// Stands in for the Unity engine's player loop: the scene's objects, messages sent by name, Awake/Start,
// coroutines and Invoke, game time, deferred destroys, scene loading, Instantiate, Resources and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int kind; // 0 next frame, 1 game time, 2 another coroutine, 3 a web request
		internal int frame;
		internal double until;
		internal WWW www;
		internal List<Coroutine> waiters;
	}

	public static class Time
	{
		public static float time { get { return Engine.inFixed ? fixedTime : (float)Engine.time; } }
		public static float deltaTime { get { return Engine.inFixed ? Engine.FixedStep : Engine.deltaTime; } }
		public static float fixedTime { get { return (float)(Engine.fixedSteps * (double)Engine.FixedStep); } }
		public static float fixedDeltaTime { get { return Engine.FixedStep; } }
		public static int frameCount { get { return Engine.frameCount; } }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Resources
	{
		/// <summary>
		/// Objects come from a dictionary filled by path, not from assets under Resources folders
		/// as in Unity. A GameObject entry asked for as a component type gives that component, and
		/// a component entry asked for as GameObject gives its object.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (!Engine.resources.TryGetValue(path, out Object o) || !o) return null;
			if (systemTypeInstance.IsInstanceOfType(o)) return o;
			if (o is GameObject g && typeof(Component).IsAssignableFrom(systemTypeInstance)) return g.GetComponent(systemTypeInstance);
			if (o is Component c && systemTypeInstance == typeof(GameObject)) return c.gameObject;
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// LogWarning and LogError print exactly like Log in this stub, unlike Unity, which marks
		/// them as warnings and errors in its console.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		/// <summary>
		/// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	internal static class Engine
	{
		internal const float FixedStep = 0.02f;

		internal static readonly List<GameObject> objects = new List<GameObject>(); // the scene, in creation order
		internal static readonly List<GameObject> assets = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(MonoBehaviour mb, string name, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static int building, assetMode;
		internal static string pendingLevel, loadedLevelName = "";
		internal static double time;
		internal static float deltaTime;
		internal static long fixedSteps;
		internal static int frameCount;
		internal static bool inFixed;
		internal static readonly List<string> log = new List<string>();

		internal static void Print(string text)
		{
			log.Add(text);
			Console.WriteLine(text);
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed && g.act); }

		internal static void Register(GameObject go)
		{
			if (assetMode > 0) { go.isAsset = true; assets.Add(go); }
			else objects.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			c.isAsset = c.go.isAsset;
			if (c.isAsset) return;
			Physics.Track(c);
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (building > 0) pendingAwake.Add(mb);
				else if (mb.go.act) Awake(mb);
			}
		}

		internal static void Activated(GameObject go)
		{
			if (building > 0 || go.isAsset) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				if (!mb.awoken && !mb.destroyed) Awake(mb);
		}

		static void Awake(MonoBehaviour mb)
		{
			mb.awoken = true;
			Send(mb, "Awake", null);
		}

		// ---- building scenes and prefabs, loading levels

		internal static void Build(Action build)
		{
			building++;
			try { build(); }
			catch (Exception e) { LogException(e); }
			finally { building--; }
			if (building > 0) return;
			List<MonoBehaviour> list = pendingAwake;
			pendingAwake = new List<MonoBehaviour>();
			foreach (MonoBehaviour mb in list)
				if (!mb.destroyed && !mb.awoken && mb.go.act) Awake(mb);
		}

		internal static void LoadLevel(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.\n" +
					"To add a level to the build settings use the menu File->Build Settings...");
				return;
			}
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.tr.par is null && !g.dontDestroy) DestroyNow(g);
			Compact();
			loadedLevelName = name;
			Build(build);
		}

		// ---- destroying

		internal static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.destroyed) return;
			if (obj.isAsset) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
			pendingDestroy.Add((obj, Time.time + (double)t));
		}

		static void ProcessDestroys()
		{
			for (;;)
			{
				var due = pendingDestroy.Where(p => p.at <= time + 1e-4).ToList();
				if (due.Count == 0) break;
				pendingDestroy.RemoveAll(p => p.at <= time + 1e-4);
				foreach (var p in due) DestroyNow(p.obj);
			}
			Compact();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject g)
			{
				foreach (GameObject h in g.Hierarchy().ToList())
				{
					h.destroyed = true;
					foreach (Component c in h.components) c.destroyed = true;
				}
				g.tr.par?.children.Remove(g.tr);
			}
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
			else if (obj is Component c)
			{
				c.destroyed = true;
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Compact()
		{
			objects.RemoveAll(g => g.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		// ---- Instantiate: clone the hierarchy, copy every field, re-point references into it

		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> gos = srcRoot.Hierarchy().ToList();
			var pairs = new List<(Component src, Component dst)>();
			foreach (GameObject g in gos)
			{
				var c = new GameObject(g.name, false) { tag = g.tag, layer = g.layer, act = g.act };
				map[g] = c;
				foreach (Component sc in g.components)
				{
					Component dc = sc is Transform ? new Transform() : (Component)Activator.CreateInstance(sc.GetType(), true);
					dc.go = c;
					c.components.Add(dc);
					if (dc is Transform t) c.tr = t;
					map[sc] = dc;
					pairs.Add((sc, dc));
				}
			}
			foreach (var p in pairs) CopyFields(p.src, p.dst, typeof(Component), map);
			foreach (GameObject g in gos)
			{
				Transform ct = ((GameObject)map[g]).tr;
				foreach (Transform child in g.tr.children)
				{
					Transform cc = (Transform)map[child];
					cc.par = ct;
					ct.children.Add(cc);
				}
			}
			GameObject root = (GameObject)map[srcRoot];
			root.name = srcRoot.name + "(Clone)";
			root.tr.lp = position;
			root.tr.localRotation = rotation;
			foreach (var p in pairs) ComponentAdded(p.dst);
			return map[original];
		}

#pragma warning disable SYSLIB0050 // the [NonSerialized] flag marks the engine's own bookkeeping fields
		/// <summary>
		/// Copies every instance field not marked NonSerialized, private ones included, unlike
		/// Unity's Instantiate, which copies only serialized fields. A private field without
		/// SerializeField therefore keeps the original's value in the clone here, but starts again
		/// from its initializer in Unity.
		/// </summary>
		static void CopyFields(object src, object dst, Type stop, Dictionary<Object, Object> map)
		{
			for (Type t = src.GetType(); t != null && t != stop; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.Attributes & FieldAttributes.NotSerialized) == 0) f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object c) ? c : o;
			if (v is Array a)
			{
				Array copy = (Array)a.Clone();
				if (!a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().GetConstructor(Type.EmptyTypes) != null)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			// Values other than engine Objects, arrays and lists with a parameterless constructor
			// are shared with the original, not copied. Unity instead gives the clone its own copy
			// of serializable class fields.
			return v;
		}

		// ---- messages by name

		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		// Calls the named method if the script has one; a returned IEnumerator runs as a coroutine.
		internal static bool Send(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo[] ms = Methods(mb.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			object[] args = null;
			if (arg != null)
			{
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(arg)) { pick = m; args = new[] { arg }; break; }
				}
				if (pick == null)
					foreach (MethodInfo m in ms)
					{
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 1 && arg is IConvertible && ps[0].ParameterType.IsPrimitive)
						{
							try { args = new[] { Convert.ChangeType(arg, ps[0].ParameterType, CultureInfo.InvariantCulture) }; pick = m; break; }
							catch (Exception) { }
						}
					}
			}
			if (pick == null)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) { pick = m; args = new object[0]; break; }
					if (ps.Length == 1 && arg == null)
					{
						pick = m;
						args = new[] { ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
					}
				}
			if (pick == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1.");
				return true;
			}
			try
			{
				if (pick.Invoke(mb, args) is IEnumerator e) StartCoroutine(mb, e);
			}
			catch (Exception e) { LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
			return true;
		}

		internal static void SendMessage(IEnumerable<GameObject> gos, string name, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject go in gos)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (!mb.destroyed && Send(mb, name, value)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		// Sends to every running script (object active, script enabled) that has the method.
		internal static void Broadcast(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.enabled && mb.go.act && Methods(mb.GetType(), name).Length > 0)
					Send(mb, name, null);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.started && mb.awoken && !mb.destroyed && mb.enabled && mb.go.act)
				{
					mb.started = true;
					Send(mb, "Start", null);
				}
		}

		// ---- coroutines and Invoke

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			if (co.done) return;
			if (co.owner.destroyed) { co.done = true; return; }
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); more = false; }
			if (!more)
			{
				co.done = true;
				if (co.waiters != null) foreach (Coroutine parent in co.waiters) Step(parent);
				return;
			}
			object y = co.routine.Current;
			co.frame = frameCount;
			co.kind = 0;
			if (y is WaitForSeconds w)
			{
				co.kind = 1;
				co.until = Time.time + (double)w.seconds;
			}
			else if (y is Coroutine c && !c.done)
			{
				co.kind = 2;
				(c.waiters ??= new List<Coroutine>()).Add(co);
			}
			else if (y is WWW www)
			{
				co.kind = 3;
				co.www = www;
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed) { co.done = true; continue; }
				bool next = frameCount > co.frame;
				if (co.kind == 0 && next || co.kind == 1 && next && time + 1e-4 >= co.until || co.kind == 3 && next && co.www.isDone)
					Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void Invoke(MonoBehaviour mb, string name, float t)
		{
			invokes.Add((mb, name, Time.time + (double)t));
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.mb.destroyed) { invokes.Remove(inv); continue; }
				if (time + 1e-4 < inv.at) continue;
				invokes.Remove(inv);
				if (!Send(inv.mb, inv.name, null))
					Debug.LogError("Trying to Invoke method: " + inv.mb.GetType().Name + "." + inv.name + " couldn't be called.");
			}
		}

		// ---- one frame

		internal static void Frame()
		{
			// Each frame advances game time by a fixed 1/60 s times timeScale, unlike Unity, where
			// deltaTime follows the real length of the frame. With timeScale 1 and the 0.02 s
			// fixed step, FixedUpdate runs five times in every six frames: six frames cover 0.1 s.
			float dt = Time.timeScale / 60f;
			frameCount++;
			double newTime = time + dt;
			while (Time.timeScale > 0 && (fixedSteps + 1) * (double)FixedStep <= newTime + 1e-6)
			{
				fixedSteps++;
				inFixed = true;
				try
				{
					RunStarts();
					Broadcast("FixedUpdate");
					Physics.Step(FixedStep);
				}
				finally { inFixed = false; }
			}
			time = newTime;
			deltaTime = dt;
			RunStarts();
			GUI.MouseEvents();
			Broadcast("Update");
			RunCoroutines();
			RunInvokes();
			GUI.RunOnGUI();
			foreach (Camera cam in SceneObjects().Select(g => g.GetComponent<Camera>()).Where(c => c is not null && c.enabled).OrderBy(c => c.depth).ToList())
				foreach (string msg in new[] { "OnPreRender", "OnPostRender" })
					foreach (MonoBehaviour mb in cam.go.components.OfType<MonoBehaviour>().ToArray())
						if (!mb.destroyed && mb.enabled) Send(mb, msg, null);
			ProcessDestroys();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
			Input.EndFrame();
		}

		internal static void Reset()
		{
			foreach (GameObject g in objects.Concat(assets))
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			foreach (Object o in resources.Values) o.destroyed = true;
			objects.Clear(); assets.Clear(); behaviours.Clear(); scenes.Clear(); resources.Clear();
			pendingAwake.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); log.Clear();
			building = 0; assetMode = 0;
			pendingLevel = null; loadedLevelName = "";
			time = 0; deltaTime = 0; fixedSteps = 0; frameCount = 0;
			Time.timeScale = 1f;
			Physics.Reset();
		}
	}
}
