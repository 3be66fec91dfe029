// Stand-in for Unity's UI package (UnityEngine.UI): Text, Image, Button and SpriteState, holding what the
// scripts set so that the host can print the screen and click the buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = string.Empty;
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;

		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) {
			float from = color.a;
			Engine.tween (gameObject, duration, t => color.a = from + (alpha - from) * t);
		}
	}

	public struct SpriteState {
		public Sprite pressedSprite;
	}

	public class Button : Behaviour {
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
		public SpriteState spriteState;

		public class ButtonClickedEvent {
			internal List<Action> listeners = new List<Action> ();

			public void AddListener (Action call) => listeners.Add (call);

			public void RemoveAllListeners () => listeners.Clear ();

			public void Invoke () {
				foreach (Action call in listeners.ToArray ()) call ();
			}
		}
	}
}
