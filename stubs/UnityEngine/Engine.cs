// Stand-in for the Unity engine: the host's part. It keeps the scene's objects, runs the frame loop
// (Awake, Start, FixedUpdate with physics, Update, invokes, coroutines, LateUpdate, OnGUI), delivers
// messages by name and loads the scenes that the start registers. The start and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invoke> invokes = new List<Invoke>();
		internal static bool building;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static List<string> sceneNames = new List<string>();
		static List<Action> sceneBuilders = new List<Action>();
		static string pendingScene;
		static float pendingAt;
		static float unscaledTime;
		static float fixedTime;
		static int frameCount;

		/// <summary>Length of one frame in real seconds.</summary>
		public const float frameTime = 1 / 30f;
		public const float fixedStep = 0.02f;
		/// <summary>An asynchronous load finishes after this much real time.</summary>
		public const float asyncLoadTime = 0.2f;
		/// <summary>What the scripts logged, in order.</summary>
		public static List<string> log = new List<string>();
		public static string sceneName;
		public static int sceneIndex = -1;

		internal class Invoke
		{
			public MonoBehaviour owner;
			public string method;
			public float next, rate;
		}

		/// <summary>Registers a scene by name, in build order; build creates its objects.</summary>
		public static void addScene(string name, Action build)
		{
			sceneNames.Add(name);
			sceneBuilders.Add(build);
		}

		internal static string sceneAt(int index)
		{
			return index >= 0 && index < sceneNames.Count ? sceneNames[index] : null;
		}

		/// <summary>Replaces the scene's objects with the named scene; one this project lacks loads empty.</summary>
		public static void loadScene(string name)
		{
			pendingScene = null;
			foreach (GameObject g in objects.ToArray()) markDestroyed(g);
			objects.Clear();
			behaviours.Clear();
			awakeQueue.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			invokes.Clear();
			Physics.contacts.Clear();
			GUI.reset();
			sceneName = name;
			sceneIndex = sceneNames.IndexOf(name);
			building = true;
			try
			{
				if (sceneIndex >= 0) sceneBuilders[sceneIndex]();
			}
			finally
			{
				building = false;
			}
			flushAwake();
		}

		internal static void requestLoad(string name, float delay)
		{
			pendingScene = name;
			pendingAt = unscaledTime + delay;
		}

		/// <summary>A new object outside the scene, to be cloned by Instantiate.</summary>
		public static GameObject prefab(string name)
		{
			GameObject g = new GameObject(name);
			g.isPrefab = true;
			objects.Remove(g);
			return g;
		}

		/// <summary>Back to a fresh start: no scenes, no objects, no preferences, default settings, the
		/// random numbers seeded with 0.</summary>
		public static void reset()
		{
			sceneNames.Clear();
			sceneBuilders.Clear();
			loadScene(null);
			sceneIndex = -1;
			log.Clear();
			Random.seed = 0;
			PlayerPrefs.prefs.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			unscaledTime = fixedTime = 0;
			Input.reset();
			WWW.server = null;
			Application.isEditor = false;
			Screen.width = 640;
			Screen.height = 960;
			iPhoneSettings.internetReachability = iPhoneNetworkReachability.ReachableViaWiFiNetwork;
		}

		public static void frames(int count)
		{
			for (int i = 0; i < count; i++) frame();
		}

		public static void seconds(float s)
		{
			frames((int)Math.Ceiling(s / frameTime - 1e-4));
		}

		/// <summary>Advances one frame.</summary>
		public static void frame()
		{
			frameCount++;
			flushAwake();
			unscaledTime += frameTime;
			float dt = frameTime * Time.timeScale;
			Time.deltaTime = dt;
			Time.time += dt;
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed && !b.started)
				{
					b.started = true;
					call(b, "Start", null);
				}
			}
			fixedTime += dt;
			while (fixedTime >= fixedStep - 1e-6f)
			{
				fixedTime -= fixedStep;
				Time.deltaTime = fixedStep;
				callAll("FixedUpdate");
				Physics.simulate(fixedStep);
			}
			Time.deltaTime = dt;
			callAll("Update");
			runInvokes();
			runCoroutines();
			callAll("LateUpdate");
			foreach (GameObject g in objects.ToArray())
			{
				Animation a = g.GetComponent<Animation>();
				if (a != null) a.advance(dt);
			}
			GUI.beginFrame();
			callAll("OnGUI");
			GUI.endFrame();
			Input.endFrame();
			processDestroyed();
			if (pendingScene != null && unscaledTime >= pendingAt - 1e-4f) loadScene(pendingScene);
		}

		/// <summary>A tap at a point in screen pixels (y down): the mouse button goes down in one frame,
		/// where the first control under the point takes the click, and comes up 0.1 s later.</summary>
		public static void click(float x, float y)
		{
			Input.press(x, y);
			Input.upNext = false;
			GUI.click = new Vector2(x, y);
			frames(3);
			Input.up = true;
			frame();
		}

		/// <summary>Clicks the middle of the first button on screen with that tooltip; false if there is none.</summary>
		public static bool clickButton(string tooltip)
		{
			foreach (GUI.Drawn d in GUI.screen)
			{
				if (d.kind == "button" && d.name == tooltip)
				{
					click(d.rect.center.x, d.rect.center.y);
					return true;
				}
			}
			return false;
		}

		/// <summary>Presses at one point, moves to the other over a few frames and lets go; no control takes it.</summary>
		public static void drag(float x1, float y1, float x2, float y2)
		{
			Input.press(x1, y1);
			Input.upNext = false;
			frame();
			for (int i = 1; i <= 5; i++)
			{
				Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 5, Screen.height - (y1 + (y2 - y1) * i / 5), 0);
				frame();
			}
			Input.up = true;
			frame();
		}

		/// <summary>Types text into the field that has focus, in the next frame.</summary>
		public static void type(string text)
		{
			GUI.typed = text;
			frame();
		}

		/// <summary>Sends a message, such as OnApplicationQuit, to every script in the scene.</summary>
		public static void sendToAll(string message)
		{
			callAll(message);
		}

		/// <summary>The first live component of the type in the scene.</summary>
		public static T find<T>() where T : Component
		{
			foreach (GameObject g in objects)
			{
				T c = g.GetComponent<T>();
				if (c != null) return c;
			}
			return null;
		}

		public static List<T> findAll<T>() where T : Component
		{
			List<T> all = new List<T>();
			foreach (GameObject g in objects)
			{
				T c = g.GetComponent<T>();
				if (c != null) all.Add(c);
			}
			return all;
		}

		internal static void flushAwake()
		{
			while (awakeQueue.Count > 0) awake(awakeQueue[0]);
		}

		internal static void awake(MonoBehaviour b)
		{
			awakeQueue.Remove(b);
			if (b.awoken) return;
			b.awoken = true;
			call(b, "Awake", null);
		}

		static void callAll(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
			{
				if (!b.destroyed) call(b, message, null);
			}
		}

		static MethodInfo find(Type type, string name)
		{
			string key = type.FullName + "." + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (c.Name == name && c.GetParameters().Length <= 1) { m = c; break; }
				}
			}
			methods[key] = m;
			return m;
		}

		/// <summary>Calls the script's method of that name, if it has one; a failure is logged, as Unity does.</summary>
		internal static bool call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = find(b.GetType(), name);
			if (m == null) return false;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException.GetType().Name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
			}
			return true;
		}

		internal static bool send(GameObject g, string name, object arg)
		{
			bool found = false;
			foreach (Component c in g.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.destroyed && call(b, name, arg)) found = true;
			}
			return found;
		}

		static void runInvokes()
		{
			foreach (Invoke i in invokes.ToArray())
			{
				while (!i.owner.destroyed && Time.time >= i.next)
				{
					i.next += i.rate;
					call(i.owner, i.method, null);
					if (i.rate <= 0) break;
				}
			}
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		internal static void step(Coroutine c)
		{
			c.frame = frameCount;
			try
			{
				c.done = !c.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
				c.done = true;
			}
		}

		static void runCoroutines()
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed || c.frame == frameCount) continue;
				object wait = c.routine.Current;
				WaitForSeconds s = wait as WaitForSeconds;
				WWW w = wait as WWW;
				if ((s == null || Time.time >= s.until) && (w == null || w.isDone)) step(c);
			}
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
		}

		static void processDestroyed()
		{
			foreach (Object o in destroyQueue.ToArray())
			{
				Component c = o as Component;
				if (o is GameObject)
				{
					markDestroyed((GameObject)o);
				}
				else if (c != null)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
					behaviours.Remove(c as MonoBehaviour);
				}
			}
			destroyQueue.Clear();
		}

		static void markDestroyed(GameObject g)
		{
			if (g.destroyed) return;
			g.destroyed = true;
			objects.Remove(g);
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				behaviours.Remove(c as MonoBehaviour);
			}
			Transform t = g.components.Count > 0 ? g.components[0] as Transform : null;
			if (t != null)
			{
				foreach (Transform child in t.children.ToArray()) markDestroyed(child.gameObject);
			}
		}
	}
}
