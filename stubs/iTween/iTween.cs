// Stand-in for iTween (Bob Berkebile's tweening library): MoveTo / MoveBy / ScaleTo run for real as an iTween component on the target, eased over Time.deltaTime.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInBack, easeInCubic, easeInOutBack, easeOutBack, easeOutQuad }

	static readonly List<iTween> running = new List<iTween>();

	string type, method;
	Hashtable args;
	float time, delay, runningTime, lastEased;
	EaseType easeType;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i].ToString().ToLower()] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }

	/// <summary>
	/// Reads only time, delay and easetype here, plus position, scale or x/y/z when the tween
	/// starts; other keys such as oncomplete or looptype are ignored, unlike iTween, which honors
	/// them.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.method = method;
		tween.args = args;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		// Casts straight to EaseType, so an ease type given as a string throws here, while iTween
		// also accepts string names.
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
	}

	void Update()
	{
		if (args == null)
			return;
		if (!running.Contains(this))
		{
			delay -= Time.deltaTime;
			if (delay > 0f)
				return;
			Begin();
		}
		runningTime += Time.deltaTime;
		float t = time > 0f ? Mathf.Clamp01(runningTime / time) : 1f;
		Apply(t < 1f ? Ease(easeType, t) : 1f);
		if (t >= 1f)
			Stop();
	}

	// A newer tween of the same kind on the same object replaces a running one, as in iTween.
	void Begin()
	{
		foreach (iTween other in running.ToArray())
			if (other == null || (other.gameObject == gameObject && other.type == type && other.method == method))
				other.Stop();
		running.Add(this);
		if (type == "scale")
		{
			from = transform.localScale;
			to = (Vector3)args["scale"];
		}
		else if (method == "to")
		{
			from = transform.position;
			to = (Vector3)args["position"];
		}
		else
			to = new Vector3(Amount("x"), Amount("y"), Amount("z"));
	}

	void Stop()
	{
		running.Remove(this);
		args = null;
		Destroy(this);
	}

	void OnDestroy()
	{
		running.Remove(this);
	}

	float Amount(string axis)
	{
		return args.Contains(axis) ? Convert.ToSingle(args[axis]) : 0f;
	}

	void Apply(float eased)
	{
		if (type == "scale")
			transform.localScale = from + (to - from) * eased;
		else if (method == "to")
			transform.position = from + (to - from) * eased;
		else
			transform.Translate(to * (eased - lastEased));
		lastEased = eased;
	}

	static float Ease(EaseType ease, float t)
	{
		const float s = 1.70158f;
		switch (ease)
		{
		case EaseType.easeInBack: return t * t * ((s + 1f) * t - s);
		case EaseType.easeInCubic: return t * t * t;
		case EaseType.easeOutBack: t -= 1f; return t * t * ((s + 1f) * t + s) + 1f;
		case EaseType.easeOutQuad: return -t * (t - 2f);
		case EaseType.easeInOutBack:
			const float s2 = s * 1.525f;
			t *= 2f;
			if (t < 1f)
				return 0.5f * (t * t * ((s2 + 1f) * t - s2));
			t -= 2f;
			return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
		}
		return t;
	}
}
