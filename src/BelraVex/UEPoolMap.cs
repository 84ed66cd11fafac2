/*
 * Tracks one pooled object and its status. ReleaseRes moves a BUSY entry to IDLE and restarts
 * DestroyTime, and Update counts DestroyTime down only while the status is DEL. UEPoolEffectRes
 * adds effect handling: releasing resets the effect under the effect manager's pool root, and an
 * effect whose GameObject is gone is marked DEL instead.
 */
using System;
using UnityEngine;
using BelraVex;

namespace BelraVex
{
    public class UEPoolResInfo
    {
        public object ResObj;
        public long HashCode;
        /// <summary>
        /// Seconds given to DestroyTime on every reset; a static value shared by all entries.
        /// </summary>
        public static float MAXLEFTTIME = 30;
        public float DestroyTime  = MAXLEFTTIME;
        public PoolObjStatus Status;

        public UEPoolResInfo()
        {

        }

        // 释放资源，之后该资源处于IDLE状态
        public virtual bool ReleaseRes()
        {
            if (Status == PoolObjStatus.BUSY)
            {
                Status = PoolObjStatus.IDLE;
                DestroyTime = MAXLEFTTIME;
                return true;
            }

            return false;
        }

        public virtual void Release()
        {
            ResObj = null;
            HashCode = 0;
            Status = PoolObjStatus.NONE;
            DestroyTime = MAXLEFTTIME;
        }

        /// <summary>
        /// DestroyTime falls by the frame's deltaTime only in DEL status; Release and ReleaseRes
        /// set it back to MAXLEFTTIME.
        /// </summary>
        public virtual void Update()
        {
            if (Status == PoolObjStatus.DEL)
            {
                DestroyTime -= Time.deltaTime; ;
            }
        }

        public virtual void OnDestroy()
        {
            ResObj = null;
            HashCode = 0;
            Status = PoolObjStatus.NONE;
            DestroyTime = MAXLEFTTIME;
        }
    }

    public class UEPoolEffectRes:UEPoolResInfo
    {
        public UEPoolEffectRes()
        {
        }

        public UEEffect Effect
        {
            get
            {
                if (null == ResObj)
                {
                    return null;
                }
                return ResObj as UEEffect;
            }
        }

        /// <summary>
        /// When the GameObject is missing, the method still returns true: the base has already
        /// moved the entry to IDLE, and that status is then overwritten with DEL.
        /// </summary>
        public override bool ReleaseRes()
        {
            if (base.ReleaseRes())
            {
                if (null != Effect)
                {
                    if (null == Effect.GameObject)
                    {
						Status =  PoolObjStatus.DEL;
                        UELogMan.LogMsg("release effect error: gameobject is null!" + Effect.PathName, LoggerFile.LF_DEFAULT);
                        return true; 
                    }
                    Transform trans = null != BelraVexRoot.EffectMan.PoolManObj ? BelraVexRoot.EffectMan.PoolManObj.transform : null;
                    Effect.Reset(trans);
					
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// A BUSY effect is only logged, not destroyed. In both cases the base then clears the
        /// entry.
        /// </summary>
        public override void Release()
        {
            UEEffect effect = ResObj as UEEffect;
            if (null != effect)
            {
                if (Status == PoolObjStatus.BUSY)
                {
                    UELogMan.LogMsg("release effect error: " + effect.PathName, LoggerFile.LF_DEFAULT);
                }
                else
                {
                    effect.Destroy();
                }
                
            }
            base.Release();
        }

        /// <summary>
        /// Effects are ticked only while visible, and entries in DEL status are not ticked at all.
        /// </summary>
        public override void Update()
        {
            base.Update();
            UEEffect effect = Effect;
            if (null != effect && Status != PoolObjStatus.DEL && effect.Visible)
            {
                effect.Update();
            }

        }
    }

}
