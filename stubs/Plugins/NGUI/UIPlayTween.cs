// Stand-in for NGUI: UIPlayTween, plays the tweens of one tweenGroup on its target (and, with
// includeChildren, under it), and runs onFinished when all of them have ended.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	// The object whose tweens are played; this object when not set.
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public bool includeChildren = false;
	public bool resetOnPlay = false;
	// Forward plays as asked, Reverse the other way, Toggle turns each tween around.
	public Direction playDirection = Direction.Forward;
	public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
	public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	EventDelegate mTweenEnded;
	int mActive = 0;
	int mPlayedDirection = 1;

	public void Play()
	{
		Play(true);
	}

	public void Play(bool forward)
	{
		Play(forward, false);
	}

	// Game's addition: with includeInactive, also plays the tweens of inactive objects under the target.
	public void Play(bool forward, bool includeInactive)
	{
		GameObject go = Target();
		if (!go.activeSelf)
		{
			if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
			go.SetActive(true);
		}
		if (mTweenEnded == null) mTweenEnded = new EventDelegate(OnTweenEnded);

		int dir = forward ? 1 : -1;
		if (playDirection == Direction.Reverse) dir = -dir;
		mPlayedDirection = dir;
		mActive = 0;

		UITweener[] tweens = Tweens(go, includeInactive);
		for (int i = 0; i < tweens.Length; ++i)
		{
			UITweener tw = tweens[i];
			if (tw.tweenGroup != tweenGroup) continue;
			bool twForward = playDirection == Direction.Toggle ? tw.direction < 0 : dir > 0;
			tw.Play(twForward);
			if (resetOnPlay) tw.ResetToBeginning();
			++mActive;
			if (!tw.onFinished.Contains(mTweenEnded))
			{
				mTweenEnded.oneShot = true;
				tw.onFinished.Add(mTweenEnded);
			}
		}
	}

	// Game's addition: puts the group's tweens at their beginning (or, with toBeginning false, at their
	// end) without playing them.
	public void ResetTween(bool toBeginning = true, bool includeInactive = false)
	{
		UITweener[] tweens = Tweens(Target(), includeInactive);
		for (int i = 0; i < tweens.Length; ++i)
		{
			if (tweens[i].tweenGroup == tweenGroup) tweens[i].ResetTo(toBeginning ? 0f : 1f);
		}
	}

	// Game's addition: stops every tween on the target (of any group) where it stands.
	public void StopAll()
	{
		UITweener[] tweens = Tweens(Target(), true);
		for (int i = 0; i < tweens.Length; ++i)
		{
			tweens[i].enabled = false;
			if (mTweenEnded != null) tweens[i].onFinished.Remove(mTweenEnded);
		}
		mActive = 0;
	}

	GameObject Target()
	{
		return tweenTarget != null ? tweenTarget : gameObject;
	}

	UITweener[] Tweens(GameObject go, bool includeInactive)
	{
		return includeChildren ? go.GetComponentsInChildren<UITweener>(includeInactive) : go.GetComponents<UITweener>();
	}

	void OnTweenEnded()
	{
		if (mActive <= 0) return;
		if (--mActive > 0) return;
		EventDelegate.Execute(onFinished);
		if ((int)disableWhenFinished != 0 && (int)disableWhenFinished == mPlayedDirection) Target().SetActive(false);
	}
}
