// Stand-in for iTween, the tweening library: MoveTo, RotateTo and ScaleTo move, turn or scale an
// object to the given values over "time" seconds after "delay", in local or world space
// ("islocal"), then send "onstart" and "oncomplete" to their targets (default: the moved object).
// The motion is linear whatever the ease type.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeInBounce
	}

	enum Kind { Move, Rotate, Scale }

	Kind kind;
	Hashtable args;
	float delay;
	float time = 1f;
	float elapsed;
	bool running;
	bool local;
	Vector3 from;
	Vector3 to;

	public static Hashtable Hash(params object[] pairs)
	{
		var table = new Hashtable();
		for (int i = 0; i + 1 < pairs.Length; i += 2) { table[pairs[i]] = pairs[i + 1]; }
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Kind.Move, args); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, Kind.Rotate, args); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Kind.Scale, args); }

	static void Launch(GameObject target, Kind kind, Hashtable args)
	{
		var tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.delay = Number(args, "delay", 0f);
		tween.time = Number(args, "time", 1f);
		tween.local = args["islocal"] is bool b && b;
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : fallback;
	}

	void Update()
	{
		if (args == null) { return; }
		if (!running)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) { return; }
			running = true;
			from = Current;
			// Only a scale vector for ScaleTo and the single x, y and z keys are read; iTween also
			// accepts a position or rotation given as a Vector3 or a Transform.
			to = kind == Kind.Scale && args["scale"] is Vector3 v ? v : new Vector3(Number(args, "x", from.x), Number(args, "y", from.y), Number(args, "z", from.z));
			Send("onstart");
		}
		elapsed += Time.deltaTime;
		float t = time <= 0f ? 1f : Mathf.Clamp01(elapsed / time);
		Current = Vector3.Lerp(from, to, t);
		if (t >= 1f)
		{
			var finished = args;
			args = null;
			Destroy(this);
			SendTo(finished, "oncomplete", gameObject);
		}
	}

	Vector3 Current
	{
		get
		{
			if (kind == Kind.Scale) { return transform.localScale; }
			if (kind == Kind.Rotate) { return local ? transform.localEulerAngles : transform.eulerAngles; }
			return local ? transform.localPosition : transform.position;
		}
		set
		{
			if (kind == Kind.Scale) { transform.localScale = value; }
			else if (kind == Kind.Rotate) { if (local) { transform.localEulerAngles = value; } else { transform.eulerAngles = value; } }
			else if (local) { transform.localPosition = value; }
			else { transform.position = value; }
		}
	}

	void Send(string key) { SendTo(args, key, gameObject); }

	static void SendTo(Hashtable args, string key, GameObject self)
	{
		if (!(args[key] is string method)) { return; }
		var target = args[key + "target"] as GameObject ?? self;
		// No argument goes with the message here, while iTween passes the matching onstartparams
		// or oncompleteparams value.
		target.SendMessage(method, null, SendMessageOptions.DontRequireReceiver);
	}
}
