// Stand-in for NGUI: TweenTransform, moves, turns and scales its object from the `from` transform's
// pose to the `to` transform's.
using UnityEngine;

public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	// With no `from`, the tween starts from the pose the object had when it began.
	bool mHasStart;
	Vector3 mStartPos;
	Vector3 mStartScale;
	Quaternion mStartRot;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		Transform t = transform;
		if (from != null)
		{
			t.position = from.position * (1f - factor) + to.position * factor;
			t.localScale = from.localScale * (1f - factor) + to.localScale * factor;
			t.rotation = Quaternion.Slerp(from.rotation, to.rotation, factor);
		}
		else
		{
			if (!mHasStart)
			{
				mHasStart = true;
				mStartPos = t.position;
				mStartScale = t.localScale;
				mStartRot = t.rotation;
			}
			t.position = mStartPos * (1f - factor) + to.position * factor;
			t.localScale = mStartScale * (1f - factor) + to.localScale * factor;
			t.rotation = Quaternion.Slerp(mStartRot, to.rotation, factor);
		}
	}
}
