/*
 * Keeps a stack of pending prompts that point the player at something to do, such as equipping a
 * better item, unlocking a skin or mount, or a free lottery draw. UEQuickActionMan builds the
 * subclass for an ActionType and passes it data through SetData. It pushes the action only if
 * CanShow passes and no equal action (same type and GetID) is already stacked, and the top of the
 * stack is what DlgQuickAction shows. The manager ticks only that top action. Its Tick either runs
 * the action when its counter fills or drops it when CanShow turns false, both through
 * FinishCurAction, which pops it and then shows the next stacked action that can still be shown.
 */
using BelraVex;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for one prompt: subclasses supply the data, the show condition, the action to run, the
/// dialog content and the ID used for duplicate checks, and may turn on the auto-run counter
/// through UseCounter.
/// </summary>
public class UEQuickActionBase
{
    public UEQuickActionMan.ActionType type;
    /// <summary>
    /// Tick checks CanShow again only after more than this many UETimeUtil.GetMilliSecond units
    /// have passed since the last check.
    /// </summary>
    public const uint TICK_INTERVAL = 250;
    private UECounter mCurCounter = null;
    private UEQuickActionMan mQuickActionMan = null;

    /// <summary>
    /// Starts at 0, so the first Tick runs the CanShow check as soon as the clock reads above 250.
    /// </summary>
    private uint mLastTickTime = 0;

    public UEQuickActionBase(UEQuickActionMan.ActionType type, UEQuickActionMan quickActionMan)
    {
        this.type = type;
        mQuickActionMan = quickActionMan;

        // The period is read once here through a virtual call that runs before any subclass
        // constructor body. No subclass here overrides GetCounterTime, so the period is 10000.
        mCurCounter = new UECounter();
        mCurCounter.period = GetCounterTime();
        mCurCounter.Reset(false);
    }

    public virtual void SetData(object data) { }
    
    public virtual bool CanShow() { return true; }

    public virtual void DoAction() { }

    public virtual void SetContent(GameObject obj) { }

    /// <summary>
    /// Two actions are equal when they share type and GetID, and the Stack.Contains call in
    /// AddNewAction uses this to reject duplicates. For example, two UNLOCK_SKIN prompts for skin 5
    /// count as one, while prompts for skin 5 and skin 6 are both kept.
    /// </summary>
    public override bool Equals(object obj)
    {
        UEQuickActionBase action = obj as UEQuickActionBase;
        if (action == null)
        {
            return false;
        }

        if (type != action.type)
        {
            return false;
        }

        if (GetID() != action.GetID())
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Hashes on type alone, which stays consistent with Equals because equal actions always share
    /// a type.
    /// </summary>
    public override int GetHashCode()
    {
        return (int)type;
    }

    /// <summary>
    /// Default ID is 0. FREE_LOTTERY does not override it, so any two lottery prompts are equal and
    /// at most one can be stacked.
    /// </summary>
    public virtual uint GetID()
    {
        return 0;
    }

    /// <summary>
    /// When this returns true, Tick adds each deltime to the counter and runs the action
    /// automatically once the counter reports full.
    /// </summary>
    public virtual bool UseCounter() { return false; }
    public virtual uint GetCounterTime() { return 10000; }

    public void Tick(uint deltime)
    {
        if (UseCounter() && mCurCounter != null)
        {
            mCurCounter.IncCounter(deltime);

            // A full counter runs DoAction through the manager, which pops this action. The
            // counter is then reset, and the return skips the CanShow check for this tick.
            if (mCurCounter.IsFull())
            {
                FinishAction(true);
                mCurCounter.Reset(false);
                return;
            }
        }

        // Unsigned difference from the last check; while it is 250 or less the method returns
        // before calling CanShow.
        if (UETimeUtil.GetMilliSecond() - mLastTickTime <= TICK_INTERVAL)
        {
            return;
        }

        mLastTickTime = UETimeUtil.GetMilliSecond();

        // An action that can no longer be shown, for example equipment no longer in its slot, is
        // dropped without running DoAction.
        if (!CanShow())
        {
            FinishAction(false);
        }
    }

    /// <summary>
    /// The manager always finishes its top action, which is this one when called from Tick, since
    /// the manager ticks only the top.
    /// </summary>
    void FinishAction(bool doAction)
    {
        if (mQuickActionMan != null)
        {
            mQuickActionMan.FinishCurAction(doAction);
        }
    }

    /// <summary>
    /// Stops or resumes the auto-run countdown; the throttled CanShow polling in Tick carries on
    /// regardless.
    /// </summary>
    public void PauseCounter(bool isPause)
    {
        if (mCurCounter != null)
        {
            mCurCounter.pause = isPause;
        }
    }
}

/// <summary>
/// Owns the stack of pending actions; the most recently accepted action is the one on screen.
/// </summary>
public class UEQuickActionMan
{
    /// <summary>
    /// NONE and COUNT have no subclass, so CreateQuickAction logs an error and returns null for
    /// them.
    /// </summary>
    public enum ActionType : int
    {
        NONE = -1,

        NEW_EQUIP = 0,
        ACTIVE_SERVANT,
        UNLOCK_SKIN,
        ACTIVE_FLASH,
        UPGRADE_ADVENTURE,
        MOUNT_UNLOCK,
        MOUNT_TIME_LIMIT_ACTIVE,
        FREE_LOTTERY,
        UNLOCK_SERVANT_ACTIVE_SKILL,
        COUNT,
    }

    /// <summary>
    /// The top is the action shown in DlgQuickAction; older actions below it reappear once the
    /// newer ones finish.
    /// </summary>
    Stack<UEQuickActionBase> mQuickActions = new Stack<UEQuickActionBase>();

    /// <summary>
    /// Maps each ActionType to its subclass. The result still needs SetData before CanShow or GetID
    /// give meaningful answers.
    /// </summary>
    public UEQuickActionBase CreateQuickAction(ActionType type)
    {
        UEQuickActionBase action = null;

        switch (type)
        {
            case ActionType.NEW_EQUIP:
                action = new UEQuickNewEquip(this);
                break;
            case ActionType.ACTIVE_SERVANT:
                action = new UEQuickActiveServant(this);
                break;
            case ActionType.UNLOCK_SKIN:
                action = new UEQuickUnlockSkin(this);
                break;
            case ActionType.ACTIVE_FLASH:
                action = new UEQuickActiveFlash(this);
                break;
            case ActionType.UPGRADE_ADVENTURE:
                action = new UEQuickUpgradeAdventure(this);
                break;
            case ActionType.MOUNT_UNLOCK:
                action = new UEQuickMountUnLock(this);
                break;
            case ActionType.MOUNT_TIME_LIMIT_ACTIVE:
                action = new UEQuickMountTimeLimitActive(this);
                break;
            case ActionType.FREE_LOTTERY:
                action = new UEQuickFreeLottery(this);
                break;
            case ActionType.UNLOCK_SERVANT_ACTIVE_SKILL:
                action = new UEQuickActionServantActiveSkill(this);
                break;
            default:
                UELogMan.LogError("CreateQuickAction Error, type == " + type.ToString(), LoggerFile.LF_DEFAULT);
                break;
        }

        return action;
    }

    /// <summary>
    /// True when any action is stacked, including the one currently shown.
    /// </summary>
    public bool ContainsOtherAction()
    {
        if( mQuickActions == null || mQuickActions.Count <= 0 )
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Runs after a pop. It shows the new top if that can still be shown; otherwise
    /// FinishCurAction(false) pops it and calls back here. This repeats until a showable action is
    /// found or the stack is empty. Example: with stack A, B, C and C on top, after C finishes, B
    /// fails CanShow and is popped, then A passes and its dialog opens.
    /// </summary>
    void PopupOtherAction(ActionType action = ActionType.NONE)
    {
        UEQuickActionBase last = GetCurAction();
        if( last != null )
        {
            if( last.CanShow() )
            {
                DlgQuickAction dlg = UEGlobal.GetUIMan().OpenDialog<DlgQuickAction>();
                if (dlg != null)
                {
                    dlg.Init(last);
                }
            }
            else
            {
                FinishCurAction(false);
            }
        }
    }

    /// <summary>
    /// Returns true only when the action was built, passed CanShow and was not already stacked.
    /// data must be the exact boxed type that the subclass's SetData unboxes (uint, int or
    /// ServantItem), or the cast throws.
    /// </summary>
    public bool AddNewAction(ActionType action, object data)
    {
        UEQuickActionBase newAction = CreateQuickAction(action);
        if (newAction == null)
        {
            return false;
        }

        newAction.SetData(data);

        if (newAction.CanShow() && !mQuickActions.Contains(newAction))
        {
            mQuickActions.Push(newAction);

            // After the push the new action is the top, so the dialog is set up with it and
            // replaces the one shown before.
            if (mQuickActions.Count >= 1)
            {
                DlgQuickAction dlg = UEGlobal.GetUIMan().OpenDialog<DlgQuickAction>();
                if (dlg != null)
                {
                    dlg.Init(GetCurAction());
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Actions below the top are not ticked, so their counters and CanShow checks wait until they
    /// surface again.
    /// </summary>
    public void Tick(uint deltime)
    {
        if (GetCurAction() != null)
        {
            GetCurAction().Tick(deltime);
        }
    }

    /// <summary>
    /// Closes the dialog first, then optionally runs the top action's DoAction before popping it,
    /// so DoAction runs while the action is still on the stack. With an empty stack only the dialog
    /// is closed.
    /// </summary>
    public void FinishCurAction(bool doAction)
    {
        UEGlobal.GetUIMan().CloseDialog<DlgQuickAction>();

        UEQuickActionBase newAction = GetCurAction();
        if (newAction != null)
        {
            if (doAction)
            {
                newAction.DoAction();
            }

            if (mQuickActions.Count > 0)
            {
                mQuickActions.Pop();
            }

            PopupOtherAction(newAction.type);
        }
    }

    /// <summary>
    /// Ends the current action without running it, but only when it is an UNLOCK_SKIN prompt; any
    /// other current action is left alone.
    /// </summary>
    public void StopCurAction(ActionType type)
    {
        UEQuickActionBase curAction = GetCurAction();
        if (curAction != null)
        {
            if (curAction.type == ActionType.UNLOCK_SKIN)
            {
                FinishCurAction(false);
            }
        }
    }

    public void PauseCounter(bool isPause)
    {
        if (GetCurAction() != null)
        {
            GetCurAction().PauseCounter(isPause);
        }
    }

    UEQuickActionBase GetCurAction()
    {
        if (mQuickActions.Count > 0)
        {
            return mQuickActions.Peek();
        }
        return null;
    }
}

/// <summary>
/// Prompt for unlocking servant shape mShapeID. Its data must be a boxed uint, and the shape ID is
/// also the duplicate key.
/// </summary>
public class UEQuickActionServantActiveSkill : UEQuickActionBase
{
    uint mShapeID;
    
    public UEQuickActionServantActiveSkill(UEQuickActionMan quickActionMan)
        : base(UEQuickActionMan.ActionType.UNLOCK_SERVANT_ACTIVE_SKILL, quickActionMan)
    {

    }

    public override void SetData(object data)
    {
        mShapeID = (uint)data;
    }
    public override void DoAction()
    {
        // Opens the minion screen on tab 0, then the servant property screen on tab 2. The second
        // dialog is opened only if the first one was.
        DlgMinionMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgMinionMain>();
        if (dlg != null)
        {
            if (dlg._gridViewTab != null)
            {
                dlg._gridViewTab.SelectCell(0);
            }

            DlgServantPropertyMain dlg2 = UEGlobal.GetUIMan().OpenDialog<DlgServantPropertyMain>();
            if(dlg2 != null && dlg2._gridViewTab != null)
            {
                dlg2._gridViewTab.SelectCell(2);
            }
        }
    }

    public override void SetContent(GameObject obj)
    {
    }

    public override uint GetID()
    {
        return mShapeID;
    }

    /// <summary>
    /// Shown only while the host servant reports that the shape can be unlocked; with no host
    /// servant the prompt is dropped.
    /// </summary>
    public override bool CanShow()
    {
        if(UEGlobal.GetHostServant() != null)
        {
            return UEGlobal.GetHostServant().CanUnlockServantShape(mShapeID);
        }

        return false;
    }
}

/// <summary>
/// Its data must be a boxed int. maxEffectLv is also the ID, so prompts for different levels can be
/// stacked together.
/// </summary>
public class UEQuickActiveFlash : UEQuickActionBase
{
    public int maxEffectLv;
    public UEQuickActiveFlash(UEQuickActionMan quickActionMan)
        : base(UEQuickActionMan.ActionType.ACTIVE_FLASH, quickActionMan)
    {

    }

    public override void SetData(object data)
    {
        maxEffectLv = (int)data;
    }

    public override void DoAction()
    {
        DlgSkinMain skinMainDlg = UEGlobal.GetUIMan().OpenDialog<DlgSkinMain>();
        if (null != skinMainDlg)
        {
            skinMainDlg.FocusFlashTab();
        }

        DlgFlash flashDlg = UEGlobal.GetUIMan().GetDialog<DlgFlash>();
        if (null != flashDlg)
        {
            flashDlg.FocusOnFlash(maxEffectLv);
        }
    }

    public override uint GetID()
    {
        return (uint)maxEffectLv;
    }

    public override bool CanShow()
    {
        if (UEDataUtil.GetSpecialIDConfig() != null)
        {
            // Level gate used by several prompts: below the configured level the prompt is hidden.
            // The gate is skipped when the config or the host player is missing.
            if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Level < UEDataUtil.GetSpecialIDConfig().quick_action_lvl_active_flash)
            {
                return false;
            }
        }

        //当玩家点亮的图腾火花大于快速提示火花等级表示不在弹出快速action窗体
        if (UEGlobal.GetHostPlayer().MaxActiveEffectLvl >= maxEffectLv)
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// Its data must be a ServantItem, and the servant's config id is the duplicate key.
/// </summary>
public class UEQuickActiveServant : UEQuickActionBase
{
    public UEHostServant.ServantItem servantItem;
    public UEQuickActiveServant(UEQuickActionMan quickActionMan)
        : base(UEQuickActionMan.ActionType.ACTIVE_SERVANT, quickActionMan)
    {

    }

    public override void SetData(object data)
    {
        servantItem = (UEHostServant.ServantItem)data;
    }
    public override void DoAction()
    {
        DlgMinionMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgMinionMain>();
        if (dlg != null)
        {
            if (dlg._gridViewTab != null)
            {
                dlg._gridViewTab.SelectCell(0);
            }

            DlgServantPropertyMain dlg2 = UEGlobal.GetUIMan().OpenDialog<DlgServantPropertyMain>();
            if(dlg2 != null && dlg2._gridViewTab != null)
            {
                dlg2._gridViewTab.SelectCell(3);
            }
        }
    }

    /// <summary>
    /// Actived is set to true only for the cell's Init call and then set to false. CanShow
    /// therefore keeps seeing the item as not active while the cell is drawn as active.
    /// </summary>
    public override void SetContent(GameObject obj)
    {
        if (obj != null)
        {

            DlgServantCell servantCell = obj.GetComponent<DlgServantCell>();
            if (servantCell != null )
            {
                servantItem.Actived = true;
                servantCell.Init(servantItem, false);
                servantItem.Actived = false;
            }
        }
    }

    /// <summary>
    /// Falls back to ID 0 when the item or its config is missing.
    /// </summary>
    public override uint GetID()
    {
        if (servantItem != null && servantItem.BaseConf != null)
        {
            return servantItem.BaseConf.id;
        }
        return base.GetID();
    }

    /// <summary>
    /// Hidden below the level threshold or once the servant is active; a null servantItem passes.
    /// </summary>
    public override bool CanShow()
    {
        if (UEDataUtil.GetSpecialIDConfig() != null)
        {
            if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Level < UEDataUtil.GetSpecialIDConfig().quick_action_lvl_active_servant)
            {
                return false;
            }
        }

        if (servantItem != null && servantItem.Actived)
        {
            return false;
        }
        return true;
    }
}

/// <summary>
/// Takes no data and keeps ID 0. It drops itself on the next throttled check once CanFreeLottery
/// turns false.
/// </summary>
public class UEQuickFreeLottery : UEQuickActionBase
{
    public UEQuickFreeLottery(UEQuickActionMan quickActionMan)
        : base(UEQuickActionMan.ActionType.FREE_LOTTERY, quickActionMan)
    {

    }

    public override void DoAction()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgLottery>();
    }

    public override bool CanShow()
    {
        if (UEDataUtil.GetSpecialIDConfig() != null)
        {
            if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Level < UEDataUtil.GetSpecialIDConfig().quick_action_lvl_free_lottery)
            {
                return false;
            }
        }

        if (UEGlobal.GetLottery() != null)
        {
            return UEGlobal.GetLottery().CanFreeLottery();
        }

        return false;
    }
}

/// <summary>
/// Its data must be a boxed uint mount ID.
/// </summary>
public class UEQuickMountUnLock : UEQuickActionBase
{
    public uint mountID;
    public UEQuickMountUnLock(UEQuickActionMan quickActionMan)
        : base(UEQuickActionMan.ActionType.MOUNT_UNLOCK, quickActionMan)
    {

    }

    public override void SetData(object data)
    {
        mountID = (uint)data;
    }

    /// <summary>
    /// Selects tab 1 of the minion screen. DlgMount is then fetched with GetDialog rather than
    /// opened, and told to select the mount.
    /// </summary>
    public override void DoAction()
    {
        DlgMinionMain mmDlg = UEGlobal.GetUIMan().OpenDialog<DlgMinionMain>();
        if (mmDlg != null)
        {
            if( mmDlg._gridViewTab != null )
            {
                mmDlg._gridViewTab.SelectCell(1);
            }
            DlgMount dlg = UEGlobal.GetUIMan().GetDialog<DlgMount>();
            if (dlg != null)
            {
                dlg.Select(mountID);
            }
        }
    }

    public override uint GetID()
    {
        return mountID;
    }

    /// <summary>
    /// Only the level gate applies, so once stacked the prompt stays until it is finished or run.
    /// </summary>
    public override bool CanShow()
    {
        if (UEDataUtil.GetSpecialIDConfig() != null)
        {
            if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Level < UEDataUtil.GetSpecialIDConfig().quick_action_lvl_unlock_mount)
            {
                return false;
            }
        }

        return true;
    }
}

/// <summary>
/// Same data and screen as MOUNT_UNLOCK but a separate type, so one prompt of each type can be
/// stacked for the same mount. CanShow is always true, so Tick never drops it.
/// </summary>
public class UEQuickMountTimeLimitActive : UEQuickActionBase
{
    public uint mountID;
    public UEQuickMountTimeLimitActive(UEQuickActionMan quickActionMan)
        : base(UEQuickActionMan.ActionType.MOUNT_TIME_LIMIT_ACTIVE, quickActionMan)
    {

    }

    public override void SetData(object data)
    {
        mountID = (uint)data;
    }

    public override void DoAction()
    {
        DlgMinionMain mmDlg = UEGlobal.GetUIMan().OpenDialog<DlgMinionMain>();
        if (mmDlg != null)
        {
            if( mmDlg._gridViewTab != null)
            {
                mmDlg._gridViewTab.SelectCell(1);
            }

            DlgMount dlg = UEGlobal.GetUIMan().GetDialog<DlgMount>();
            if (dlg != null)
            {
                dlg.Select(mountID);
            }
        }
    }

    public override uint GetID()
    {
        return mountID;
    }

    public override bool CanShow()
    {
        return true;
    }
}

public class UEQuickNewEquip : UEQuickActionBase
{
    /// <summary>
    /// Pack slot index taken from the data, which must be a boxed int; mEquip is the item that was
    /// in that slot when SetData ran.
    /// </summary>
    int mSlot;
    UEIvtrEquip mEquip;

    public UEQuickNewEquip(UEQuickActionMan quickActionMan)
        : base(UEQuickActionMan.ActionType.NEW_EQUIP, quickActionMan)
    {

    }

    public override void SetData(object data)
    {
        mSlot = (int)data;
        // A negative slot leaves mEquip null, which makes CanShow false and AddNewAction reject
        // the action.
        if (mSlot >= 0)
        {
            mEquip = UEGlobal.GetPackItem(IVTR_TYPE.IVTR_EQUIP_PACK, mSlot) as UEIvtrEquip;
        }
    }

    public override bool CanShow()
    {
        if (mEquip == null)
        {
            return false;
        }
        UEIvtrItem item = UEGlobal.GetPackItem(IVTR_TYPE.IVTR_EQUIP_PACK, mSlot);
        // Reference comparison: if the slot now holds a different object or nothing, the prompt is
        // dropped.
        if (item != mEquip)
        {
            return false;
        }

        return UIUtility.IsEquipBetter(mEquip);
    }

    public override void DoAction()
    {
        // Uses the item from pack slot mSlot into the equipment slot reported by the item itself.
        int slot = (int)mEquip.GetEquipSlot();
        mEquip.Use(IVTR_TYPE.IVTR_EQUIP_PACK, mSlot, slot);
    }

    public override void SetContent(GameObject obj)
    {
        if (obj != null)
        {
            DlgInventoryItem cell = obj.GetComponent<DlgInventoryItem>();
            if (cell != null)
            {
                cell.SetItem(mEquip);
            }
        }
    }

    /// <summary>
    /// The template id is the key, so two copies of the same item in different slots count as
    /// duplicates and only the first is stacked.
    /// </summary>
    public override uint GetID()
    {
        if (mEquip != null)
        {
            return mEquip.Tid;
        }

        return base.GetID();
    }

    /// <summary>
    /// Below host level 30 the prompt equips the item by itself once its counter fills (period
    /// 10000). At level 30 or above it waits for the player.
    /// </summary>
    public override bool UseCounter()
    {
        if (UEGlobal.GetHostPlayerLevel() < 30)
        {
            return true;
        }

        return false;
    }
}

public class UEQuickUnlockSkin : UEQuickActionBase
{
    /// <summary>
    /// Skin to select when the prompt is run; its data must be a boxed uint.
    /// </summary>
    public uint skinID;
    public UEQuickUnlockSkin(UEQuickActionMan quickActionMan)
        : base(UEQuickActionMan.ActionType.UNLOCK_SKIN, quickActionMan)
    {

    }

    public override void SetData(object data)
    {
        skinID = (uint)data;
    }

    public override void DoAction()
    {
        DlgSkinMain skinMainDlg = UEGlobal.GetUIMan().OpenDialog<DlgSkinMain>();
        if (null != skinMainDlg)
        {
            skinMainDlg._gridViewTab.SelectCell(0);

            DlgSkin skinDlg = UEGlobal.GetUIMan().GetDialog<DlgSkin>();
            if (null != skinDlg)
            {
                skinDlg.SelectSkin(skinID);
            }
        }
    }

    public override uint GetID()
    {
        return skinID;
    }

    public override bool CanShow()
    {
        if (UEDataUtil.GetSpecialIDConfig() != null)
        {
            if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Level < UEDataUtil.GetSpecialIDConfig().quick_action_lvl_unlock_skin)
            {
                return false;
            }
        }

        // Hidden when the user-skin data says no skin of any type can be unlocked; missing
        // user-skin data lets the prompt show.
        if (UEGlobal.GetUserSkin() != null && !UEGlobal.GetUserSkin().CanUnlockSkin(UEHostUserSkin.SKINTYPE.ALL))
        {
            return false;
        }
        return true;
    }
}
