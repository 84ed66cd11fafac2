/*
 * Carries load results to one-shot callbacks. The struct records model type, path, completion
 * state and hanger name, and the holder class invokes its delegate with that struct and then drops
 * the delegate.
 */
using System;
using System.IO;
using UnityEngine;

namespace BelraVex
{
    public struct UEEntityMessageParam //负责异步消息的传递
    {
        public UEMODEL_TYPE LoadType;
        public string Path;
        public bool IsAllLoaded;
        public string HangerName; //插槽名称

        public UEEntityMessageParam(UEMODEL_TYPE type = UEMODEL_TYPE.SKELETON)
        {
            LoadType = type;
            Path = null;
            IsAllLoaded = false;
            HangerName = string.Empty;
        }
    }

    public class UEEntityCallBackData
    {
        public Action<UEEntityMessageParam> CallBack;
        public UEEntityMessageParam Param;

        public UEEntityCallBackData()
        {
        }

        public void BoardCast() //传递消息
        {
            if (CallBack != null)
            {
                CallBack(Param);
                // Cleared so each stored callback fires at most once, and later BoardCast calls do
                // nothing.
                CallBack = null;
            }
        }
    }
}
