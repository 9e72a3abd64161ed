// Replacement for the iTween tweening library: MoveTo and ValueTo over game time, with the elastic eases.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { easeInElastic, easeOutElastic }

	Hashtable args;
	Func<float, float> ease = t => t;
	Vector3 start;
	float elapsed;

	public static Hashtable Hash (params object[] args) {
		var hash = new Hashtable ();
		for (int i = 0; i + 1 < args.Length; i += 2)
			hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo (GameObject target, Hashtable args) => Launch (target, args).start = target.transform.position;

	public static void ValueTo (GameObject target, Hashtable args) => Launch (target, args);

	static iTween Launch (GameObject target, Hashtable args) {
		var tween = target.AddComponent<iTween> ();
		tween.args = args;
		if (args["easeType"] is EaseType type)
			tween.ease = type == EaseType.easeInElastic ? EaseInElastic : EaseOutElastic;
		return tween;
	}

	static float EaseInElastic (float t) => -MathF.Pow (2, 10 * t - 10) * MathF.Sin ((t * 10 - 10.75f) * 2 * MathF.PI / 3);

	static float EaseOutElastic (float t) => MathF.Pow (2, -10 * t) * MathF.Sin ((t * 10 - 0.75f) * 2 * MathF.PI / 3) + 1;

	void Update () {
		elapsed += Time.deltaTime;
		float time = Convert.ToSingle (args["time"]);
		bool done = elapsed + 1e-3f >= time;
		float t = ease (Math.Min (elapsed / time, 1));
		if (args["position"] is Vector3 position)
			transform.position = done ? position : Vector3.LerpUnclamped (start, position, t);
		else {
			Vector2 from = (Vector2) args["from"], to = (Vector2) args["to"];
			Engine.Send ((GameObject) args["onupdatetarget"], (string) args["onupdate"], done ? to : Vector2.LerpUnclamped (from, to, t));
		}
		if (done)
			gameObject.components.Remove (this);
	}
}
