// Stand-in for the rest of the Unity engine that the scripts call: value types, PlayerPrefs (kept in a
// file under persistentDataPath), Resources (loaded from the Resources folder beside the program),
// assets, AssetBundle (a folder of textures), AudioSource, Random, WaitForSeconds, WWW (over HttpClient,
// so http_proxy applies), Application and Canvas. What the engine would do for the player (a sound, a
// URL, a screenshot) is printed as one line.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static implicit operator Vector3 (Vector2 v) => new Vector3 (v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static implicit operator Vector2 (Vector3 v) => new Vector2 (v.x, v.y);
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color clear => new Color (0, 0, 0, 0);
		public static Color white => new Color (1, 1, 1, 1);
	}

	public struct Color32 {
		readonly Color color;

		public Color32 (byte r, byte g, byte b, byte a) {
			color = new Color (r / 255f, g / 255f, b / 255f, a / 255f);
		}

		public static implicit operator Color (Color32 c) => c.color;
	}

	// Nothing reads a rect here: a sprite is its whole texture.
	public struct Rect {
		public Rect (float x, float y, float width, float height) {
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, int> values;
		static string loadedFrom;

		static string file => Path.Combine (Application.persistentDataPath, "playerprefs.txt");

		static Dictionary<string, int> prefs () {
			if (loadedFrom != Application.persistentDataPath) {
				loadedFrom = Application.persistentDataPath;
				values = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
			}
			return values;
		}

		public static int GetInt (string key, int defaultValue) => prefs ().TryGetValue (key, out int value) ? value : defaultValue;

		public static void SetInt (string key, int value) => prefs () [key] = value;

		public static void Save () {
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllLines (file, prefs ().Select (p => p.Key + "=" + p.Value));
		}
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Texture2D : Object {
		public int width, height;

		// Width and height come from the PNG header.
		internal static Texture2D load (string file) {
			byte[] png = File.ReadAllBytes (file);
			return new Texture2D { name = Path.GetFileNameWithoutExtension (file), width = png [16] << 24 | png [17] << 16 | png [18] << 8 | png [19], height = png [20] << 24 | png [21] << 16 | png [22] << 8 | png [23] };
		}
	}

	public class Sprite : Object {
		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { name = texture.name };
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public float volume = 1;

		public void PlayOneShot (AudioClip clip) => Console.WriteLine ("sound: " + clip?.name);
	}

	/// <summary>
	/// Loads the Resources folder: prefabs that the scene registers, XML as TextAsset, PNG as Sprite or
	/// Texture2D, WAV as AudioClip. A missing file loads as null.
	/// </summary>
	public static class Resources {
		public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object> ();

		public static Object Load (string path) => prefabs.GetValueOrDefault (path);

		public static T Load<T> (string path) where T : Object {
			string folder = Path.GetDirectoryName (Path.Combine (AppContext.BaseDirectory, "Resources", path));
			string file = Directory.Exists (folder) ? Directory.GetFiles (folder, Path.GetFileName (path) + ".*").FirstOrDefault () : null;
			if (file == null) return null;
			string name = Path.GetFileNameWithoutExtension (file);
			if (typeof (T) == typeof (TextAsset)) return new TextAsset { name = name, text = File.ReadAllText (file) } as T;
			if (typeof (T) == typeof (AudioClip)) return new AudioClip { name = name } as T;
			Texture2D texture = Texture2D.load (file);
			return (typeof (T) == typeof (Sprite) ? (Object) Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (.5f, .5f)) : texture) as T;
		}
	}

	/// <summary>A bundle is a folder of PNG textures here.</summary>
	public class AssetBundle : Object {
		string folder;

		public static AssetBundle LoadFromFile (string path) => Directory.Exists (path) ? new AssetBundle { name = Path.GetFileName (path), folder = path } : null;

		public T LoadAsset<T> (string name) where T : Object {
			string file = Path.Combine (folder, name + ".png");
			return File.Exists (file) ? Texture2D.load (file) as T : null;
		}
	}

	public static class Random {
		public static int Range (int min, int max) => System.Random.Shared.Next (min, max);
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	/// <summary>A GET request; a coroutine that yields it goes on once the answer is in.</summary>
	public class WWW : IDisposable {
		readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		readonly System.Threading.Tasks.Task<string> request;
		string mText, mError;

		public WWW (string url) {
			request = client.GetStringAsync (url);
		}

		internal bool finish () {
			try {
				mText = request.GetAwaiter ().GetResult ();
			} catch (Exception e) {
				mError = e.Message;
			}
			return true;
		}

		public string text => finish () ? mText : null;

		public string error => finish () ? mError : null;

		public void Dispose () => client.Dispose ();
	}

	public static class Application {
		public static int targetFrameRate;
		public static string persistentDataPath = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "logo-puzzle");

		public static string streamingAssetsPath => Path.Combine (AppContext.BaseDirectory, "StreamingAssets");

		public static void OpenURL (string url) => Console.WriteLine ("open url: " + url);

		// No renderer here: the screenshot is a blank 1x1 PNG.
		public static void CaptureScreenshot (string filename) {
			Directory.CreateDirectory (persistentDataPath);
			File.WriteAllBytes (Path.Combine (persistentDataPath, filename), Convert.FromBase64String ("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg=="));
			Console.WriteLine ("screenshot: " + filename);
		}
	}

	public class Canvas : Behaviour {
	}
}
