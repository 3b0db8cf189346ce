// Stand-in for the engine's (UnityEngine) runtime services: Debug, Application, Screen, Input,
// PlayerPrefs (a real key-value store in a file), JsonUtility (handed on to System.Text.Json),
// Resources (text files under the Resources folder; art and sound are blank placeholders) and
// the asset types.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
	/// <summary>
	/// Engine services kept in process memory: Debug appends each message to EngineHost.log,
	/// PlayerPrefs loads its JSON file on first use and writes it back only on Save, JsonUtility
	/// maps fields through System.Text.Json, and Resources looks in EngineHost.resources before the
	/// disk.
	/// </summary>
	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }

		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			EngineHost.log.Add(line);
			if (EngineHost.echo)
			{
				System.Console.WriteLine(line);
			}
		}

		public static void Log(object message) { Write(string.Empty, message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }

		public static void LogException(Exception e)
		{
			EngineHost.exceptions.Add(e);
			Write("Exception: ", e);
		}

		// The editor's pause button: nothing to pause here.
		public static void Break() { Write(string.Empty, "Debug.Break"); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
		Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
		Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
		Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
		Hungarian = 18
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static bool isPlaying { get { return true; } }
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "forestry-data");

		// Nothing is opened or closed here: the request is logged.
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Menu = 319 }

	public static class Input
	{
		internal static readonly List<Touch> touchList = new List<Touch>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return touchList.Count; } }
		public static Touch GetTouch(int index) { return touchList[index]; }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}

		static void Set(string key, object value) { Values[key] = JsonSerializer.SerializeToElement(value); }

		static T Get<T>(string key, T defaultValue, JsonValueKind kind)
		{
			JsonElement e;
			return Values.TryGetValue(key, out e) && e.ValueKind == kind ? e.Deserialize<T>() : defaultValue;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue, JsonValueKind.Number); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue, JsonValueKind.Number); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue, JsonValueKind.String); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { Values.Remove(key); }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}

		// Drops what is held in memory, so the next read comes from the file.
		internal static void Reset() { values = null; }
	}

	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	public static class JsonUtility
	{
		// Public and [SerializeField] fields, as the engine writes them; no properties.
		static readonly JsonSerializerOptions options = new JsonSerializerOptions
		{
			TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { Fields } }
		};

		static void Fields(JsonTypeInfo info)
		{
			// Lists, arrays and dictionaries keep System.Text.Json's own handling, so a dictionary
			// is written here, which the engine's JsonUtility does not serialize.
			if (info.Kind != JsonTypeInfoKind.Object)
			{
				return;
			}
			info.Properties.Clear();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (var f in info.Type.GetFields(flags))
			{
				if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || typeof(Delegate).IsAssignableFrom(f.FieldType))
				{
					continue;
				}
				var p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
				var field = f;
				p.Get = o => field.GetValue(o);
				p.Set = (o, v) => field.SetValue(o, v);
				info.Properties.Add(p);
			}
			if (info.CreateObject == null && !info.Type.IsAbstract && !info.Type.IsValueType)
			{
				var type = info.Type;
				info.CreateObject = () => Activator.CreateInstance(type, true);
			}
		}

		/// <summary>
		/// prettyPrint is ignored here: output is always compact, while the engine indents it when
		/// the flag is true.
		/// </summary>
		public static string ToJson(object obj, bool prettyPrint = false)
		{
			if (obj == null)
			{
				return string.Empty;
			}
			var receiver = obj as ISerializationCallbackReceiver;
			receiver?.OnBeforeSerialize();
			return JsonSerializer.Serialize(obj, obj.GetType(), options);
		}

		public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			var obj = JsonSerializer.Deserialize(json, type, options);
			(obj as ISerializationCallbackReceiver)?.OnAfterDeserialize();
			return obj;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		/// <summary>
		/// Bytes are the text re-encoded as UTF-8, so a binary .bytes file read through ReadAllText
		/// does not keep its original bytes, as the engine's TextAsset.bytes would.
		/// </summary>
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { this.text = text; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}

	public static class Resources
	{
		// Text files under the build's Resources folder; art and sound have no files here: what
		// the host placed in EngineHost.resources, else a blank placeholder named after the path.
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>
		/// Without a type, only a TextAsset is sought here (or the first placed object that is
		/// one); the engine returns an asset of any type at that path.
		/// </summary>
		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }

		public static Object Load(string path, Type type)
		{
			Object[] placed;
			if (EngineHost.resources.TryGetValue(path, out placed))
			{
				return placed.FirstOrDefault(type.IsInstanceOfType);
			}
			if (type == typeof(TextAsset))
			{
				var file = new[] { ".json", ".txt", ".bytes", ".xml" }.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(File.Exists);
				return file == null ? null : new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			if (type == typeof(AudioClip))
			{
				return AudioClip.Create(Path.GetFileName(path), 44100, 1, 44100, false);
			}
			if (type == typeof(Sprite))
			{
				var tex = new Texture2D(1, 1) { name = Path.GetFileName(path) };
				return Sprite.Create(tex, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
			}
			return null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] placed;
			if (EngineHost.resources.TryGetValue(path, out placed))
			{
				return placed.OfType<T>().ToArray();
			}
			// The path is taken as one asset here, while the engine treats it as a folder and
			// loads every matching asset inside it.
			var one = Load<T>(path);
			return one == null ? new T[0] : new[] { one };
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture2D : Texture
	{
		Color[] pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}


		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var result = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
			{
				Array.Copy(pixels, (y + j) * width + x, result, j * blockWidth, blockWidth);
			}
			return result;
		}

		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }

		// Nothing is rendered here: the screen reads as blank (black) pixels.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int j = 0; j < (int)source.height && destY + j < height; j++)
			{
				for (int i = 0; i < (int)source.width && destX + i < width; i++)
				{
					pixels[(destY + j) * width + destX + i] = Color.black;
				}
			}
		}

		public void Apply() { }
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}
	}
}
