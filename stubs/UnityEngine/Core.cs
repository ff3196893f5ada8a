// Stand-in for the Unity engine's core services: Debug (to the console), Random, Mathf (Unity's rounding),
// colours and vectors, Application (paths from the working directory; persistentDataPath and isEditor
// settable by the host and the tests), PlayerPrefs (a file under persistentDataPath), Screen, Input (no key
// down unless the host presses one), WWW (reads a file), Resources (missing art is a blank placeholder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	/// <summary>The components AddComponent adds first when the object lacks them, as Unity does.</summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;

		public RequireComponent(Type requiredComponent) => m_Type0 = requiredComponent;
	}

	public interface ISerializationCallbackReceiver
	{
		void OnBeforeSerialize();
		void OnAfterDeserialize();
	}

	public class UnityException : SystemException
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
		public UnityException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class MissingComponentException : SystemException
	{
		public MissingComponentException() { }
		public MissingComponentException(string message) : base(message) { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
		public static void LogException(Exception exception) => Console.WriteLine("Exception: " + exception);
		public static void LogException(Exception exception, Object context) => LogException(exception);
	}

	public static class Random
	{
		private static System.Random random = new System.Random();

		/// <summary>
		/// The sequence for a given seed differs from Unity's, because Unity does not use
		/// System.Random as its generator.
		/// </summary>
		public static void InitState(int seed) => random = new System.Random(seed);

		/// <summary>A float in [0, 1], both ends included.</summary>
		public static float value => (float)(random.Next(0, 16777217) / 16777216.0);

		/// <summary>An int in [minInclusive, maxExclusive); minInclusive when the range is empty.</summary>
		public static int Range(int minInclusive, int maxExclusive)
		{
			if (minInclusive >= maxExclusive) {
				return minInclusive;
			}
			return (int)(minInclusive + (long)(random.NextDouble() * ((long)maxExclusive - minInclusive)));
		}

		/// <summary>A float in [minInclusive, maxInclusive].</summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + value * (maxInclusive - minInclusive);
	}

	public static class Mathf
	{
		public static float Round(float f) => (float)Math.Round(f, MidpointRounding.ToEven);
		public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
		public static float Ceil(float f) => (float)Math.Ceiling(f);
		public static int CeilToInt(float f) => (int)Math.Ceiling(f);
		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
		public static float Min(float a, float b) => a < b ? a : b;
		public static int Min(int a, int b) => a < b ? a : b;
		public static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;
	}

	[Serializable]
	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1f, 1f, 1f);
		public static Color black => new Color(0f, 0f, 0f);

		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);

		/// <summary>
		/// Compares exactly here. Unity's Color == instead treats colours within a tiny epsilon as
		/// equal, comparing them as Vector4.
		/// </summary>
		public static bool operator ==(Color x, Color y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
		public static bool operator !=(Color x, Color y) => !(x == y);
		public override bool Equals(object other) => other is Color c && this == c;
		public override int GetHashCode() => (r, g, b, a).GetHashCode();
		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
	}

	[Serializable]
	public struct Color32
	{
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color32(Color c) => new Color32(
			(byte)Math.Round(Mathf.Clamp(c.r, 0f, 1f) * 255f), (byte)Math.Round(Mathf.Clamp(c.g, 0f, 1f) * 255f),
			(byte)Math.Round(Mathf.Clamp(c.b, 0f, 1f) * 255f), (byte)Math.Round(Mathf.Clamp(c.a, 0f, 1f) * 255f));

		public override string ToString() => string.Format("RGBA({0}, {1}, {2}, {3})", r, g, b, a);
	}

	[Serializable]
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	[Serializable]
	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z = 0f)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
		LinuxPlayer = 13, LinuxEditor = 16
	}

	public static class Application
	{
		private static string persistentPath;

		public static string dataPath => Path.Combine(Directory.GetCurrentDirectory(), "Assets");
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

		/// <summary>Settable here (the host and the tests point it at a folder of theirs); a per-user folder by default.
		/// As in Unity, the folder exists.</summary>
		public static string persistentDataPath
		{
			get => Directory.CreateDirectory(persistentPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), companyName, productName)).FullName;
			set => persistentPath = value;
		}

		/// <summary>Settable here: true plays the game as in the editor.</summary>
		public static bool isEditor { get; set; }
		/// <summary>
		/// Always WindowsPlayer here, even when isEditor is true; in Unity the value follows where
		/// the game runs.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
		public static string version { get; set; } = "1.0.0";
		public static string identifier { get; set; } = "com.company.game";
		public static string companyName { get; set; } = "DefaultCompany";
		public static string productName { get; set; } = "Game";

		/// <summary>
		/// Only prints the url. Unity opens it in the system browser.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

		/// <summary>
		/// Only prints, and the process keeps running. Unity quits a built player and ignores this
		/// call in the editor.
		/// </summary>
		public static void Quit() => Console.WriteLine("Application.Quit");
	}

	public static class PlayerPrefs
	{
		private static Dictionary<string, object> prefs;
		private static string loadedFrom;

		private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		private static Dictionary<string, object> Prefs
		{
			get {
				if (prefs == null || loadedFrom != FilePath) {
					loadedFrom = FilePath;
					prefs = File.Exists(FilePath)
						? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath))
						: new Dictionary<string, object>();
				}
				return prefs;
			}
		}

		private static void Set(string key, object value)
		{
			Prefs[key] = value;
			// Writes the file on every set. Unity keeps changes in memory until PlayerPrefs.Save
			// is called or the application quits.
			Save();
		}

		private static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs));
		}

		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value);
		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out object v) ? Convert.ToInt32(v) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Prefs.TryGetValue(key, out object v) ? Convert.ToSingle(v) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out object v) ? Convert.ToString(v) : defaultValue;
	}

	public struct Resolution
	{
		public int width;
		public int height;
		public int refreshRate;

		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}

	public enum FullScreenMode
	{
		ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed
	}

	public static class Screen
	{
		public static Resolution currentResolution { get; set; } = new Resolution { width = 1920, height = 1080, refreshRate = 60 };
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;

		public static void SetResolution(int width, int height, FullScreenMode fullscreenMode)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreenMode = fullscreenMode;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, PageUp = 280, PageDown = 281,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		/// <summary>Not Unity's: the host or a test presses a key for the current frame (no keyboard here).</summary>
		public static void PressKey(KeyCode key) => pressed.Add(key);

		internal static void EndFrame()
		{
			pressed.Clear();
			mouseScrollDelta = default;
		}

		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		/// <summary>
		/// True only for a key pressed this frame, the same as GetKeyDown. In Unity, GetKey stays
		/// true for every frame the key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) => pressed.Contains(key);
		public static Vector2 mouseScrollDelta { get; set; }
	}

	public static class Resources
	{
		private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		/// <summary>The asset at path under Assets/Resources; the art is missing here, so a blank placeholder named by the path, loaded once.</summary>
		public static T Load<T>(string path) where T : Object, new()
		{
			string key = typeof(T).Name + ":" + path;
			// Each type and path pair is cached, so loads never fail and repeat loads return the
			// same object. Unity returns null when no asset exists at the path.
			if (!loaded.TryGetValue(key, out Object asset)) {
				asset = new T { name = Path.GetFileName(path) };
				loaded[key] = asset;
			}
			return (T)asset;
		}

		/// <summary>
		/// Does nothing and returns nothing. Unity starts an unload and returns an AsyncOperation
		/// for it.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>Reads the file that the url names (file:// or a plain path).</summary>
	public class WWW : IDisposable
	{
		public WWW(string url)
		{
			string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
			try {
				bytes = File.ReadAllBytes(path);
			}
			catch (Exception e) {
				error = e.Message;
				bytes = new byte[0];
			}
		}

		public byte[] bytes { get; }
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public string error { get; }
		/// <summary>
		/// Always true, because the constructor has already read the file. Unity's WWW loads in the
		/// background and must be waited on.
		/// </summary>
		public bool isDone => true;

		public void Dispose() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope
	{
		Today, Week, AllTime
	}
}
