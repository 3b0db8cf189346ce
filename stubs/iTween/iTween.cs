// Stand-in for iTween, the tweening library: a small working replacement for the calls the game
// makes (MoveTo by position or along a path, ColorTo, ValueTo with onupdate, Hash, EaseType,
// CameraFadeDestroy). Each tween is a component on its target that moves the value over frames
// in scaled time and removes itself at the end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// Only three ease types here; iTween has many more.
	/// </summary>
	public enum EaseType { linear, easeInOutCubic, easeOutExpo }

	Action<float> apply;
	float duration, elapsed;
	EaseType ease;

	public static Hashtable Hash(params object[] args)
	{
		var h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			h[args[i]] = args[i + 1];
		}
		return h;
	}

	static float Float(Hashtable args, string key, float otherwise)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
	}

	/// <summary>
	/// Keys other than time, speed and easetype, such as delay or oncomplete, are ignored here,
	/// unlike iTween; a string easetype, which iTween accepts, fails the cast.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, float distance, Action<float> apply)
	{
		var tween = target.AddComponent<iTween>();
		tween.apply = apply;
		tween.duration = args.Contains("speed") ? distance / Float(args, "speed", 1) : Float(args, "time", 1);
		tween.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		var points = new List<Vector3> { target.transform.position };
		var path = args["path"];
		if (path is Transform[])
		{
			points.AddRange(((Transform[])path).Select(t => t.position));
		}
		else if (path is Vector3[])
		{
			points.AddRange((Vector3[])path);
		}
		else
		{
			var to = args["position"];
			points.Add(to is Transform ? ((Transform)to).position : (Vector3)to);
		}
		var lengths = new float[points.Count];
		for (int i = 1; i < points.Count; i++)
		{
			lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
		}
		float total = lengths[points.Count - 1];
		// A path is followed in straight segments between its points, unlike iTween, which moves
		// along a curve through them.
		Launch(target, args, total, t =>
		{
			float d = t * total;
			int i = 1;
			while (i < points.Count - 1 && lengths[i] < d)
			{
				i++;
			}
			float span = lengths[i] - lengths[i - 1];
			target.transform.position = Vector3.LerpUnclamped(points[i - 1], points[i], span <= 0 ? 1 : (d - lengths[i - 1]) / span);
		});
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		var renderers = target.GetComponentsInChildren<SpriteRenderer>();
		var from = renderers.Select(r => r.color).ToArray();
		Launch(target, args, 1, t =>
		{
			for (int i = 0; i < renderers.Length; i++)
			{
				var c = from[i];
				var to = new Color(Float(args, "r", c.r), Float(args, "g", c.g), Float(args, "b", c.b), Float(args, "a", c.a));
				renderers[i].color = Color.Lerp(c, to, t);
			}
		});
	}

	public static void ValueTo(GameObject target, Hashtable args)
	{
		float from = Float(args, "from", 0), to = Float(args, "to", 0);
		string onUpdate = args["onupdate"] as string;
		Launch(target, args, Mathf.Abs(to - from), t =>
		{
			if (onUpdate != null)
			{
				target.SendMessage(onUpdate, from + (to - from) * t, SendMessageOptions.DontRequireReceiver);
			}
		});
	}

	// The camera fade draws nothing here, so there is nothing to remove.
	public static void CameraFadeDestroy() { }

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration <= 0 ? 1 : Mathf.Clamp01(elapsed / duration);
		apply(Eased(t));
		if (t >= 1)
		{
			Destroy(this);
		}
	}

	float Eased(float t)
	{
		switch (ease)
		{
			case EaseType.easeInOutCubic:
				return t < 0.5f ? 4 * t * t * t : 1 - Mathf.Pow(-2 * t + 2, 3) / 2;
			case EaseType.easeOutExpo:
				return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
			default:
				return t;
		}
	}
}
