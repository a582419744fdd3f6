// Stand-in for Unity: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, RectTransform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] string object_name = "";
		[NonSerialized] internal bool destroyed;

		public virtual string name { get { return object_name; } set { object_name = value; } }

		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool a_null = a is null || a.destroyed;
			bool b_null = b is null || b.destroyed;
			if (a_null || b_null) return a_null && b_null;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static T Instantiate<T>(T original) where T : Object { return Engine.Instantiate(original); }
		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			go.transform.root_object().dont_destroy = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool is_prefab;
		internal bool dont_destroy;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new RectTransform();
			transform.attach(this);
			Engine.register(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool in_scene { get { return !destroyed && !transform.root_object().is_prefab; } }
		/// <summary>
		/// Only the flag changes here. Unity would also call OnEnable or OnDisable on the object's
		/// behaviours, which this stub does not do.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) return transform;
			var c = (Component)Activator.CreateInstance(type, true);
			c.attach(this);
			if (in_scene) Engine.awake(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
			// Engine components stand in for those a scene or prefab would carry.
			return Engine.is_engine_component(type) ? AddComponent(type) : null;
		}
		public T GetComponentInChildren<T>() where T : class { return GetComponentInChildren(typeof(T)) as T; }
		public Component GetComponentInChildren(Type type)
		{
			foreach (var go in transform.walk())
				if (go.activeInHierarchy)
					foreach (var c in go.components) if (type.IsInstanceOfType(c)) return c;
			// Unity returns null when nothing matches. Here it falls back to GetComponent, which
			// may add an engine component.
			return GetComponent(type);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { Engine.send_message(this, methodName, value); }

		public static GameObject Find(string name) { return Engine.find(name); }
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag nothing carries gives an empty array here, whereas Unity throws for a tag not
			// defined in its tag list.
			return Engine.scene_objects().Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] GameObject owner;
		internal void attach(GameObject go) { owner = go; if (!(this is Transform) || go.components.Count == 0) go.components.Add(this); Engine.register(this); }
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
		public Component GetComponentInChildren(Type type) { return owner.GetComponentInChildren(type); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName, null); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool started;

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.find_method(GetType(), methodName);
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value };
			return StartCoroutine((IEnumerator)m.Invoke(this, args));
		}
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.start_coroutine(this, routine); }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wake_time;
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform parent_transform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Transform parent { get { return parent_transform; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// worldPositionStays is ignored: no positions are kept, so only the parent link changes.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			parent_transform?.children.Remove(this);
			parent_transform = parent;
			parent?.children.Add(this);
		}

		// A path that does not exist is created as empty objects, standing in for a scene's
		// authored children.
		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				Transform next = t.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == part);
				if (next is null)
				{
					next = new GameObject(part).transform;
					next.SetParent(t, false);
				}
				t = next;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		internal GameObject root_object() { Transform t = this; while (!(t.parent_transform is null)) t = t.parent_transform; return t.gameObject; }
		internal IEnumerable<GameObject> walk()
		{
			yield return gameObject;
			foreach (var c in children.ToList()) foreach (var g in c.walk()) yield return g;
		}
	}

	public class RectTransform : Transform { }
}
