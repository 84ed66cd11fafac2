/*
 * Wraps a loaded effect object so it can be shown, hidden, reparented and returned to the effect
 * cache for reuse. After the resource loads, OnLoadRes caches the effect's UEEffectSetting and its
 * LineRenderers and records the loaded scale. Reset prepares a pooled instance by hiding it, and
 * Begin restores the recorded scale and shows it again. When the setting component signals
 * destruction, OnDestroyEffect either hands the effect back to BelraVexRoot.EffectMan, keyed by
 * path and use mask, or only hides it, depending on CanRelease.
 */
namespace BelraVex
{
    using System;
    using UnityEngine;

    public class UEEffect : UEEntity
    {
        /// <summary>
        /// Scale captured after loading, which Begin restores each time the effect is reused.
        /// </summary>
        private Vector3 mOriScale = Vector3.one;
        private bool mOriAutoDestroy;
        private UEEffectSetting _Setting;
        /// <summary>
        /// Static counter shared by every effect, the source of each new UseMask value.
        /// </summary>
        private static long mEffectUseMask = 0L;
        private LineRenderer[] mCachedLR = null;

        public UEEffect(string name) : base(name)
        {
            this.Layer = 9;
        }

        public UEEffect()
        {
            this.Layer = 9;
        }

        /// <summary>
        /// Restores the original scale, shows the effect, and re-initialises its setting for the
        /// current EffectLv.
        /// </summary>
        public void Begin()
        {
            this.Scale = this.mOriScale;
            this.SetVisible(true);
            this.mRendererVisible = true;
            if (null != this._Setting)
            {
                this._Setting.Init(this.EffectLv);
            }
        }

        public bool CanRelease { get; private set; }

        public UEEffectSetting EffectSetting
        {
            get
            {
                return this._Setting;
            }
            private set
            {
                this._Setting = value;
            }
        }

        public EffectLV EffectLv { get; set; }

        public bool FollowBindPoint { get; set; }

        public void InitSetting()
        {
            if (null != this._Setting)
            {
                this._Setting.Init(this.EffectLv);
            }
        }

        /// <summary>
        /// Runs after the base load. It grabs the setting component, collects LineRenderers only
        /// once (inactive children included, because of the true argument), and records the loaded
        /// scale as the original.
        /// </summary>
        protected override bool OnLoadRes(string name)
        {
            if (!base.OnLoadRes(name))
            {
                return false;
            }
            this._Setting = base.GetUnityComponent<UEEffectSetting>();
            if (this._Setting != null)
            {
                this._Setting.Init(this.EffectLv);
            }
            if ((this.mCachedLR == null) && (base.GameObject != null))
            {
                this.mCachedLR = base.GameObject.GetComponentsInChildren<LineRenderer>(true);
            }
            this.mOriScale = this.mScale;
            return true;
        }

        /// <summary>
        /// With a stored parent the effect is attached to it; otherwise the stored position and
        /// rotation are applied.
        /// </summary>
        protected override void OnLoadSetParent()
        {
            if (base.mParent != null)
            {
                base.Parent = base.mParent;
            }
            else
            {
                base.Position = base.mPosition;
                base.Rotation = base.mRotation;
            }
        }

        /// <summary>
        /// Hides the effect, marks it as not releasable, and moves it under the given parent.
        /// Setting each LineRenderer's vertex count to 0 means no line from a previous use is drawn
        /// until new points are set.
        /// </summary>
        public void Reset(Transform parent)
        {
            this.mRendererVisible = false;
            this.SetVisible(false);
            this.CanRelease = false;
            base.Parent = parent;
            if (this.mCachedLR != null)
            {
                for (int i = 0; i < this.mCachedLR.Length; i++)
                {
                    if (this.mCachedLR[i] != null)
                    {
                        this.mCachedLR[i].SetVertexCount(0);
                    }
                }
            }
        }

        /// <summary>
        /// Routes the setting component's destroy callback to OnDestroyEffect; with no such
        /// component, nothing is hooked.
        /// </summary>
        protected override void SetAutoDestory()
        {
            UEEffectSetting component = base.mGameObject.GetComponent<UEEffectSetting>();
            if (null != component)
            {
                component.OnDestroyHandler = new Action(this.OnDestroyEffect);
            }
        }

        /// <summary>
        /// With FollowBindPoint the base parenting is used. Otherwise the transform is moved under
        /// a non-null parent, and the stored position, rotation and scale are reapplied through the
        /// property setters.
        /// </summary>
        protected override void SetParent(Transform parent)
        {
            if (this.FollowBindPoint)
            {
                base.SetParent(parent);
            }
            else
            {
                if (null != parent)
                {
                    if (null != base.GameObject)
                    {
                        base.GameObject.transform.parent = parent;
                    }
                    base.mParent = parent;
                }
                base.Position = base.mPosition;
                base.Rotation = base.mRotation;
                base.Scale = base.mScale;
            }
        }

        /// <summary>
        /// A null parent only reapplies the stored position and rotation. If the object is not
        /// loaded yet, the parent is only remembered for OnLoadSetParent. If it is loaded but
        /// inactive in the hierarchy, it is marked invisible before being moved.
        /// </summary>
        public void SetEffectParentToEffectPool(Transform parent)
        {
            if (null == parent)
            {
                base.Position = base.mPosition;
                base.Rotation = base.mRotation;
            }
            else if (null == base.GameObject)
            {
                base.mParent = parent;
            }
            else
            {
                if (!base.GameObject.activeInHierarchy)
                {
                    this.Visible = false;
                }
                base.GameObject.transform.parent = parent;
                base.Position = base.mPosition;
                base.Rotation = base.mRotation;
            }
        }

        internal void SetReleaseState(bool canrelease)
        {
            this.CanRelease = canrelease;
        }

        /// <summary>
        /// Only GAME_LIFE is applied, and any other stay type is ignored.
        /// </summary>
        internal void SetStayType(ASSET_STAY_TYPE staytype)
        {
            if (staytype == ASSET_STAY_TYPE.GAME_LIFE)
            {
                base.StayType = staytype;
            }
        }

        protected override void SetScale(Vector3 scale)
        {
            if (base.GameObject != null)
            {
                base.GameObject.transform.localScale = scale;
            }
            base.mScale = scale;
        }

        /// <summary>
        /// Releasable effects go back to the effect manager's cache under their path and use mask,
        /// while others are only hidden.
        /// </summary>
        protected override void OnDestroyEffect()
        {
            if (this.CanRelease)
            {
                BelraVexRoot.EffectMan.CacheEffect(base.PathName, this.UseMask);
            }
            else
            {
                base.SetVisible(false);
            }
        }

        /// <summary>
        /// Pre-increments the shared counter, so the first call returns 1, the next returns 2, and
        /// so on. Each effect therefore gets a distinct mask.
        /// </summary>
        internal long AddUseMask()
        {
            this.UseMask = mEffectUseMask += 1L;
            return this.UseMask;
        }

        public long UseMask { get; set; }

        /// <summary>
        /// Both AABB updates are overridden with empty bodies, so effects do no bounding-box work.
        /// </summary>
        protected override void UpdateDebugAABB()
        {
        }

        protected override void UpdateModelAABB()
        {
        }
    }
}
