// Stand-in for the Unity engine (UnityEngine), not the engine: the player loop, the host's part. It
// runs frames of a scene built in code: Awake and Start, FixedUpdate with trigger events, Update,
// LateUpdate, OnGUI, coroutines, then the destruction of what Destroy marked.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly HashSet<Object> doomed = new HashSet<Object>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		internal static int frameCount;
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		// Destroys all objects, as a scene load does, and clears the host's input: the next run plays a
		// new scene.
		public static void NewScene()
		{
			foreach (GameObject g in objects.ToArray()) if (g && g.transform.parent == null) Remove(g);
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			touching.Clear();
			Time.timeScale = 1;
			Time.timeSinceLevelLoad = 0;
			Input.touches = new Touch[0];
			Input.axes.Clear();
			Input.keys.Clear();
			Input.acceleration = Vector3.zero;
			GUI.click = null;
		}

		public static void Run(int frames)
		{
			for (int i = 0; i < frames; i++) Frame();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void Each(string method)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && b.enabled && b.gameObject.activeInHierarchy) Call(b, method, false, null);
		}

		static void Frame()
		{
			frameCount++;
			float dt = Time.fixedDeltaTime * Time.timeScale;
			Time.deltaTime = dt;
			Time.time += dt;
			Time.timeSinceLevelLoad += dt;
			Time.realtimeSinceStartup += Time.fixedDeltaTime;
			// All Awakes before any Start, as a scene load does; again for what a Start activates.
			for (bool more = true; more; )
			{
				MonoBehaviour[] fresh = Behaviours().Where(b => !b.awoken).ToArray();
				foreach (MonoBehaviour b in fresh) b.awoken = true;
				foreach (MonoBehaviour b in fresh) Call(b, "Awake", false, null);
				MonoBehaviour[] starting = Behaviours().Where(b => b.awoken && !b.started && b.enabled).ToArray();
				foreach (MonoBehaviour b in starting)
				{
					b.started = true;
					Call(b, "Start", false, null);
				}
				more = fresh.Length + starting.Length > 0;
			}
			if (Time.timeScale > 0)
			{
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
				Triggers();
				Time.deltaTime = dt;
			}
			Each("Update");
			Each("LateUpdate");
			GUI.labels.Clear();
			Each("OnGUI");
			GUI.click = null;
			foreach (Coroutine c in routines.ToArray())
			{
				if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
				else if (c.frame < frameCount && Time.time >= c.resumeAt) c.Step();
			}
			routines.RemoveAll(c => c.done);
			foreach (Object o in doomed.ToArray()) Remove(o);
			doomed.Clear();
		}

		static void Remove(Object o)
		{
			if (o is GameObject go)
			{
				GameObject[] tree = go.Tree().ToArray();
				foreach (GameObject g in tree.Where(g => g.activeInHierarchy).ToArray()) Tell(g, "OnDisable");
				foreach (GameObject g in tree)
				{
					Tell(g, "OnDestroy");
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
				go.transform.SetParent(null, false);
			}
			else if (o is Component c)
			{
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		// Calls a method on the woken behaviours of an object.
		internal static void Tell(GameObject go, string method)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && b.awoken) Call(b, method, false, null);
		}

		// Calls the named method if the behaviour has it; an exception is printed and play goes on.
		internal static bool Call(MonoBehaviour b, string method, bool hasArg, object arg)
		{
			MethodInfo[] named;
			if (!methods.TryGetValue((b.GetType(), method), out named))
				methods[(b.GetType(), method)] = named = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(x => x.Name == method).OrderByDescending(x => x.GetParameters().Length).ToArray();
			MethodInfo m = named.FirstOrDefault(x => x.GetParameters().Length == 0 || hasArg && x.GetParameters().Length == 1 && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			if (m == null) return false;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (result is IEnumerator routine) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// Pairs of colliders, at least one of them isTrigger, that start or stop to overlap: each side's
		// behaviours are told of the other.
		static void Triggers()
		{
			var all = Physics.Colliders(Physics.AllLayers).Select(c => (c, c.min, c.max)).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			foreach (var (a, aMin, aMax) in all)
				foreach (var (t, tMin, tMax) in all)
					if ((a.isTrigger || t.isTrigger) && a.gameObject != t.gameObject && Collider.Overlap(aMin, aMax, tMin, tMax)) now.Add((a, t));
			foreach (var pair in now.Except(touching).ToArray()) Trigger(pair, "OnTriggerEnter");
			foreach (var pair in touching.Except(now).ToArray())
				if (pair.Item1 && pair.Item2 && pair.Item1.gameObject.activeInHierarchy) Trigger(pair, "OnTriggerExit");
			touching = now;
		}

		static void Trigger((Collider, Collider) pair, string method)
		{
			foreach (Component c in pair.Item1.gameObject.components.ToArray())
				if (c is MonoBehaviour b && b.started && b.enabled) Call(b, method, true, pair.Item2);
		}
	}

	public static class Time
	{
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Debug
	{
		// Where print and the engine's errors go; the host may point it elsewhere.
		public static System.IO.TextWriter output = Console.Out;
		public static void Log(object message) { output.WriteLine(message); }
		public static void LogError(object message) { output.WriteLine("Error: " + message); }
		public static void LogException(Exception e) { output.WriteLine("Exception: " + e); }
	}
}
