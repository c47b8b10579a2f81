// Replacement of the iTween plugin, written from what the HUD calls: MoveTo and ScaleTo with
// x, y, z, time, delay, easeType, loopType (none), oncomplete and oncompletetarget, in scaled game time
// unless ignoretimescale is true.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInBack, easeOutBack }
	public enum LoopType { none }

	static readonly string[] axes = { "x", "y", "z" };
	Hashtable args;
	bool scale, running;
	float elapsed;
	Vector3 from;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}
	public static void MoveTo(GameObject target, Hashtable args) { target.AddComponent<iTween>().set(args, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { target.AddComponent<iTween>().set(args, true); }
	void set(Hashtable args, bool scale)
	{
		this.args = args;
		this.scale = scale;
	}

	float number(string key, float otherwise) { return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise; }

	Vector3 current
	{
		get { return scale ? transform.localScale : transform.position; }
		set { if (scale) transform.localScale = value; else transform.position = value; }
	}

	static float ease(EaseType type, float t)
	{
		const float s = 1.70158f;
		if (type == EaseType.easeInBack) return t * t * ((s + 1) * t - s);
		if (type == EaseType.easeOutBack) return (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s) + 1;
		return t;
	}

	/// <summary>After the delay, takes the named axes from where they are then to their values over the time.</summary>
	void Update()
	{
		elapsed += args.Contains("ignoretimescale") && (bool)args["ignoretimescale"] ? Time.unscaledDeltaTime : Time.deltaTime;
		float delay = number("delay", 0), time = number("time", 1);
		if (elapsed < delay) return;
		if (!running) from = current;
		running = true;
		float t = time > 0 ? Mathf.Clamp01((elapsed - delay) / time) : 1;
		float e = ease(args.Contains("easeType") ? (EaseType)args["easeType"] : EaseType.linear, t);
		Vector3 v = current;
		for (int i = 0; i < 3; i++)
			if (args.Contains(axes[i])) v[i] = from[i] + (number(axes[i], 0) - from[i]) * e;
		current = v;
		if (t < 1) return;
		Destroy(this);
		if (args.Contains("oncomplete"))
			(args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject).SendMessage((string)args["oncomplete"]);
	}
}
