// Stand-in for the Unity engine (UnityEngine), not the engine: what the host sets and reads back.
// Input, Screen, PlayerPrefs (kept in a file the host names), Application (level loads and URLs are
// recorded, nothing is opened), Resources, RenderSettings, SystemInfo and AudioListener.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { L, P, Space }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
		public static bool autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file;

		// The file that Save writes; naming it reads back what an earlier run saved there.
		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				values.Clear();
				if (File.Exists(file))
					foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
						values[p[0]] = p[1] == "int" ? int.Parse(p[2]) : p[1] == "float" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
			}
		}

		static T Get<T>(string key, T fallback) { object v; return values.TryGetValue(key, out v) && v is T t ? t : fallback; }
		public static int GetInt(string key, int fallback = 0) { return Get(key, fallback); }
		public static float GetFloat(string key, float fallback = 0) { return Get(key, fallback); }
		public static string GetString(string key, string fallback = "") { return Get(key, fallback); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }

		public static void Save()
		{
			if (file == null) return;
			File.WriteAllLines(file, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : kv.Value is float ? "float" : "string") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static int loadedLevel;
		// The level the scripts asked to load, by name or index; the host loads it.
		public static string requestedLevel;
		public static string openedURL;
		public static void LoadLevel(string name) { requestedLevel = name; }
		public static void LoadLevel(int index) { requestedLevel = index.ToString(); }
		public static void OpenURL(string url) { openedURL = url; }
	}

	public static class Resources
	{
		// Missing art: a blank material named as asked.
		public static Object Load(string path) { return new Material { name = path }; }
		public static void UnloadUnusedAssets() { }
	}

	public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

	public static class RenderSettings
	{
		public static Color ambientLight, fogColor;
		public static bool fog;
		public static float fogDensity;
		public static FogMode fogMode;
		public static Material skybox;
	}

	public static class SystemInfo
	{
		public static string deviceModel = "", graphicsDeviceName = "";
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}
}
