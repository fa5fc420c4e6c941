// Stand-in for the iTween library: a tween component on the target, advanced each Update by
// Time.deltaTime, that reaches its target over "time" after "delay" and sends its callbacks.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutCubic,
		easeOutQuint,
		easeOutExpo,
		easeInOutCirc,
		easeInOutBack,
		easeOutBounce,
		easeOutElastic
	}

	enum Kind { MoveTo, MoveBy, ScaleTo, RotateTo, RotateBy, FadeTo, ValueTo, Shake, Punch }

	Kind kind;
	Hashtable args;
	float time, delay, elapsed;
	bool started, stopped, unscaled, local;
	EaseType ease;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateTo); }
	public static void RotateTo(GameObject target, Vector3 rotation, float time) { RotateTo(target, Hash("rotation", rotation, "time", time)); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.FadeTo); }
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ValueTo); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Shake); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, Kind.Punch); }

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.Dispose();
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		// Real iTween can take "speed" in place of "time"; this stub ignores "speed", so a tween
		// given only a speed runs for the one-second default.
		tween.time = tween.Number("time", 1f);
		tween.delay = tween.Number("delay", 0f);
		tween.unscaled = tween.args["ignoretimescale"] is bool && (bool)tween.args["ignoretimescale"];
		tween.local = tween.args["islocal"] is bool && (bool)tween.args["islocal"];
		object e = tween.args["easetype"];
		tween.ease = e is EaseType ? (EaseType)e : EaseType.easeOutExpo;
		if (e is string && !Enum.TryParse((string)e, true, out tween.ease))
			tween.ease = EaseType.linear;
	}

	float Number(string key, float fallback)
	{
		object v = args[key];
		return v == null ? fallback : Convert.ToSingle(v);
	}

	Vector3 Target(Vector3 current, string key)
	{
		if (args[key] is Vector3)
			current = (Vector3)args[key];
		return new Vector3(Number("x", current.x), Number("y", current.y), Number("z", current.z));
	}

	Vector3 Amount(float unit)
	{
		return Target(Vector3.zero, "amount") * unit;
	}

	void Update()
	{
		if (stopped)
			return;
		elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!started)
		{
			Begin();
			if (stopped)
				return;
		}
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		Apply(t);
		// Real iTween repeats on a "looptype" of loop or pingPong; here that key is ignored, and a
		// tween ends and is destroyed once t reaches 1.
		if (t >= 1f)
		{
			Dispose();
			Callback("oncomplete", null);
		}
	}

	void Begin()
	{
		started = true;
		if (kind != Kind.ValueTo)
		{
			foreach (iTween other in GetComponents<iTween>())
			{
				if (other == this || other.stopped || !other.started || other.kind != kind)
					continue;
				if (SameArgs(other.args))
				{
					Dispose();
					return;
				}
				other.Dispose();
			}
		}
		Transform tr = transform;
		switch (kind)
		{
			case Kind.MoveTo:
				from = local ? tr.localPosition : tr.position;
				to = Target(from, "position");
				break;
			case Kind.MoveBy:
				from = tr.position;
				to = from + tr.TransformDirection(Amount(1f));
				break;
			case Kind.ScaleTo:
				from = tr.localScale;
				to = Target(from, "scale");
				break;
			case Kind.RotateTo:
				from = local ? tr.localEulerAngles : tr.eulerAngles;
				to = Target(from, "rotation");
				to = from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));
				break;
			case Kind.RotateBy:
				from = tr.localEulerAngles;
				to = from + Amount(360f);
				break;
			case Kind.ValueTo:
				// Real iTween ValueTo also tweens Vector2, Vector3, Color and Rect values; here
				// "from" and "to" go through Convert.ToSingle, which throws for a Vector3.
				from = new Vector3(Number("from", 0f), 0f, 0f);
				to = new Vector3(Number("to", 0f), 0f, 0f);
				break;
			case Kind.Shake:
				from = tr.position;
				to = Amount(1f);
				break;
			case Kind.Punch:
				from = tr.localPosition;
				to = Amount(1f);
				break;
		}
		Callback("onstart", null);
	}

	void Apply(float t)
	{
		Transform tr = transform;
		Vector3 v = from + (to - from) * Ease(t);
		// FadeTo has no case below, so it only keeps time and sends callbacks; real iTween changes
		// the alpha of the target's material colour.
		switch (kind)
		{
			case Kind.MoveTo:
				if (local) tr.localPosition = v; else tr.position = v;
				break;
			case Kind.MoveBy:
				tr.position = v;
				break;
			case Kind.ScaleTo:
				tr.localScale = v;
				break;
			case Kind.RotateTo:
				if (local) tr.localEulerAngles = v; else tr.eulerAngles = v;
				break;
			case Kind.RotateBy:
				tr.localEulerAngles = v;
				break;
			case Kind.ValueTo:
				Callback("onupdate", v.x);
				return;
			case Kind.Shake:
				float k = 1f - t;
				tr.position = t < 1f ? from + new Vector3(UnityEngine.Random.Range(-to.x, to.x), UnityEngine.Random.Range(-to.y, to.y), UnityEngine.Random.Range(-to.z, to.z)) * k : from;
				break;
			case Kind.Punch:
				tr.localPosition = from + to * (Mathf.Sin(t * Mathf.PI * 3f) * (1f - t));
				break;
		}
		Callback("onupdate", null);
	}

	float Ease(float t)
	{
		switch (ease)
		{
			case EaseType.easeInQuad: return t * t;
			case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
			case EaseType.easeOutQuint: return 1f - Mathf.Pow(1f - t, 5f);
			case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInOutCirc:
				return t < 0.5f ? (1f - Mathf.Sqrt(1f - 4f * t * t)) / 2f : (Mathf.Sqrt(1f - Mathf.Pow(2f - 2f * t, 2f)) + 1f) / 2f;
			case EaseType.easeInOutBack:
				const float c = 1.70158f * 1.525f;
				float u = 2f * t;
				return u < 1f ? u * u * ((c + 1f) * u - c) / 2f : ((u - 2f) * (u - 2f) * ((c + 1f) * (u - 2f) + c) + 2f) / 2f;
			case EaseType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case EaseType.easeOutElastic:
				return t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * 2f * Mathf.PI / 3f) + 1f;
		}
		return t;
	}

	bool SameArgs(Hashtable other)
	{
		if (other.Count != args.Count)
			return false;
		foreach (DictionaryEntry e in args)
			if (!other.ContainsKey(e.Key) || !Equals(other[e.Key], e.Value))
				return false;
		return true;
	}

	void Callback(string name, object value)
	{
		string method = args[name] as string;
		if (method == null)
			return;
		GameObject target = args[name + "target"] as GameObject;
		if (ReferenceEquals(target, null))
			target = gameObject;
		if (target == null)
			return;
		if (args.ContainsKey(name + "params"))
			value = args[name + "params"];
		target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
	}

	void Dispose()
	{
		stopped = true;
		Destroy(this);
	}
}
