// Stand-in for the Unity engine (UnityEngine): the objects, components and values that the game's
// scripts call, written from those calls. Nothing is drawn and no layout is computed; the frame loop
// that drives the components lives in Player.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		/// <summary>
		/// Here the object is removed at once, and anything but a GameObject is left alone. Unity
		/// also destroys components and delays the removal to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go == null) return;
			foreach (Transform child in go.transform.children.ToList())
				Destroy(child.gameObject);
			foreach (Component c in go.components)
				if (c is MonoBehaviour b && Player.behaviours.Remove(b))
				{
					Player.Call(b, "OnDisable");
					Player.Call(b, "OnDestroy");
				}
			go.transform.SetParent(null);
			Player.objects.Remove(go);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public GameObject(string name) : this(name, new Type[0]) { }

		// Like Unity, a RectTransform among the types takes the place of the plain Transform.
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			foreach (Type t in types.Where(t => t != typeof(RectTransform)))
				AddComponent(t);
			Player.objects.Add(this);
		}

		void Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}

		/// <summary>
		/// Only the flag changes here; Unity also sends OnEnable or OnDisable to the object's
		/// behaviours.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			// Awake and OnEnable run here even on an inactive object, while Unity waits until the
			// object is first active.
			if (c is MonoBehaviour b)
			{
				Player.behaviours.Add(b);
				Player.Call(b, "Awake");
				Player.Call(b, "OnEnable");
			}
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public new string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Setting this sends no OnEnable or OnDisable here, as Unity would.
		/// </summary>
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Player.Start(this, routine); }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get; private set; }
		public Vector3 localPosition { get; set; }
		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p)
		{
			if (parent != null) parent.children.Remove(this);
			parent = p;
			if (p != null) p.children.Add(this);
		}

		/// <summary>
		/// The flag is ignored and localPosition is kept as it was. Unity, given true, changes the
		/// local position so that the world position stays.
		/// </summary>
		public void SetParent(Transform p, bool worldPositionStays) { SetParent(p); }

		// The older Unity name of Find: a direct child by name.
		public Transform FindChild(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }

		public void SetAsLastSibling()
		{
			if (parent == null) return;
			parent.children.Remove(this);
			parent.children.Add(this);
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		public Vector2 anchorMin { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Rect rect
		{
			get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) { }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) { }
		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public override string ToString() { return string.Format("RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public float xMin { get { return x; } }
		public float yMin { get { return y; } }
		public float xMax { get { return x + width; } }
		public float yMax { get { return y + height; } }
		public Vector2 size { get { return new Vector2(width, height); } }
	}

	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
		}
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		// Cubic Hermite between the two keys around t, with the left key's out-tangent and the right
		// key's in-tangent; outside the keys the curve holds the end values.
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
			{
				Keyframe k0 = keys[i - 1], k1 = keys[i];
				if (t > k1.time) continue;
				float dt = k1.time - k0.time, s = (t - k0.time) / dt, s2 = s * s, s3 = s2 * s;
				return (2 * s3 - 3 * s2 + 1) * k0.value + (s3 - 2 * s2 + s) * dt * k0.outTangent
					+ (-2 * s3 + 3 * s2) * k1.value + (s3 - s2) * dt * k1.inTangent;
			}
			return keys[keys.Length - 1].value;
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
	}

	public enum LogType { Error, Log }

	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogError(object message) { Write(message, LogType.Error); }

		static void Write(object message, LogType type)
		{
			Console.WriteLine("[" + type + "] " + message);
			Application.Logged(message + "", type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		internal static void Logged(string message, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(message, "", type);
		}

		// A phone's browser opens the address; here it is only logged.
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		// WORDPUZZLE_DATA names the folder; by default the per-user folder Unity uses on Linux.
		public static string persistentDataPath
		{
			get
			{
				return Environment.GetEnvironmentVariable("WORDPUZZLE_DATA") ?? Path.Combine(
					Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", "WordPuzzle");
			}
		}
	}

	// Kept as key=value lines in a file under Application.persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					values = File.Exists(FilePath)
						? File.ReadAllLines(FilePath).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
						: new Dictionary<string, string>();
				}
				return values;
			}
		}

		static void Set(string key, string value)
		{
			Values[key] = value;
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
		public static void SetString(string key, string value) { Set(key, value); }
		/// <summary>
		/// A stored value that is not an integer makes int.Parse throw here, where Unity returns
		/// the default.
		/// </summary>
		public static int GetInt(string key, int defaultValue) { return int.Parse(GetString(key, defaultValue + "")); }
		public static void SetInt(string key, int value) { Set(key, value + ""); }
	}

	// Sets an object's public and [SerializeField] fields from JSON, as the host does from a saved scene.
	public static class JsonUtility
	{
		/// <summary>
		/// Here any instance field with the key's name is set, private ones without SerializeField
		/// too, and only number and enum values are read. A key with no matching field leaves f
		/// null and the call throws, where Unity skips that key.
		/// </summary>
		public static void FromJsonOverwrite(string json, object target)
		{
			foreach (JsonProperty p in JsonDocument.Parse(json).RootElement.EnumerateObject())
			{
				FieldInfo f = null;
				for (Type t = target.GetType(); f == null && t != null; t = t.BaseType)
					f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				object v = f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, p.Value.GetInt32())
					: Convert.ChangeType(p.Value.GetDouble(), f.FieldType);
				f.SetValue(target, v);
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal MonoBehaviour owner;
		internal float resumeAt;
		internal int yieldedFrame;
		internal object waitingFor;
		internal bool done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int readyFrame;
		public bool isDone { get { return Player.frameCount >= readyFrame; } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Sprite : Object
	{
		public Rect rect { get; internal set; }
	}

	public class Font : Object { }

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
		public static Shader Find(string n)
		{
			Shader s;
			// An unknown name creates a new shader here; Unity returns null.
			if (!shaders.TryGetValue(n, out s)) shaders[n] = s = new Shader { name = n };
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader { get; set; }
		public Material(Shader shader) { this.shader = shader; }
	}

	// Loads from the Resources folder beside the program: .txt as TextAsset, .png as Sprite (its size
	// read from the file), .wav as AudioClip (its length read from the file).
	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		static Object Load(string path, Type type)
		{
			// A missing folder makes Directory.GetFiles throw, where Unity returns null for any
			// path it cannot find.
			string file = Directory.GetFiles(Path.Combine(Root, Path.GetDirectoryName(path)), Path.GetFileName(path) + ".*").FirstOrDefault();
			if (file == null) return null;
			byte[] bytes = File.ReadAllBytes(file);
			string n = Path.GetFileName(path);
			if (type == typeof(TextAsset))
				return new TextAsset { name = n, text = System.Text.Encoding.UTF8.GetString(bytes) };
			if (type == typeof(Sprite))
				return new Sprite { name = n, rect = new Rect(0, 0, BigEndian(bytes, 16), BigEndian(bytes, 20)) };
			if (type == typeof(AudioClip))
				return new AudioClip { name = n, length = (float)BitConverter.ToInt32(bytes, 40) / BitConverter.ToInt32(bytes, 28) };
			return null;
		}

		static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }

		// The asset is read at once but, as on a device, is reported done on the next frame.
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			return new ResourceRequest { asset = Load(path, typeof(T)), readyFrame = Player.frameCount + 1 };
		}

		public static T GetBuiltinResource<T>(string path) where T : Object, new()
		{
			// Unity returns its built-in asset; here it is a new empty object with only the name
			// set.
			T t = new T();
			t.name = Path.GetFileNameWithoutExtension(path);
			return t;
		}
	}

	// Plays nothing: it keeps whether its clip would still be sounding.
	public class AudioSource : Behaviour
	{
		float startedAt;
		bool playing;
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get { return playing && (loop || Time.time - startedAt < clip.length); } }
		public void Play() { startedAt = Time.time; playing = true; }
		public void Stop() { playing = false; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
		public AddComponentMenu(string menuName, int order) { }
	}

	/// <summary>
	/// Unity adds the required component when the class is added to an object; here this attribute
	/// does nothing.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
