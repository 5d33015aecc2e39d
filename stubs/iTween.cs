// A small working replacement of the iTween plug-in: only Hash and MoveTo along one axis, with the
// two easings that the scripts use. Each move is an iTween component that the engine's loop steps.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { easeInBack, easeOutBack }
	public enum LoopType { none }

	string axis;
	float from, to, time, delay, elapsed;
	EaseType easeType;
	bool moving;

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween>();
		tween.axis = args.ContainsKey("x") ? "x" : args.ContainsKey("y") ? "y" : "z";
		tween.to = (float)args[tween.axis];
		tween.time = (float)args["time"];
		tween.delay = args.ContainsKey("delay") ? (float)args["delay"] : 0;
		tween.easeType = (EaseType)args["easeType"];
	}

	void Update () {
		elapsed += Time.deltaTime;
		if (elapsed < delay) {
			return;
		}
		Vector3 position = transform.position;
		if (!moving) {
			moving = true;
			from = axis == "x" ? position.x : axis == "y" ? position.y : position.z;
		}
		float t = (elapsed - delay) / time, s = 1.70158f, value = to;
		if (t < 1) {
			float eased = easeType == EaseType.easeInBack ? t * t * ((s + 1) * t - s) : 1 + (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s);
			value = from + (to - from) * eased;
		} else {
			gameObject.components.Remove(this);
		}
		if (axis == "x") position.x = value; else if (axis == "y") position.y = value; else position.z = value;
		transform.position = position;
	}
}
