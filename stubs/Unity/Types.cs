// Stand-in for the Unity engine: values, time, input, the application, PlayerPrefs and logging.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Vector4 {
		public float x, y, z, w;
		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public static Quaternion identity { get { return new Quaternion { w = 1f }; } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color black { get { return new Color(0f, 0f, 0f); } }
		public static Color white { get { return new Color(1f, 1f, 1f); } }
	}

	public enum KeyCode { None, Escape, Menu }
	public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }
	public enum SystemLanguage { English, Japanese }

	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && key == Engine.keyDown; }
	}

	public class AsyncOperation {
		internal readonly string sceneName;
		internal AsyncOperation(string sceneName) { this.sceneName = sceneName; }
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get; internal set; }
	}

	public static class Application {
		public static RuntimePlatform platform { get { return Engine.platform; } }
		/// <summary>
		/// Always true in this stub; Unity gives false in the Editor outside Play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath {
			// Taken from the DATA_PATH environment variable, else a data folder under the working
			// directory, instead of Unity's per-platform folder.
			get { return Path.GetFullPath(Environment.GetEnvironmentVariable("DATA_PATH") ?? "data"); }
		}
		public static SystemLanguage systemLanguage {
			get { return (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English; }
		}
		public static AsyncOperation LoadLevelAsync(string name) {
			Engine.loading = new AsyncOperation(name);
			return Engine.loading;
		}
	}

	/// <summary>Keys in one JSON file in persistentDataPath.</summary>
	public static class PlayerPrefs {
		private static Dictionary<string, string> prefs;
		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
		private static Dictionary<string, string> Prefs {
			get {
				if(prefs == null) {
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}
		public static string GetString(string key, string defaultValue = "") {
			string value;
			return Prefs.TryGetValue(key, out value) ? value : defaultValue;
		}
		public static void SetString(string key, string value) { Prefs[key] = value; }
		/// <summary>
		/// Ints are kept as text in the same map, so GetString returns a key set by SetInt; Unity
		/// keeps the types apart and gives the default there.
		/// </summary>
		public static void SetInt(string key, int value) { Prefs[key] = value.ToString(); }
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Engine.log.Add(message.ToString());
			Console.WriteLine(message);
		}
		public static void LogError(object message) {
			Engine.log.Add("Error: " + message);
			Console.Error.WriteLine(message);
		}
	}

	public static class SystemInfo {
		public static string deviceUniqueIdentifier { get { return Engine.deviceId; } }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {}
	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {}
}
