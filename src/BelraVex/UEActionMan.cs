/*
 * Owns one model's list of configured actions and the per-layer channels that play copies of them.
 * Each play or queue request looks up the configured action by name, creates the layer's
 * UEActionChannel on first use, builds a new UEEntityAction from the request parameters, copies
 * the configured data into it with CloneData and hands it to the channel; copies with no
 * components, or refused by the channel, are destroyed. Update ticks every channel, and each
 * channel change re-picks the overall current action, which drives ChangeHanger and CheckAnim.
 * Load and Save read and write the configured list, and the editor methods are gated by IsEditor.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

namespace BelraVex
{
    // 播放动作的参数结构
    public struct UEActionParam
    {
        public string actName;
        public int playTime;
        public float clipTime;
        public float playSpeed; // 0 - default 
        public bool restart;
        public long targetentityid;
        public Vector3 targetPos;
        public bool shakecamera;// 相机震动
        public EffectLV effectlv; // 像素级
        public bool hideroleeffect;
        public bool showeffect;
        public bool hidehiteffect;
        /// <summary>
        /// Sets the defaults every request starts from: effects shown, no camera shake, normal
        /// effect level, speed 0. The parameterless form used by Load leaves every field at its
        /// zero value instead, so showeffect is false there.
        /// </summary>
        public UEActionParam(string name)
        {
            shakecamera = false;
            actName = name;
            playTime = 0;
            clipTime = 0.0f;
            playSpeed = 0.0f;
            restart = false;
            targetentityid = 0;
            targetPos = Vector3.zero;
            effectlv = EffectLV.NORMAL;
            hideroleeffect = false;
            showeffect = true;
            hidehiteffect = false;
        }
    }

	public class UEActionMan 
    {
        protected UEModel				mParent = null;
		/// <summary>
		/// Winner of the last GetCurActiveChannelAction pick; OnActionChanged compares by
		/// reference, so only a different instance triggers the hanger switch and animation check.
		/// </summary>
		protected UEEntityAction				mCurActiveAct = null;      
        protected bool                          mActionChanged = false;         // 动作切换标识
        /// <summary>
        /// One channel per layer, created on first use by the play and queue methods and removed
        /// only by Destroy.
        /// </summary>
        protected Dictionary<UEACTIONLAYER, UEActionChannel>	mActionChannelMap = new Dictionary<UEACTIONLAYER, UEActionChannel>();
        /// <summary>
        /// Configured action templates; the play and queue methods here never hand these entries to
        /// a channel, they pass fresh copies.
        /// </summary>
        protected List<UEEntityAction> mManActionList = new List<UEEntityAction>();

        public UEActionMan(UEModel actor)
        {
            mParent = actor;
        }

        #region attribute
        // 当前生效的动作
        internal UEEntityAction CurAvtiveAct
        {
            get
            {
                return mCurActiveAct;
            }
            set
            {
                mCurActiveAct = value;
            }
        }

        public UEModel Parent
        {
            get
            {
                return mParent;
            }
            set
            {
                mParent = value;
            }
        }

        public List<UEEntityAction> ActionList
        {
            get
            {
                return mManActionList;
            }
            set
            {
                mManActionList = value;
            }
        }

        public bool ActionChanged
        {
            get
            {
                return mActionChanged;
            }
            set
            {
                mActionChanged = value;
            }
        }

        /// <summary>
        /// False when the model or its entity is missing, which makes channels cache actions until
        /// OnEntityLoaded.
        /// </summary>
        internal bool IsEntityLoaded()
        {
            if (null == mParent)
            {
                return false;
            }
            if (null == mParent.Entity)
            {
                return false;
            }
            return mParent.Entity.IsLoaded();
        }
        #endregion

        // 通过动作名，获取到属性页动作列表里已配置的动作列表
        public List<string> GetAnimLstForAction(string animname,string layer)
        {
            // 获取到所有的动画列表
            List<string> animlst =  mParent.GetAnimationClipList();

            // 循环遍历属性页动作列表，判断每个动作是否有配置动画
            // 有的话获取到动画名，并删掉 剩下的就是剩下没有动画引用的动作列表
            for (int i = 0; i < mManActionList.Count; ++i)
            {
                UEActionAnimation act = mManActionList[i].GetActionComponent<UEActionAnimation>();
                // Because && binds tighter than ||, an entry is skipped when it has no animation
                // component, or when it uses animname on a layer other than layer. Every other
                // entry's clip is removed, so the result keeps clips no entry references, and
                // animname stays unless an entry on that same layer uses it.
                if (null == act || act.Animation == animname && layer!= act.EntityAct.Layer)
                {
                    continue;
                }
                // 有引用的删除掉
                if (animlst.Contains(act.Animation))
                {
                    animlst.Remove(act.Animation);
                }
            }
            return animlst;
        }

        internal Dictionary<UEACTIONLAYER, UEActionChannel> GetActionChannelMap()
        {
            return mActionChannelMap;
        }

        /// <summary>
        /// Editor only: plays list entry index at target with camera shake and the given effect
        /// level, writes the template into oriaction and returns the playing copy from GetAction.
        /// If PlayAction refuses, oriaction is still set and the return is whatever action of that
        /// name is already active, or null.
        /// </summary>
        public UEEntityAction PlayAct(int index, UEActorEntity target, ref UEEntityAction oriaction, EffectLV effectlv = EffectLV.NORMAL)
        {
            if (!BelraVexRoot.IsEditor)
            {
                return null;
            }
            var oractioni = GetActionInList(index);
            if (null == oractioni)
            {
                return null;
            }
            UEActionParam param = new UEActionParam(oractioni.ActName);
            param.restart = false;
            param.shakecamera = true;
            param.effectlv = effectlv;
            param.targetentityid = target.ID;
            Vector3 v3 = Vector3.zero;
            UEAttackActionEvent.GetPositionByID(target.ID, ref v3, v3, "default");
            param.targetPos = v3;
            PlayAction(param);
            oriaction = oractioni;
            return GetAction(param.actName);
        }

        /// <summary>
        /// Editor variant that clears an existing channel with OnDestroy before playing, so the
        /// channel's same-name shortcut never applies; it forces camera shake and, unlike
        /// PlayAction, leaves Percent unset.
        /// </summary>
        public UEEntityAction PlayAct(UEActionParam param, ref UEEntityAction oriaction)
        {
            if (!BelraVexRoot.IsEditor)
            {
                return null;
            }
            if (string.IsNullOrEmpty(param.actName))
            {
                return null;
            }
            var oractioni = GetActionInList(param.actName);
            if (null == oractioni)
            {
                return null;
            }
            UEActionChannel channel = null;
            if (!mActionChannelMap.TryGetValue(oractioni.ActionLayer, out channel))
            {
                channel = new UEActionChannel(oractioni.ActionLayer, this);
                mActionChannelMap.Add(oractioni.ActionLayer, channel);
            }
            else
            {
                channel.OnDestroy();
            }
            if (null == channel)
            {
                return null;
            }

            param.shakecamera = true;
            UEEntityAction acti = new UEEntityAction(param, mParent);
            acti.CloneData(oractioni);
            acti.LifeOver = true;
            
            if (acti.ListComponent.Count == 0)
            {
                acti.OnDestroy();
                return null;
            }
            if (!PlayChannelAction(channel, acti, param.restart))
            {
                acti.OnDestroy();
                return null;
            }
            oriaction = oractioni;
            return GetAction(param.actName);
        }

        /// <summary>
        /// Editor only: queues list entry index with default parameters aimed at target and returns
        /// the template, not the queued copy, whether or not queuing succeeded.
        /// </summary>
        public UEEntityAction QueueAction(int index, UEActorEntity target)
        {
            if (!BelraVexRoot.IsEditor)
            {
                return null;
            }

            var oractioni = GetActionInList(index);
            if (null == oractioni)
            {
                return null;
            }
            UEActionParam param = new UEActionParam(oractioni.ActName);
            param.targetentityid = target.ID;
            QueueAction(param);
            return oractioni;
        }

        /// <summary>
        /// Stops the whole channel for that entry's layer, including other cached or queued
        /// actions, not only this entry.
        /// </summary>
        public void StopAction(int index)
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }
            var oractioni = GetActionInList(index);
            if (null == oractioni)
            {
                return;
            }
            StopChannelAction(oractioni.ActionLayer);
        }
        #region core public functions
        /// <summary>
        /// Sorts ActionList in place, so indices used with GetActionInList(int) can point at
        /// different entries afterwards. Each entry in the branch preloads at its own
        /// GetPriority(). Returns false only for an empty list.
        /// </summary>
        public bool PreLoadByBranch(int branch ,
            LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            if (ActionList.Count == 0)
            {
                return false;
            }
            ActionList.Sort(UEEntityAction.SortByPriority);
            for (int i = 0; i < ActionList.Count; ++i)
            {
                if (!ActionList[i].IsBranch(branch))
                {
                    continue;
                }
                ActionList[i].PreLoad(ActionList[i].GetPriority(), staytype);
            }
            return true;
        }

        /// <summary>
        /// Returns true for any non-empty name, even when no entry has it.
        /// </summary>
        public bool PreLoad(string actname)
        {
            if (string.IsNullOrEmpty(actname))
            {
                return false;
            }
            var oractioni = GetActionInList(actname);
            if (null != oractioni)
            {
                oractioni.PreLoad(LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            }
            return true;
        }

        /// <summary>
        /// 播放动作
        /// </summary>
        /// <param name="param"></param>
        /// <returns>是否播放成功</returns>
        public bool PlayAction(UEActionParam param)
        {
			if (string.IsNullOrEmpty(param.actName))
            {
                return false;
            }
			var oractioni = GetActionInList(param.actName);
            if (null == oractioni)
            {
                return false;
            }
            UEACTIONLAYER layer = oractioni.ActionLayer;

            UEActionChannel channel = null;
            if (!mActionChannelMap.TryGetValue(layer, out channel))
            {
                channel = new UEActionChannel(layer, this);
                mActionChannelMap.Add(layer, channel);
            }

            // Unlike the channel, which reports success for an already active name, this returns
            // false when the same name is active and restart is not set.
            if (!param.restart && channel.IsActionPlaying(param.actName))
            {
                return false;
            }

            UEEntityAction acti = new UEEntityAction(param, mParent);
            acti.CloneData(oractioni);
            // A playSpeed of 0 keeps Percent at 0; otherwise Percent is the reciprocal, e.g.
            // playSpeed 2 gives 0.5 and 0.5 gives 2.
            acti.Percent = param.playSpeed == 0.0f ? 0.0f : 1.0f / param.playSpeed;
            // The channel's Update destroys an action once LifeOver reads true after that action's
            // own Update.
            acti.LifeOver = true;

            // A copy that has no components after CloneData is dropped before it reaches the
            // channel.
            if (acti.ListComponent.Count == 0)
            {
                acti.OnDestroy();
                return false;
            }

            // On success the channel holds acti and has already discarded whatever the layer was
            // playing, queueing or caching.
            if (!PlayChannelAction(channel, acti, param.restart))
            {
                acti.OnDestroy();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 排队播放动作
        /// </summary>
        /// <param name="param"></param>
        /// <returns>是否播放成功</returns>
        public bool QueueAction(UEActionParam param)
        {
			if (string.IsNullOrEmpty(param.actName))
            {
                return false;
            }
			var oractioni = GetActionInList(param.actName);
            if (null == oractioni)
            {
                // Adds the entity path and GUID to the log when the model has an entity.
                UELogMan.LogMsg("QueueAction no action of name: " + param.actName + ((null != Parent && null != Parent.Entity) ? " entity:"+Parent.Entity.PathName+ " guid:" + Parent.Entity.GUID : ""), LoggerFile.LF_DEFAULT);
                return false;
            }

            UEACTIONLAYER layer = oractioni.ActionLayer;
			UEActionChannel channel = null;
			if (!mActionChannelMap.TryGetValue(layer, out channel))
            {
                channel = new UEActionChannel(layer, this);
				mActionChannelMap.Add(layer, channel);
			}

            // Checked before building the copy, so a full queue or an adjacent duplicate costs no
            // CloneData; QueueChannelAction repeats the same checks.
            if (null == channel ||!channel.CanAddToQueueAction(param.actName))
            {
                return false;
            }
            UEEntityAction acti = new UEEntityAction(param, mParent);   
            acti.CloneData(oractioni);
            acti.LifeOver = true;
            if (acti.ListComponent.Count == 0)
            {
                acti.OnDestroy();
                return false;
            }

            if (!QueueChannelAction(channel, acti))
            {
                acti.OnDestroy();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 得到正在播放的动作
        /// </summary>
        /// <param name="actname"></param>
        /// <returns></returns>
        public UEEntityAction GetAction(string actname)
        {
            if (string.IsNullOrEmpty(actname))
            {
                return null;
            }

            // Only active actions are searched, so a queued or cached action of that name gives
            // null; if several layers have it active, the first in dictionary order wins.
            Dictionary<UEACTIONLAYER, UEActionChannel>.Enumerator enumerator = mActionChannelMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                UEActionChannel channel = enumerator.Current.Value;

                if (null != channel && channel.IsActionPlaying(actname))
                {
                    return channel.ActiveAct;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Asks every channel to stop the name; a channel left without an active action also starts
        /// its next queued one. Always returns true.
        /// </summary>
        public bool StopActionByName(string name)
        {
            Dictionary<UEACTIONLAYER, UEActionChannel>.Enumerator enumerator = mActionChannelMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value != null)
                {
                    enumerator.Current.Value.StopAction(name);
                }
            }
            return true;
        }

        public void StopChannelAction(UEACTIONLAYER layer)
        {
            if (mActionChannelMap.ContainsKey(layer))
            {
                mActionChannelMap[layer].StopAllAction();
            }
        }

        internal void StopAllChannelAction()
        {
            Dictionary<UEACTIONLAYER, UEActionChannel>.Enumerator enumerator = mActionChannelMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.StopAllAction();
            }
        }

        /// <summary>
        /// Leaves the DEATH_LAYER channel running and stops every other channel.
        /// </summary>
        internal void StopChannelExceptDeath()
        {
            Dictionary<UEACTIONLAYER, UEActionChannel>.Enumerator enumerator = mActionChannelMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Key == UEACTIONLAYER.DEATH_LAYER)
                {

                }
                else
                {
                    enumerator.Current.Value.StopAllAction();
                }
            }
        }
        #endregion

        #region core inter functions

        /// <summary>
        /// Channel changes already call OnActionChanged directly; the ActionChanged flag lets other
        /// code ask for one more recalculation, done after all channels have ticked.
        /// </summary>
        internal void Update()
        {
            UpdateActionChannels();

            if (mActionChanged)
            {
                OnActionChanged();
                mActionChanged = false;
            }
        }

        internal void DoChangeHanger()
        {
            if (null == mCurActiveAct)
            {
                return;
            }
            mCurActiveAct.ChangeHanger();
        }

        /// <summary>
        /// Re-picks the overall current action and, only when the instance differs, switches the
        /// hanger and then runs the animation check; when the new pick is null both steps return at
        /// once.
        /// </summary>
        internal void OnActionChanged()
        {
            UEEntityAction activeAct = GetCurActiveChannelAction();
            if (activeAct != mCurActiveAct)
            {
                mCurActiveAct = activeAct;
                DoChangeHanger();
                CheckAnimation();           // 检查是否停止或者切换船长
            }
        }

        public void CheckAnimation()
        {
            if (null == mCurActiveAct)
            {
                return;
            }
            if (mCurActiveAct.CheckAnim())
            {
            }
        }

        /// <summary>
        /// Picks among the layers' active actions: a higher GetHighestLayer wins, and on a tie the
        /// smaller LocalTime wins. For example, equal layers with LocalTime 1.5 and 0.2 resolve to
        /// the 0.2 one; with equal LocalTime the first in dictionary order is kept.
        /// </summary>
        public UEEntityAction GetCurActiveChannelAction()
        {
            UEEntityAction act = null;
            Dictionary<UEACTIONLAYER, UEActionChannel>.Enumerator enumerator = mActionChannelMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                UEActionChannel channel = enumerator.Current.Value;
                UEEntityAction acti = (channel != null) ? channel.ActiveAct : null;
                if (null == acti)
                {
                    continue;
                }
                if (null == act)
                {
                    act = acti;
                    continue;
                }
                UEAnimationLayer highestLayer = act.GetHighestLayer();
                UEAnimationLayer tmpLayer = acti.GetHighestLayer();
                if (tmpLayer > highestLayer)
                {
                    act = acti;
                    continue;
                }
                if (tmpLayer == highestLayer && act.LocalTime > acti.LocalTime)
                {
                    act = acti;
                    continue;
                }
            }
            return act;
        }

        /// <summary>
        /// Only a load of type ENTITY releases the cached actions; other load types leave them
        /// parked.
        /// </summary>
        internal void OnEntityLoaded(UEEntityMessageParam param)
        {
            if (param.LoadType == UEMODEL_TYPE.ENTITY)
            {
                StartCacheAction();
            }
        }

        public void StartCacheAction()
        {
            Dictionary<UEACTIONLAYER, UEActionChannel>.Enumerator enumerator = mActionChannelMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.StartCacheAction();
            }
        }

        /// <summary>
        /// Drops the action list reference and destroys every channel without notifications, then
        /// empties the map.
        /// </summary>
        internal void Destroy()
        {
            mManActionList = null;
            Dictionary<UEACTIONLAYER, UEActionChannel>.Enumerator enumerator = mActionChannelMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if (enumerator.Current.Value != null)
                {
                    enumerator.Current.Value.OnDestroy();
                }
            }
            mActionChannelMap.Clear();
        }
        #endregion
        #region protected functions
        protected bool PlayChannelAction(UEActionChannel channel, UEEntityAction action, bool restart = false)
        {
            if (null == channel || null == action)
            {
                return false;
            }

			bool play = channel.PlayAction(action, restart);

            return play;
        }

        protected bool QueueChannelAction(UEActionChannel channel, UEEntityAction action)
        {
            if (null == channel || null == action)
            {
                return false;
            }
            return channel.QueueAction(action);
        }
        #endregion

        #region for Editor
        /// <summary>
        /// Names in list order, duplicates kept; an empty list results when ActionList is null.
        /// </summary>
        public List<string> GetActionNameList()
        {
            List<string> res = new List<string>();
            if (null == ActionList)
            {
                return res;
            }
            for (int i = 0; i < ActionList.Count; ++i)
            {
                res.Add(ActionList[i].ActName);
            }            
            return res;
        }

        /// <summary>
        /// Each added action gets this model as owner and a new UEActionAnimation component before
        /// it is appended.
        /// </summary>
        public void AddAction(UEEntityAction action)
        {
            action.Owner = mParent;

            UEActionAnimation anact = new UEActionAnimation();
            action.AddActionComponent(anact);

            ActionList.Add(action);
        }

        /// <summary>
        /// Out-of-range indices are ignored; a removal shifts later indices down by one.
        /// </summary>
        public void RemoveAction(int index)
        {
            if (index >= 0 && index < ActionList.Count)
            {
                ActionList.RemoveAt(index);
            }
        }

		public UEEntityAction GetActionInList(int index)
        {
            if (index >= 0 && index < ActionList.Count)
            {
                return ActionList[index];
            }
            return null;
        }

        /// <summary>
        /// Returns the first entry with exactly that name, so later entries with the same name are
        /// never found by name.
        /// </summary>
        protected UEEntityAction GetActionInList(string name)
        {
            for (int i = 0; i < ActionList.Count; ++i)
            {
                if (ActionList[i].ActName == name)
                {
                    return ActionList[i];
                }
            }
            return null;
        }
        #endregion

        #region data
        /// <summary>
        /// Shares man's list object instead of building a new one, so later AddAction or
        /// RemoveAction on either manager shows in both.
        /// </summary>
        internal bool CloneData(UEActionMan man)
        {
            this.ActionList = man.ActionList;
            // Parent 需要业务逻辑中赋值
            return true;
        }
        /// <summary>
        // ----------------------- 
        //| int count             |内部定义个数
        //| CEntityAction action  |角色动作数据
        //| ... 			      |... 为n次循环
        //| ... 			      |... 内部相邻，有序排列
        ///-----------------------
        /// </summary>
        /// <param name="fs"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (null == fs || null == fs.Reader)
            {
                return false;
            }
            if (null == ActionList)
            {
                ActionList = new List<UEEntityAction>();
            }
            // Existing entries are cleared without OnDestroy; after a failed entry the list keeps
            // only the entries read before it.
            ActionList.Clear();
            // The count is trusted as read. An entry whose Load fails stops the load, since the
            // entries after it would be read at the wrong place.
            int count = fs.Reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                // new UEActionParam() is the parameterless struct form, so every field starts at
                // its zero value before action.Load fills the entry.
                UEEntityAction action = new UEEntityAction(new UEActionParam(), mParent);
                if (!action.Load(fs, version))
                {
                    return false;
                }
                ActionList.Add(action);
            }            
            return true;
        }
        /// <summary>
        // ----------------------- 
        //| int count             |内部定义个数
        //| CEntityAction action  |角色动作数据
        //| ... 			      |... 为n次循环
        //| ... 			      |... 内部相邻，有序排列
        ///-----------------------
        /// </summary>
        /// <param name="fs"></param>
        /// <returns></returns>
        public bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
            {
                return false;
            }
            // Writes the layout Load reads: an Int32 count followed by each entry; the method
            // returns true once a writer exists.
            int count = ActionList.Count;
            fs.Writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                ActionList[i].Save(fs);
            }
            return true;
        }
        #endregion
        #region private
        private void UpdateActionChannels()
        {
            Dictionary<UEACTIONLAYER, UEActionChannel>.Enumerator enumerator = mActionChannelMap.GetEnumerator();
            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Update();
            }
        }


        // 降序比较
        public static int DecSortAction(UEEntityAction left, UEEntityAction right)
        {
            // Negates IncSortAction, so the null or empty case, which IncSortAction reports as 1,
            // becomes -1 here.
            return -IncSortAction(left, right);
        }

        // 升序排序
        public static int IncSortAction(UEEntityAction left, UEEntityAction right)
        {
            // Any null action or empty name counts as greater on either side, so two such
            // arguments each compare as greater than the other.
            if (null == left || null == right || string.IsNullOrEmpty(left.ActName) || string.IsNullOrEmpty(right.ActName))
            {
                return 1;
            }
            int llen = left.ActName.Length;
            int rlen = right.ActName.Length;

            int length = Math.Min(llen, rlen);
            for (int i = 0; i < length; ++i)
            {
                // Characters compare by GetSpellByOneChar's code, not by char value: 'a' and 'A'
                // both give 65 and compare equal, and multi-byte characters inside the table
                // ranges give 200 or more, so they sort after letters.
                int l = GetSpellByOneChar(left.ActName[i]);
                int r = GetSpellByOneChar(right.ActName[i]);

                // 从前开始比较差值
                if (l > r)
                {
                    return 1;                      // 大于
                }
                else if (l < r)
                {
                    return -1;                     // 小于
                }
            }

            // 全部相同 则 小的在前面
            if (llen < rlen)
            {
                return -1;
            }
            else if (llen == rlen)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Gives a sort code for one character from its bytes in Encoding.Default; multi-byte
        /// characters are ranked by the table below, single bytes by their own value.
        /// </summary>
        public static int GetSpellByOneChar(char onechar)
        {
            string charText = onechar.ToString();
            byte[] bytes = Encoding.Default.GetBytes(charText);
            if (bytes.Length > 1)
            {
                int l = bytes[0];
                int r = bytes[1];
                int value = (l << 8) + r;

                int[] tables = new int[]
                 {
                    45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119,
                    49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218,
                    52698, 52698, 52698, 52980, 53689, 54481
                 };
                // The first two bytes form value = first * 256 + second, and range i is
                // [tables[i], tables[i+1]) with 55290 closing the last one; value 45300 lies in
                // [45253, 45761) and returns 201. Equal neighbouring entries make empty ranges
                // that never match, and values outside every range fall through to 0.
                for (int i = 0; i < 26; ++i)
                {
                    int end = 55290;
                    if (i != 25)
                    {
                        end = tables[i + 1];
                    }
                    if (tables[i] <= value && value < end)
                    {
                        return i + 200;
                    }
                }
                // 特征码之外的
                return 0;
            }
            else
            {
                // Single bytes 95 to 122 are shifted down by 32, so 'a' (97) gives 65 like 'A';
                // every other single byte returns unchanged.
                if (bytes[0] > 94 && bytes[0] < 123)
                {
                    return bytes[0] - 32;       // 大写
                }
                else
                {
                    return bytes[0];
                }
            }
        }
        #endregion
    }
}
