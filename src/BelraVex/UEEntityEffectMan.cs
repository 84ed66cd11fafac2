/*
 * Tracks the effects attached to one entity, keyed by the id that EffectParam.GetEffect returns.
 * Effects requested before the entity's game object has loaded are loaded but not placed and wait
 * in mAddList; OnLoadGameObject places them and moves them to _EffectLst. Lookup and removal check
 * mAddList first, then _EffectLst, and OnDestroy hands every effect in both maps back to the
 * manager's cache.
 */
namespace BelraVex
{
    using System.Collections.Generic;

    public class UEEntityEffectMan : UEEntityComponent
    {
        /// <summary>
        /// Effects loaded while the entity was not loaded, still waiting for placement.
        /// </summary>
        protected Dictionary<long, EffectParam> mAddList = new Dictionary<long, EffectParam>();
        /// <summary>
        /// Effects already placed on the loaded entity.
        /// </summary>
        protected Dictionary<long, EffectParam> _EffectLst = new Dictionary<long, EffectParam>();

        internal long AddEffect(EffectParam param)
        {
            long effect = -1L;
            // An empty name loads nothing and returns -1.
            if (string.IsNullOrEmpty(param.Name))
            {
                return effect;
            }
            if (!base.Entity.IsLoaded())
            {
                effect = param.GetEffect(base.Entity, param.EffectLv, false);
                // When the id is already present, the first param stays tracked and the new one is
                // not, but its id is still returned.
                if ((effect != -1L) && !this.mAddList.ContainsKey(effect))
                {
                    this.mAddList.Add(effect, param);
                }
                return effect;
            }
            effect = param.GetEffect(base.Entity, param.EffectLv, true);
            if ((effect != -1L) && !this._EffectLst.ContainsKey(effect))
            {
                this._EffectLst.Add(effect, param);
            }
            return effect;
        }

        /// <summary>
        /// Returns the effect held for the id, or null when neither map has it.
        /// </summary>
        internal UEEntity GetEffectByID(long id)
        {
            EffectParam effectInAddList = this.GetEffectInAddList(id);
            if (effectInAddList == null)
            {
                effectInAddList = this.GetEffectInList(id);
                if (effectInAddList != null)
                {
                    return effectInAddList.Effect;
                }
                return null;
            }
            return effectInAddList.Effect;
        }

        /// <summary>
        /// The effect is destroyed before its entry is removed; false means the id was in neither
        /// map.
        /// </summary>
        internal bool RemoveEffect(long id)
        {
            EffectParam effectInAddList = this.GetEffectInAddList(id);
            if (effectInAddList == null)
            {
                effectInAddList = this.GetEffectInList(id);
                if (effectInAddList != null)
                {
                    effectInAddList.Destroy();
                    this._EffectLst.Remove(id);
                    return true;
                }
            }
            else
            {
                effectInAddList.Destroy();
                this.mAddList.Remove(id);
                return true;
            }
            return false;
        }

        internal bool RemoveEffect(UEEffect effect)
        {
            if (effect == null)
            {
                return false;
            }
            // Uses the effect's UseMask, the same key AddEffect stored it under.
            return this.RemoveEffect(effect.UseMask);
        }

        protected EffectParam GetEffectInList(long id)
        {
            if (this._EffectLst.ContainsKey(id))
            {
                return this._EffectLst[id];
            }
            return null;
        }

        protected EffectParam GetEffectInAddList(long id)
        {
            if (this.mAddList.ContainsKey(id))
            {
                return this.mAddList[id];
            }
            return null;
        }

        internal override void OnDestroy()
        {
            // Both maps are emptied so later lookups and removals find nothing.
            using (Dictionary<long, EffectParam>.Enumerator enumerator = this.mAddList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.Destroy();
                }
            }
            this.mAddList.Clear();
            using (Dictionary<long, EffectParam>.Enumerator enumerator2 = this._EffectLst.GetEnumerator())
            {
                while (enumerator2.MoveNext())
                {
                    enumerator2.Current.Value.Destroy();
                }
            }
            this._EffectLst.Clear();
        }

        internal override void OnLoadGameObject()
        {
            using (Dictionary<long, EffectParam>.Enumerator enumerator = this.mAddList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    // Placed effects are moved into _EffectLst, so after this clear
                    // RemoveEffect and OnDestroy still reach them.
                    enumerator.Current.Value.ApplyEffectInfo(base.Entity);
                    // If _EffectLst already holds this id, the existing entry is kept.
                    if (!this._EffectLst.ContainsKey(enumerator.Current.Key))
                    {
                        this._EffectLst.Add(enumerator.Current.Key, enumerator.Current.Value);
                    }
                }
            }
            this.mAddList.Clear();
        }

        protected void OnNotFollowBindCallBack()
        {
        }
    }
}
