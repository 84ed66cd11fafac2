/*
 * Keeps a model's list of action templates and plays them through per-layer channels. Each play or
 * queue request looks a template up by index or name, builds a fresh UELogicActionBar instance
 * from its ActionData, and hands it to the channel for the template's ActionLayer, creating that
 * channel the first time the layer is used. Update ticks every channel. When ActionChanged has
 * been set, it then picks one winning active action across all channels and, if the winner
 * changed, stores it and calls its ChangeHanger. The file also holds static name comparers for
 * sorting, and AnimatorParam, which applies a stored named value to a Unity Animator.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	public class UELogicActionBarMan
	{
		protected UEModel mParent;
		/// <summary>
		/// One channel per action layer, added on first use by the play and queue paths. Destroy
		/// empties it, so later plays start with new channels.
		/// </summary>
		protected Dictionary<UEACTIONLAYER, UELogicActionBarChannel> mActionChannelMap = new Dictionary<UEACTIONLAYER, UELogicActionBarChannel>();
		
		/// <summary>
		/// Template actions, looked up by index or name. Played instances are separate objects
		/// built from a template's ActionData and never stored here.
		/// </summary>
		protected List<UELogicActionBar> mManActionList = new List<UELogicActionBar>();
		/// <summary>
		/// Winner of the last OnActionChanged pass; it changes only when that pass picks a
		/// different instance.
		/// </summary>
		protected UELogicActionBar		mCurActiveAct;
		
		/// <summary>
		/// Set from outside through ActionChanged; Update consumes it and clears it after
		/// OnActionChanged runs.
		/// </summary>
		protected bool mActionChanged=false;

		public UELogicActionBarMan(UEModel actor)
		{
			mParent = actor;
		}
		
		internal UELogicActionBar CurAvtiveAct{
			get{return mCurActiveAct;}
			set{mCurActiveAct = value;}
		}
		
		public UEModel Parent
		{
			get{return mParent;}
			set{mParent = value;}
		}
		
		public List<UELogicActionBar> ActionList
		{
			get{return mManActionList;}
			set{mManActionList = value;}
		}
		
		public bool ActionChanged
		{
			get{return mActionChanged;}
			set{mActionChanged = value;}
		}
		
		/// <summary>
		/// Returns false when there is no parent or no entity, and otherwise defers to the entity's
		/// IsLoaded.
		/// </summary>
		internal bool IsEntityLoaded()
		{
			if (mParent == null)
			{
				return false;
			}
			if (mParent.Entity == null)
			{
				return false;
			}
			return mParent.Entity.IsLoaded();
		}

		internal Dictionary<UEACTIONLAYER, UELogicActionBarChannel> GetActionChannelMap()
		{
			return mActionChannelMap;
		}

		#region INNER_FUNCTION

		/// <summary>
		///播放动作动作
		/// </summary>
		/// <returns>正在播放的动作实例，失败返回 null</returns>
		/// <param name="index">动作列表索引</param>
		/// <param name="target">目标实体</param>
		public UELogicActionBar PlayAct(int index, UEActorEntity target, ref UELogicActionBar oriaction, EffectLV effectlv = EffectLV.NORMAL)
		{
			// This overload only plays in the editor; elsewhere it returns null and leaves
			// oriaction unchanged.
			if (!BelraVexRoot.IsEditor)
			{
				return null;
			}
			UELogicActionBar act = this.GetActionInList(index);
			if (null == act || null == act.ActionData)
			{
				return null;
			}
			UEActionParam param = new UEActionParam(act.ActionData.ActName);
			param.restart = false;
			param.shakecamera = true;	//还原安装震动传参
			param.effectlv = effectlv;
			// Target must be non-null because its ID is read with no check.
			param.targetentityid = target.ID;
			//设置位置
			Vector3 targetpos = Vector3.zero;
			// The position starts at zero and is passed both as the ref result and as the default
			// value.
			UEAttackActionEvent.GetPositionByID(target.ID, ref targetpos, targetpos, "default");
			param.targetPos = targetpos;
			this.PlayAction(param);
			// oriaction gets the template even when PlayAction fails; the return value, read back
			// from the channels, is null in that case.
			oriaction = act;
			return GetAction(param.actName);
		}

		/// <summary>
		/// 播放普通动作 （添加another模型用）
		/// </summary>
		public UELogicActionBar PlayAct(UEActionParam param, ref UELogicActionBar oriaction)
		{
			if (!BelraVexRoot.IsEditor)
			{
				return null;
			}
			//Case 1 Info Param
			if (string.IsNullOrEmpty(param.actName))
			{
				return null;
			}
			UELogicActionBar act = this.GetActionInList(param.actName);
			if (null == act || null == act.ActionData)
			{
				return null;
			}
			UELogicActionBarChannel channel = null;
			// Unlike PlayAction, a channel that already exists has OnDestroy called on it before
			// the new instance is played into it.
			if (!mActionChannelMap.TryGetValue(act.ActionLayer, out channel))//需要创建
			{
				channel = new UELogicActionBarChannel(act.ActionLayer, this);
				mActionChannelMap.Add(act.ActionLayer, channel);
			}
			else
			{
				channel.OnDestroy();
			}
			if (null == channel)
			{
				return null;//can not play cause channel is not available
			}
			param.shakecamera = true;	//还原安装震动传参
			UELogicActionBar actInstance = new UELogicActionBar(param, mParent);
			actInstance.SetActionData(act.ActionData);
			// The result of SetActionData is not checked here and Percent is not set, so this path
			// differs from PlayAction.
			actInstance.LifeOver = true;

			if (!PlayChannelAction(channel, actInstance, param.restart))
			{
				actInstance.OnDestroy();
				return null;//操作失败！
			}
			// oriaction is assigned only after the channel accepts the instance.
			oriaction = act;
			return GetAction(param.actName);
		}
		
		/// <summary>
		///排队播放动作
		/// </summary>
		/// <param name="index">动作列表索引</param>
		public UELogicActionBar QueueAction(int index, UEActorEntity target)
		{
			if (!BelraVexRoot.IsEditor)
			{
				return null;
			}
			UELogicActionBar act = this.GetActionInList(index);
			if (null == act || null == act.ActionData)
			{
				return null;
			}

			// 放入缓冲列表
			UEActionParam param = new UEActionParam(act.ActionData.ActName);
			param.targetentityid = target.ID;
			// The bool from the queue call is ignored. The method returns the list template, not
			// the queued instance, whether or not queuing succeeded.
			QueueAction(param);

			return act;
		}
		
		/// <summary>
		/// 停止动作
		/// </summary>
		/// <param name="index">Index.</param>
		public void StopAction(int index)
		{
			if (!BelraVexRoot.IsEditor)
			{
				return;
			}
			UELogicActionBar act = this.GetActionInList(index);
			if (null == act)
				return;
			// Stops every action on the template's layer, not only this action.
			StopChannelAction(act.ActionLayer);
		}
		
		public bool PreLoadByBranch(int branch, LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
		{
			if (ActionList.Count == 0)
			{
				return false;
			}
			return true;
		}
		
		public bool PreLoad(string actname)
		{
			if (string.IsNullOrEmpty(actname))
			{
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// 播放普通动作
		/// </summary>
		public bool PlayAction(UEActionParam param)
		{
			//Case 1 Info Param
			if (string.IsNullOrEmpty(param.actName))
			{
				return false;
			}
			UELogicActionBar oriaction = GetActionInList(param.actName);
			if (null == oriaction)
			{
				return false;
			}
			UEACTIONLAYER layer = oriaction.ActionLayer;
			UELogicActionBarChannel channel = null;
			if (!mActionChannelMap.TryGetValue(layer, out channel))//需要创建
			{
				channel = new UELogicActionBarChannel(layer, this);
				mActionChannelMap.Add(layer, channel);
			}
			// Without restart, asking for a name that is already playing on its layer fails, so
			// repeated calls don't stack copies.
			if (!param.restart && channel.IsActionPlaying(param.actName))
			{
				return false;//操作失败
			}
			UELogicActionBar actInstance = new UELogicActionBar(param, mParent);
			if (!actInstance.SetActionData(oriaction.ActionData))
			{
				actInstance.OnDestroy();
				return false;//can not play cause action is not available
			}
			// Percent is the inverse of playSpeed: a speed of 2 gives 0.5, and a speed of 0 gives
			// 0 so there is no division by zero.
			actInstance.Percent = (param.playSpeed == 0) ? 0 : ((float)1.0 / param.playSpeed);
			actInstance.LifeOver = true;
			if (!PlayChannelAction(channel, actInstance, param.restart))
			{
				// A failed play destroys only the new instance. A channel created above stays in
				// the map.
				actInstance.OnDestroy();
				return false;//操作失败！
			}

			return true;
		}
		
		/// <summary>
		/// 排队播放普通动作
		/// </summary>
		public bool QueueAction(UEActionParam param)
		{
			//Case 1 Info Param
			if (string.IsNullOrEmpty(param.actName))
			{
				return false;
			}
			UELogicActionBar oriaction = GetActionInList(param.actName);
			if (null == oriaction)
			{
				// The log adds the entity path and GUID only when both the parent and its entity
				// exist.
				UELogMan.LogMsg("QueueAction no action of name: "+ param.actName + ((null != Parent && null != Parent.Entity) ? " entity:"+Parent.Entity.PathName + " guid:"+Parent.Entity.GUID : ""), LoggerFile.LF_DEFAULT);
				return false;
			}
			UEACTIONLAYER layer = oriaction.ActionLayer;
			UELogicActionBarChannel channel = null;
			if (!mActionChannelMap.TryGetValue(layer, out channel))//需要创建
			{
				channel = new UELogicActionBarChannel(layer, this);
				mActionChannelMap.Add(layer, channel);
			}
			// The channel decides through CanAddToQueueAction whether this name may be queued; if
			// not, no instance is built.
			if (channel == null || !channel.CanAddToQueueAction(param.actName))
			{
				return false;
			}

			UELogicActionBar actInstance = new UELogicActionBar(param, mParent);
			if (!actInstance.SetActionData(oriaction.ActionData))
			{
				actInstance.OnDestroy();
				return false;//can not play cause action is not available
			}

			actInstance.LifeOver = true;
			if (!QueueChannelAction(channel, actInstance))
			{
				actInstance.OnDestroy();
				return false;//操作失败！
			}
			
			return true;
		}
	

		public UELogicActionBar GetAction(string actname)
		{
			if (string.IsNullOrEmpty(actname))
			{
				return null;
			}
			// Returns the ActiveAct of the first channel, in dictionary order, that reports the
			// name as playing.
			Dictionary<UEACTIONLAYER, UELogicActionBarChannel>.Enumerator iter = mActionChannelMap.GetEnumerator();
			while (iter.MoveNext())
			{
				UELogicActionBarChannel channel = iter.Current.Value;
				if (channel == null)
				{
					continue;
				}
				if (channel.IsActionPlaying(actname))
				{
					return channel.ActiveAct;
				}
			}

			return null;
		}

		/// <summary>
		/// 停止播放实例
		/// </summary>
		/// <returns>始终返回 <c>true</c></returns>
		/// <param name="name">动作名字</param>
		public bool StopActionByName(string name)
		{
			// Each channel receives the name, so a name playing on several layers is stopped on
			// all of them.
			Dictionary<UEACTIONLAYER, UELogicActionBarChannel>.Enumerator iter = mActionChannelMap.GetEnumerator();
			while (iter.MoveNext())
			{
				if (iter.Current.Value != null)
				{
					iter.Current.Value.StopAction(name);
				}
			}
			return true;
		}
		
		/// <summary>
		/// 停止指定层的动作
		/// </summary>
		public void StopChannelAction(UEACTIONLAYER layer)
		{
			// A layer that was never played has no channel, so the call does nothing.
			if (mActionChannelMap.ContainsKey(layer))
			{
				mActionChannelMap[layer].StopAllAction();
			}
		}
		
		internal void StopAllChannelAction()
		{
			Dictionary<UEACTIONLAYER, UELogicActionBarChannel>.Enumerator iter = mActionChannelMap.GetEnumerator();
			while (iter.MoveNext())
			{
				iter.Current.Value.StopAllAction();
			}
		}
		
		internal void StopChannelExceptDeath()
		{
			Dictionary<UEACTIONLAYER, UELogicActionBarChannel>.Enumerator iter = mActionChannelMap.GetEnumerator();
			while (iter.MoveNext())
			{
				// The death layer keeps running while every other layer is stopped.
				if (iter.Current.Key == UEACTIONLAYER.DEATH_LAYER)
				{
					continue;
				}
				else
				{
					iter.Current.Value.StopAllAction();
				}
			}
		}
		
		/// <summary>
		/// 更新各层动作
		/// </summary>
		internal void Update()
		{
			// Channels are ticked first so that the winner search below sees this frame's active
			// actions.
			UpdateActionChannels();
			if (mActionChanged)
			{
				OnActionChanged();
				mActionChanged = false;
			}
		}
		
		internal void DoChangeHanger()
		{
			if (null != mCurActiveAct)
			{
				mCurActiveAct.ChangeHanger();
			}
		}
		
		internal void OnActionChanged()
		{
			// Only a change of winner triggers the hanger change and animation check; an unchanged
			// winner costs nothing further.
			UELogicActionBar maxPercentAct = GetCurActiveChannelAction();
			if (maxPercentAct != mCurActiveAct)
			{
				mCurActiveAct = maxPercentAct;
				DoChangeHanger();

				//update animation
				CheckAnimation();
			}
		}
		
		public void CheckAnimation()
		{
			if (mCurActiveAct == null || !mCurActiveAct.CheckAnim())
			{
			}
		}
		
		//取各层中权限最高的动作
		public UELogicActionBar GetCurActiveChannelAction()
		{
			// A higher value from GetHighestLayer wins. On a tie, the action with the smaller
			// LocalTime wins: with A at 1.5 and B at 0.3 on the same layer, B is chosen. If
			// LocalTime is also equal, the action met first in enumeration is kept.
			UELogicActionBar maxAct = null;
			Dictionary<UEACTIONLAYER, UELogicActionBarChannel>.Enumerator iter = mActionChannelMap.GetEnumerator();
			while (iter.MoveNext())
			{
				UELogicActionBar act = (iter.Current.Value == null) ? null : iter.Current.Value.ActiveAct;
				if (act == null)
				{
					continue;
				}
				if (null == maxAct)
				{
					maxAct = act;
				}
				else
				{
					UEAnimationLayer curActLayer = maxAct.GetHighestLayer();
					UEAnimationLayer actLayer = act.GetHighestLayer();
					//act的层数高 active act才会改变
					if (actLayer > curActLayer)
					{
						maxAct = act;
						continue;
					}
					else if (actLayer == curActLayer)
					{
						//act and active act are in same layer
						if (maxAct.LocalTime > act.LocalTime)//act优先
						{
							maxAct = act;
						}
					}
				}
			}

			return maxAct;
		}
		
		#endregion
		
		#region INNER_MESSAGE
		internal void OnEntityLoaded(UEEntityMessageParam param)
		{
			// Only the ENTITY load type starts the channels' cached actions; other load types are
			// ignored.
			if (param.LoadType == UEMODEL_TYPE.ENTITY)
			{
				StartCacheAction();
			}
		}
		
		public void StartCacheAction()
		{
			Dictionary<UEACTIONLAYER, UELogicActionBarChannel>.Enumerator iter = mActionChannelMap.GetEnumerator();
			while (iter.MoveNext())
			{
				iter.Current.Value.StartCacheAction();
			}
		}
		
		
		#endregion
		
		/// <summary>
		/// END
		/// </summary>
		internal void Destroy()
		{
			// After this the list is null. GetActionNameList handles that by returning an empty
			// list.
			mManActionList = null;
			Dictionary<UEACTIONLAYER, UELogicActionBarChannel>.Enumerator iter = mActionChannelMap.GetEnumerator();
			while (iter.MoveNext())
			{
				if (iter.Current.Value != null)
				{
					// Channels are destroyed before the map is cleared, so no channel is dropped
					// without its OnDestroy.
					iter.Current.Value.OnDestroy();
				}
			}
			mActionChannelMap.Clear();
		}

		#region PRIVATE_INNER_FUNCTION
		/// <summary>
		/// 播放动作实例
		/// </summary>
		/// <returns><c>true</c>, if action was played, <c>false</c> otherwise.</returns>
		/// <param name="channel">动作层</param>
		/// <param name="action">动作实例</param>
		/// <param name="restart">是否将动作打断重放</param>
		protected bool PlayChannelAction(UELogicActionBarChannel channel, UELogicActionBar action, bool restart = false)
		{
			if (channel == null || action == null)
			{
				return false;
			}
			// Whether a playing action is interrupted or the play is refused is left to the
			// channel and the restart flag.
			bool result = channel.PlayAction(action, restart);

			return result;
		}
		
		/// <summary>
		/// 队列播放动作
		/// </summary>
		/// <returns><c>true</c>, if action was queued, <c>false</c> otherwise.</returns>
		/// <param name="channel">动作层</param>
		/// <param name="action">动作实例</param>
		protected bool QueueChannelAction(UELogicActionBarChannel channel, UELogicActionBar action)
		{
			if (channel == null || action == null)
			{
				return false;
			}

			return channel.QueueAction(action);
		}
		#endregion
		
		public List<string> GetActionNameList()
		{
			List<string> actnamelist = new List<string>();
			if (ActionList == null)
			{
				return actnamelist;
			}
			for (int i = 0; i < ActionList.Count; i++)
			{
				// Names come out in list order, so position i matches the index used by
				// GetActionInList and RemoveAction.
				actnamelist.Add(ActionList[i].ActionData.ActName);
			}
			
			return actnamelist;
		}
		
		/// <summary>
		/// 加入动作列表
		/// </summary>
		public void AddAction(UELogicActionBar action)
		{
			// The template is bound to this manager's model before it is appended; duplicates are
			// not checked.
			action.Owner = mParent;
			UEActionAnimation actAnim = new UEActionAnimation();
			ActionList.Add(action);
		}
		
		/// <summary>
		/// 动作从动作列表中移除
		/// </summary>
		public void RemoveAction(int index)
		{
			// Out-of-range indices are ignored. Removal shifts later entries down by one, changing
			// their indices.
			if (index >= 0 && index < ActionList.Count)
			{
				ActionList.RemoveAt(index);
			}
		}
		
		
		/// <summary>
		/// 获取动作
		/// </summary>
		/// <returns>The specify action.</returns>
		/// <param name="index">Index.</param>
		public UELogicActionBar GetActionInList(int index)
		{
			// Returns null for any index outside 0 to Count-1 instead of throwing.
			if (index >= 0 && index < ActionList.Count)
			{
				return ActionList[index];
			}
			return null;
		}
	
		protected UELogicActionBar GetActionInList(string name)
		{
			for (int i = 0; i < ActionList.Count; i++)
			{
				// The first template whose IsActionBar matches wins, so duplicate names resolve to
				// the earliest entry.
				if (ActionList[i].IsActionBar(name))
				{
					return ActionList[i];
				}
			}
			return null;
		}
		
		internal bool CloneData(UELogicActionBar man)
		{
			return true;
		}
		
		public bool Load(UEBinaryFile fs, uint version)
		{
			if (fs == null || fs.Reader == null)
			{
				return false;
			}
			if (ActionList == null)
			{
				ActionList = new List<UELogicActionBar>();
			}
			ActionList.Clear();
			int size = fs.Reader.ReadInt32();
			for (int i = 0; i < size; ++i)
			{
				UELogicActionBar action = new UELogicActionBar(new UEActionParam(), mParent);

			}
			return true;
		}

		public bool Save(UEBinaryFile fs)
		{
			if (fs == null || fs.Writer == null)
			{
				return false;
			}
			int actionCount = ActionList.Count;
			fs.Writer.Write(actionCount);
			for (int i = 0; i < actionCount; ++i)
			{
			}
			
			return true;
		}
	
		#region PRIVATE_FUNCTION
		private void UpdateActionChannels()
		{
			//扫描
			Dictionary<UEACTIONLAYER, UELogicActionBarChannel>.Enumerator iter = mActionChannelMap.GetEnumerator();
			while (iter.MoveNext())
			{
				iter.Current.Value.Update();
			}
		}
		public static int DecSortAction(UELogicActionBar left, UELogicActionBar right)
		{
			// Negates the ascending result to give a descending order for List.Sort.
			return -IncSortAction(left, right);
		}
		
		public static int IncSortAction(UELogicActionBar left, UELogicActionBar right)
		{
			// Returns 1 when either side is null or has an empty name. Otherwise names are
			// compared code by code using GetSpellByOneChar.
			if (left == null || right == null || string.IsNullOrEmpty(left.ActionData.ActName) || string.IsNullOrEmpty(right.ActionData.ActName))
			{
				return 1;
			}
			int leftlen = left.ActionData.ActName.Length;
			int rightlen = right.ActionData.ActName.Length;
			int minlen = System.Math.Min(leftlen, rightlen);
			for (int i = 0; i < minlen; i++)
			{
				int leftspell = GetSpellByOneChar(left.ActionData.ActName[i]);
				int rightspell = GetSpellByOneChar(right.ActionData.ActName[i]);
				if (leftspell > rightspell)
				{
					return 1;
				}
				else if (leftspell < rightspell)
				{
					return -1;
				}
			}
			// When one name is a prefix of the other, the shorter one comes first: "ab" against
			// "abc" returns -1.
			if (leftlen < rightlen)
			{
				return -1;
			}
			else if (leftlen == rightlen)
			{
				return 0;
			}
			else
			{
				return 1;
			}
		}
		
		public static int GetSpellByOneChar(char onechar)
		{
			string character = onechar.ToString();
			// The bytes come from the system's default encoding, so results can differ between
			// platforms.
			byte[] bytes = System.Text.Encoding.Default.GetBytes(character);
			if (bytes.Length > 1)
			{
				int i = bytes[0];
				int j = bytes[1];
				// The first two bytes form one code: bytes 0xB0 and 0xA1 give (176 << 8) + 161 =
				// 45217.
				int areacode = (i << 8) + j;
				int[] letter = new int[] { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52698, 52698, 52980, 53689, 54481 };
				for (int d = 0; d < 26; d++)
				{
					int next = 55290;
					if (d != 25) 
					{
						next = letter[d + 1];
					}
					// Each table entry starts a half-open range that ends at the next entry, or at
					// 55290 for the last one. A code of 45217 falls in range 0 and returns 200.
					// Repeated entries make empty ranges that can never match.
					if (letter[d] <= areacode && areacode < next)
					{
						return d + 200;
					}
				}
				// A multi-byte code below the first entry or at or above 55290 returns 0.
				return 0;
			}
			else
			{
				// Single bytes from 95 to 122 are shifted down by 32, so a lowercase ASCII letter
				// such as 'a' (97) compares as 'A' (65).
				if ((bytes[0] > 94) && (bytes[0] < 123))
				{
					return bytes[0] - 32;
				}
				else
				{
					return bytes[0];
				}
			}
		}
		#endregion
		
	}
	
	/// <summary>
	/// Holds one Animator parameter name, a boxed value and its kind, and writes the value to an
	/// Animator on request.
	/// </summary>
	public class AnimatorParam
	{
		private object value;
		private string paraName;
		private AnimatorParamType paraType;
		
		internal AnimatorParam(string name, object va, AnimatorParamType type)
		{
			paraName = name;
			value = va;
			paraType = type;
		}

		internal void ExecuteParam(Animator _animator)
		{
			if (_animator == null)
			{
				return;
			}
			// The boxed value must be exactly the type its kind names, or the unboxing cast
			// throws. Kinds not listed here do nothing.
			switch (paraType)
			{
			case AnimatorParamType.TypeBool:
				_animator.SetBool(paraName, (bool)value);
				break;
			case AnimatorParamType.TypeFloat:
				_animator.SetFloat(paraName, (float)value);
				break;
			case AnimatorParamType.TypeInt:
				_animator.SetInteger(paraName, (int)value);
				break;
			}
		}
	}
}
