/*
 * Manages timed material effects on an entity, one channel per UEMaterialType. SetMaterial creates
 * a UEMaterial for the param's type and plays it on that type's channel, refusing while one is
 * playing unless ReStart is set. Each Update advances every channel and drops materials that have
 * turned themselves off. Whenever a channel's active material changes, the manager re-selects the
 * active material of the highest type across all channels, plays it and pauses a lower one that
 * was showing. Stopping or destroying clears active and queued materials.
 */
namespace BelraVex
{
    using System;
    using System.Collections.Generic;

    public class UEMaterialChannel
    {
        protected const int MaxQueuedNum = 3;
        protected UEMaterial mActiveMat;
        protected UEMaterialMan mParent;
        protected List<UEMaterial> mQueuedActs = new List<UEMaterial>();
        protected UEMaterialType mType;

        public UEMaterialChannel(UEMaterialType type, UEMaterialMan parent)
        {
            this.mType = type;
            this.mParent = parent;
        }

        public UEMaterial ActiveMat
        {
            get
            {
                return this.mActiveMat;
            }
            set
            {
                this.mActiveMat = value;
            }
        }

        public List<UEMaterial> QueuedActs
        {
            get
            {
                return this.mQueuedActs;
            }
            set
            {
                this.mQueuedActs = value;
            }
        }

        public UEMaterialType Type
        {
            get
            {
                return this.mType;
            }
            set
            {
                this.mType = value;
            }
        }

        public void OnDestroy()
        {
            if (this.mActiveMat != null)
            {
                this.mActiveMat.OnDestroy();
                this.mActiveMat = null;
            }
            this.RemoveQueuedMats();
        }

        public void ResetMat()
        {
            if (this.IsMatPlaying())
            {
                this.mActiveMat.ResetMaterial();
            }
        }

        public void StopMat()
        {
            if (this.mActiveMat != null)
            {
                this.mActiveMat.Enable = false;
            }
            this.RemoveQueuedMats();
        }

        public bool IsMatPlaying()
        {
            if (this.mActiveMat == null)
            {
                return false;
            }
            return this.mActiveMat.Enable;
        }

        public bool PlayMat(UEMaterial mat, MaterialParam param)
        {
            if ((mat == null) || (param == null))
            {
                return false;
            }
            // With a material already set and no ReStart, the channel keeps its current material
            // and still reports success.
            if ((this.mActiveMat != null) && !param.ReStart)
            {
                return true;
            }
            // The old material and any queued ones are destroyed before the new one takes over;
            // OnActionChanged then re-runs selection across channels.
            this.OnDestroy();
            this.mActiveMat = mat;
            this.mActiveMat.Begin(param);
            this.mParent.OnActionChanged();
            return true;
        }

        public void RemoveQueuedMats()
        {
            for (int i = 0; i < this.mQueuedActs.Count; i++)
            {
                this.mQueuedActs[i].OnDestroy();
            }
            this.mQueuedActs.Clear();
        }

        public void Update()
        {
            if (this.mActiveMat != null)
            {
                this.mActiveMat.Update();
                if (!this.mActiveMat.Enable)
                {
                    // A material that disabled itself during its update is destroyed and the
                    // manager re-selects which material to show.
                    this.mActiveMat.OnDestroy();
                    this.mActiveMat = null;
                    this.mParent.OnActionChanged();
                }
            }
        }
    }

    public class UEMaterialMan
    {
        protected UEEntity mParent;
        protected UEMaterial mCurActiveAct;
        /// <summary>
        /// When set, the next Update re-runs selection even if no channel changed.
        /// </summary>
        protected bool mMaterialChanged;
        protected Dictionary<UEMaterialType, UEMaterialChannel> mMaterialChannelMap = new Dictionary<UEMaterialType, UEMaterialChannel>();

        public UEMaterialMan(UEEntity actor)
        {
            this.mParent = actor;
        }

        public bool MaterialChanged
        {
            get
            {
                return this.mMaterialChanged;
            }
            set
            {
                this.mMaterialChanged = value;
            }
        }

        /// <summary>
        /// Applies the same busy test as SetMaterial; a type with no channel yet counts as free.
        /// </summary>
        public bool CanSetMaterial(UEMaterialType type, bool restart)
        {
            if (restart)
            {
                return true;
            }
            UEMaterialChannel material = null;
            if (this.mMaterialChannelMap.TryGetValue(type, out material) && material.IsMatPlaying())
            {
                return false;
            }
            return true;
        }

        public bool SetMaterial(MaterialParam param)
        {
            if (param == null)
            {
                return false;
            }
            UEMaterialChannel channel = null;
            // A channel is created on first use of its type and kept until Destroy.
            if (!this.mMaterialChannelMap.TryGetValue(param.MatType, out channel))
            {
                channel = new UEMaterialChannel(param.MatType, this);
                this.mMaterialChannelMap.Add(param.MatType, channel);
            }
            if (!param.ReStart && channel.IsMatPlaying())
            {
                return false;
            }
            // CanPlay is cleared on every attempt that passes the busy check, even if CreateMat
            // then returns null.
            param.CanPlay = false;
            UEMaterial mat = UEMaterial.CreateMat(param.MatType);
            if (mat == null)
            {
                return false;
            }
            return channel.PlayMat(mat, param);
        }

        public void ResetAllMaterial()
        {
            using (Dictionary<UEMaterialType, UEMaterialChannel>.Enumerator enumerator = this.mMaterialChannelMap.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Value.IsMatPlaying())
                    {
                        enumerator.Current.Value.ResetMat();
                    }
                }
            }
        }

        public UEMaterial GetMaterial(UEMaterialType type)
        {
            UEMaterialChannel channel = null;
            if (!this.mMaterialChannelMap.TryGetValue(type, out channel))
            {
                return null;
            }
            return this.mMaterialChannelMap[type].ActiveMat;
        }

        public void StopMaterial(UEMaterialType type)
        {
            if (this.mMaterialChannelMap.ContainsKey(type))
            {
                this.mMaterialChannelMap[type].StopMat();
                // Running the channel's Update right away lets it destroy the now-disabled
                // material and re-select without waiting for the next frame.
                this.mMaterialChannelMap[type].Update();
            }
        }

        public bool IsInMaterialActive()
        {
            return (this.GetCurActiveChannelMat() != null);
        }

        internal void StopAllMaterial()
        {
            using (Dictionary<UEMaterialType, UEMaterialChannel>.Enumerator enumerator = this.mMaterialChannelMap.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.StopMat();
                    enumerator.Current.Value.Update();
                }
            }
        }

        internal void Update()
        {
            // Channels update first so materials that ended this frame are gone before the flag
            // triggers selection.
            this.UpdateActionChannels();
            if (this.mMaterialChanged)
            {
                this.OnActionChanged();
                this.mMaterialChanged = false;
            }
        }

        /// <summary>
        /// Example: a type 1 material is showing and a type 2 channel starts; type 1 is paused and
        /// type 2 played. When type 2 ends, its channel drops it and selection finds type 1; the
        /// previous material is disabled, so type 1 is played again. If the previous material is
        /// enabled and of a higher type than the new pick, nothing is played or paused, but the new
        /// pick is still recorded.
        /// </summary>
        internal void OnActionChanged()
        {
            UEMaterial curActiveChannelMat = this.GetCurActiveChannelMat();
            if (curActiveChannelMat != this.mCurActiveAct)
            {
                if ((this.mCurActiveAct == null) || !this.mCurActiveAct.Enable)
                {
                    if (curActiveChannelMat != null)
                    {
                        curActiveChannelMat.Play();
                    }
                }
                else if (curActiveChannelMat == null)
                {
                    this.mCurActiveAct.Enable = false;
                }
                else if (this.mCurActiveAct.MaterialType <= curActiveChannelMat.MaterialType)
                {
                    if (this.mCurActiveAct.Enable)
                    {
                        this.mCurActiveAct.Pause();
                    }
                    curActiveChannelMat.Play();
                }
                this.mCurActiveAct = curActiveChannelMat;
            }
        }

        /// <summary>
        /// Returns the active material whose channel type is highest, or null when no channel has
        /// one; a material that is disabled but not yet cleared by Update still counts.
        /// </summary>
        private UEMaterial GetCurActiveChannelMat()
        {
            UEMaterial mat = null;
            using (Dictionary<UEMaterialType, UEMaterialChannel>.Enumerator enumerator = this.mMaterialChannelMap.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    UEMaterial activeMat = (enumerator.Current.Value != null) ? enumerator.Current.Value.ActiveMat : null;
                    if (activeMat != null)
                    {
                        if (mat == null)
                        {
                            mat = activeMat;
                        }
                        else if (enumerator.Current.Value.Type > mat.MaterialType)
                        {
                            mat = activeMat;
                        }
                    }
                }
            }
            return mat;
        }

        /// <summary>
        /// Each channel destroys its active and queued materials before the map is emptied.
        /// </summary>
        internal void Destroy()
        {
            using (Dictionary<UEMaterialType, UEMaterialChannel>.Enumerator enumerator = this.mMaterialChannelMap.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.Value != null)
                    {
                        enumerator.Current.Value.OnDestroy();
                    }
                }
            }
            this.mMaterialChannelMap.Clear();
        }

        private void UpdateActionChannels()
        {
            using (Dictionary<UEMaterialType, UEMaterialChannel>.Enumerator enumerator = this.mMaterialChannelMap.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Each channel advances its own material and may call back into
                    // OnActionChanged when it drops one.
                    enumerator.Current.Value.Update();
                }
            }
        }
    }
}
