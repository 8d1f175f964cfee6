// A stand-in for the Unity engine, not Unity itself: objects, components, the scenes and the
// life cycle (Awake, Start, Update) that the scripts in src/ rely on, driven by the host through
// EngineHost. Rotation is kept but turns no positions, bounds or hits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		internal virtual bool IsDestroyed => destroyed;

		public static implicit operator bool(Object o) => o != null && !o.IsDestroyed;

		public static T Instantiate<T>(T original) where T : Object
		{
			var source = (GameObject)(Object)original;
			return Instantiate(original, source.transform.position, source.transform.rotation);
		}

		// Copies the whole hierarchy with its components' public fields; a field that points
		// inside the original points inside the copy. The copy is in the active scene and awake.
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy((GameObject)(Object)original, map);
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object v = f.GetValue(pair.Key);
					f.SetValue(pair.Value, v is Object o && map.ContainsKey(o) ? map[o] : v);
				}
			}
			copy.name = original.name + "(Clone)";
			copy.scene = EngineHost.activeScene;
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.Awaken();
			return (T)(Object)copy;
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { activeSelf = source.activeSelf };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			foreach (Component c in source.components.Where(c => !(c is Transform)))
			{
				map[c] = copy.Add(c.GetType());
			}
			foreach (Transform child in source.transform.children)
			{
				Copy(child.gameObject, map).transform.Attach(copy.transform);
			}
			return copy;
		}

		public static void Destroy(Object obj)
		{
			var go = (GameObject)obj;
			go.transform.Attach(null);
			go.MarkDestroyed();
		}

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).scene = "DontDestroyOnLoad";
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		// The scene of a root object; null for prefabs and assets, which get no frames.
		internal string scene;

		public Transform transform { get; }
		public bool activeSelf { get; internal set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool InScene
		{
			get
			{
				Transform t = transform;
				while (t.parent != null)
				{
					t = t.parent;
				}
				return !destroyed && t.gameObject.scene != null;
			}
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			EngineHost.all.Add(this);
		}

		public void SetActive(bool value)
		{
			activeSelf = value;
			Awaken();
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}

		void Collect<T>(List<T> found, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
			{
				found.AddRange(components.OfType<T>());
				foreach (Transform child in transform.children)
				{
					child.gameObject.Collect(found, includeInactive);
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Add(typeof(T));
			Awaken();
			return c;
		}

		internal Component Add(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		// Awake, once, for each behaviour of an active object in a scene.
		internal void Awaken()
		{
			if (!activeInHierarchy || !InScene)
			{
				return;
			}
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToArray())
			{
				b.awoken = true;
				b.Call("Awake");
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Awaken();
			}
		}

		internal void MarkDestroyed()
		{
			destroyed = true;
			EngineHost.all.Remove(this);
			foreach (Transform child in transform.children)
			{
				child.gameObject.MarkDestroyed();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		internal override bool IsDestroyed => gameObject.destroyed;

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		internal Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
			set
			{
				if (parent == null)
				{
					localPosition = value;
				}
				else
				{
					Vector3 d = value - parent.position, s = parent.lossyScale;
					localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
				}
			}
		}

		// Setting the parent keeps the world position, as Unity does.
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Attach(value);
				position = p;
			}
		}

		internal void Attach(Transform newParent)
		{
			parentTransform?.children.Remove(this);
			parentTransform = newParent;
			newParent?.children.Add(this);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			rotation = Quaternion.Euler(rotation.eulerAngles + new Vector3(xAngle, yAngle, zAngle));
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		// The scripts' Awake, Start and Update are reached by name, public or private.
		internal void Call(string method)
		{
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);
		}
	}

	/// <summary>
	/// The host's side of the stand-in: the registered assets and scenes, waking a scene, and frames.
	/// </summary>
	public static class EngineHost
	{
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static string activeScene;
		public static readonly Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();
		public static readonly Dictionary<string, Func<GameObject[]>> scenes = new Dictionary<string, Func<GameObject[]>>();

		public static void Reset()
		{
			foreach (GameObject go in all.ToArray())
			{
				go.MarkDestroyed();
			}
			assets.Clear();
			scenes.Clear();
			activeScene = null;
			PlayerPrefs.values.Clear();
		}

		// Puts the roots into the scene, then wakes them in the order given.
		public static void Wake(string scene, params GameObject[] roots)
		{
			activeScene = activeScene ?? scene;
			foreach (GameObject root in roots)
			{
				root.scene = scene;
			}
			foreach (GameObject root in roots)
			{
				root.Awaken();
			}
		}

		internal static IEnumerable<GameObject> Live()
		{
			return all.Where(go => go.activeInHierarchy && go.InScene).ToArray();
		}

		// One frame: Start for the behaviours not started yet, then Update for all.
		public static void Frame()
		{
			MonoBehaviour[] behaviours = Live().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
			foreach (MonoBehaviour b in behaviours.Where(b => !b.started))
			{
				b.started = true;
				b.Call("Start");
			}
			foreach (MonoBehaviour b in behaviours.Where(b => b && b.gameObject.activeInHierarchy))
			{
				b.Call("Update");
			}
		}

		// The mouse pressed at screen pixel x, y (from the bottom left) for one frame.
		public static void Click(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.buttonDown = true;
			Frame();
			Input.buttonDown = false;
		}
	}
}
