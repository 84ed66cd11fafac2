/*
 * Keeps the host's mount state: the unlocked mounts with their stage, eight star levels and bless
 * value, the time-limited activations, and the mount chosen as ActiveMount. Server messages come
 * in through the OnMsg methods. These replace or append UnLockMount records keyed by mount id,
 * then push the new data into the DlgMount dialog when that dialog exists. The condition checks
 * read the mount's MOUNT_CONFIG and the MOUNT_STAGE_CONFIG of a 1-based stage, found through
 * stage_mount_ids. The unlock, break and time-limit handlers also choose a new ActiveMount on the
 * global host mount. They do this when the number of rideable mounts goes from zero to one, or
 * when the active mount can no longer be ridden.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UEHostMount
{
	/// <summary>
	/// Returned by the check methods, where the first check that fails decides the value.
	/// MCR_UNKNOWN covers bad input and missing config.
	/// </summary>
	public enum MountCheckResult : int
	{
		MCR_SUCCESS = 0,
		MCR_MONEY_UNENOUGH,
		MCR_ITEM_UNENOUGH,
		MCR_HOST_LEVEL_LOWER,
		MCR_FIGHT_POWER_LOWER,
		MCR_STAR_NO_FULL,
		MCR_MOUNT_LEVEL_TOP,
		MCR_MOUNT_CANNT_BREAK,
		MCR_UNKNOWN
	}

	public class MountInfo
	{
		public class UnLockMount
		{
			public int MountID;

			public int MountLevel;

			/// <summary>
			/// Always eight entries, one per attribute slot. IsMountStarFull treats 10 as a full
			/// slot.
			/// </summary>
			public byte[] MountStarLevels;

			public int Bless;
		}

		public class TimeInfo
		{
			public uint MountID;

			public uint TimeStamp;
		}

		/// <summary>
		/// Set to the tid of the mount the latest unlock message reported.
		/// </summary>
		public int CurMountID;

		public int CurSwitchMountID;

		/// <summary>
		/// Holds one record per mount id. Handlers swap in new record objects instead of mutating
		/// the old ones, so a record fetched earlier goes stale after an update.
		/// </summary>
		public List<UEHostMount.MountInfo.UnLockMount> lstUnlockMount = new List<UEHostMount.MountInfo.UnLockMount>();

		/// <summary>
		/// A TimeStamp of 0 means the mount is not currently time-active, as far as the
		/// BeInTimeLimitActiveState and GetTimeActiveNum checks are concerned.
		/// </summary>
		public List<UEHostMount.MountInfo.TimeInfo> lstTimeInfo = new List<UEHostMount.MountInfo.TimeInfo>();
	}

	private UEHostMount.MountInfo mInfo;

	/// <summary>
	/// The handlers read and write this through UEGlobal.GetHostMount(), not through this instance
	/// directly.
	/// </summary>
	public uint ActiveMount
	{
		get;
		set;
	}

	public UEHostMount()
	{
		this.mInfo = new UEHostMount.MountInfo();
	}

	/// <summary>
	/// Merges the listed mounts: a record with the same mount id is replaced whole and new ones are
	/// appended, with no sorting here. Then the dialog is refreshed. A message with no mounts but a
	/// switch_tid only updates the switch button. Otherwise, if the dialog is showing, page 3 with
	/// a selected mount refreshes the break view, and anything else re-initialises the dialog on
	/// the cell GetFirstCanDo returns.
	/// </summary>
	public void SetMountInfo(UEGSS2CMountInfo cmd)
	{
		for (int i = 0; i < cmd.num; i++)
		{
			UEHostMount.MountInfo.UnLockMount unLockMount = new UEHostMount.MountInfo.UnLockMount();
			unLockMount.MountID = cmd.attrs[i].mountID;
			unLockMount.MountLevel = cmd.attrs[i].mountLevel;
			unLockMount.MountStarLevels = new byte[8];
			// Copies exactly eight bytes, so each mountStar array in the message must hold at
			// least eight.
			for (int j = 0; j < 8; j++)
			{
				unLockMount.MountStarLevels[j] = cmd.attrs[i].mountStar[j];
			}
			unLockMount.Bless = cmd.attrs[i].bless;
			bool replaced = false;
			for (int j = 0; j < this.mInfo.lstUnlockMount.Count; j++)
			{
				if (this.mInfo.lstUnlockMount[j].MountID == unLockMount.MountID)
				{
					replaced = true;
					this.mInfo.lstUnlockMount[j] = unLockMount;
					break;
				}
			}
			if (!replaced)
			{
				this.mInfo.lstUnlockMount.Add(unLockMount);
			}
		}
		if (cmd.num == 0 && cmd.switch_tid > 0u)
		{
			DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
			if (dialog != null)
			{
				dialog.UpdateSwitchBtn((int)cmd.switch_tid);
			}
		}
		else
		{
			DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
			if (dialog != null && dialog.IsShow())
			{
				if (dialog.mNowPage == 3 && dialog.mCurSelMountID > 0)
				{
					UEHostMount.MountInfo.UnLockMount unlockMountInfo = this.GetUnlockMountInfo(dialog.mCurSelMountID);
					dialog.BreakSet(unlockMountInfo);
				}
				else
				{
					int firstCanDo = dialog.GetFirstCanDo();
					dialog.UIInit(dialog.cellData[firstCanDo].mountID);
				}
			}
		}
	}

	/// <summary>
	/// Records a newly unlocked mount. It adds the record only when the id is not already known,
	/// sorts the list into UI list order, builds the dialog cell for the mount, and selects the
	/// mount as ActiveMount if it is the first rideable one. It then refreshes the dialog.
	/// </summary>
	public void SetMountUnlockInfo(UEGSS2CMountUnlock cmd)
	{
		this.mInfo.CurMountID = (int)cmd.tid;
		// Counted before the add, so the before and after counts can detect that the first
		// rideable mount has just appeared.
		int canMountNum = this.GetCanMountNum();
		UEHostMount.MountInfo.UnLockMount unLockMount = new UEHostMount.MountInfo.UnLockMount();
		unLockMount.MountID = (int)cmd.tid;
		unLockMount.MountLevel = (int)cmd.level;
		unLockMount.MountStarLevels = new byte[8];
		for (int i = 0; i < 8; i++)
		{
			unLockMount.MountStarLevels[i] = cmd.mountStar[i];
		}
		unLockMount.Bless = cmd.bless;
		bool known = false;
		for (int i = 0; i < this.mInfo.lstUnlockMount.Count; i++)
		{
			if (this.mInfo.lstUnlockMount[i].MountID == (int)cmd.tid)
			{
				known = true;
				break;
			}
		}
		// An id that is already known keeps its stored record, but the freshly built record is
		// still passed to the dialog below.
		if (!known)
		{
			this.mInfo.lstUnlockMount.Add(unLockMount);
		}
		this.mInfo.lstUnlockMount.Sort(new Comparison<UEHostMount.MountInfo.UnLockMount>(this.SortByIndex));
		MountCell mountCell = new MountCell();
		mountCell.mountID = (int)cmd.tid;
		mountCell.islock = false;
		mountCell.level = (int)cmd.level;
		// Flags the final stage only when every open star slot is also full.
		mountCell.isMaxStage = ((this.GetMountMaxStage((int)cmd.tid) == (int)cmd.level && this.IsMountStarFull(unLockMount)) ? true : false);
		mountCell.isActive = false;
		List<UIDataMount> lstMount = UIDataUtil.GetLstMount();
		for (int i = 0; i < lstMount.Count; i++)
		{
			if ((long)mountCell.mountID == (long)((ulong)lstMount[i].tid))
			{
				mountCell.name = lstMount[i].name;
				break;
			}
		}
		DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
		if (dialog != null)
		{
			for (int i = 0; i < dialog.cellData.Count; i++)
			{
				if (dialog.cellData[i].mountID == (int)cmd.tid)
				{
					dialog.cellData[i] = mountCell;
					break;
				}
			}
			// The switch to the new first rideable mount happens only when the dialog exists.
			int canMountNumAfter = this.GetCanMountNum();
			if (canMountNum == 0 && canMountNumAfter == 1)
			{
				UEHostMount hostMount = UEGlobal.GetHostMount();
				if (hostMount != null)
				{
					hostMount.ActiveMount = (uint)mountCell.mountID;
				}
			}
			dialog.SetCellStarInfo((int)cmd.tid);
			dialog.UpdateUnlcok(unLockMount);
			dialog.ShowMsgTip(5);
			dialog.RefreshGold();
			dialog.UpdateLeftScroll();
		}
	}

	/// <summary>
	/// Merges the time-limit records by mount id. For a single-record message with a timestamp of
	/// 0, it checks whether the global ActiveMount can still be ridden. If not, it switches to the
	/// first unlocked mount in list order that can be ridden and is not the current one. The dialog
	/// refresh also happens only for single-record messages.
	/// </summary>
	public void SetMountTimeLimitActiveInfo(UEGSS2CMount_Time_Limit_Active cmd)
	{
		for (int i = 0; i < cmd.num; i++)
		{
			UEHostMount.MountInfo.TimeInfo timeInfo = new UEHostMount.MountInfo.TimeInfo();
			timeInfo.MountID = cmd.info[i].mountID;
			timeInfo.TimeStamp = (uint)cmd.info[i].timeStamp;
			bool replaced = false;
			for (int j = 0; j < this.mInfo.lstTimeInfo.Count; j++)
			{
				if (this.mInfo.lstTimeInfo[j].MountID == timeInfo.MountID)
				{
					this.mInfo.lstTimeInfo[j] = timeInfo;
					replaced = true;
					break;
				}
			}
			if (!replaced)
			{
				this.mInfo.lstTimeInfo.Add(timeInfo);
			}
		}
		if (cmd.num == 1)
		{
			if (cmd.info[0].timeStamp == 0L)
			{
				UEHostMount hostMount = UEGlobal.GetHostMount();
				if (hostMount == null)
				{
					// Returning here also skips the dialog refresh below.
					return;
				}
				if (hostMount.ActiveMount > 0u && !this.CanCurMountBeCalled((int)hostMount.ActiveMount))
				{
					for (int j = 0; j < this.mInfo.lstUnlockMount.Count; j++)
					{
						if (this.CanCurMountBeCalled(this.mInfo.lstUnlockMount[j].MountID) && (int)hostMount.ActiveMount != this.mInfo.lstUnlockMount[j].MountID)
						{
							hostMount.ActiveMount = (uint)this.mInfo.lstUnlockMount[j].MountID;
							break;
						}
					}
				}
			}
			DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
			if (dialog != null)
			{
				dialog.UpdateLeftScroll();
				dialog.SetLimitActiveShow((int)cmd.info[0].mountID);
			}
		}
	}

	/// <summary>
	/// Returns 0 when the mount has no time-limit record.
	/// </summary>
	public uint GetActiveTimeStamp(uint mountID)
	{
		uint result = 0u;
		for (int i = 0; i < this.mInfo.lstTimeInfo.Count; i++)
		{
			if ((ulong)mountID == (ulong)((long)this.mInfo.lstTimeInfo[i].MountID))
			{
				result = this.mInfo.lstTimeInfo[i].TimeStamp;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// level is 1-based: level 1 reads stage_mount_ids[0]. Callers must pass a level from 1 to the
	/// array length, because 0 or a larger value indexes outside the array.
	/// </summary>
	public MOUNT_STAGE_CONFIG GetMountStageConfigByLevel(int mountID, int level)
	{
		MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)mountID);
		if (mountConfig == null)
		{
			return null;
		}
		uint id = mountConfig.stage_mount_ids[level - 1];
		return UEDataUtil.GetMountStageConfig(id);
	}

	/// <summary>
	/// Counts the leading non-zero stage ids, stopping at the first 0. For example, ids a, b, c, 0
	/// give 3. A full array gives its length.
	/// </summary>
	public int GetMountMaxStage(int id)
	{
		MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)id);
		if (mountConfig == null)
		{
			return 0;
		}
		uint stageIdCount = (uint)mountConfig.stage_mount_ids.Length;
		for (int i = 0; i < (int)stageIdCount; i++)
		{
			if (mountConfig.stage_mount_ids[i] == 0u)
			{
				return i;
			}
		}
		return (int)stageIdCount;
	}

	public int GetUnlockMountCount()
	{
		return this.mInfo.lstUnlockMount.Count;
	}

	public List<UEHostMount.MountInfo.UnLockMount> GetUnlockMountLst()
	{
		return this.mInfo.lstUnlockMount;
	}

	/// <summary>
	/// Checks in this order: player level, then power, then money, then items, all taken from the
	/// config of the given stage. A stage of 0 passes the negative check but is still outside
	/// GetMountStageConfigByLevel's 1-based range.
	/// </summary>
	public UEHostMount.MountCheckResult CheckMountBreakCondition(int mountID, int stage)
	{
		if (stage < 0)
		{
			return UEHostMount.MountCheckResult.MCR_UNKNOWN;
		}
		MOUNT_STAGE_CONFIG mountStageConfigByLevel = this.GetMountStageConfigByLevel(mountID, stage);
		if (mountStageConfigByLevel == null)
		{
			return UEHostMount.MountCheckResult.MCR_UNKNOWN;
		}
		if (UEGlobal.GetHostPlayer().Level < (int)mountStageConfigByLevel.break_next_req_level)
		{
			return UEHostMount.MountCheckResult.MCR_HOST_LEVEL_LOWER;
		}
		if (!this.IsHostPowerMeet((int)mountStageConfigByLevel.break_next_req_power))
		{
			return UEHostMount.MountCheckResult.MCR_FIGHT_POWER_LOWER;
		}
		if (!this.IsHostBindMoneyMeet((int)mountStageConfigByLevel.break_next_need_money))
		{
			return UEHostMount.MountCheckResult.MCR_MONEY_UNENOUGH;
		}
		if (!this.IsHostPackItemMeet(mountStageConfigByLevel.break_next_need_item_id, (int)mountStageConfigByLevel.break_next_need_item_num))
		{
			return UEHostMount.MountCheckResult.MCR_ITEM_UNENOUGH;
		}
		return UEHostMount.MountCheckResult.MCR_SUCCESS;
	}

	/// <summary>
	/// Reuses the break level requirement as its level gate. It then checks items before money,
	/// which is the reverse of the break check's order.
	/// </summary>
	public UEHostMount.MountCheckResult CheckMountUpStarCondition(int mountID, int stage)
	{
		if (stage < 0)
		{
			return UEHostMount.MountCheckResult.MCR_UNKNOWN;
		}
		MOUNT_STAGE_CONFIG mountStageConfigByLevel = this.GetMountStageConfigByLevel(mountID, stage);
		if (mountStageConfigByLevel == null)
		{
			return UEHostMount.MountCheckResult.MCR_UNKNOWN;
		}
		if (UEGlobal.GetHostPlayer().Level < (int)mountStageConfigByLevel.break_next_req_level)
		{
			return UEHostMount.MountCheckResult.MCR_HOST_LEVEL_LOWER;
		}
		if (!this.IsHostPackItemMeet((uint)mountStageConfigByLevel.up_star_need_item_id, (int)mountStageConfigByLevel.up_star_need_item_num))
		{
			return UEHostMount.MountCheckResult.MCR_ITEM_UNENOUGH;
		}
		if (!this.IsHostBindMoneyMeet((int)mountStageConfigByLevel.up_star_need_money))
		{
			return UEHostMount.MountCheckResult.MCR_MONEY_UNENOUGH;
		}
		return UEHostMount.MountCheckResult.MCR_SUCCESS;
	}

	/// <summary>
	/// Every slot that the current stage config marks as open must have 10 stars; closed slots are
	/// ignored. For example, three open slots with 10, 10 and 9 stars give false. A missing stage
	/// config also gives false.
	/// </summary>
	public bool IsMountStarFull(UEHostMount.MountInfo.UnLockMount info)
	{
		MOUNT_STAGE_CONFIG mountStageConfigByLevel = this.GetMountStageConfigByLevel(info.MountID, info.MountLevel);
		if (mountStageConfigByLevel == null)
		{
			return false;
		}
		for (int i = 0; i < mountStageConfigByLevel.attrs.Length; i++)
		{
			if (mountStageConfigByLevel.attrs[i].is_open_attr > 0u && info.MountStarLevels[i] < 10)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Checks in this order: the mount is unlocked, it is below its top stage, its current stage
	/// config has can_break equal to 1, and all of its open star slots are full.
	/// </summary>
	public UEHostMount.MountCheckResult CheckCanMountBreak(int id)
	{
		UEHostMount.MountInfo.UnLockMount unlockMountInfo = this.GetUnlockMountInfo(id);
		if (unlockMountInfo == null)
		{
			return UEHostMount.MountCheckResult.MCR_UNKNOWN;
		}
		if (unlockMountInfo.MountLevel >= this.GetMountMaxStage(id))
		{
			return UEHostMount.MountCheckResult.MCR_MOUNT_LEVEL_TOP;
		}
		MOUNT_STAGE_CONFIG mountStageConfigByLevel = this.GetMountStageConfigByLevel(unlockMountInfo.MountID, unlockMountInfo.MountLevel);
		if (mountStageConfigByLevel == null)
		{
			return UEHostMount.MountCheckResult.MCR_UNKNOWN;
		}
		if (mountStageConfigByLevel.can_break != 1u)
		{
			return UEHostMount.MountCheckResult.MCR_MOUNT_CANNT_BREAK;
		}
		if (!this.IsMountStarFull(unlockMountInfo))
		{
			return UEHostMount.MountCheckResult.MCR_STAR_NO_FULL;
		}
		return UEHostMount.MountCheckResult.MCR_SUCCESS;
	}

	/// <summary>
	/// Linear search by mount id. Returns null when the mount is not unlocked.
	/// </summary>
	public UEHostMount.MountInfo.UnLockMount GetUnlockMountInfo(int id)
	{
		for (int i = 0; i < this.mInfo.lstUnlockMount.Count; i++)
		{
			if (this.mInfo.lstUnlockMount[i].MountID == id)
			{
				return this.mInfo.lstUnlockMount[i];
			}
		}
		return null;
	}

	public bool IsHostLevelMeet(int minLv)
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		return !(hostPlayer == null) && hostPlayer.Level >= minLv;
	}

	public bool IsHostPowerMeet(int minPower)
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		return !(hostPlayer == null) && true;
	}

	public bool IsHostBindMoneyMeet(int minMoney)
	{
		return true;
	}

	public bool IsHostPackItemMeet(uint itemID, int minNUm)
	{
		// Counts the item across the normal pack only.
		return UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetItemTotalNum(itemID) >= minNUm;
	}

	/// <summary>
	/// A mount can be ridden once it is unlocked and its stage has reached the config's
	/// unlock_stage.
	/// </summary>
	public bool CanCurMountBeCalled(int mountID)
	{
		bool result = false;
		MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)mountID);
		if (mountConfig == null)
		{
			return result;
		}
		if (this.GetUnlockMountInfo(mountID) != null && (long)this.GetUnlockMountInfo(mountID).MountLevel >= (long)((ulong)mountConfig.unlock_stage))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Takes the id from the global host mount's ActiveMount but searches this instance's list.
	/// </summary>
	public UEHostMount.MountInfo.UnLockMount GetCurMountInfo()
	{
		UEHostMount hostMount = UEGlobal.GetHostMount();
		if (hostMount == null)
		{
			return null;
		}
		if (this.mInfo != null)
		{
			for (int i = 0; i < this.mInfo.lstUnlockMount.Count; i++)
			{
				if ((long)this.mInfo.lstUnlockMount[i].MountID == (long)((ulong)hostMount.ActiveMount))
				{
					return this.mInfo.lstUnlockMount[i];
				}
			}
		}
		return null;
	}

	public UEHostMount.MountInfo GetInfo()
	{
		return this.mInfo;
	}

	/// <summary>
	/// Returns the first stage from 1 to 20 whose config opens the given slot. It returns 0 when no
	/// stage opens it or when index is 8 or more.
	/// </summary>
	public int GetOpenLevel(int id, int index)
	{
		int result = 0;
		for (int i = 1; i <= 20; i++)
		{
			MOUNT_STAGE_CONFIG mountStageConfigByLevel = this.GetMountStageConfigByLevel(id, i);
			if (index < 8 && mountStageConfigByLevel != null && mountStageConfigByLevel.attrs[index].is_open_attr > 0u)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Lists the slots that open after the current stage, each with the stage that opens it. Each
	/// stage up to 20 is compared against the last stage that opened something. For example, if
	/// slots 0 and 1 are open at stage 2 and stage 4 adds slot 2, the list gets {2, 4}. A stage
	/// that only closes slots is neither recorded nor used as the new baseline. Returns null when
	/// the mount is not unlocked or its current stage config is missing.
	/// </summary>
	public List<Mount_UnActiveInfo> GetUnActiveList(int id)
	{
		UEHostMount.MountInfo.UnLockMount unlockMountInfo = this.GetUnlockMountInfo(id);
		if (unlockMountInfo == null)
		{
			return null;
		}
		List<Mount_UnActiveInfo> list = new List<Mount_UnActiveInfo>();
		MOUNT_STAGE_CONFIG mountStageConfigByLevel = this.GetMountStageConfigByLevel(id, unlockMountInfo.MountLevel);
		if (mountStageConfigByLevel == null)
		{
			return null;
		}
		MOUNT_STAGE_CONFIG.MountAttrData[] baseAttrs = mountStageConfigByLevel.attrs;
		for (int i = unlockMountInfo.MountLevel + 1; i < 21; i++)
		{
			MOUNT_STAGE_CONFIG laterStageConfig = this.GetMountStageConfigByLevel(id, i);
			if (laterStageConfig != null)
			{
				bool openedSlot = false;
				for (int j = 0; j < 8; j++)
				{
					if (laterStageConfig.attrs[j].is_open_attr != baseAttrs[j].is_open_attr && laterStageConfig.attrs[j].is_open_attr > 0u)
					{
						Mount_UnActiveInfo item = new Mount_UnActiveInfo();
						item.index = j;
						item.activeStage = i;
						list.Add(item);
						openedSlot = true;
					}
				}
				if (openedSlot)
				{
					baseAttrs = laterStageConfig.attrs;
				}
			}
		}
		return list;
	}

	public List<int> GetAllMountIDs()
	{
		List<int> list = new List<int>();
		List<UIDataMount> lstMount = UIDataUtil.GetLstMount();
		for (int i = 0; i < lstMount.Count; i++)
		{
			list.Add((int)lstMount[i].tid);
		}
		return list;
	}

	/// <summary>
	/// Unlocked mounts come first, in their stored order, followed by one locked cell for each UI
	/// mount id that is not unlocked. Names and isActive are left at their defaults.
	/// </summary>
	public List<MountCell> GetMountCellData()
	{
		List<MountCell> list = new List<MountCell>();
		List<int> allMountIDs = this.GetAllMountIDs();
		List<UEHostMount.MountInfo.UnLockMount> unlockMountLst = this.GetUnlockMountLst();
		for (int i = 0; i < unlockMountLst.Count; i++)
		{
			MountCell unlockedCell = new MountCell
			{
				level = unlockMountLst[i].MountLevel,
				islock = false,
				mountID = unlockMountLst[i].MountID,
				isMaxStage = ((this.GetMountMaxStage(unlockMountLst[i].MountID) == unlockMountLst[i].MountLevel && this.IsMountStarFull(unlockMountLst[i])) ? true : false)
			};
			list.Add(unlockedCell);
		}
		for (int i = 0; i < allMountIDs.Count; i++)
		{
			bool isLocked = true;
			for (int j = 0; j < unlockMountLst.Count; j++)
			{
				if (unlockMountLst[j].MountID == allMountIDs[i])
				{
					isLocked = false;
				}
			}
			if (isLocked)
			{
				MountCell lockedCell = new MountCell
				{
					level = 0,
					islock = true,
					mountID = allMountIDs[i],
					isMaxStage = false
				};
				list.Add(lockedCell);
			}
		}
		return list;
	}

	/// <summary>
	/// Handles a star upgrade result for a mount that is already unlocked; others are ignored. With
	/// result 1 the stored record is left as is and only the dialog sees the new stars. With result
	/// 0 the stored record is replaced. The first star slot that differs is then animated, and a
	/// mount whose stars are now full switches the dialog to the break view.
	/// </summary>
	public void SetUpgradeInfo(UEGSS2CMountUpgrade cmd)
	{
		UEHostMount.MountInfo.UnLockMount unlockMountInfo = this.GetUnlockMountInfo((int)cmd.mountID);
		if (unlockMountInfo == null)
		{
			return;
		}
		if (cmd.result == 1)
		{
			UEHostMount.MountInfo.UnLockMount unLockMount = new UEHostMount.MountInfo.UnLockMount();
			unLockMount.MountID = (int)cmd.mountID;
			unLockMount.MountLevel = unlockMountInfo.MountLevel;
			unLockMount.MountStarLevels = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				unLockMount.MountStarLevels[i] = cmd.mountStar[i];
			}
			DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
			if (dialog != null)
			{
				// Dialog updates apply only while this mount is selected in the dialog.
				if (dialog.mCurSelMountID != (int)cmd.mountID)
				{
					return;
				}
				dialog.UpgradeSet(unLockMount);
				dialog.ShowMsgTip(2);
				dialog.RefreshGold();
			}
		}
		else if (cmd.result == 0)
		{
			UEHostMount.MountInfo.UnLockMount unLockMount = new UEHostMount.MountInfo.UnLockMount();
			unLockMount.MountID = (int)cmd.mountID;
			unLockMount.MountLevel = unlockMountInfo.MountLevel;
			unLockMount.MountStarLevels = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				unLockMount.MountStarLevels[i] = cmd.mountStar[i];
			}
			// Stays 0 when no star slot differs from the previous record.
			int changedIndex = 0;
			for (int j = 0; j < this.mInfo.lstUnlockMount.Count; j++)
			{
				if (this.mInfo.lstUnlockMount[j].MountID == (int)cmd.mountID)
				{
					for (int k = 0; k < 8; k++)
					{
						if (this.mInfo.lstUnlockMount[j].MountStarLevels[k] != unLockMount.MountStarLevels[k])
						{
							changedIndex = k;
							break;
						}
					}
					this.mInfo.lstUnlockMount[j] = unLockMount;
					break;
				}
			}
			DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
			if (dialog != null)
			{
				if (dialog.mCurSelMountID != unLockMount.MountID)
				{
					return;
				}
				if (this.IsMountStarFull(unLockMount))
				{
					dialog.FireEffect = false;
					dialog.UITweenPlay(unLockMount.MountID, 0);
					dialog.BreakSet(unLockMount);
				}
				else
				{
					dialog.UpgradeSet(unLockMount);
				}
				dialog.ShowMsgTip(4);
				dialog.RefreshGold();
				dialog.FireUpgradeEffect(changedIndex);
			}
		}
	}

	/// <summary>
	/// With result 1, the stored record is replaced and the break effects play. With result 0, the
	/// record is also replaced, and if this made the first rideable mount while no time-limited
	/// activation is running, the mount becomes ActiveMount and a ride request in mode 2 is sent.
	/// After that, the dialog cell and upgrade view are refreshed.
	/// </summary>
	public void SetMountBreakInfo(UEGSS2CMountBreak cmd)
	{
		if (cmd.result == 1)
		{
			UEHostMount.MountInfo.UnLockMount unLockMount = new UEHostMount.MountInfo.UnLockMount();
			unLockMount.MountID = (int)cmd.mountID;
			unLockMount.MountLevel = (int)cmd.level;
			unLockMount.MountStarLevels = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				unLockMount.MountStarLevels[i] = cmd.mountStar[i];
			}
			unLockMount.Bless = (int)cmd.bless;
			for (int i = 0; i < this.mInfo.lstUnlockMount.Count; i++)
			{
				if (this.mInfo.lstUnlockMount[i].MountID == (int)cmd.mountID)
				{
					this.mInfo.lstUnlockMount[i] = unLockMount;
					break;
				}
			}
			DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
			if (dialog != null)
			{
				dialog.FireBreakEffect();
				dialog.EffectFly((int)cmd.bless);
				dialog.UpdateBreak(unLockMount);
				dialog.ShowMsgTip(1);
				dialog.RefreshGold();
			}
		}
		else if (cmd.result == 0)
		{
			UEHostMount.MountInfo.UnLockMount unLockMount = new UEHostMount.MountInfo.UnLockMount();
			unLockMount.MountID = (int)cmd.mountID;
			unLockMount.MountLevel = (int)cmd.level;
			unLockMount.MountStarLevels = new byte[8];
			for (int i = 0; i < 8; i++)
			{
				unLockMount.MountStarLevels[i] = cmd.mountStar[i];
			}
			unLockMount.Bless = (int)cmd.bless;
			// Counted before the replacement, so the before and after counts show whether this
			// break made the mount rideable.
			int canMountNum = this.GetCanMountNum();
			for (int i = 0; i < this.mInfo.lstUnlockMount.Count; i++)
			{
				if (this.mInfo.lstUnlockMount[i].MountID == (int)cmd.mountID)
				{
					this.mInfo.lstUnlockMount[i] = unLockMount;
					break;
				}
			}
			int canMountNumAfter = this.GetCanMountNum();
			int timeActiveNum = this.GetTimeActiveNum();
			UEHostMount hostMount = UEGlobal.GetHostMount();
			if (hostMount == null)
			{
				// Returning here also skips the dialog cell update below.
				return;
			}
			if (canMountNum == 0 && canMountNumAfter == 1 && timeActiveNum == 0)
			{
				UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
				if (hostPlayer != null)
				{
					hostMount.ActiveMount = (uint)cmd.mountID;
				}
				UEHostUser hostUser = UEGlobal.GetHostUser();
				if (hostUser == null || hostUser.HostMount == null)
				{
					return;
				}
				hostUser.HostMount.RequestMount(2, (int)hostMount.ActiveMount);
			}
			MountCell mountCell = new MountCell();
			mountCell.mountID = (int)cmd.mountID;
			mountCell.islock = false;
			mountCell.level = (int)cmd.level;
			mountCell.isMaxStage = ((this.GetMountMaxStage((int)cmd.mountID) == (int)cmd.level && this.IsMountStarFull(unLockMount)) ? true : false);
			mountCell.isActive = false;
			List<UIDataMount> lstMount = UIDataUtil.GetLstMount();
			for (int i = 0; i < lstMount.Count; i++)
			{
				if ((long)mountCell.mountID == (long)((ulong)lstMount[i].tid))
				{
					mountCell.name = lstMount[i].name;
					break;
				}
			}
			DlgMount dialog = UEGlobal.GetUIMan().GetDialog<DlgMount>();
			if (dialog != null)
			{
				for (int i = 0; i < dialog.cellData.Count; i++)
				{
					if (dialog.cellData[i].mountID == (int)cmd.mountID)
					{
						dialog.cellData[i] = mountCell;
						break;
					}
				}
				dialog.UpgradeSet(unLockMount);
				dialog.StopLoopEffect();
			}
		}
	}

	/// <summary>
	/// Sums, over all eight slots, stars times incr_power_each_up plus fight_power_base, using the
	/// current stage config. For example, 3 stars with an increment of 10 and a base of 50 add 80
	/// for that slot. The base is added whether or not the slot is open.
	/// </summary>
	public int GetBattleNum(int id)
	{
		int battleNum = 0;
		MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)id);
		if (mountConfig == null)
		{
			return 0;
		}
		UEHostMount.MountInfo.UnLockMount unlockMountInfo = this.GetUnlockMountInfo(id);
		if (unlockMountInfo == null)
		{
			return 0;
		}
		MOUNT_STAGE_CONFIG mountStageConfigByLevel = this.GetMountStageConfigByLevel(unlockMountInfo.MountID, unlockMountInfo.MountLevel);
		if (mountStageConfigByLevel == null)
		{
			return 0;
		}
		for (int i = 0; i < 8; i++)
		{
			battleNum += (int)unlockMountInfo.MountStarLevels[i] * mountStageConfigByLevel.attrs[i].incr_power_each_up + mountStageConfigByLevel.attrs[i].fight_power_base;
		}
		return battleNum;
	}

	/// <summary>
	/// Returns i + 1 for the first non-zero id that is followed by a 0 within the first 20 entries.
	/// It returns 0 when the first id is 0 or all 20 are non-zero, unlike GetMountMaxStage. It
	/// needs stage_mount_ids to hold at least 20 entries.
	/// </summary>
	public int GetMountStageMax(int id)
	{
		MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)id);
		if (mountConfig == null)
		{
			return 0;
		}
		for (int i = 0; i < 20; i++)
		{
			if (i + 1 < 20 && mountConfig.stage_mount_ids[i] > 0u && mountConfig.stage_mount_ids[i + 1] == 0u)
			{
				return i + 1;
			}
		}
		return 0;
	}

	/// <summary>
	/// Counts unlocked mounts whose stage has reached unlock_stage. If any unlocked mount lacks a
	/// config, the whole count becomes 0.
	/// </summary>
	public int GetCanMountNum()
	{
		int canMountNum = 0;
		for (int i = 0; i < this.mInfo.lstUnlockMount.Count; i++)
		{
			MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)this.mInfo.lstUnlockMount[i].MountID);
			if (mountConfig == null)
			{
				return 0;
			}
			if ((long)((ulong)mountConfig.unlock_stage) <= (long)this.mInfo.lstUnlockMount[i].MountLevel)
			{
				canMountNum++;
			}
		}
		return canMountNum;
	}

	/// <summary>
	/// Counts the records with a non-zero TimeStamp.
	/// </summary>
	public int GetTimeActiveNum()
	{
		int timeActiveNum = 0;
		for (int i = 0; i < this.mInfo.lstTimeInfo.Count; i++)
		{
			if (this.mInfo.lstTimeInfo[i].TimeStamp > 0u)
			{
				timeActiveNum++;
			}
		}
		return timeActiveNum;
	}

	public void OnMsgMountInfo(UEGSS2CMountInfo cmd)
	{
		this.SetMountInfo(cmd);
	}

	public void OnMsgMountUnlock(UEGSS2CMountUnlock cmd)
	{
		this.SetMountUnlockInfo(cmd);
	}

	public void OnMsgMountUpgrade(UEGSS2CMountUpgrade cmd)
	{
		this.SetUpgradeInfo(cmd);
	}

	public void OnMsgMountBreak(UEGSS2CMountBreak cmd)
	{
		this.SetMountBreakInfo(cmd);
	}

	public void OnMsgMountTimeLimitActiveInfo(UEGSS2CMount_Time_Limit_Active cmd)
	{
		this.SetMountTimeLimitActiveInfo(cmd);
	}

	/// <summary>
	/// Mode 1 sends a ride request only when CheckMountCondition succeeds. Mode 2 sends the request
	/// and reports the mount and its stage as equipped to UEGrowthyMan. Mode 0 sends mode 0. Any
	/// other value does nothing.
	/// </summary>
	public void RequestMount(byte mount, int mountID)
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null)
		{
			return;
		}
		if (mount == 1)
		{
			MRC_TYPE checkResult = hostPlayer.CheckMountCondition();
			// The hug notice is only shown here; whether the request is sent still depends on
			// checkResult alone.
			if ((hostPlayer != null && hostPlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG) || hostPlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("MOUNT_BIND_HUG"), DlgTipMan.MessageType.ERROR, false);
			}
			if (checkResult == MRC_TYPE.MRC_SUCCESS)
			{
				UEC2SCmd.CmdMountRide(mountID, 1);
			}
		}
		else if (mount == 2)
		{
			UEC2SCmd.CmdMountRide(mountID, 2);
			if (this.GetUnlockMountInfo(mountID) != null)
			{
				UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.RIDING, GROWTHY_USERITEM_STATETYPE.EQUIP, mountID.ToString(), this.GetUnlockMountInfo(mountID).MountLevel.ToString());
			}
		}
		else if (mount == 0)
		{
			UEC2SCmd.CmdMountRide(mountID, 0);
		}
	}

	/// <summary>
	/// False when the mount is already unlocked or has no config. Otherwise the first requirement
	/// kind that the config sets decides the result, checked in this order: a number of rideable
	/// mounts, task completions, items, then servants. A config with none of these gives false.
	/// </summary>
	public bool CanMountUnlock(int mountID)
	{
		UEHostMount.MountInfo.UnLockMount unlockMountInfo = this.GetUnlockMountInfo(mountID);
		if (unlockMountInfo != null)
		{
			return false;
		}
		MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)mountID);
		if (mountConfig == null)
		{
			return false;
		}
		if (mountConfig.unlock_req_mount_num > 0u)
		{
			int canMountNum = this.GetCanMountNum();
			uint unlock_req_mount_num = mountConfig.unlock_req_mount_num;
			if ((long)canMountNum < (long)((ulong)unlock_req_mount_num))
			{
				return false;
			}
			return true;
		}
		else if (mountConfig.unlock_req_mount_task_id1 > 0u || mountConfig.unlock_req_mount_task_id2 > 0u)
		{
			uint unlock_req_mount_task_id = mountConfig.unlock_req_mount_task_id1;
			uint unlock_req_mount_task_finish_times = mountConfig.unlock_req_mount_task_finish_times1;
			uint unlock_req_mount_task_id2 = mountConfig.unlock_req_mount_task_id2;
			uint unlock_req_mount_task_finish_times2 = mountConfig.unlock_req_mount_task_finish_times2;
			UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
			if (hostTaskMan == null)
			{
				return false;
			}
			bool firstTaskDone = false;
			// Each configured task must have been completed the configured number of times.
			if (unlock_req_mount_task_id > 0u)
			{
				firstTaskDone = hostTaskMan.IsTaskComplete(unlock_req_mount_task_id, (int)unlock_req_mount_task_finish_times);
			}
			bool secondTaskDone = false;
			if (unlock_req_mount_task_id2 > 0u)
			{
				secondTaskDone = hostTaskMan.IsTaskComplete(unlock_req_mount_task_id2, (int)unlock_req_mount_task_finish_times2);
			}
			else
			{
				secondTaskDone = true;
			}
			return firstTaskDone && secondTaskDone;
		}
		else if (mountConfig.unlock_req_item[0].unlock_req_item_tid > 0u || mountConfig.unlock_req_item[1].unlock_req_item_tid > 0u)
		{
			UEHostPackSet hostPackSet = UEGlobal.GetHostPackSet();
			if (hostPackSet == null)
			{
				return false;
			}
			int itemNum = hostPackSet.GetItemNum(mountConfig.unlock_req_item[0].unlock_req_item_tid, true);
			uint unlock_req_item_num = mountConfig.unlock_req_item[0].unlock_req_item_num;
			if (unlock_req_item_num > 0u)
			{
				if ((long)itemNum < (long)((ulong)unlock_req_item_num))
				{
					return false;
				}
				int itemNum2 = hostPackSet.GetItemNum(mountConfig.unlock_req_item[1].unlock_req_item_tid, true);
				uint unlock_req_item_num2 = mountConfig.unlock_req_item[1].unlock_req_item_num;
				if (unlock_req_item_num2 > 0u)
				{
					if ((long)itemNum2 < (long)((ulong)unlock_req_item_num2))
					{
						return false;
					}
					return true;
				}
				return true;
			}
		}
		else if (mountConfig.unlock_req_servant[0].unlock_req_servant_tid > 0u || mountConfig.unlock_req_servant[1].unlock_req_servant_tid > 0u || mountConfig.unlock_req_servant[2].unlock_req_servant_tid > 0u)
		{
			uint unlock_req_servant_tid = mountConfig.unlock_req_servant[0].unlock_req_servant_tid;
			uint unlock_req_servant_level = mountConfig.unlock_req_servant[0].unlock_req_servant_level;
			uint unlock_req_servant_star = mountConfig.unlock_req_servant[0].unlock_req_servant_star;
			uint unlock_req_servant_tid2 = mountConfig.unlock_req_servant[1].unlock_req_servant_tid;
			uint unlock_req_servant_level2 = mountConfig.unlock_req_servant[1].unlock_req_servant_level;
			uint unlock_req_servant_star2 = mountConfig.unlock_req_servant[1].unlock_req_servant_star;
			uint unlock_req_servant_tid3 = mountConfig.unlock_req_servant[2].unlock_req_servant_tid;
			uint unlock_req_servant_level3 = mountConfig.unlock_req_servant[2].unlock_req_servant_level;
			uint unlock_req_servant_star3 = mountConfig.unlock_req_servant[2].unlock_req_servant_star;
			// Each configured servant must be owned, with its level and star count at or above the
			// configured values. A missing servant manager counts as not owning it.
			if (unlock_req_servant_tid > 0u)
			{
				UEHostServant.ServantItem servantItem = (UEGlobal.GetHostServant() != null) ? UEGlobal.GetHostServant().GetServantItem(unlock_req_servant_tid) : null;
				if (servantItem == null)
				{
					return false;
				}
				if ((long)servantItem.Level < (long)((ulong)unlock_req_servant_level) || (long)servantItem.StarNum < (long)((ulong)unlock_req_servant_star))
				{
					return false;
				}
			}
			if (unlock_req_servant_tid2 > 0u)
			{
				UEHostServant.ServantItem servantItem2 = (UEGlobal.GetHostServant() != null) ? UEGlobal.GetHostServant().GetServantItem(unlock_req_servant_tid2) : null;
				if (servantItem2 == null)
				{
					return false;
				}
				if ((long)servantItem2.Level < (long)((ulong)unlock_req_servant_level2) || (long)servantItem2.StarNum < (long)((ulong)unlock_req_servant_star2))
				{
					return false;
				}
			}
			if (unlock_req_servant_tid3 > 0u)
			{
				UEHostServant.ServantItem servantItem3 = (UEGlobal.GetHostServant() != null) ? UEGlobal.GetHostServant().GetServantItem(unlock_req_servant_tid3) : null;
				if (servantItem3 == null)
				{
					return false;
				}
				if ((long)servantItem3.Level < (long)((ulong)unlock_req_servant_level3) || (long)servantItem3.StarNum < (long)((ulong)unlock_req_servant_star3))
				{
					return false;
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns true unless a record for this id has a non-zero TimeStamp, making it the opposite of
	/// BeInTimeLimitActiveState.
	/// </summary>
	public bool BeAcitveTimeLimit(int id)
	{
		bool result = true;
		for (int i = 0; i < this.mInfo.lstTimeInfo.Count; i++)
		{
			if ((long)id == (long)((ulong)this.mInfo.lstTimeInfo[i].MountID) && this.mInfo.lstTimeInfo[i].TimeStamp > 0u)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// True when any time-limit record exists for the id, whatever its TimeStamp.
	/// </summary>
	public bool BeInTimeLimitActiveList(int id)
	{
		bool result = false;
		for (int i = 0; i < this.mInfo.lstTimeInfo.Count; i++)
		{
			if ((long)id == (long)((ulong)this.mInfo.lstTimeInfo[i].MountID))
			{
				result = true;
				break;
			}
		}
		return result;
	}

	public bool BeInTimeLimitActiveState(int id)
	{
		bool result = false;
		for (int i = 0; i < this.mInfo.lstTimeInfo.Count; i++)
		{
			if ((long)id == (long)((ulong)this.mInfo.lstTimeInfo[i].MountID) && this.mInfo.lstTimeInfo[i].TimeStamp > 0u)
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Only a mount that is neither unlocked nor already in the time-limit list qualifies. It also
	/// needs a configured task template that the host has completed at least
	/// time_limit_active_task_cnt times. With no task configured the result is false.
	/// </summary>
	public bool CanMountBeTimeActive(int mountID)
	{
		UEHostMount.MountInfo.UnLockMount unlockMountInfo = this.GetUnlockMountInfo(mountID);
		if (unlockMountInfo != null)
		{
			return false;
		}
		bool inTimeLimitActiveList = this.BeInTimeLimitActiveList(mountID);
		if (inTimeLimitActiveList)
		{
			return false;
		}
		MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)mountID);
		if (mountConfig == null)
		{
			return false;
		}
		uint time_limit_active_task_tid = mountConfig.time_limit_active_task_tid;
		uint time_limit_active_task_cnt = mountConfig.time_limit_active_task_cnt;
		bool result = false;
		if (time_limit_active_task_tid > 0u)
		{
			UETaskDef.UETask taskTempByID = UEGlobal.GetTaskMan().GetTaskTempByID(time_limit_active_task_tid);
			if (taskTempByID == null)
			{
				return false;
			}
			UEHostTask hostTaskMan = UEGlobal.GetHostTaskMan();
			if (hostTaskMan == null)
			{
				return false;
			}
			if ((long)hostTaskMan.GetTaskCompleteCount(time_limit_active_task_tid) >= (long)((ulong)time_limit_active_task_cnt))
			{
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// Orders records by their position in the UI mount list, and ids missing from that list get -1
	/// so they sort first. The method never returns 0, so two records at the same position compare
	/// as 1 in both directions.
	/// </summary>
	private int SortByIndex(UEHostMount.MountInfo.UnLockMount info1, UEHostMount.MountInfo.UnLockMount info2)
	{
		int index1 = -1;
		int index2 = -1;
		List<UIDataMount> lstMount = UIDataUtil.GetLstMount();
		for (int i = 0; i < lstMount.Count; i++)
		{
			if ((long)info1.MountID == (long)((ulong)lstMount[i].tid))
			{
				index1 = i;
			}
			if ((long)info2.MountID == (long)((ulong)lstMount[i].tid))
			{
				index2 = i;
			}
		}
		return (index1 >= index2) ? 1 : -1;
	}

	/// <summary>
	/// True only when the mount is unlocked, its stage config exists, the level gate passes, its
	/// stars are not full, and the host holds enough up-star items and Money for the next star.
	/// </summary>
	public bool CanMountBeUpgraded(int id)
	{
		UEHostMount.MountInfo.UnLockMount unlockMountInfo = this.GetUnlockMountInfo(id);
		if (unlockMountInfo == null)
		{
			return false;
		}
		MOUNT_STAGE_CONFIG mountStageConfigByLevel = this.GetMountStageConfigByLevel(id, unlockMountInfo.MountLevel);
		if (mountStageConfigByLevel == null)
		{
			return false;
		}
		if (this.CheckMountUpStarCondition(id, unlockMountInfo.MountLevel) == UEHostMount.MountCheckResult.MCR_HOST_LEVEL_LOWER)
		{
			return false;
		}
		if (!this.IsMountStarFull(unlockMountInfo))
		{
			UEHostPackSet hostPackSet = UEGlobal.GetHostPackSet();
			int itemNum = hostPackSet.GetItemNum((uint)mountStageConfigByLevel.up_star_need_item_id, true);
			int up_star_need_item_num = mountStageConfigByLevel.up_star_need_item_num;
			UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();
			if (hostTreasure != null && itemNum >= up_star_need_item_num && hostTreasure.Money >= (long)((ulong)mountStageConfigByLevel.up_star_need_money))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True once level reaches the config's activate_effect_stage. It is false when the mount has
	/// no config.
	/// </summary>
	public bool CanMountShine(int id, int level)
	{
		bool result = false;
		MOUNT_CONFIG mountConfig = UEDataUtil.GetMountConfig((uint)id);
		if (mountConfig != null)
		{
			result = ((long)level >= (long)((ulong)mountConfig.activate_effect_stage));
		}
		return result;
	}
}
