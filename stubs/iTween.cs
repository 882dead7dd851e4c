// Stand-in for the iTween tween plug-in, written from the scripts' calls: MoveTo, MoveFrom, ScaleTo,
// RotateFrom and RotateBy with x, y, z or position, time, delay, loopType (loop, pingPong) and
// onComplete, onCompleteTarget, onCompleteParams. Each tween is a component on the object it moves
// and runs in scaled time; only the axes it names change. Every ease is taken as linear.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string kind;
	Hashtable args;
	bool from;
	bool by;
	Vector3 start, end;
	bool[] axes = new bool[3];
	float time, delay, elapsed;
	string loopType = "none";
	bool running, finished;

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) h[((string)pairs[i]).ToLower()] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { launch(target, "move", args, false, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { launch(target, "move", args, true, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, "scale", args, false, false); }
	public static void RotateFrom(GameObject target, Hashtable args) { launch(target, "rotate", args, true, false); }
	/// <summary>Amounts are whole turns: x 1 turns 360 degrees about x.</summary>
	public static void RotateBy(GameObject target, Hashtable args) { launch(target, "rotate", args, false, true); }

	static float number(object o) { return Convert.ToSingle(o); }

	static void launch(GameObject target, string kind, Hashtable args, bool from, bool by)
	{
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.args = args;
		t.from = from;
		t.by = by;
		t.time = args.ContainsKey("time") ? number(args["time"]) : 1;
		t.delay = args.ContainsKey("delay") ? number(args["delay"]) : 0;
		if (args.ContainsKey("looptype")) t.loopType = (string)args["looptype"];
		// A From tween jumps to the given values at once and runs back to where the object was.
		if (from)
		{
			t.end = t.current;
			t.start = t.given(t.end);
			t.current = t.mix(t.start, t.current);
			t.running = true;
		}
	}

	/// <summary>The values the call names, over base (by: added to it, in turns).</summary>
	Vector3 given(Vector3 b)
	{
		float[] v = { b.x, b.y, b.z };
		string[] names = { "x", "y", "z" };
		Vector3 p = args.ContainsKey("position") ? (Vector3)args["position"] : b;
		for (int i = 0; i < 3; i++)
		{
			axes[i] = args.ContainsKey("position") || args.ContainsKey(names[i]);
			if (args.ContainsKey(names[i])) v[i] = by ? v[i] + number(args[names[i]]) * 360 : number(args[names[i]]);
			else if (args.ContainsKey("position")) v[i] = i == 0 ? p.x : i == 1 ? p.y : p.z;
		}
		return new Vector3(v[0], v[1], v[2]);
	}

	/// <summary>The tweened axes from value, the others from now.</summary>
	Vector3 mix(Vector3 value, Vector3 now)
	{
		return new Vector3(axes[0] ? value.x : now.x, axes[1] ? value.y : now.y, axes[2] ? value.z : now.z);
	}

	Vector3 current
	{
		get { return kind == "move" ? transform.position : kind == "scale" ? transform.localScale : transform.eulerAngles; }
		set
		{
			if (kind == "move") transform.position = value;
			else if (kind == "scale") transform.localScale = value;
			else transform.eulerAngles = value;
		}
	}

	void Update()
	{
		if (finished) return;
		float dt = Time.deltaTime;
		if (delay > 0)
		{
			delay -= dt;
			if (delay > 0) return;
			dt = -delay;
		}
		if (!running)
		{
			start = current;
			end = given(start);
			running = true;
		}
		elapsed += dt;
		if (loopType != "none" && time > 0)
		{
			while (elapsed >= time)
			{
				elapsed -= time;
				if (loopType == "pingPong")
				{
					Vector3 s = start;
					start = end;
					end = s;
				}
			}
		}
		float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1;
		current = mix(start + (end - start) * t, current);
		if (loopType == "none" && t >= 1) finished = true;
	}

	/// <summary>Once every tween has moved in this frame, a finished one calls its onComplete.</summary>
	void LateUpdate()
	{
		if (!finished) return;
		Destroy(this);
		if (!args.ContainsKey("oncomplete")) return;
		GameObject target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
		target.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
	}
}
