/*
 * Answers marriage and engagement questions for the host player. It checks engagement eligibility
 * against the marriage config, the target's marriage state and the engagement item count, and it
 * converts the couple's intimacy into a marriage level through the config's stage ranges.
 * CoupleInfo is a public field; while it is null, the name, wedding-type and intimacy queries fall
 * back to their defaults. Tick is called repeatedly: it caches the host player and config once
 * they exist, then opens or closes the wedding push dialog on each call.
 */
using System;
using LANRAREL;
using UnityEngine;

public class UEHostMarry 
{
    public UEHostMarry()
    {

    }

    public enum REMOVE_ENGAGE_TYPE
    {
        ENGAGE_SPONSOR           = 0,
        ENGAGE_SPONSOR_RECOVER,
        ENGAGE_CONFIRM,
    }

    /// <summary>
    /// A wedding_index of 0 gives the low wedding name and 1 gives the high one. Any other index,
    /// or having no couple, gives the MARRY_WEDDING_NO string.
    /// </summary>
    public string GetHostWedTypeName()
    {
       if (null != CoupleInfo )
        {
            if( 0 == CoupleInfo.wedding_index )
                return UEGlobal.GetString("MARRY_WEDDING_LOW");
            else if (1 == CoupleInfo.wedding_index)
                return UEGlobal.GetString("MARRY_WEDDING_HIGHT");
        }
        return UEGlobal.GetString("MARRY_WEDDING_NO");
    }

    /// <summary>
    /// Marriage actions are refused whenever IsServerCentral is true. The ARENA_FORBID notice is
    /// shown by default here, unlike the engagement checks, which default to silent.
    /// </summary>
    public bool CanDoMarryOp(bool showNotify = true)
    {
        if (UEGlobal.IsServerCentral())
        {
            if (showNotify == true)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        return true;
    }


    /// <summary>
    /// Runs the gates in order, and the first one that fails returns false, showing its notice only
    /// when showNotify is set. The gates are: the host is single, the host level is at least
    /// engage_role_lv, the target can be found, the target is not engaged or removing an
    /// engagement, the target is not married or divorcing, and the host has the engagement items.
    /// Any other target state passes.
    /// </summary>
    public bool CanShowEngaged(long targetId, bool showNotify=false)
    {
        MARRIED_CONFIG cfg = UEDataUtil.GetMarryConfig();
        if ( cfg == null )
            return false;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if ( host == null )
            return false;
        // 不是单身
        if ( host.MarriageState != UEPlayerDef.MARRIAGE_STATE.SINGLE )
        {
            if ( showNotify )
            {
                UEGlobal.ShowNotify ( UEGlobal.GetString("ENGAGE_ERRO_MARRY_STATE"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        // 未达到指定角色等级
        if ( host.Level < cfg.engage_role_lv )
        {
            if ( showNotify )
            {
                UEGlobal.ShowNotify ( string.Format( UEGlobal.GetString("ENGAGE_ERRO_NO_ROLE_LV"), cfg.engage_role_lv ), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        UEElsePlayer target = UEGlobal.GetElsePlayer ( targetId, 0u, false );
        // A target id that the client cannot resolve fails here, before its state is checked.
        if ( target == null )
        {
            if ( showNotify )
            {
                UEGlobal.ShowNotify ( UEGlobal.GetString("ENGAGE_ERRO_NO_TARGET"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        if ( target.MarriageState == UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT || target.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED )
        {
            if ( showNotify )
            {
                UEGlobal.ShowNotify ( UEGlobal.GetString("ENGAGE_ERRO_TARGET_ENGAGE"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }
        if ( target.MarriageState == UEPlayerDef.MARRIAGE_STATE.MARRIED || target.MarriageState == UEPlayerDef.MARRIAGE_STATE.INDIVORCE )
        {
            if ( showNotify )
            {
                UEGlobal.ShowNotify ( UEGlobal.GetString("ENGAGE_ERRO_TARGET_MARRY"), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        // The item check runs last, so its notice can name the configured engagement item.
        if ( ! CheckEngageItem () )
        {
            if ( showNotify )
            {
                string itemName = UEDataUtil.GetItemName ( (uint) cfg.engage_item_id );
                UEGlobal.ShowNotify ( string.Format ( UEGlobal.GetString("ENGAGE_ERRO_NO_ITEM"), itemName ), DlgTipMan.MessageType.ERROR, false);
            }
            return false;
        }

        return true;
    }

    public bool CanEngaged(long targetId, bool showNotify = false)
    {
        // Checks for a config and then delegates everything to CanShowEngaged, which checks the
        // config again.
        MARRIED_CONFIG cfg = UEDataUtil.GetMarryConfig();
        if (cfg == null)
            return false;

        if ( ! CanShowEngaged ( targetId, showNotify ) )
            return false;
        return true;
    }

    /// <summary>
    /// Passes whenever no engagement item is configured (the id is 0 or less). A missing pack set
    /// counts as 0 items. For example, if 1 item is needed and 0 are held, the check fails.
    /// </summary>
    public bool CheckEngageItem()
    {
        MARRIED_CONFIG cfg = UEDataUtil.GetMarryConfig();
        if ( cfg == null )
            return false;
        if ( cfg.engage_item_id > 0 )
        {
            UEHostPackSet hostPack = UEGlobal.GetHostPackSet();
            int itemNum = hostPack != null ? hostPack.GetItemNum((uint)cfg.engage_item_id, true) : 0;
            if (itemNum < cfg.engage_item_num)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// lv is 1-based, so lv 1 reads marryStages[0]. When there is no config or lv is out of range,
    /// min and max keep whatever values the caller passed in.
    /// </summary>
    public void GetMarrySection ( int lv, ref int min, ref int max )
    {
        MARRIED_CONFIG cfg = UEDataUtil.GetMarryConfig();
        if ( cfg != null )
        {
            int idx = lv - 1;
            if ( idx >= 0 && idx < cfg.marryStages.Length )
            {
                min = cfg.marryStages[idx].min;
                max = cfg.marryStages[idx].max;
            }
        }
    }

    public int GetCurMarryRepu()
    {
        if ( CoupleInfo != null )
            return CoupleInfo.intimacy;
        return 0;
    }

    /// <summary>
    /// Returns the index plus one of the first stage whose min to max range contains the intimacy.
    /// For example, with stages 0-99 and 100-499, an intimacy of 150 gives 2. If the intimacy fits
    /// no stage, the method returns GetMaxMarryLv. Without a config it returns 0.
    /// </summary>
    public int GetCurMarryLv()
    {
        MARRIED_CONFIG cfg = UEDataUtil.GetMarryConfig();
        if ( cfg != null )
        {
            int repu = GetCurMarryRepu ();
            for ( int i = 0; i < cfg.marryStages.Length; i++ )
            {
                if ( repu >= cfg.marryStages[i].min && repu <= cfg.marryStages[i].max )
                {
                    return i + 1;
                }
            }
            return GetMaxMarryLv ();
        }
        return 0;
    }

    /// <summary>
    /// Counts every stage with max above 0, wherever it sits in the array. The zero-max stages do
    /// not need to be at the end.
    /// </summary>
    public int GetMaxMarryLv()
    {
        MARRIED_CONFIG cfg = UEDataUtil.GetMarryConfig();
        if ( cfg != null )
        {
            int idx = 0;
            for ( int i = 0; i < cfg.marryStages.Length; i++ )
            {
                if ( cfg.marryStages[i].max > 0 )
                {
                    idx++;
                }
            }
            return idx;
        }
        return 0;
    }

    /// <summary>
    /// Writes the map id and position that the marriage task's navigation points to. Both refs are
    /// left unchanged when the config or the task manager is missing.
    /// </summary>
    public void GetMarryStarPos ( ref int mapId, ref Vector3 pos )
    {
        MARRIED_CONFIG cfg = UEDataUtil.GetMarryConfig();
        UETaskMan man = UEGlobal.GetTaskMan();
        if ( cfg != null && man != null )
        {
            UETaskDef.UETask task = man.GetTaskTempByID ( (uint) cfg.marry_task_id );
            mapId = task.navParam.mapID;
            pos = task.navParam.pos.pos;
        }
    }

    /// <summary>
    /// The host player and config are each fetched once and then kept, and Tick does nothing until
    /// both exist. The push dialog is open only while the host is engaged or removing an
    /// engagement, the marriage task is active, and marriage actions are allowed. In every other
    /// case it is closed on each call.
    /// </summary>
    public void Tick(uint delTime)
    {
        if(null == mHostPlayer)
        {
            mHostPlayer = UEGlobal.GetHostPlayer();
        }
        if(null == mMarryConfig)
        {
            mMarryConfig = UEDataUtil.GetMarryConfig();
        }
        if(null == mHostPlayer || null == mMarryConfig)
        {
            return;
        }

        bool setActive = false;
        if(UEPlayerDef.MARRIAGE_STATE.ENGAGEMENT == mHostPlayer.MarriageState || UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED == mHostPlayer.MarriageState)
        {
            UEHostTask taskMan = UEGlobal.GetHostTaskMan();
            if (null != taskMan)
            {
                UETaskDef.ActiveTask activeTask = taskMan.GetActiveTaskByID((uint)mMarryConfig.marry_task_id);
                if (null != activeTask)
                {
                    setActive = true;
                }
            }
        }

        UEHostMarry hostMarry = UEGlobal.GetHostMerry();
        // Passes false so that this per-tick check never shows a notice.
        if (hostMarry != null && !hostMarry.CanDoMarryOp(false))
        {
            setActive = false;
        }

        if (setActive)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgMarriageWeddingPush>(false); 
        }
        else
        {
            UEGlobal.GetUIMan().CloseDialog<DlgMarriageWeddingPush>();
        }
    }

    /// <summary>
    /// The host's current SkinID must equal the configured marry_dressId.
    /// </summary>
    public bool CanMarry(bool ShowNotify = true)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        MARRIED_CONFIG cfg = UEDataUtil.GetMarryConfig();
        if (host == null || cfg == null )
            return false;

        if ( cfg.marry_dressId != (int) host.SkinID)
        {
            if ( ShowNotify )
            {
                // 主角必须激活结婚专属时装
                UEGlobal.ShowNotify ( UEGlobal.GetString("MARRY_ACTIVE_DRESS"), DlgTipMan.MessageType.ERROR, false );
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Finds which side of the couple the host is by player id and returns the other side's name,
    /// decoded as UNICODE. It returns an empty string when there is no couple or the host id
    /// matches neither side.
    /// </summary>
    public string GetSpouseName()
    {
        long hostID = UEGlobal.GetHostPlayerID();
        if (null != CoupleInfo )
        {
            if (CoupleInfo.wife == hostID)
            {
                return CoupleInfo.husband_name.getString ( "UNICODE" );
            }
            if ( CoupleInfo.husband == hostID )
            {
                return CoupleInfo.wife_name.getString ( "UNICODE" );
            }
        }
        return String.Empty;
    }

    static int  MaxMarryLv = 0;

    /// <summary>
    /// Holds the couple record the name, wedding-type and intimacy queries read. Null means the
    /// host has no couple data.
    /// </summary>
    public LANRAREL.Rpcdata.CoupleMember CoupleInfo;

    private bool mIsGetRepuInfo = false;
    /// <summary>
    /// Filled lazily by Tick and never refreshed once set.
    /// </summary>
    private UEHostPlayer mHostPlayer;
    private MARRIED_CONFIG mMarryConfig;
}
