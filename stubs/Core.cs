// Stand-in for the Unity engine: Time, Application, Screen, Input, Debug, Random, PlayerPrefs,
// Resources, LayerMask, Physics, the inspector attributes, and the plain parts that only keep what
// they are told (audio, animator, particles, cameras, renderers, sprites, colliders).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1;
		public static float time;
		public static int frameCount;
		/// <summary>
		/// This stub fixes deltaTime at timeScale divided by the frame rate, 1/60 by default, while
		/// Unity measures the real time of each frame.
		/// </summary>
		public static float deltaTime { get { return timeScale / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60); } }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static int targetFrameRate = -1;
		internal static void Log(string message, LogType type)
		{
			Console.WriteLine(message);
			logMessageReceived?.Invoke(message, "", type);
		}
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum KeyCode { None, Space, Return, Escape, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public class Gyroscope
	{
		public bool enabled;
		public Vector3 rotationRateUnbiased;
	}

	/// <summary>Set by whoever drives the frames: a key pressed holds for one frame.</summary>
	public static class Input
	{
		public static Gyroscope gyro = new Gyroscope();
		public static bool anyKey;
		static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static void PressKey(KeyCode key) { down.Add(key); }
		internal static void EndFrame() { down.Clear(); }
	}

	public static class Debug
	{
		public static void Log(object message) { Application.Log(message + "", LogType.Log); }
		public static void LogError(object message) { Application.Log(message + "", LogType.Error); }
		public static void LogException(Exception e) { Application.Log(e.ToString(), LogType.Exception); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static void InitState(int seed) { random = new System.Random(seed); }
		/// <summary>0 to 1, both included.</summary>
		public static float value { get { return (float)Math.Min(1.0, random.Next() / (double)(int.MaxValue - 1)); } }
		/// <summary>The top is excluded; an empty range gives min.</summary>
		public static int Range(int min, int max) { return min >= max ? min : random.Next(min, max); }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}

	/// <summary>Kept in a file, named by the PLAYERPREFS_PATH setting, so progress survives a restart.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints;
		static string loadedFrom;

		static string path
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? Path.Combine(AppContext.BaseDirectory, "player.prefs"); }
		}

		static Dictionary<string, int> Data()
		{
			if (ints == null || loadedFrom != path)
			{
				loadedFrom = path;
				ints = new Dictionary<string, int>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						int eq = line.LastIndexOf('=');
						if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) ints[line.Substring(0, eq)] = v;
					}
			}
			return ints;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Data().TryGetValue(key, out int v) ? v : defaultValue; }
		/// <summary>
		/// SetInt writes the whole file at once in this stub, while Unity keeps changes in memory
		/// until Save is called or the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Data()[key] = value; Save(); }
		public static void Save() { File.WriteAllLines(path, Data().Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Resources
	{
		/// <summary>One asset for each file in Resources/path beside the program, named after the file, in name order.</summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f =>
			{
				var asset = (T)Activator.CreateInstance(typeof(T), true);
				asset.name = Path.GetFileNameWithoutExtension(f);
				return asset;
			}).ToArray();
		}
	}

	public static class LayerMask
	{
		/// <summary>The project's layer names, by index (its settings).</summary>
		public static readonly string[] layerNames = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.Concat(new string[26]).ToArray();
		public static int NameToLayer(string layerName) { return Array.IndexOf(layerNames, layerName); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	public class SelectionBaseAttribute : Attribute { }
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
	public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Material : Object { public Color color = Color.white; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play only sets isPlaying, which stays true until Stop; Unity turns it false when a
		/// non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		public string state, trigger;
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
		public void SetTrigger(string name) { trigger = name; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
		public void Rebind() { trigger = null; }
	}

	public struct AnimatorStateInfo { }

	public class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		Color startColor = Color.white;
		/// <summary>
		/// isPlaying never turns false in this stub, while Unity's turns false once the system has
		/// finished.
		/// </summary>
		public void Play() { isPlaying = true; }
		public MainModule main { get { return new MainModule(this); } }

		public struct MainModule
		{
			readonly ParticleSystem system;
			internal MainModule(ParticleSystem system) { this.system = system; }
			public Color startColor { get { return system.startColor; } set { system.startColor = value; } }
		}
	}

	public class Camera : Behaviour { public Rect rect = new Rect(0, 0, 1, 1); }
	public class Canvas : Behaviour { }

	public class Renderer : Component
	{
		Material _material;
		public Material material { get { return _material ?? (_material = new Material()); } set { _material = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider : Behaviour { }
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public bool isTrigger;
	}
	public class BoxCollider2D : Behaviour { public Vector2 size = new Vector2(1, 1); }

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled BoxCollider of an active object whose world box the ray crosses.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = default(RaycastHit);
			hit.distance = float.MaxValue;
			// Only BoxColliders are tested and layers are ignored, while Unity's Raycast hits
			// every collider type and skips the Ignore Raycast layer.
			foreach (BoxCollider box in Engine.components.OfType<BoxCollider>().ToList())
			{
				if (box.destroyed || !box.isActiveAndEnabled || box.gameObject.isAsset) continue;
				Transform t = box.transform;
				Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
				Vector3 min = box.center - box.size / 2, max = box.center + box.size / 2;
				float near = 0, far = float.MaxValue;
				bool crosses = Slab(o.x, d.x, min.x, max.x, ref near, ref far) && Slab(o.y, d.y, min.y, max.y, ref near, ref far)
					&& Slab(o.z, d.z, min.z, max.z, ref near, ref far);
				if (crosses && near < hit.distance)
				{
					hit.distance = near;
					hit.collider = box;
					hit.point = ray.GetPoint(near);
				}
			}
			return hit.collider != null;
		}

		static bool Slab(float o, float d, float min, float max, ref float near, ref float far)
		{
			if (Math.Abs(d) < 1e-9f) return o >= min && o <= max;
			float a = (min - o) / d, b = (max - o) / d;
			near = Math.Max(near, Math.Min(a, b));
			far = Math.Min(far, Math.Max(a, b));
			return near <= far;
		}
	}
}
