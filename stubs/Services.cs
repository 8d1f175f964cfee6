// A stand-in for the Unity engine, not Unity itself: the camera, ray hits, input, screen, assets,
// stored settings, sound, logging, scenes and UI controls that the scripts in src/ call. There is
// no renderer and no speaker: a sound played is printed with its volume.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Vector2 size;
	}

	public abstract class Renderer : Component
	{
		internal abstract Vector2 Size { get; }

		public Bounds bounds => new Bounds(transform.position, Vector3.Scale(new Vector3(Size.x, Size.y, 0), transform.lossyScale));
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		internal override Vector2 Size => sprite == null ? new Vector2(0, 0) : sprite.size;
	}

	public class BoxCollider : Component
	{
		public Vector3 center, size = Vector3.one;
	}

	public class RectTransform : Component
	{
		public Rect rect;
	}

	// Orthographic only, looking along +z.
	public class Camera : Component
	{
		public float orthographicSize = 5;

		/// <summary>
		/// Here the first camera on any live object counts; Unity's Camera.main takes only an
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main => EngineHost.Live().Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Ray ScreenPointToRay(Vector3 pos)
		{
			float cy = orthographicSize * 2, cx = cy * Screen.width / Screen.height;
			Vector3 c = transform.position;
			return new Ray(new Vector3(c.x + (pos.x / Screen.width - 0.5f) * cx, c.y + (pos.y / Screen.height - 0.5f) * cy, c.z), Vector3.forward);
		}
	}

	public static class Physics
	{
		// The nearest of the active box colliders in a scene that the ray passes through.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (BoxCollider box in EngineHost.Live().SelectMany(go => go.components.OfType<BoxCollider>()))
			{
				Vector3 s = box.transform.lossyScale;
				var b = new Bounds(box.transform.position + Vector3.Scale(box.center, s), Vector3.Scale(box.size, s));
				float tMin = 0, tMax = float.MaxValue;
				for (int a = 0; a < 3 && tMin <= tMax; a++)
				{
					float o = ray.origin[a], d = ray.direction[a];
					if (d == 0)
					{
						tMax = o < b.min[a] || o > b.max[a] ? -1 : tMax;
						continue;
					}
					float t1 = (b.min[a] - o) / d, t2 = (b.max[a] - o) / d;
					tMin = Math.Max(tMin, Math.Min(t1, t2));
					tMax = Math.Min(tMax, Math.Max(t1, t2));
				}
				if (tMin <= tMax && tMin < nearest)
				{
					nearest = tMin;
					hitInfo.transform = box.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool buttonDown;

		/// <summary>
		/// Only the left button is ever down in this stub; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && buttonDown;
	}

	public static class Screen
	{
		/// <summary>
		/// Settable fields in this stub; in Unity these are read-only properties of the real
		/// screen.
		/// </summary>
		public static int width = 640, height = 1134;
		public static float dpi = 326;

		public static Resolution currentResolution => new Resolution { width = width, height = height };
	}

	public static class SystemInfo
	{
		public static string deviceModel => "stand-in device";
		public static string deviceName => Environment.MachineName;
	}

	public static class Resources
	{
		public static Object Load(string path, Type systemTypeInstance)
		{
			return LoadAll<Object>(path).FirstOrDefault(systemTypeInstance.IsInstanceOfType);
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			return EngineHost.assets.TryGetValue(path, out Object[] found) ? found.OfType<T>().ToArray() : new T[0];
		}
	}

	// Kept for the run only.
	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static bool HasKey(string key) => values.ContainsKey(key);
		public static int GetInt(string key) => values.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => values[key] = value;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public float volume = 1;

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound: {0} at volume {1:0.##}", clip.name, volume * volumeScale));
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
		public static void LogFormat(string format, params object[] args) => Console.Error.WriteLine(format, args);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class Application
	{
		public static void LoadLevelAdditive(string name)
		{
			EngineHost.Wake(name, EngineHost.scenes[name]());
		}

		// Removes that scene's root objects and what they hold; DontDestroyOnLoad ones stay.
		public static bool UnloadLevel(string name)
		{
			foreach (GameObject go in EngineHost.all.Where(go => go.transform.parent == null && go.scene == name).ToArray())
			{
				Object.Destroy(go);
			}
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Slider : Component
	{
		/// <summary>
		/// A plain field here, with no clamp and no change event, unlike Unity's Slider, whose
		/// setter clamps to its range and raises onValueChanged.
		/// </summary>
		public float value;
	}

	public class Toggle : Component
	{
		public bool isOn;
	}

	public class Text : Component
	{
		public string text;
	}
}
