// Stand-in for the Unity engine, written from this game's calls: maths, input, files and scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) => new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator - (Vector3 a, Vector3 b) => new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator * (Vector3 a, float d) => new Vector3 (a.x * d, a.y * d, a.z * d);
		public static Vector3 operator / (Vector3 a, float d) => new Vector3 (a.x / d, a.y / d, a.z / d);

		public override string ToString () => string.Format ("({0:F1}, {1:F1}, {2:F1})", x, y, z);
	}

	public static class Mathf
	{
		public static float Sqrt (float f) => (float)Math.Sqrt (f);

		public static float Lerp (float a, float b, float t) => a + (b - a) * Math.Clamp (t, 0f, 1f);
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random ();

		/// <summary>
		/// The upper bound is excluded; an empty range gives the lower bound.
		/// </summary>
		public static int Range (int minInclusive, int maxExclusive)
		{
			return maxExclusive <= minInclusive ? minInclusive : random.Next (minInclusive, maxExclusive);
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public enum KeyCode
	{
		Escape
	}

	/// <summary>
	/// What the host presses counts for the next frame only.
	/// </summary>
	public static class Input
	{
		private static readonly HashSet<string> buttons = new HashSet<string> ();
		private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();

		public static bool GetButtonUp (string buttonName) => buttons.Contains (buttonName);

		public static bool GetKeyDown (KeyCode key) => keys.Contains (key);

		public static void PressButton (string buttonName) => buttons.Add (buttonName);

		public static void PressKey (KeyCode key) => keys.Add (key);

		internal static void Forget ()
		{
			buttons.Clear ();
			keys.Clear ();
		}
	}

	public static class Application
	{
		/// <summary>
		/// The folder named by PERSISTENT_DATA_PATH, else .mental-arithmetic in the user's home; made on first use.
		/// </summary>
		public static string persistentDataPath => Path.TrimEndingDirectorySeparator (Directory.CreateDirectory (
			Environment.GetEnvironmentVariable ("PERSISTENT_DATA_PATH") ??
			Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.UserProfile), ".mental-arithmetic")).FullName);

		public static void Quit ()
		{
			Engine.quitting = true;
		}
	}

	/// <summary>
	/// Keeps the values in the file PlayerPrefs of the data folder, one key=value line each.
	/// </summary>
	public static class PlayerPrefs
	{
		public static void SetInt (string key, int value)
		{
			string file = Path.Combine (Application.persistentDataPath, "PlayerPrefs");
			List<string> lines = new List<string> (File.Exists (file) ? File.ReadAllLines (file) : new string[0]);
			lines.RemoveAll (line => line.StartsWith (key + "="));
			lines.Add (key + "=" + value);
			File.WriteAllLines (file, lines);
		}
	}

	/// <summary>
	/// Public fields, enums as numbers; text that is not valid JSON throws ArgumentException.
	/// </summary>
	public static class JsonUtility
	{
		private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

		public static string ToJson (object obj) => JsonSerializer.Serialize (obj, obj.GetType (), options);

		public static T FromJson<T> (string json)
		{
			try {
				return JsonSerializer.Deserialize<T> (json, options);
			} catch (JsonException e) {
				throw new ArgumentException (e.Message, e);
			}
		}
	}

	public class SerializeField : Attribute
	{
	}

	public class HideInInspector : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent (Type type)
		{
		}
	}

	public class CreateAssetMenu : Attribute
	{
	}

	public class TextArea : Attribute
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		private static Scene active;
		internal static string pending;

		/// <summary>
		/// Host: the builder creates the scene's objects, as Unity's build settings list the scenes.
		/// </summary>
		public static void Register (string sceneName, Action builder)
		{
			builders [sceneName] = builder;
		}

		public static void LoadScene (string sceneName)
		{
			pending = sceneName;
		}

		public static Scene GetActiveScene () => active;

		internal static void LoadPending ()
		{
			active = new Scene { name = pending };
			pending = null;
			builders [active.name] ();
		}
	}
}
