// Stand-in for the NotificationCenter script: observers register by notification name, and a post calls
// the method of that name on each observer whose object is active, as Unity's SendMessage does.
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter {
	static NotificationCenter defaultCenter;
	readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>> ();

	public static NotificationCenter DefaultCenter => defaultCenter ??= new NotificationCenter ();

	public void AddObserver (Component observer, string name) {
		if (!observers.ContainsKey (name)) observers [name] = new List<Component> ();
		observers [name].Add (observer);
	}

	public void PostNotification (Component sender, string name) {
		foreach (Component observer in observers.GetValueOrDefault (name, new List<Component> ()).ToArray ()) {
			if (observer != null && observer.gameObject.activeInHierarchy) observer.call (name);
		}
	}
}
