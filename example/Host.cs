// The engine's part: loads the scene, runs frames, takes a typed line as a click or a wait, and prints
// the screen. Only the topmost open screen or popup is shown and clickable, as it covers the others.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	// Game time that passes after each line, enough for the intro and the tiles to appear.
	const float Little = 2;

	public static void Start () {
		Engine.Reset ();
		Scene.Build ();
		Engine.Load ();
		Engine.Advance (Little);
	}

	/// <summary>"wait N" lets N seconds pass; a button's name or number clicks it.</summary>
	public static void Input (string line) {
		line = line.Trim ();
		if (line.StartsWith ("wait ") && float.TryParse (line.Substring (5), CultureInfo.InvariantCulture, out float seconds)) {
			Engine.Advance (seconds);
		} else if (line.Length > 0) {
			List<Button> buttons = clickable ();
			Button button = int.TryParse (line, out int number) && number >= 1 && number <= buttons.Count
				? buttons [number - 1]
				: buttons.FirstOrDefault (b => string.Equals (b.gameObject.name, line, StringComparison.OrdinalIgnoreCase));
			if (button == null) Console.WriteLine ("no button " + line);
			else button.onClick.Invoke ();
		}
		Engine.Advance (Little);
	}

	static GameObject top => Scene.canvas.transform.children.Last (c => c.gameObject.activeSelf).gameObject;

	static IEnumerable<GameObject> shown => Engine.tree (top).Where (g => g.activeInHierarchy);

	static List<Button> clickable () => shown.Select (g => g.GetComponent<Button> ()).Where (b => b != null && b.enabled).ToList ();

	/// <summary>
	/// One line an object: its number if it is a button, its sprite, a colour other than white, and its
	/// text; a text inside a button stands on the button's line. An object with nothing to show is left
	/// out unless it holds several. A disabled button has no number.
	/// </summary>
	public static string Screen () {
		StringBuilder screen = new StringBuilder ("----\n");
		List<Button> buttons = clickable ();
		foreach (GameObject g in shown) {
			Button button = g.GetComponent<Button> ();
			Image image = g.GetComponent<Image> ();
			Text text = g.GetComponent<Text> ();
			string label = text == null ? string.Empty : " \"" + text.text + "\"";
			if (label.Length > 0 && image == null && g.transform.parent.GetComponent<Button> () != null) {
				screen.Insert (screen.Length - 1, label);
				continue;
			}
			if (buttons.Contains (button)) label = " [" + (buttons.IndexOf (button) + 1) + "]" + label;
			if (image?.sprite != null) label += " <" + image.sprite.name + ">";
			if (image != null && image.color.a > 0 && (image.color.r < 1 || image.color.g < 1 || image.color.b < 1)) {
				label += " #" + ((int) Math.Round (image.color.r * 255)).ToString ("X2") + ((int) Math.Round (image.color.g * 255)).ToString ("X2") + ((int) Math.Round (image.color.b * 255)).ToString ("X2");
			}
			int depth = 0;
			for (Transform t = g.transform; t.gameObject != top; t = t.parent) depth++;
			if (button != null || label.Length > 0 || g.transform.children.Count (c => c.gameObject.activeSelf) > 1 || depth == 0) {
				screen.Append (new string (' ', 2 * depth) + g.name + label + "\n");
			}
		}
		return screen.ToString ();
	}
}
