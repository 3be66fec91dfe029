using System.Net;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene built by the example's code, with fresh PlayerPrefs, the config
/// server stand-in behind the proxy, and what the stand-ins print collected in said.
/// </summary>
public abstract class Player : IDisposable {
	static readonly int port = ConfigServer.Start (0);
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter ();

	protected Player () {
		HttpClient.DefaultProxy = new WebProxy ("http://127.0.0.1:" + port);
		Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "player-" + Guid.NewGuid ());
		Console.SetOut (output);
	}

	public void Dispose () {
		Console.SetOut (console);
		if (Directory.Exists (Application.persistentDataPath)) Directory.Delete (Application.persistentDataPath, true);
	}

	protected string said => output.ToString ();

	protected static string launch () {
		Host.Start ();
		return Host.Screen ();
	}

	protected static string type (params string[] lines) {
		foreach (string line in lines) Host.Input (line);
		return Host.Screen ();
	}

	protected static T find<T> () where T : class => UnityEngine.Object.FindObjectOfType (typeof (T)) as T;

	protected static void set (string key, int value) => PlayerPrefs.SetInt (key, value);

	protected static int pref (string key) => PlayerPrefs.GetInt (key, -1);

	/// <summary>Clicks, for each letter, the first shown tile that carries it.</summary>
	protected static string spell (string word) {
		foreach (char letter in word) type (Regex.Match (Host.Screen (), "Tile \\[(\\d+)\\] \"" + letter + "\"").Groups [1].Value);
		return Host.Screen ();
	}

	/// <summary>Opens pack 1 at the given level.</summary>
	protected static string play (int level) {
		set ("gen_1_level", level);
		launch ();
		return type ("Play", "Pack1");
	}
}
