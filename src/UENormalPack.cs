/////Unity3D引擎基础开发包命名空间
using UnityEngine;

//命名空间使用
using BelraVex;

using System.Collections.Generic;

public class UENormalPack : UEInventory
{
    /// <summary>
    /// Milliseconds between usability checks; Init applies it to _counter.
    /// </summary>
    public const int    CAN_USE_CHECK_INTERVAL = 1000;    

    public UENormalPack()
    {
        // Created here so DoTick always has a counter; its period is set in Init.
        _counter = new UECounter();
    }

    public override bool Init(int size, IVTR_TYPE ivtrType = IVTR_TYPE.IVTR_INVALID)
    {
        _counter.period = CAN_USE_CHECK_INTERVAL;
        return base.Init(size, ivtrType);
    }

    public override void Release()
    {
        base.Release();
    }
    private UECounter                   _counter;

    public override void DoTick()
    {
        // Adds the game's tick time to the counter. When the counter reports the period reached,
        // CheckItemCanUseNotify runs and the counter restarts, so the check runs about once per
        // CAN_USE_CHECK_INTERVAL while base.DoTick still runs on every tick.
        if (_counter.IncCounter(UEGlobal.GetGame().TickTime))
        {
            CheckItemCanUseNotify();
            _counter.Reset(false);
        }
        base.DoTick();
    }

    private void OnPackUpdate(IVTR_TYPE packType, bool isReload, int slot)
    {
        if (!IsReady() || mIvtrType != packType)
        {
            return;
        }

        if (!isReload)
        {
            return;
        }
    }

    private void CheckItemCanUseNotify()
    {
        // Returns at once when nothing is queued in _canUseCheckSet.
        if (_canUseCheckSet.Count == 0)
        {
            return;
        }
    }

    private List<int>                   _canUseCheckSet = new List<int>();
};
