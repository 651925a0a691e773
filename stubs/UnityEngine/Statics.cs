// The engine stand-in's part for the static services: Time, Physics, Application, Resources, PlayerPrefs, Screen, Debug, Gizmos, attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double _time;

		public static float time { get { return (float)_time; } }
		public static float deltaTime { get; internal set; } = 0.02f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledDeltaTime { get; internal set; } = 0.02f;
		public static float timeScale { get; set; } = 1;
	}

	/// <summary>Queries against the shapes of the enabled colliders in the scene, triggers included.</summary>
	public static class Physics
	{
		// Steps along the ray by the distance to each shape; a ray starting inside a shape misses it.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = new RaycastHit { distance = maxDistance };
			direction = direction.normalized;
			foreach (Collider c in Colliders())
				for (float t = 0, i = 0; t <= hitInfo.distance && i < 100; i++)
				{
					Vector3 p = origin + direction * t;
					float gap = (c.Closest(p) - p).magnitude;
					if (gap < 1e-4f)
					{
						if (i > 0)
							hitInfo = new RaycastHit { collider = c, point = p, distance = t };
						break;
					}
					t += gap;
				}
			return hitInfo.collider != null;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().FindAll(c => (c.Closest(position) - position).magnitude <= radius).ToArray();
		}

		private static List<Collider> Colliders() { return Host.All<Collider>().FindAll(c => c.enabled); }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";

		public static void LoadLevel(int index) { Host.Load(index); }
		public static void LoadLevel(string name) { Host.Load(Host._scenes.FindIndex(s => s.Key == name), name); }
	}

	/// <summary>Registered assets; else Resources/&lt;path&gt;.txt beside the program, a blank Sprite, or a prefab holding the component.</summary>
	public static class Resources
	{
		/// <summary>
		/// When nothing is registered under the path, a Sprite or a component is always made up
		/// here, unlike Unity, which returns null for a path with no asset.
		/// </summary>
		public static T Load<T>(string path) where T : Object
		{
			Object asset;
			if (Host._assets.TryGetValue(path, out asset) && !(asset is T) && asset is GameObject go)
				return go.GetComponent<T>();
			if (asset == null)
			{
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
				if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && File.Exists(file))
					asset = new TextAsset(File.ReadAllText(file));
				else if (typeof(T) == typeof(Sprite))
					asset = new Sprite();
				else if (typeof(Component).IsAssignableFrom(typeof(T)))
				{
					var prefab = new GameObject();
					Host.Leave(prefab);
					asset = prefab.AddComponent(typeof(T));
				}
				if (asset == null)
					return null;
				asset.name = path.Substring(path.LastIndexOf('/') + 1);
				Host._assets[path] = asset;
			}
			return asset as T;
		}

		/// <summary>
		/// Only assets already registered or loaded are searched, so text files on disk that Load
		/// would read are not listed, unlike Unity, which loads what lies under the folder.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = path.Trim('/');
			var found = new List<T>();
			foreach (KeyValuePair<string, Object> asset in Host._assets)
				if ((folder.Length == 0 || asset.Key.StartsWith(folder + "/")) && asset.Value is T t)
					found.Add(t);
			return found.ToArray();
		}
	}

	/// <summary>Kept in the file at Host.PrefsPath: read on first use or when the path is set, written on Save.</summary>
	public static class PlayerPrefs
	{
		internal static string _path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		private static Dictionary<string, string> _values;

		private static Dictionary<string, string> Values { get { if (_values == null) Load(); return _values; } }

		// A "key<TAB>type:value" line each, escaped.
		internal static void Load()
		{
			_values = new Dictionary<string, string>();
			if (File.Exists(_path))
				foreach (string line in File.ReadAllLines(_path))
					if (line.Contains("\t"))
						_values[Uri.UnescapeDataString(line.Split('\t')[0])] = Uri.UnescapeDataString(line.Split('\t')[1]);
		}

		public static void Save()
		{
			var lines = new List<string>();
			foreach (KeyValuePair<string, string> p in Values)
				lines.Add(Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value));
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
			File.WriteAllLines(_path, lines);
		}

		private static string Get(string key, string type)
		{
			string value;
			return Values.TryGetValue(key, out value) && value.StartsWith(type) ? value.Substring(2) : null;
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, "i:") == null ? defaultValue : int.Parse(Get(key, "i:"), CultureInfo.InvariantCulture); }
		public static float GetFloat(string key, float defaultValue = 0) { return Get(key, "f:") == null ? defaultValue : float.Parse(Get(key, "f:"), CultureInfo.InvariantCulture); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "s:") ?? defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = "s:" + value; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable fields in this stub; Unity's Screen.width and height are read-only and
		/// report the real screen.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
		/// <summary>
		/// Draws nothing here; Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Gizmos
	{
		public static Matrix4x4 matrix { get; set; }
		public static Color color { get; set; }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public sealed class SerializeField : Attribute
	{
	}

	// Inherited, and several allowed, so a subclass adds its base's requirements too.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type[] _types;

		public RequireComponent(params Type[] types) { _types = types; }
	}

	public sealed class RangeAttribute : Attribute
	{
		/// <summary>
		/// The bounds are dropped here; Unity's RangeAttribute keeps them in its min and max
		/// fields.
		/// </summary>
		public RangeAttribute(float min, float max) { }
	}

	public sealed class SpaceAttribute : Attribute
	{
		public SpaceAttribute(float height = 0) { }
	}

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
