/*
 * Holds the settings for one visual effect and turns them into a loaded effect through the global
 * effect manager. AddSceneEffect places a free-standing effect at Position under the effect pool.
 * GetEffect loads the effect and, when asked, ApplyEffectInfo places it on an entity's bind point
 * or position. The loaded effect's UseMask is kept as the id that IsEffect compares and that
 * Destroy hands back to the manager's cache, with -1 meaning no effect is held.
 */
namespace BelraVex
{
    using System;
    using UnityEngine;

    public class EffectParam
    {
        public UEEffect Effect;
        public UnityEngine.Transform BindTransform;
        public EffectLV EffectLv;
        /// <summary>
        /// -1 is the "nothing loaded" id; UEEntityEffectMan treats a returned -1 as failure and
        /// stores nothing for it.
        /// </summary>
        private long mEffectUseMask = -1L;
        public ASSET_STAY_TYPE StayType;
        public UnityEngine.Vector3 Position;
        public bool CanRelease;
        public string Name = string.Empty;
        public string BindPoint = "default";
        public bool FollowBindPoint = true;
        public LOADPRIORITY Priority = LOADPRIORITY.NORMAL;
        public UnityEngine.Quaternion Rotation = UnityEngine.Quaternion.identity;
        public float Scale = 1f;

        public UEEffect AddSceneEffect()
        {
            this.Effect = BelraVexRoot.EffectMan.LoadEffect(this.Name, this.EffectLv, this.Priority, this.StayType);
            // A failed load resets the id to -1 so IsEffect can no longer match an id from an
            // earlier effect.
            if (this.Effect == null)
            {
                this.mEffectUseMask = -1L;
                return null;
            }
            this.Effect.SetReleaseState(this.CanRelease);
            // Scene effects stay at a fixed world position whatever the FollowBindPoint field
            // says.
            this.Effect.FollowBindPoint = false;
            this.Effect.Position = this.Position;
            // Identity rotation is skipped, so the effect keeps the rotation it loaded with.
            if (this.Rotation != UnityEngine.Quaternion.identity)
            {
                this.Effect.Rotation = this.Rotation;
            }
            this.SetEffectParentToEffectPool();
            // InitSetting runs only after position, rotation and parent are set.
            this.Effect.InitSetting();
            this.mEffectUseMask = this.Effect.UseMask;
            return this.Effect;
        }

        public void SetEffectParentToEffectPool()
        {
            if ((null != BelraVexRoot.EffectMan.PoolManObj) && (this.Effect != null))
            {
                this.Effect.SetEffectParentToEffectPool(BelraVexRoot.EffectMan.PoolManObj.transform);
            }
        }

        public long GetEffect(UEEntity entity, EffectLV lv, bool needload = true)
        {
            this.Effect = BelraVexRoot.EffectMan.LoadEffect(this.Name, lv, this.Priority, this.StayType);
            // UEEntityEffectMan passes false while the entity's game object is not loaded yet and
            // calls ApplyEffectInfo later from OnLoadGameObject.
            if (needload)
            {
                this.ApplyEffectInfo(entity);
            }
            if (this.Effect != null)
            {
                this.Effect.SetReleaseState(this.CanRelease);
                this.mEffectUseMask = this.Effect.UseMask;
            }
            return this.mEffectUseMask;
        }

        public void ApplyEffectInfo(UEEntity entity)
        {
            if ((this.Effect == null) || (entity == null))
            {
                UELogMan.LogError("get effect error: " + this.Name, LoggerFile.LF_DEFAULT);
            }
            else
            {
                // An explicit BindTransform wins over the named bind point, and the entity's own
                // position is the last fallback.
                UnityEngine.Transform transform = this.BindTransform;
                if (null == transform)
                {
                    transform = entity.GetBindPoint(this.BindPoint);
                }
                if (null != transform)
                {
                    this.Effect.Position = transform.position;
                }
                else
                {
                    this.Effect.Position = entity.Position;
                }
                this.Effect.FollowBindPoint = this.FollowBindPoint;
                if (this.FollowBindPoint)
                {
                    // When following, the parent is the chosen transform, which is null if neither
                    // BindTransform nor the named bind point was found.
                    this.Effect.Parent = transform;
                }
                else
                {
                    if (null != BelraVexRoot.EffectMan.PoolManObj)
                    {
                        this.Effect.Parent = BelraVexRoot.EffectMan.PoolManObj.transform;
                    }
                    if (!this.Rotation.Equals(UnityEngine.Quaternion.identity))
                    {
                        this.Effect.Rotation = this.Rotation;
                    }
                }
                this.Effect.InitSetting();
            }
        }

        public bool IsEffect(long id)
        {
            return (this.mEffectUseMask == id);
        }

        /// <summary>
        /// True only when an effect is loaded, the removal is not caused by an action, and the
        /// effect's setting has AutoDestory set.
        /// </summary>
        public bool CanLeave(bool destroybyaction)
        {
            if ((this.Effect == null) || destroybyaction)
            {
                return false;
            }
            UEEffectSetting effectSetting = this.Effect.EffectSetting;
            if (effectSetting == null)
            {
                return false;
            }
            return effectSetting.AutoDestory;
        }

        public void Destroy()
        {
            if ((this.Effect != null) && (BelraVexRoot.EffectMan != null))
            {
                // The effect is returned to the manager's cache by name and id; clearing Effect
                // makes a second Destroy call do nothing.
                BelraVexRoot.EffectMan.CacheEffect(this.Name, this.mEffectUseMask);
                this.Effect = null;
            }
        }
    }
}
