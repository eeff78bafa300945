// Replacement for iTween (a Unity tweening library not served by any registry): written from the
// scripts' calls, not from its source. Each call adds one iTween component to the tweened object; it
// runs in its own Update (Time.deltaTime), so an object's tweens run side by side until done or
// stopped. Keys: time (default 1), delay, easeType/easetype (linear, easeInQuad, easeOutQuad,
// easeOutBack; default easeOutExpo), loopType "loop", onupdate, oncomplete (method names sent with
// SendMessage to the tweened object), islocal, position, x, y, z, from, to.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Value, Move, Scale, Rotate, RotateAdd, Shake }

	const float Epsilon = 1e-4f; // float sums of frame times reach a delay or a time within this

	Kind kind;
	Hashtable args;
	float time, delay, waited, elapsed;
	string ease, onupdate, oncomplete;
	bool loop, islocal, started, finished;
	float from, to;                    // ValueTo
	float[] start, end;                // x, y, z at the start and end (Shake: start and amounts)
	bool[] axes = new bool[3];         // which of x, y, z the tween changes

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }

	// Stops and removes every tween on that object (not its children); no oncomplete is sent.
	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>()) tween.Remove();
	}

	static void Launch(GameObject target, Hashtable given, Kind kind)
	{
		var args = new Hashtable(StringComparer.OrdinalIgnoreCase); // easeType and easetype alike
		foreach (DictionaryEntry e in given) args[e.Key] = e.Value;

		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.ease = args["easetype"] as string ?? "easeOutExpo";
		tween.loop = "loop".Equals(args["looptype"] as string, StringComparison.OrdinalIgnoreCase);
		tween.islocal = args["islocal"] is bool local && local;
		tween.onupdate = args["onupdate"] as string;
		tween.oncomplete = args["oncomplete"] as string;
		if (kind == Kind.Value)
		{
			tween.from = Convert.ToSingle(args["from"]);
			tween.to = Convert.ToSingle(args["to"]);
		}
	}

	void Update()
	{
		if (finished) return;
		float dt = Time.deltaTime;
		if (!started)
		{
			waited += dt;
			if (waited < delay - Epsilon) return;
			started = true;
			dt = Math.Max(0f, waited - delay);
			TakeStart();
		}
		elapsed += dt;
		if (elapsed < time - Epsilon) { Apply(elapsed / time); return; }
		if (loop && time > 0f)
		{
			elapsed = Math.Max(0f, elapsed - time);
			Apply(elapsed / time);
			return;
		}
		Apply(1f);
		Remove();
		if (oncomplete != null) gameObject.SendMessage(oncomplete, SendMessageOptions.DontRequireReceiver);
	}

	void Remove()
	{
		if (finished) return;
		finished = true;
		enabled = false;
		Destroy(this);
	}

	// Start values, taken when the delay ends; end values for the axes given.
	void TakeStart()
	{
		if (kind == Kind.Value) return;
		start = Get(Current());
		end = kind == Kind.RotateAdd || kind == Kind.Shake ? new float[3] : (float[])start.Clone();
		if (kind == Kind.Move && args["position"] is Vector3 position)
		{
			end = Get(position);
			axes[0] = axes[1] = axes[2] = true;
		}
		string[] names = { "x", "y", "z" };
		for (int i = 0; i < 3; i++)
		{
			if (!args.ContainsKey(names[i])) continue;
			end[i] = Convert.ToSingle(args[names[i]]);
			axes[i] = true;
		}
		for (int i = 0; i < 3; i++)
			if (kind == Kind.RotateAdd) end[i] += start[i];
			else if (kind == Kind.Rotate) // the short way round
				end[i] = start[i] + ((end[i] - start[i]) % 360f + 540f) % 360f - 180f;
	}

	// Sets the tweened values for a fraction p of the time (1: exactly the end).
	void Apply(float p)
	{
		float e = p >= 1f ? 1f : Ease(ease, p);
		if (kind == Kind.Value)
		{
			if (onupdate != null) gameObject.SendMessage(onupdate, p >= 1f ? to : from + (to - from) * e, SendMessageOptions.DontRequireReceiver);
			return;
		}
		if (!axes[0] && !axes[1] && !axes[2]) return; // no target: a timer
		float[] v = Get(Current());
		for (int i = 0; i < 3; i++)
		{
			if (!axes[i]) continue;
			if (kind == Kind.Shake) v[i] = p >= 1f ? start[i] : start[i] + UnityEngine.Random.Range(-end[i], end[i]);
			else v[i] = p >= 1f ? end[i] : start[i] + (end[i] - start[i]) * e;
		}
		var value = new Vector3(v[0], v[1], v[2]);
		if (kind == Kind.Move || kind == Kind.Shake) transform.position = value;
		else if (kind == Kind.Scale) transform.localScale = value;
		else if (islocal) transform.localEulerAngles = value;
		else transform.eulerAngles = value;
	}

	Vector3 Current()
	{
		if (kind == Kind.Move || kind == Kind.Shake) return transform.position;
		if (kind == Kind.Scale) return transform.localScale;
		return islocal ? transform.localEulerAngles : transform.eulerAngles;
	}

	static float[] Get(Vector3 v) { return new[] { v.x, v.y, v.z }; }

	static float Ease(string name, float t)
	{
		switch (name)
		{
			case "linear": return t;
			case "easeInQuad": return t * t;
			case "easeOutQuad": return t * (2f - t);
			case "easeOutBack": t -= 1f; return t * t * (2.70158f * t + 1.70158f) + 1f;
			default: return 1f - MathF.Pow(2f, -10f * t); // easeOutExpo
		}
	}
}
