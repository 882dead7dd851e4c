// Stand-in for the Unity engine (UnityEngine): objects, components and scripts. Engine.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;
		/// <summary>Destroy was called; physics and raycasts no longer see it.</summary>
		internal bool dying;

		/// <summary>Clones the original's GameObject with copies of its components; Awake runs at once.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			GameObject clone = new GameObject(src.name + "(Clone)", false);
			clone.tag = src.tag;
			clone.layer = src.layer;
			foreach (Component c in src.components)
			{
				clone.attach(c.copyFor(clone));
			}
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Component c in clone.components.ToArray())
			{
				if (c is MonoBehaviour) Engine.awake((MonoBehaviour)c);
			}
			// For a component original this returns the clone's Transform, whatever the
			// component's type. Unity instead returns the cloned component of the original's own
			// type, so casting this result to that type fails unless it is Transform.
			if (original is GameObject) return clone;
			return clone.transform;
		}

		/// <summary>Destroys at the end of the frame; a destroyed object then compares equal to null.</summary>
		public static void Destroy(Object obj)
		{
			if (obj == null) return;
			obj.dying = true;
			Engine.destroyQueue.Add(obj);
		}

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name; }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal List<Component> components = new List<Component>();
		/// <summary>A prefab stands outside the scene: it gets no messages, physics or raycasts.</summary>
		internal bool isPrefab;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool withTransform)
		{
			this.name = name;
			Engine.objects.Add(this);
			if (withTransform) attach(new Transform());
		}

		public Transform transform { get { return GetComponent<Transform>(); } }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components)
			{
				if (c is T && !c.destroyed) return (T)c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			attach(c);
			if (!Engine.building && c is MonoBehaviour) Engine.awake(c as MonoBehaviour);
			return c;
		}

		internal void attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && !isPrefab)
			{
				b.awoken = b.started = false;
				Engine.behaviours.Add(b);
				Engine.awakeQueue.Add(b);
			}
		}

		/// <summary>Calls the named method, private ones too, on every script of the object.</summary>
		public void SendMessage(string methodName, object value)
		{
			if (!Engine.send(this, methodName, value)) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		/// <summary>A copy of this component for a clone of its object.</summary>
		internal virtual Component copyFor(GameObject clone)
		{
			Component c = (Component)MemberwiseClone();
			c.destroyed = false;
			return c;
		}
	}

	public class Transform : Component
	{
		Vector3 local;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>A child keeps its offset from its parent's position.</summary>
		public Vector3 position
		{
			// Only the parent's position is added. A parent's rotation and localScale do not move
			// its children, and rotation is a world value that no parent changes. In Unity, a
			// child follows its parent's rotation and scale.
			get { return parentTransform == null ? local : parentTransform.position + local; }
			set { local = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
			}
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(float x, float y, float z)
		{
			position = position + rotation * new Vector3(x, y, z);
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(target.position - position, worldUp);
		}

		internal override Component copyFor(GameObject clone)
		{
			Transform t = (Transform)base.copyFor(clone);
			// The clone gets no children, because only this one object is copied. Unity's
			// Instantiate copies the whole hierarchy below the original.
			t.parentTransform = null;
			t.children = new List<Transform>();
			return t;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Engine.step(c);
			if (!c.done) Engine.coroutines.Add(c);
			return c;
		}

		/// <summary>Calls the named method after delay seconds, then every rate seconds, in scaled time.</summary>
		public void InvokeRepeating(string methodName, float delay, float rate)
		{
			Engine.invokes.Add(new Engine.Invoke { owner = this, method = methodName, next = Time.time + delay, rate = rate });
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int frame;
	}

	public class WaitForSeconds
	{
		internal float until;
		/// <summary>
		/// The end time is fixed when the object is built, so the wait starts then and a reused
		/// instance does not wait again. Unity counts the delay from each yield.
		/// </summary>
		public WaitForSeconds(float seconds) { until = Time.time + seconds; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}
}
