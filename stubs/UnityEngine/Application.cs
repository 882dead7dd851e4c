// Stand-in for the Unity engine (UnityEngine): the application, time, screen, input, log, stored
// preferences and web requests. What the device would decide, the start sets.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isEditor;
		public static string persistentDataPath { get { return System.IO.Path.GetTempPath(); } }
		public static int loadedLevel { get { return Engine.sceneIndex; } }

		/// <summary>The scene replaces this one at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.requestLoad(name, 0); }
		public static void LoadLevel(int index) { LoadLevel(Engine.sceneAt(index)); }

		/// <summary>The scene replaces this one once it has loaded, a few frames later.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.requestLoad(name, Engine.asyncLoadTime);
			return new AsyncOperation();
		}

		public static AsyncOperation LoadLevelAsync(int index) { return LoadLevelAsync(Engine.sceneAt(index)); }
	}

	public class AsyncOperation
	{
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Input
	{
		public static Vector3 acceleration;
		/// <summary>Screen pixels, y up from the bottom.</summary>
		public static Vector3 mousePosition;
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static bool down, up, upNext;

		public static float GetAxis(string name)
		{
			float v;
			return axes.TryGetValue(name, out v) ? v : 0;
		}

		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && up; }

		/// <summary>The button goes down in this frame and comes up in the next.</summary>
		internal static void press(float x, float guiY)
		{
			mousePosition = new Vector3(x, Screen.height - guiY, 0);
			down = true;
			upNext = true;
		}

		internal static void endFrame()
		{
			down = false;
			up = upNext;
			upNext = false;
		}

		internal static void reset()
		{
			acceleration = mousePosition = Vector3.zero;
			axes.Clear();
			down = up = upNext = false;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.log.Add("" + message); }
		public static void LogError(object message) { Engine.log.Add("Error: " + message); }
	}

	/// <summary>Float, int and string keys, kept for the run. A key read as another type gives the default.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();

		static T get<T>(string key, T defaultValue)
		{
			object v;
			return prefs.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue) { return get(key, defaultValue); }
		public static float GetFloat(string key) { return get(key, 0f); }
		public static int GetInt(string key, int defaultValue) { return get(key, defaultValue); }
		public static int GetInt(string key) { return get(key, 0); }
		public static string GetString(string key, string defaultValue) { return get(key, defaultValue); }
		public static string GetString(string key) { return get(key, ""); }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }

		/// <summary>Each key with its type and value, sorted by key.</summary>
		public static List<string> list()
		{
			List<string> keys = new List<string>(prefs.Keys);
			keys.Sort(StringComparer.Ordinal);
			return keys.ConvertAll(k => k + " (" + (prefs[k] is float ? "float" : prefs[k] is int ? "int" : "string") + ") = " + prefs[k]);
		}
	}

	public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaWiFiNetwork }

	public static class iPhoneSettings
	{
		public static iPhoneNetworkReachability internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
	}

	public class WWWForm
	{
		internal Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddField(string fieldName, int value) { fields[fieldName] = "" + value; }
	}

	/// <summary>A request handed to the server that the start connects; it is done when made, and a
	/// coroutine that yields it goes on in the next frame.</summary>
	public class WWW
	{
		/// <summary>Answers a GET (form null) or a POST; sets error for a failed request.</summary>
		public delegate string Server(string url, Dictionary<string, string> form, out string error);
		public static Server server;

		public string text = "";
		public string error;
		public bool isDone = true;

		public WWW(string url) : this(url, (Dictionary<string, string>)null) { }
		public WWW(string url, WWWForm form) : this(url, form.fields) { }

		WWW(string url, Dictionary<string, string> form)
		{
			if (server == null || iPhoneSettings.internetReachability == iPhoneNetworkReachability.NotReachable)
			{
				error = "Could not connect to " + url + ": no connection";
				return;
			}
			text = server(url, form, out error) ?? "";
		}
	}
}
