/*
 * Tracks which skins and fashions the host player has unlocked, either permanently or for a
 * limited time, and works out which ones the player could unlock now. Server messages
 * (SetSkinData, OnMsgUnlockSkin) fill UnlockedSkinId with every unlocked ID and UnlockedFashon
 * with remaining seconds for the timed ones, so a permanent unlock is an ID in the list with no
 * dictionary entry. Tick counts those seconds down and drops expired entries from both
 * collections. The unlock queries filter the host's profession- and level-eligible skins by
 * equipment worn or items held, then queue quick actions for the results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 用户时装皮肤相关的信息
/// </summary>
public class UEHostUserSkin
{
    //皮肤
    //时装
    //所有装扮
    public enum SKINTYPE
    {
        SKIN        = 0,
        FASHION     = 1,
        ALL         = 2, 
    }
    public enum UNLOCK_TIME_LIMIT
    {
        SEVEN = 0,
        THIRTY = 1,
        FOREVER = 2,
    }
    //解锁类型
     public enum UNLOCK_TYPE
    {
        EQUIP_UNLOCK =1,
        ITEM_UNLOCK =2,
        ITEM_BINDCASH_UNLOCK =3,
        ITEM_CASH_UNLOCK =4 ,
    }

    /// <summary>
    /// Cache of skins the host's profession and level allow, built on the first GetHostSkins call
    /// that finds a valid host and reused after that.
    /// </summary>
    private List<UIDataSkin>        mHostSkins;

    /// <summary>
    /// Holds both permanent and timed unlocks; a timed skin also has an entry in UnlockedFashon.
    /// </summary>
    public List<uint> UnlockedSkinId = new List<uint>();             //永久解锁的时装列表
    /// <summary>
    /// Values are remaining seconds, not end times, so Tick can count them down directly.
    /// </summary>
    public Dictionary<uint,long> UnlockedFashon = new Dictionary<uint, long>();  //限时解锁的时装            
    public void SetSkinData(UEGSS2CPlayerSkinData cmd)
    {
        for (int i = 0; i < cmd.count; ++i)
        {
            //处理玩家当前解锁过的皮肤数据
            long time = cmd.skinInfo[i].end_time;
            ushort skinId = cmd.skinInfo[i].unlock_skin_id;
		 //限时的时间为1970.1.1至今的秒数
            if (time == -1)
            {
                //永久时间是－1
                     UnlockedSkinId.Add(skinId);
            }
            else
            {
                //限时
                int currentData = UEGlobal.GetGame().GetServGMTTime ();
                // Remaining seconds come from end time minus server time, e.g. end 5000 and server
                // 4000 leave 1000 seconds; zero or less means it has already expired.
                if ((time - currentData) > 0)
                {
                    UnlockedSkinId.Add(skinId);
                    UnlockedFashon.Add (skinId, (time - currentData));
                }else
                {
                    UnlockedFashon.Remove (skinId);
                     UnlockedSkinId.Remove(skinId);
                }
            }
        }
    }

    public void OnMsgUnlockSkin(uint skinId,long time)
    {
        //玩家解锁皮肤时服务器做回应，需要做的处理
        if (!UnlockedSkinId.Contains (skinId))
        {
            //首次解锁
            UnlockedSkinId.Add (skinId);
            // Equip-unlocked skins get their notice on the first unlock, whatever the time value.
            if (GetConfig(skinId).unlock_type == (uint)UNLOCK_TYPE.EQUIP_UNLOCK)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("SKIN_FASHION_GET"), DlgTipMan.MessageType.SPECIAL, false);
            }
        }
        // An end time of -1 makes the unlock permanent, so any countdown for it is dropped and the
        // ID stays in UnlockedSkinId.
        if (time == -1)
        {
            UnlockedFashon.Remove (skinId);
            // Other unlock types get their notice only when the unlock becomes permanent.
            if (GetConfig(skinId).unlock_type != (uint)UNLOCK_TYPE.EQUIP_UNLOCK)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("SKIN_FASHION_GET"), DlgTipMan.MessageType.SPECIAL, false);
            }
            return;
        }
        //还款或者皮肤购买刷新限时
        int currentData = UEGlobal.GetGame().GetServGMTTime ();
        // A future end time adds or refreshes the countdown; a past one removes the skin from both
        // collections.
        if ((time - currentData) > 0)
        {
            long get;
            if (!UnlockedFashon.TryGetValue (skinId, out get))
            {
                UnlockedFashon.Add (skinId, (time - currentData));   
            }else
            {
                UnlockedFashon[skinId] = time - currentData;
            }
        }else
        {
            UnlockedFashon.Remove (skinId);
            UnlockedSkinId.Remove (skinId);
        }
    }

    //判断时装是否永久拥有
    public bool IsSkinUnlockFover(uint skinId)
    {
        // Permanent means unlocked with no countdown entry; a timed skin is unlocked but not
        // permanent.
        if (UnlockedSkinId.Contains (skinId))
        {
             long get;
            if (UnlockedFashon.TryGetValue (skinId, out get))
            {
                //限时的
                return false;
            }
           return true;
        }
      return false;
    }

    public bool IsSkinUnlock(uint skinId)
    {
        return UnlockedSkinId.Contains (skinId);
    }

    //客户端界面判断可用逻辑
    public List<UIDataSkin> GetHostSkins()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // Returns null until the host has a profession and a level, and the cache is not built in
        // that case.
        if (host == null || host.Profession == 0 || host.Level == 0)
            return null;

        if (mHostSkins == null)
        {
            mHostSkins = new List<UIDataSkin>();

            List<UIDataSkin> list = UIDataUtil.GetLstSkin();
            for (int i = 0;i < list.Count;i++)
            {
                UIDataSkin data = list[i];

                DATA_TYPE outDataType;
                SKIN_CONFIG cSkin = UEGlobal.GetDataMan().GetData(data.tid, ID_SPACE.ID_SPACE_CONFIG, out outDataType) as SKIN_CONFIG;
                if (cSkin != null && data != null)
                {
                    // prof_mask has one bit per profession, e.g. profession 3 needs bit 1 << 3 = 8
                    // set; the skin's level must also not exceed the host's.
                    if ( ((1 << host.Profession) & cSkin.prof_mask) != 0 && data.level <= host.Level)
                    {
                        mHostSkins.Add(data);
                    }
                }
            }
        }

        return mHostSkins;
    }

    public SKIN_CONFIG GetConfig(uint skinID)
    {
        DATA_TYPE outDataType;
        return UEGlobal.GetDataMan().GetData(skinID, ID_SPACE.ID_SPACE_CONFIG, out outDataType) as SKIN_CONFIG;
    }

    //Cache
    private Dictionary<uint, uint[]> mValidEquipIDCache = new Dictionary<uint, uint[]>();

    /// <summary>
    /// Zero entries in unlock_equip_ids are dropped, e.g. {101, 0, 205} gives {101, 205}; results
    /// are cached per skin, but a missing config returns null and is not cached.
    /// </summary>
    public uint[] GetValidEquipIDs(uint skinID)
    {
        uint[] equipIDs = null;
        if (!mValidEquipIDCache.TryGetValue(skinID, out equipIDs))
        {
            SKIN_CONFIG config = GetConfig(skinID);
            if (config == null)
                return null;

            List<uint> validIDs = new List<uint>();
            for (int i = 0; i < config.unlock_equip_ids.Length; ++i)
            {
                uint id = config.unlock_equip_ids[i];
                if (id != 0)
                    validIDs.Add(id);
            }

            equipIDs = validIDs.ToArray();
            mValidEquipIDCache.Add(skinID, equipIDs);
        }

        return equipIDs;
    }

    public bool IsWearEquip(uint tid)
    {
        if (UEGlobal.GetHostEquipment() != null)
        {
            // A FindItem result above zero is taken to mean the item is equipped.
            return UEGlobal.GetHostEquipment().FindItem(tid) > 0;
        }

        return false;
    }

    /// <summary>
    /// True as soon as one copy of the item in the equipment pack passes the host's CanUseEquipment
    /// check.
    /// </summary>
    public bool FindCanWearItem(uint tid)
    {
        UEInventory pack = UEGlobal.GetHostEquipPack();

        if (pack != null)
        {
            List<uint> slots = pack.GetAllItemSlotsByTid(tid);
            if (slots != null)
            {
                for (int i = 0; i < slots.Count; i++)
                {
                    UEIvtrEquip cur = pack.GetItem((int)slots[i], false) as UEIvtrEquip;
                    if (cur != null)
                    {
                        UEIvtrEquip.EQUIP_STATE eState = UEGlobal.GetHostPlayer().CanUseEquipment(cur);
                        if (eState == UEIvtrEquip.EQUIP_STATE.OK)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    public bool IsGetEquip(uint tid)
    {
        if (UEGlobal.GetHostPackSet() != null)
        {
            return UEGlobal.GetHostPackSet().FindItem(tid);
        }

        return true;
    }

    /// <summary>
    /// Counts how many of the required IDs are currently equipped, not merely carried.
    /// </summary>
    public int GetCurUnlockCount(uint[] requireEquipIDs)
    {
        int count = 0;
        for (int i = 0; i < requireEquipIDs.Length; i++)
        {
            if (IsWearEquip(requireEquipIDs[i]))
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// SKIN restricts the check to equip-unlocked skins and FASHION to item-unlocked ones; ALL
    /// accepts both.
    /// </summary>
    public bool DoHaveAllItems(uint skinID, SKINTYPE skinType = SKINTYPE.ALL)
    {
        SKIN_CONFIG config = GetConfig(skinID);
        //装备装扮
        if (config.unlock_type == (uint)UNLOCK_TYPE.EQUIP_UNLOCK &&
            (skinType == SKINTYPE.SKIN || skinType == SKINTYPE.ALL))
        {
            uint[] equipIDs = GetValidEquipIDs(skinID);
            if (equipIDs != null && equipIDs.Length > 0)
            {
                // Every required piece must be worn, e.g. 3 required and 2 worn gives false; a
                // skin with no valid equipment IDs falls through to false.
                return GetCurUnlockCount(equipIDs) == equipIDs.Length;
            }
        }
        //非装备装扮
        else if (config.unlock_type != (uint)UNLOCK_TYPE.EQUIP_UNLOCK &&
                (skinType == SKINTYPE.FASHION || skinType == SKINTYPE.ALL))
        {
            UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
                int count = pack.GetItemTotalNum(config.unlock_item_id);
                // The normal pack must hold at least the permanent-unlock quantity of the unlock
                // item.
                return count >= config.unlock_item_num_forever ;
        }
        return false;
    }

    public List<uint> GetCanUnlockSkins(SKINTYPE skinType = SKINTYPE.ALL)
    {
        List<uint> result = new List<uint>();

        List<UIDataSkin> list = GetHostSkins();
        if (list != null)
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Skins already unlocked for good are skipped, while timed ones can still be
                // offered for permanent unlock.
                if (list[i] != null && !IsSkinUnlockFover(list[i].tid) && DoHaveAllItems(list[i].tid,skinType))
                {
                    result.Add(list[i].tid);
                }
            }
        }

        return result;
    }

    public bool CheckUnlockSkin(SKINTYPE skinType = SKINTYPE.ALL)
    {
        List<uint> list = GetCanUnlockSkins(skinType);
        if (list == null || list.Count <= 0)
            return false;

        if ( UEGlobal.GetQuickActionMan() == null)
            return false;

        for (int i = 0; i < list.Count; ++i)
        {
            // Queues one unlock-skin quick action for each skin found.
            UEGlobal.GetQuickActionMan().AddNewAction(UEQuickActionMan.ActionType.UNLOCK_SKIN, list[i]);
        }
        return list.Count > 0;
    }

    /// <summary>
    /// Same check as CheckUnlockSkin but without queuing any quick actions.
    /// </summary>
    public bool CanUnlockSkin(SKINTYPE skinType = SKINTYPE.ALL)
    {
        List<uint> list = GetCanUnlockSkins(skinType);
        if (list == null || list.Count <= 0)
            return false;

        return true;
    }
	
	/// <summary>
	/// Accumulates the time passed to Tick until it reaches 1000.
	/// </summary>
	private uint thetime = 0;
    public void Tick(uint time)
    {
		thetime += time;
		
		// One countdown step per 1000 accumulated, with the rest carried over, e.g. 600 then 600
		// gives 1200, one step, 200 kept.
		if (thetime >= 1000)
		{
			thetime -= 1000;
			
			 for(int i = 0; i < UnlockedSkinId.Count;i++)
			 {               
				long get;
				if (UnlockedFashon.TryGetValue (UnlockedSkinId[i], out get))
				{
				  
		            // Each step takes one second off the remaining time.
		            if (get > 0)
		            {
						
		                get--;
						
		                if (get < 0)
		                {
		                    get = 0;
		                }
						
						UnlockedFashon [UnlockedSkinId[i]] = get;
		            }
					else 
					{
                         // A countdown that has reached zero removes the skin from both
                         // collections, ending the timed unlock.
                         UnlockedFashon.Remove (UnlockedSkinId[i]);
                         UnlockedSkinId.Remove(UnlockedSkinId[i]);
					}
					
				}
			}
		}
	}
	

}
