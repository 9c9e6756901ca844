// Stand-in for the Unity engine: the player loop (Awake, OnEnable, Start, Update, coroutines,
// LateUpdate, end of frame, destroys, scene loads), coroutines, SceneManager, Instantiate's copy
// and the serializer's defaults. Engine itself is the host's handle on it: whoever drives the
// frames (example/, tests) calls Load, Frame, Prefab and Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal float until;
		internal int lastStep;
		internal bool done, stopped;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Component> components = new List<Component>();
		internal static List<Object> destroyQueue = new List<Object>();
		static List<Coroutine> routines = new List<Coroutine>();
		static bool building;
		static string pendingScene;

		/// <summary>How each scene is built, by name: every object first, then Awake for all.</summary>
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string activeScene { get; private set; }

		/// <summary>Marks a built object as a prefab: an asset that no loop reaches, only copied.</summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			return go;
		}

		internal static IEnumerable<GameObject> Roots()
		{
			return objects.Where(o => !o.destroyed && o.transform.parent is null).ToList();
		}

		public static IEnumerable<GameObject> SceneRoots() { return Roots().Where(o => !o.isPrefab); }

		internal static void RequestLoad(string name)
		{
			if (!scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not registered");
				return;
			}
			pendingScene = name;
		}

		/// <summary>Loads a scene now: every object not kept by DontDestroyOnLoad goes first.</summary>
		public static void Load(string name)
		{
			if (!scenes.ContainsKey(name)) { RequestLoad(name); return; }
			foreach (GameObject go in Roots())
				if (!go.keptOnLoad) DestroyNow(go);
			int first = components.Count;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			activeScene = name;
			foreach (Component c in components.Skip(first).ToList())
				if (c is Behaviour b && !c.gameObject.isAsset) Wake(b);
			FlushDestroys();
		}

		/// <summary>Ends the world as a restart would: every object, coroutine and input.</summary>
		public static void Reset()
		{
			foreach (GameObject go in Roots()) DestroyNow(go);
			routines.Clear();
			destroyQueue.Clear();
			pendingScene = null;
			Time.time = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Application.targetFrameRate = -1;
			Input.anyKey = false;
			Input.gyro.rotationRateUnbiased = Vector3.zero;
		}

		/// <summary>One frame: Start, Update, coroutines, LateUpdate, end of frame, destroys, load.</summary>
		public static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Live())
			{
				if (b.started || !b.awoken || !b.isActiveAndEnabled) continue;
				b.started = true;
				if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
			}
			foreach (MonoBehaviour b in Live())
				if (b.started && b.isActiveAndEnabled) Send(b, "Update");
			routines.RemoveAll(c => c.done || c.stopped);
			foreach (Coroutine c in routines.ToList())
			{
				if (c.done || c.stopped || c.lastStep == Time.frameCount) continue;
				// A WaitForFixedUpdate resumes in this step like yield null, and FixedUpdate is
				// never sent. Unity calls FixedUpdate and resumes such a wait after it.
				if (c.wait is WaitForSeconds ? Time.time >= c.until : !(c.wait is Coroutine || c.wait is WaitForEndOfFrame))
					Step(c);
			}
			foreach (MonoBehaviour b in Live())
				if (b.started && b.isActiveAndEnabled) Send(b, "LateUpdate");
			foreach (Coroutine c in routines.ToList())
				if (!c.done && !c.stopped && c.wait is WaitForEndOfFrame) Step(c);
			FlushDestroys();
			Input.EndFrame();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				Load(name);
			}
		}

		/// <summary>Runs the frames of that many seconds at the frame rate.</summary>
		public static void Run(float seconds)
		{
			int frames = Mathf.RoundToInt(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60));
			for (int i = 0; i < frames; i++) Frame();
		}

		static List<MonoBehaviour> Live()
		{
			return components.OfType<MonoBehaviour>().Where(b => !b.destroyed && !b.gameObject.isAsset && b.gameObject.activeInHierarchy).ToList();
		}

		// ---- messages ----

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Calls the script's own method of that name, private or inherited, if it has one.</summary>
		internal static object Send(Component c, string message)
		{
			Type type = c.GetType();
			if (!methods.TryGetValue((type, message), out MethodInfo m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, message)] = m;
			}
			if (m == null) return null;
			try { return m.Invoke(c, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static void Wake(Behaviour b)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
		}

		internal static void Added(Component c)
		{
			if (!building && c is Behaviour b && !c.gameObject.isAsset) Wake(b);
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf)
					foreach (GameObject g in Subtree(child.gameObject)) yield return g;
		}

		/// <summary>Awake/OnEnable on what became active; OnDisable and the end of coroutines on what did not.</summary>
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (building || go.isAsset) return;
			foreach (GameObject g in Subtree(go).ToList())
				foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
				{
					if (nowActive) Wake(b);
					else Disable(b);
				}
		}

		static void Disable(Behaviour b)
		{
			if (b.awoken && b.enabled) Send(b, "OnDisable");
			Stop(c => c.owner == b);
		}

		// ---- destroy ----

		static void FlushDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				if (o is GameObject go) DestroyNow(go);
				else if (o is Component c && !c.destroyed) DestroyComponent(c, c.gameObject.activeInHierarchy);
				else o.destroyed = true;
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			bool active = go.activeInHierarchy && !go.isAsset;
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToList()) DestroyComponent(c, active);
			go.destroyed = true;
			if (!(go.transform.parent is null)) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c is Behaviour b)
			{
				if (active) Disable(b);
				else Stop(r => r.owner == b);
				if (b.awoken) Send(b, "OnDestroy");
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
			components.Remove(c);
		}

		// ---- coroutines ----

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			routines.Add(co);
			Step(co);
			return co;
		}

		internal static void Stop(Predicate<Coroutine> which)
		{
			foreach (Coroutine c in routines)
				if (!c.done && which(c)) c.stopped = true;
		}

		/// <summary>Runs a coroutine up to its next wait; a stop from inside ends it at once.</summary>
		static void Step(Coroutine co)
		{
			co.wait = null;
			co.lastStep = Time.frameCount;
			while (true)
			{
				if (co.stack.Count == 0)
				{
					co.done = true;
					foreach (Coroutine waiter in routines.Where(r => r.wait == co && !r.stopped && !r.done).ToList())
						Step(waiter);
					return;
				}
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e)
				{
					Debug.LogException(e);
					co.stopped = true;
					return;
				}
				if (co.stopped) return;
				if (!more) { co.stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				if (y is Coroutine child && (child.done || child.stopped)) continue;
				if (y is WaitForSeconds w) co.until = Time.time + w.seconds;
				co.wait = y;
				return;
			}
		}

		// ---- Instantiate ----

		internal static GameObject Clone(GameObject source, Transform parent, bool worldPositionStays)
		{
			var map = new Dictionary<object, object>();
			bool outer = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				foreach (Component c in map.Keys.OfType<Component>().ToList())
					if (!(c is Transform)) Serializer.Copy(c, map[c], map);
				copy.name = source.name + "(Clone)";
				copy.transform.SetParent(parent, worldPositionStays);
			}
			finally { building = outer; }
			if (!building && copy.activeInHierarchy) ActiveChanged(copy, true);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.layer = source.layer;
			go.SetActive(source.activeSelf);
			Transform s = source.transform, t = go.transform;
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			if (s is RectTransform sr && t is RectTransform tr)
			{
				tr.sizeDelta = sr.sizeDelta;
				tr.offsetMin = sr.offsetMin;
			}
			map[source] = go;
			map[s] = t;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
					if (c is Behaviour b) ((Behaviour)n).enabled = b.enabled;
					map[c] = n;
				}
			foreach (Transform child in s.children)
				CopyTree(child.gameObject, map).transform.SetParent(t, false);
			return go;
		}
	}

	/// <summary>What Unity's serializer does to a component's fields: defaults and copies.</summary>
	internal static class Serializer
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static IEnumerable<FieldInfo> SerializedFields(object o)
		{
			for (Type t = o.GetType(); t != null && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(Fields))
					if (!f.IsInitOnly && !f.IsNotSerialized && (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						yield return f;
			}
		}

		/// <summary>A serialized string, array, List, event, curve or [Serializable] class is never null.</summary>
		internal static void Fill(object o, int depth)
		{
			if (depth > 6) return;
			foreach (FieldInfo f in SerializedFields(o))
			{
				if (f.GetValue(o) != null) continue;
				Type t = f.FieldType;
				object value = null;
				if (t == typeof(string)) value = "";
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) continue;
				else if (t.IsClass && (t.IsSerializable || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && t.GetConstructor(Type.EmptyTypes) != null)
				{
					value = Activator.CreateInstance(t);
					if (!(value is IList)) Fill(value, depth + 1);
				}
				if (value != null) f.SetValue(o, value);
			}
		}

		internal static void Copy(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(from))
			{
				object v = f.GetValue(from);
				if (v == null || Serializable(v.GetType())) f.SetValue(to, Map(v, map));
			}
		}

		static bool Serializable(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || t.IsArray || t.IsSerializable
				|| typeof(Object).IsAssignableFrom(t) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		/// <summary>References into the copied hierarchy point at the copy; events and curves are new.</summary>
		static object Map(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array b = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Map(a.GetValue(i), map), i);
				return b;
			}
			if (v is IList list)
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (object x in list) n.Add(Map(x, map));
				return n;
			}
			// An event is copied as a new, empty one, so copies lose the persistent listeners that
			// Unity's Instantiate keeps; listeners added with AddListener are lost in both.
			if (v is Events.UnityEventBase) return Activator.CreateInstance(t);
			object copy = Activator.CreateInstance(t, true);
			Copy(v, copy, map);
			return copy;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame; the scene must be registered in Engine.scenes.</summary>
		public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
	}
}
