// Stand-in for the Unity engine (UnityEngine), not the engine: objects, components and messages,
// written from the scripts' calls so that they run here. See the README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object counts as null, as in the engine.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { bool aNull = !a, bNull = !b; return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && !this; }
		public override int GetHashCode() { return base.GetHashCode(); }

		// Marks the object; the player loop destroys it at the end of the frame.
		public static void Destroy(Object o) { if (o) PlayerLoop.doomed.Add(o); }

		public static Object Instantiate(Object original)
		{
			Component component = original as Component;
			if (!(original is GameObject) && component == null)
			{
				Object asset = (Object)original.MemberwiseClone();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<Object, Object>();
			GameObject copy = (component != null ? component.gameObject : (GameObject)original).CopyTree(map, null);
			copy.name += "(Clone)";
			foreach (Object o in map.Values) if (o is Component c) c.Remap(map);
			return component != null ? map[component] : copy;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		bool active = true;
		internal readonly List<Component> components = new List<Component>();
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			PlayerLoop.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool CompareTag(string tag) { return this.tag == tag; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>
		/// Only OnDisable is sent, to objects leaving the active hierarchy. Reactivating sends no
		/// OnEnable here, whereas Unity calls OnEnable.
		/// </summary>
		public void SetActive(bool value)
		{
			GameObject[] wasActive = Tree().Where(g => g.activeInHierarchy).ToArray();
			active = value;
			foreach (GameObject g in wasActive) if (!g.activeInHierarchy) PlayerLoop.Tell(g, "OnDisable");
		}

		Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type) { return Attach((Component)Activator.CreateInstance(type)); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }

		public void SendMessage(string method) { Deliver(method, false, null, false); }
		public void SendMessage(string method, object value) { Deliver(method, true, value, false); }
		public void SendMessage(string method, object value, SendMessageOptions options) { Deliver(method, true, value, false, options); }
		public void BroadcastMessage(string method) { Deliver(method, false, null, true); }

		void Deliver(string method, bool hasArg, object arg, bool broadcast, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (GameObject go in broadcast ? Tree() : new[] { this })
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						received |= c is MonoBehaviour b && PlayerLoop.Call(b, method, hasArg, arg);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver on " + name + "!");
		}

		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(transform.children.ToArray().SelectMany(t => t.gameObject.Tree()));
		}

		/// <summary>
		/// The name is matched exactly, so a name containing slashes is not followed as a path,
		/// unlike Unity's Find, which walks such a path.
		/// </summary>
		public static GameObject Find(string name)
		{
			return PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}

		internal GameObject CopyTree(Dictionary<Object, Object> map, Transform parent)
		{
			var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.SetParent(parent, false);
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localRotation = transform.localRotation;
			foreach (Component c in components)
				if (c != transform)
				{
					Component clone = c.Clone();
					map[c] = copy.Attach(clone);
				}
			foreach (Transform child in transform.children) child.gameObject.CopyTree(map, copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public bool CompareTag(string tag) { return gameObject.tag == tag; }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, object value) { gameObject.SendMessage(method, value); }

		// The engine's old shortcuts to a sibling component.
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public GUIText guiText { get { return GetComponent<GUIText>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		/// <summary>
		/// MemberwiseClone copies every field, private ones included, whereas Unity's Instantiate
		/// copies only serialized fields.
		/// </summary>
		internal virtual Component Clone() { return (Component)MemberwiseClone(); }

		// Fields that point into the copied hierarchy point at the copies, as the engine does.
		internal void Remap(Dictionary<Object, Object> map)
		{
			// Only fields that hold an Object directly are redirected. References inside arrays or
			// lists still point at the originals, unlike Unity, which redirects those too.
			for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
					if (f.GetValue(this) is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(this, copy);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal override Component Clone()
		{
			var copy = (MonoBehaviour)base.Clone();
			copy.awoken = copy.started = false;
			return copy;
		}

		public static void print(object message) { Debug.Log(message); }

		// Runs to the first yield now; the player loop resumes it.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			PlayerLoop.routines.Add(c);
			c.Step();
			return c;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int frame;
		internal bool done;

		internal void Step()
		{
			try
			{
				done = !routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				done = true;
			}
			frame = PlayerLoop.frameCount;
			resumeAt = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
