// Stand-in for Unity: the engine's frame loop, messages, instantiation and scene changes, driven by
// the host program (player/) or by tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frame_step = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> to_destroy = new List<Object>();
		static string pending_scene;

		/// <summary>Builds the named scene's objects; set by the host.</summary>
		public static Action<string> scene_builder;
		/// <summary>Scenes loaded since the host last cleared the list.</summary>
		public static readonly List<string> loaded_scenes = new List<string>();
		/// <summary>Texts whose text changed since the host last cleared the list.</summary>
		public static readonly List<UI.Text> changed_texts = new List<UI.Text>();
		/// <summary>Exceptions that scripts threw, logged as Unity logs them.</summary>
		public static readonly List<Exception> errors = new List<Exception>();
		public static bool tap_now;
		/// <summary>True once the application has quit; the host then ends.</summary>
		public static bool has_quit;

		internal static void register(GameObject go) { objects.Add(go); }
		internal static void register(Component c) { components.Add(c); }
		/// <summary>For the host: an object's components, and its hierarchy from itself down.</summary>
		public static IEnumerable<Component> components_of(GameObject go) { return go.components.ToList(); }
		public static IEnumerable<GameObject> hierarchy(GameObject go) { return go.transform.walk(); }

		internal static IEnumerable<GameObject> scene_objects() { return objects.Where(g => g.in_scene).ToList(); }

		internal static bool is_engine_component(Type type)
		{
			return type.Assembly == typeof(Engine).Assembly && typeof(Component).IsAssignableFrom(type) && !typeof(MonoBehaviour).IsAssignableFrom(type);
		}

		/// <summary>A GameObject outside the scene, as a prefab asset is.</summary>
		public static GameObject prefab(string name)
		{
			var go = new GameObject(name);
			go.is_prefab = true;
			return go;
		}

		public static void load_scene(string name) { pending_scene = name; }

		/// <summary>Loads the named scene now: the scene's objects go, the host builds the new one.</summary>
		public static void load_scene_now(string name)
		{
			foreach (var go in objects.ToList())
				if (!go.destroyed && !go.transform.root_object().dont_destroy) destroy_now(go);
			Resources.clear();
			scene_builder?.Invoke(name);
			fill_references();
			loaded_scenes.Add(name);
		}

		/// <summary>One frame: Start of new components, Update of every enabled one, coroutines, then Destroys.</summary>
		public static void frame()
		{
			Time.time += frame_step;
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.started || !runs(mb)) continue;
				mb.started = true;
				call(mb, "Start");
			}
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
				if (mb.started && runs(mb)) call(mb, "Update");
			foreach (var co in coroutines.ToList())
			{
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (Time.time + 1e-4f >= co.wake_time) step(co);
			}
			foreach (var o in to_destroy.ToList()) destroy_now(o);
			to_destroy.Clear();
			tap_now = false;
			if (pending_scene != null)
			{
				string name = pending_scene;
				pending_scene = null;
				load_scene_now(name);
			}
		}

		static bool runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.in_scene && mb.gameObject.activeInHierarchy; }

		internal static void awake(Component c) { if (c is MonoBehaviour mb) call(mb, "Awake"); }

		static void call(MonoBehaviour mb, string method)
		{
			MethodInfo m = find_method(mb.GetType(), method);
			if (m != null) invoke(m, mb, null);
		}

		internal static object invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { log_error(e.InnerException); return null; }
		}

		public static void log_error(Exception e)
		{
			errors.Add(e);
			Console.Error.WriteLine(e);
		}

		/// <summary>For the host too: the method that SendMessage of that name calls.</summary>
		public static MethodInfo find_method(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				if (m != null) return m;
			}
			return null;
		}

		internal static void send_message(GameObject go, string name, object value)
		{
			if (!go.activeInHierarchy) return;
			bool received = false;
			foreach (var mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				MethodInfo m = find_method(mb.GetType(), name);
				if (m == null) continue;
				received = true;
				invoke(m, mb, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			if (!received) Console.Error.WriteLine("SendMessage " + name + " has no receiver!");
		}

		internal static Coroutine start_coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			step(co);
			return co;
		}

		static void step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { log_error(e); more = false; }
			if (!more) { coroutines.Remove(co); return; }
			co.wake_time = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + frame_step;
		}

		internal static GameObject find(string path)
		{
			string[] parts = path.Split('/');
			foreach (var go in scene_objects())
			{
				if (go.name != parts[0] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++)
					t = t.children.FirstOrDefault(c => !c.destroyed && c.gameObject.name == parts[i] && c.gameObject.activeInHierarchy);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		internal static void Destroy(Object obj) { if (!(obj is null)) to_destroy.Add(obj); }

		static void destroy_now(Object obj)
		{
			if (obj.destroyed) return;
			if (obj is GameObject go)
			{
				go.transform.SetParent(null, false);
				foreach (var g in go.transform.walk().ToList())
				{
					foreach (var c in g.components) { c.destroyed = true; components.Remove(c); }
					g.destroyed = true;
					objects.Remove(g);
				}
				coroutines.RemoveAll(c => c.owner.destroyed);
			}
			else if (obj is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				components.Remove(c);
			}
		}

		// Instantiate: a deep copy of the hierarchy; references into it point at the copies.
		internal static T Instantiate<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = clone_tree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component from && !(from is Transform)) copy_fields(from, (Component)pair.Value, map);
			foreach (var c in copy.transform.walk().SelectMany(g => g.components).ToList()) awake(c);
			return (T)map[original];
		}

		static GameObject clone_tree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (var c in source.components)
			{
				if (c is Transform) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.attach(copy);
				map[c] = nc;
			}
			foreach (var child in source.transform.children)
				clone_tree(child.gameObject, map).transform.SetParent(copy.transform, false);
			return copy;
		}

		static void copy_fields(Component from, Component to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(to, remap(f.GetValue(from), map));
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		static object remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out var copy) ? copy : o;
			if (value is Array a)
			{
				var na = (Array)a.Clone();
				for (int i = 0; i < na.Length; i++) na.SetValue(remap(na.GetValue(i), map), i);
				return na;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				var nl = (IList)Activator.CreateInstance(value.GetType());
				foreach (var item in list) nl.Add(remap(item, map));
				return nl;
			}
			return value;
		}

		/// <summary>For the host too: a script's public and [SerializeField] fields still null, those a scene assigns.</summary>
		public static IEnumerable<FieldInfo> unassigned_fields(MonoBehaviour mb)
		{
			for (Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if ((f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) && f.GetValue(mb) is null) yield return f;
		}

		/// <summary>
		/// Every public or [SerializeField] GameObject, component or Sprite field still null gets a
		/// blank object named after the field, standing in for the references a scene assigns.
		/// </summary>
		public static void fill_references()
		{
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.destroyed) continue;
				foreach (var f in unassigned_fields(mb).ToList())
				{
					if (f.FieldType == typeof(Sprite)) { f.SetValue(mb, new Sprite { name = f.Name }); continue; }
					if (f.FieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
					var child = new GameObject(f.Name);
					child.transform.SetParent(mb.transform, false);
					f.SetValue(mb, f.FieldType == typeof(GameObject) ? (object)child : child.AddComponent(f.FieldType));
				}
			}
		}

		/// <summary>The application quits, as Unity does: OnApplicationQuit to every live MonoBehaviour, once.</summary>
		public static void quit()
		{
			if (has_quit) return;
			has_quit = true;
			foreach (var mb in components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed && mb.gameObject.in_scene) call(mb, "OnApplicationQuit");
		}

		/// <summary>Ends everything: for tests that start anew.</summary>
		public static void reset()
		{
			foreach (var go in objects.ToList()) destroy_now(go);
			coroutines.Clear();
			to_destroy.Clear();
			pending_scene = null;
			changed_texts.Clear();
			loaded_scenes.Clear();
			errors.Clear();
			Resources.clear();
			Time.time = 0;
			tap_now = false;
			has_quit = false;
		}
	}
}
