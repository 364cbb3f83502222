// Stand-in for the Unity engine's runtime services: Time, Input, Debug, Application, Resources,
// PlayerPrefs (kept in a file), Camera, Gizmos, the attributes and SceneManagement. Plain C#; the
// host program sets the keys and runs the frames through UnityEngine.Engine.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static int frameCount { get; private set; }

		/// <summary>A fixed step of 1/60 s, scaled by timeScale.</summary>
		internal static void BeginFrame()
		{
			frameCount++;
			deltaTime = Engine.FrameTime * timeScale;
			sTime += deltaTime;
			sSinceLoad += deltaTime;
		}

		static double sTime, sSinceLoad;
		public static float time { get { return (float)sTime; } }
		public static float timeSinceLevelLoad { get { return (float)sSinceLoad; } internal set { sSinceLoad = value; } }

		internal static void Reset()
		{
			timeScale = 1f;
			deltaTime = 0f;
			sTime = sSinceLoad = 0;
			frameCount = 0;
		}
	}

	public enum KeyCode
	{
		None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Space, Return, Escape, UpArrow, DownArrow, LeftArrow, RightArrow
	}

	public static class Input
	{
		static HashSet<KeyCode> sHeld = new HashSet<KeyCode>();
		static HashSet<KeyCode> sBefore = new HashSet<KeyCode>();
		static HashSet<KeyCode> sDown = new HashSet<KeyCode>();
		static bool sMouse0;

		/// <summary>For the host: holds or releases a key.</summary>
		public static void SetKey(KeyCode key, bool held)
		{
			if (held) sHeld.Add(key);
			else sHeld.Remove(key);
		}

		/// <summary>For the host: holds or releases a mouse button (a finger on the screen).</summary>
		public static void SetMouseButton(int button, bool held) { if (button == 0) sMouse0 = held; }

		internal static void BeginFrame() { sDown = new HashSet<KeyCode>(sHeld.Except(sBefore)); }
		internal static void EndFrame() { sBefore = new HashSet<KeyCode>(sHeld); }

		internal static void Reset()
		{
			sHeld.Clear();
			sBefore.Clear();
			sDown.Clear();
			sMouse0 = false;
		}

		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }

		public static bool GetButtonDown(string button) { return button == "Jump" && GetKeyDown(KeyCode.Space); }

		public static float GetAxisRaw(string axis)
		{
			if (axis != "Horizontal") return 0f;
			float right = GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1f : 0f;
			float left = GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1f : 0f;
			return right - left;
		}

		public static bool GetMouseButton(int button) { return button == 0 && sMouse0; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogError(object message) { Log("Error: " + message); }
	}

	public static class Application
	{
		/// <summary>No browser here: the address is written to the log.</summary>
		public static void OpenURL(string url) { Debug.Log("[url] " + url); }

		[Obsolete("Use SceneManager.LoadScene")]
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	public static class Resources
	{
		/// <summary>A prefab the host registered under the path, else a file under Resources, else null.</summary>
		public static Object Load(string path) { return Engine.LoadResource(path); }
	}

	/// <summary>Kept in a file: PLAYERPREFS_PATH, by default PlayerPrefs.prefs in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> sValues;

		static string FilePath
		{
			get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.prefs"; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (sValues != null) return sValues;
				sValues = new Dictionary<string, string>();
				if (File.Exists(FilePath))
				{
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) sValues[line.Substring(0, tab)] = line.Substring(tab + 1);
					}
				}
				return sValues;
			}
		}

		/// <summary>For the host: reads the file again at the next call.</summary>
		public static void Reload() { sValues = null; }

		static void Set(string key, string value)
		{
			Values[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			int v;
			return Values.ContainsKey(key) && int.TryParse(Values[key], NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float v;
			return Values.ContainsKey(key) && float.TryParse(Values[key], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.ContainsKey(key) ? Values[key] : defaultValue;
		}

		public static void Save()
		{
			File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		/// <summary>Orthographic: the camera's view spans 0..1 across, centred on its position.</summary>
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x / (2 * orthographicSize * aspect) + 0.5f, d.y / (2 * orthographicSize) + 0.5f, d.z);
		}
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class CreateAssetMenuAttribute : Attribute
	{
		public string fileName { get; set; }
		public string menuName { get; set; }
	}

	[AttributeUsage(AttributeTargets.All)]
	public class ExecuteInEditMode : Attribute { }

}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public readonly string name;
		public Scene(string name) { this.name = name; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>Done at the start of the next frame by the builder the host registered under the name.</summary>
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			Engine.LoadScene(sceneName, mode == LoadSceneMode.Additive);
		}

		public static Scene GetActiveScene() { return new Scene(Engine.sActiveScene); }
	}
}
