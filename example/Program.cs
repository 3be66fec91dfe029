// The start: loads the scene, prints the screen, then reads typed lines ("wait N", or a button's name or
// number) and prints the screen after each. PlayerPrefs are kept between runs.
using System;

Host.Start ();
Console.Write (Host.Screen ());
for (string line; (line = Console.ReadLine ()) != null;) {
	Host.Input (line);
	Console.Write (Host.Screen ());
}
