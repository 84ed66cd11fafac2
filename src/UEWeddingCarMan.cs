/*
 * Tracks wedding cars, at most one per bride/groom pair created here, under a parent object that
 * survives scene loads. Parade reuses or creates the car for a pair and starts it at the time
 * already elapsed since the server start time. Tick advances every car and then releases any that
 * has stopped parading. Leaving the world releases every car and empties the list.
 */
using System;
using System.Collections.Generic;

public class UEWeddingCarMan : UEManager
{
    public class WeddingParam
    {
        public Int64 BrideId;
        public Int64 GroomId;
    }
    private List<UEWeddingCar> mWeddingCars = new List<UEWeddingCar>();
    public UEWeddingCarMan(UEWorld world)
        : base(world)
    {
        this.idManger = UEManager.MAN_TYPE.MAN_WEDDINGCAR;
        ManObj = UEMonoTools.NewGameObject("WeddingCars");
        UnityEngine.GameObject.DontDestroyOnLoad(ManObj);
    }

    public void Parade(Int64 brideId, Int64 groomId, Int64 StartTime, int weddIndex)
    {
        var weddingConf = UEDataUtil.GetMarryConfig();

        if (null == weddingConf)
        {
            return;
        }

        // Parades run only when the current world's instance matches the configured wedding world.
        if (null == UEGlobal.GetCurWorld() || UEGlobal.GetCurWorld().InstanceID != weddingConf.world_tid)
        {
            return;
        }

        // Elapsed seconds by server clock, e.g. server time 1000 and start 990 give 10, passed on
        // as 10000 ms.
        int timeTotal = UEGlobal.GetGame().GetServGMTTime() - (int)StartTime;

        // A parade already past its cruise duration is skipped; an elapsed time equal to the
        // duration still runs.
        if (weddingConf.cruise_duration < timeTotal)
        {
            return;   
        }

        // A start time in the future gives a negative value, clamped here to 0 so the car starts
        // from the beginning.
        int timeTotalMs = Math.Max(timeTotal, 0)*1000;

        UEWeddingCar weddCar = GetWeddingCar(brideId, groomId);

        if (null == weddCar)
        {
            WeddingParam wp = new WeddingParam();
            wp.BrideId = brideId;
            wp.GroomId = groomId;
            weddCar = new UEWeddingCar(wp);
            weddCar.SetParent(ManObj.transform);
            mWeddingCars.Add(weddCar);
        }

        weddCar.Parade((uint)timeTotalMs, weddIndex);
    }

    /// <summary>
    /// Requires both ids to match and returns the first such car.
    /// </summary>
    public UEWeddingCar GetWeddingCar(Int64 brideId, Int64 groomId)
    {
        for (int i = 0; i < mWeddingCars.Count; i++)
        {
            if (mWeddingCars[i].GetBrideId() == brideId && mWeddingCars[i].GetGroomId() == groomId)
            {
                return mWeddingCars[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Matches a role as either bride or groom and returns the first hit.
    /// </summary>
    public UEWeddingCar GetWeddingCar(Int64 roleId)
    {
        for (int i = 0; i < mWeddingCars.Count; i++)
        {
            if (mWeddingCars[i].GetBrideId() == roleId || mWeddingCars[i].GetGroomId() == roleId)
            {
                return mWeddingCars[i];
            }
        }
        return null;
    }

    public override void Tick(uint deltime)
    {
        for (int i = 0; i < mWeddingCars.Count; i++)
        {
            mWeddingCars[i].Tick(deltime);
        }

        for (int i = 0; i < mWeddingCars.Count; i++)
        {
            if (false == mWeddingCars[i].IsParade)
            {
                mWeddingCars[i].Release();
                mWeddingCars.RemoveAt(i);
                // Steps back so the element shifted into slot i after RemoveAt is not skipped.
                i--;
            }
        }
    }

    public override bool OnLeaveWorld()
    {
        base.OnLeaveWorld();
        for (int i = 0; i < mWeddingCars.Count; i++)
        {
            if (null != mWeddingCars[i])
            {
                mWeddingCars[i].OnLeaveWorld();
                mWeddingCars[i].Release();
                mWeddingCars[i] = null;
            }
        }
        mWeddingCars.Clear();
        return true;
    }
}
