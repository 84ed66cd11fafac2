/*
 * Base for frame animations: a subclass calls Init with its frame count, then Update steps the
 * frame index once every _ainmDeltaTime seconds while playing and hands each valid index to the
 * subclass's UpdateFrame. Style picks a loop, a single pass or back and forth; Play restarts from
 * the first frame and Stop freezes the current one.
 */
using UnityEngine;

public abstract class FrameAnimationBase : MonoBehaviour
{
	public Style _style = Style.Loop;
	public bool playAutomatically = true;
	public float _ainmDeltaTime = 0.5f;

	private int mAnimFrameCount=-1;//Init()中初始化
	private int mAnimIndex;
	private float mPassTime;
	private State mState;
	private bool mIsPlayingForward;

	protected void OnEnable()
	{
		// An index of -1 makes the next step land on frame 0.
		mAnimIndex = -1;
	}
	
	protected void Update()
	{
	    switch (mState)
	    {
            case State.Stoped:
                break;
            case State.Playing:
	            UpdateAnim();
                break;
	    }
	}

	protected void Init(int animFrameCount)
	{
		mAnimFrameCount = animFrameCount;
		if (playAutomatically)
		{
			mState = State.Playing;
		}
		else
		{
			mState = State.Stoped;
		}
	}
	protected void UpdateAnim()
	{
	    if (mAnimFrameCount < 0)
	    {
            Debug.LogError("Method Init() hasn't called !");
            return;
	    }

		mPassTime += Time.deltaTime;
		if (mPassTime > _ainmDeltaTime)
		{
			// Resetting to zero drops any overshoot, so at the default 0.5 s a 0.6 s gap still
			// yields one step.
			mPassTime = 0;
			if (UpdateFrameIndex())
			{
				if (mAnimIndex >= 0 && mAnimIndex < mAnimFrameCount)
				{
                	UpdateFrame(mAnimIndex);
				}
			}		
		}
	}

	protected bool UpdateFrameIndex()
	{
		//递增帧
		switch (_style)
		{
		case Style.Loop:
			// With 4 frames, index 3 becomes 4 % 4 = 0.
			mAnimIndex = ++mAnimIndex % mAnimFrameCount;
			break;
		case Style.Once:
			mAnimIndex++;
			if (mAnimIndex >= mAnimFrameCount)
			{
				return false;
			}
			break;
		case Style.PingPong:
			if (mIsPlayingForward)
			{
				mAnimIndex++;
				if (mAnimIndex >= mAnimFrameCount)
				{
					// On passing an end the direction flips, the index moves back by two and no
					// frame is drawn this tick.
					mIsPlayingForward = false;
					mAnimIndex -= 2;
					return false;
				}
			}
			else
			{
				mAnimIndex--;
				if (mAnimIndex < 0)
				{
					mIsPlayingForward = true;
					mAnimIndex += 2;
					return false;
				}
			}
			break;
		}
		return true;
	}

	//用户逻辑相关
	public void Play()
	{
		mAnimIndex = -1;
		mIsPlayingForward = true;
		mState = State.Playing;
	}
	public void Stop()
	{
		mState = State.Stoped;
	}

    public enum State
    {
        Playing,
        Stoped,
    }
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public abstract void UpdateFrame(int ainmIndex);
}
