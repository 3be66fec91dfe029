// Stand-in for the LeanTween tweening library: scale, moveLocalX and moveLocal move a GameObject's
// transform over their time on the engine's clock; setEase picks the curve.
using UnityEngine;

public enum LeanTweenType {
	linear,
	easeOutBack
}

public class LTDescr {
	internal LeanTweenType ease;

	public LTDescr setEase (LeanTweenType ease) {
		this.ease = ease;
		return this;
	}
}

public static class LeanTween {
	public static LTDescr scale (GameObject gameObject, Vector3 to, float time) {
		Vector3 from = gameObject.transform.localScale;
		return run (gameObject, time, t => gameObject.transform.localScale = lerp (from, to, t));
	}

	public static LTDescr moveLocalX (GameObject gameObject, float to, float time) {
		Vector3 from = gameObject.transform.localPosition;
		return run (gameObject, time, t => gameObject.transform.localPosition.x = from.x + (to - from.x) * t);
	}

	public static LTDescr moveLocal (GameObject gameObject, Vector3 to, float time) {
		Vector3 from = gameObject.transform.localPosition;
		return run (gameObject, time, t => gameObject.transform.localPosition = lerp (from, to, t));
	}

	static Vector3 lerp (Vector3 from, Vector3 to, float t) =>
		new Vector3 (from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);

	static LTDescr run (GameObject gameObject, float time, System.Action<float> apply) {
		LTDescr tween = new LTDescr ();
		// easeOutBack overshoots a little before it settles on the end value.
		Engine.tween (gameObject, time, t => apply (tween.ease == LeanTweenType.easeOutBack ? 1 + 2.70158f * (t - 1) * (t - 1) * (t - 1) + 1.70158f * (t - 1) * (t - 1) : t));
		return tween;
	}
}
