/*
 * Moves a pick-up effect toward a player, identified by cid, until it arrives, the player or
 * target point is gone, or 10000 ms pass. Tick returns true when the flight is over, and Release
 * removes the effect. On arrival, the reach effect is bound to the player's hang point, and for
 * the host player with a money amount, a gain-money bubble is shown.
 */
using System;
using BelraVex;
using UnityEngine;

public class UEMatterPickFly
{
    /// <summary>
    /// The fly effect becomes visible here. A null effect makes the first Tick return true.
    /// </summary>
    public UEMatterPickFly(long cid, BelraVex.UEEffect flyeft, string reacheftpath)
    {
        mCntPickFly.period = 10000;
        mCntPickFly.Reset(false);

        mDestCID = cid;
        mFlyEffect = flyeft;
        mReachEffectPath = reacheftpath;
        if (mFlyEffect != null)
        {
            mFlyEffect.Visible = true;
        }
    }

    /// <summary>
    /// Units per second; Tick scales it by deltime in milliseconds.
    /// </summary>
    private const float FLY_SPEED = 12f;
    /// <summary>
    /// The flight stops this far from the target point.
    /// </summary>
    private const float TOUCH_DIST = 0.3f;
    private const float DEST_DEFAUTE_HEIGHT = 1.5f;
    private const int MAX_FLY_COUNT = 10000;

    private long mDestCID;
    private BelraVex.UEEffect mFlyEffect;
    private string mReachEffectPath;
    private uint mMoneyAmount;

    private UnityEngine.Transform mDestTransform;

    private UECounter mCntPickFly = new UECounter();

    public uint MoneyAmount
    {
        get { return mMoneyAmount; }
        set { mMoneyAmount = value; }
    }


    /// <summary>
    /// Looks up the target player on every call and picks the hang point nearest the effect's
    /// current position, so the target point can change during flight. Any missing link leaves it
    /// null.
    /// </summary>
    private void UpdateDestTransform()
    {
        if (mFlyEffect == null)
        {
            return;
        }

        UEPlayerMan tPlayerMan = UEGlobal.GetPlayerMan();
        UEPlayer tPlayer = tPlayerMan == null ? null : tPlayerMan.GetPlayer(mDestCID, 0, false);
        BelraVex.UEActorEntity tActor = tPlayer == null ? null : tPlayer.GetActiveEntity(true);
        mDestTransform = (tActor != null) ? tActor.GetNearestBJHangPoint(mFlyEffect.Position) : null;
    }

    /// <summary>
    /// Each step covers 0.001 * deltime * FLY_SPEED, so 50 ms gives 0.6 units. If a step would pass
    /// the point TOUCH_DIST short of the target, the effect is placed exactly there: 1.0 away with
    /// a 1.2 step ends 0.3 away.
    /// </summary>
    public bool Tick(uint deltime)
    {
        mCntPickFly.IncCounter(deltime);
        if (mCntPickFly.IsFull() || mFlyEffect == null)
        {
            return true;
        }

        UpdateDestTransform();
        if (mDestTransform == null)
        {
            return true;
        }
        Vector3 vecCurPos = mFlyEffect.Position;
        Vector3 vecDestFlyPos = mDestTransform.position - vecCurPos;
        // vecDestFlyPos becomes the unit direction, and fDist the distance to the target.
        float fDist = UEMathUtil.Normalize(ref vecDestFlyPos);
        if (fDist <= TOUCH_DIST)
        {
            PlayReachEffect();
            return true;
        }
        float fFlyDist = 0.001f * deltime * FLY_SPEED;
        if (fFlyDist > (fDist - TOUCH_DIST))
        {
            // 最后一次
            mFlyEffect.Position = vecCurPos + (fDist - TOUCH_DIST) * vecDestFlyPos;
            PlayReachEffect();
            return true;
        }
        float fGroundHeight = UEGlobal.GetCurWorld().GetGroundHeight(mFlyEffect.Position);
        Vector3 vecNewPos = vecCurPos + fFlyDist * vecDestFlyPos;
        // The new position stays at least 0.2 above the ground measured under the current
        // position.
        UEMathUtil.ClampFloor(ref vecNewPos.y, fGroundHeight + 0.2f);
        mFlyEffect.Position = vecNewPos;
        mFlyEffect.Rotation = Quaternion.LookRotation(vecDestFlyPos);
        return false;
    }

    /// <summary>
    /// Skipped without a reach path, target point or target actor.
    /// </summary>
    public void PlayReachEffect()
    {
        if (string.IsNullOrEmpty(mReachEffectPath) || mDestTransform == null)
        {
            return;
        }

        UEPlayer tDestPlayer = UEGlobal.GetPlayer(mDestCID, 0, false);
        BelraVex.UEActorEntity tDestActor = tDestPlayer == null ? null : tDestPlayer.GetActiveEntity(true);
        if (tDestActor == null)
        {
            return;
        }

        EffectParam tParam = new EffectParam();
        tParam.Name = mReachEffectPath;
        tParam.BindTransform = mDestTransform;
        tParam.CanRelease = true;
        tParam.StayType = ASSET_STAY_TYPE.SCENE_LIEF;
        UEGlobal.AddEntityEffect(tDestActor, tParam);

        // The bubble is shown only to the host player and only for a positive money amount.
        if (MoneyAmount > 0 && tDestPlayer.IsHostPlayer())
        {
            string tBubbleText = string.Format(UEGlobal.GetString("PICK_MONEY"), MoneyAmount.ToString());
            tDestPlayer.AddBubbleText(UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_GAIN_MONEY, tBubbleText, -2, -1);
        }

    }

	/// <summary>
	/// Removes the fly effect from the scene and forgets it, so a repeat call does nothing.
	/// </summary>
	public void Release()
	{
		if (mFlyEffect != null)
		{
		    BelraVex.UEScene.RemoveSceneEffect(mFlyEffect);
			mFlyEffect = null;
		}
	}
}
