// Stand-in for iTween (the tweening plug-in): MoveTo and RotateBy add an iTween component to the
// object, which moves or turns it a little every frame (Update) for the given time, then removes
// itself. A new move replaces a move still running on the object, and a new turn a turn.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutCubic,
	}

	private enum Kind
	{
		Move,
		Rotate,
	}

	private Kind mKind;
	private EaseType mEase;
	private float mTime;
	private float mElapsed;

	// Move: the points passed through, from where the object was; and the length up to each.
	private Vector3[] mPoints;
	private float[] mLengths;

	// Rotate: the Euler angles at the start, and the degrees to add.
	private Vector3 mStartAngles;
	private Vector3 mAngles;

	/// <summary>The arguments as name, value, name, value, ...</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	/// <summary>Moves the object to the world position in time seconds.</summary>
	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	/// <summary>
	/// Moves the object in world space, to "position" (Vector3) or along "path" (Vector3[]),
	/// in "time" seconds, eased by "easetype" (EaseType, linear when not given).
	/// </summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 start = target.transform.position;
		Vector3[] points;
		if (args.Contains("path"))
		{
			Vector3[] path = (Vector3[])args["path"];
			points = new Vector3[path.Length + 1];
			points[0] = start;
			path.CopyTo(points, 1);
		}
		else
		{
			points = new Vector3[] { start, (Vector3)args["position"] };
		}
		iTween tween = Begin(target, Kind.Move, args);
		tween.mPoints = points;
		tween.mLengths = new float[points.Length];
		for (int i = 1; i < points.Length; ++i)
		{
			tween.mLengths[i] = tween.mLengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
		}
	}

	/// <summary>Turns the object by amount whole turns about each axis (x, y, z) in time seconds.</summary>
	public static void RotateBy(GameObject target, Vector3 amount, float time)
	{
		iTween tween = Begin(target, Kind.Rotate, Hash("time", time));
		tween.mStartAngles = target.transform.localEulerAngles;
		tween.mAngles = amount * 360f;
	}

	private static iTween Begin(GameObject target, Kind kind, Hashtable args)
	{
		foreach (iTween running in target.GetComponents<iTween>())
		{
			if (running.mKind == kind)
			{
				Destroy(running);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.mKind = kind;
		tween.mTime = args.Contains("time") ? System.Convert.ToSingle(args["time"]) : 0f;
		tween.mEase = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
		return tween;
	}

	void Update()
	{
		mElapsed += Time.deltaTime;
		float t = mTime > 0f ? Mathf.Clamp01(mElapsed / mTime) : 1f;
		Apply(Ease(t));
		if (t >= 1f)
		{
			Destroy(this);
		}
	}

	private void Apply(float t)
	{
		if (mKind == Kind.Rotate)
		{
			transform.localEulerAngles = mStartAngles + mAngles * t;
			return;
		}
		float total = mLengths[mLengths.Length - 1];
		if (total <= 0f)
		{
			transform.position = mPoints[mPoints.Length - 1];
			return;
		}
		float at = total * t;
		int i = 1;
		while (i < mPoints.Length - 1 && mLengths[i] < at)
		{
			++i;
		}
		float segment = mLengths[i] - mLengths[i - 1];
		float along = segment > 0f ? (at - mLengths[i - 1]) / segment : 1f;
		transform.position = Vector3.Lerp(mPoints[i - 1], mPoints[i], along);
	}

	private float Ease(float t)
	{
		switch (mEase)
		{
			case EaseType.easeInOutCubic:
				if (t < 0.5f)
				{
					return 4f * t * t * t;
				}
				float u = 2f * t - 2f;
				return 0.5f * u * u * u + 1f;
			default:
				return t;
		}
	}
}
