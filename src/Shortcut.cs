/*
 * Holds the player's skill shortcuts. UEShortcutMan is one shared instance with a normal set and a
 * changed set of five slots each, plus a servant shortcut, and it passes Tick, SetShortcutTime and
 * invalid-skill updates on to whichever of them exist. UEShortcutSet is a fixed-size slot array
 * filled from the SkillMacro entries of a SkillShortcutSet, and UEShortcut is a base whose virtual
 * methods do nothing and report success.
 */
using System.Collections.Generic;

public class UEShortcut
{
    public UEShortcut()
    {
    }
    public virtual void Tick()
    {
    }
    public virtual bool Execute(bool showHint = false, bool byHost = true)
    {
        return true;
    }
    public virtual bool ExecuteRelease()
    {
        return true;
    }
}

public class UEShortcutMan
{
    public const int SC_NUM_NORMAL = 5;
    public const int SC_NUM_CHANGED = 5;

    private UEShortcutSet mNormalSCSet;
    private UEShortcutSet mChangedSCSet;
    private UEShortcutSkill mServantShortCut;

    protected UEShortcutMan()
    {
    }
    /// <summary>
    /// Created when the class is first used; Get returns this same instance on every call.
    /// </summary>
    private static UEShortcutMan mInstance = new UEShortcutMan();
    public static UEShortcutMan Get()
    {
        return mInstance;
    }
    /// <summary>
    /// Release runs first, so calling Init again replaces both sets with empty slots. The servant
    /// shortcut is replaced here, but Release does not clear it.
    /// </summary>
    public void Init()
    {
        Release();
        mNormalSCSet = new UEShortcutSet();
        mNormalSCSet.Init(SC_NUM_NORMAL);
        mChangedSCSet = new UEShortcutSet();
        mChangedSCSet.Init(SC_NUM_CHANGED);
        mServantShortCut = new UEShortcutSkillServant();
    }
    public void Release()
    {
        mNormalSCSet = null;
        mChangedSCSet = null;
    }
    public UEShortcutSet GetNormalSCSet()
    {
        return mNormalSCSet;
    }
    public UEShortcutSet GetChangedSCSet()
    {
        return mChangedSCSet;
    }
    public UEShortcutSkill GetServantShortCut()
    {
        return mServantShortCut;
    }
    public void UpdateShortcuts(int dwDeltaTime)
    {
    }
    public void UpdateRemovedItemSC(uint tidItem, int iIvtr, int iSlot, ref int aExcSlots, int iNumExcSlot = 0)
    {
    }
    public void UpdateMovedItemSC(MoveIvtrItem moveItem)
    {
    }
    public void UpdateMovedItemSC(List<MoveIvtrItem> vecMoveItems)
    {
    }
    public void UpdateZeroItemSC(uint tidItem1, int iIvtr, int iSlot)
    {
    }
    /// <summary>
    /// Forwards only to the sets that exist; the servant shortcut is not included.
    /// </summary>
    public void UpdateInvalidSkill(UESkill skill)
    {
        if (mNormalSCSet != null)
        {
            mNormalSCSet.UpdateInvalidSkill(skill);
        }
        if (mChangedSCSet != null)
        {
            mChangedSCSet.UpdateInvalidSkill(skill);
        }
    }
    /// <summary>
    /// Each part is ticked only if it exists, so a Tick before Init does nothing.
    /// </summary>
    public void Tick()
    {
        if (mNormalSCSet != null)
        {
            mNormalSCSet.Tick();
        }
        if (mChangedSCSet != null)
        {
            mChangedSCSet.Tick();
        }
        if (mServantShortCut != null)
        {
            mServantShortCut.Tick();
        }
    }

    /// <summary>
    /// Builds the slot from the SkillShortcutSet configured for the host's profession and branch;
    /// does nothing before Init or without a host.
    /// </summary>
    public void CreateNormalSkillShortcut(int slot)
    {
        if (mNormalSCSet != null)
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host == null)
            {
                return;
            }
            UESkillShortcutConfig skillShortcutConfig = UEGlobal.GetXmlConfigMan().GetConfig<UESkillShortcutConfig>(UEXmlConfigMan.ConfigType.SkillShortcut);
            SkillShortcutSet skillShortcutSet = skillShortcutConfig.GetSkillShortcutByProfessionAndBranch(host.Profession, host.Branch);
            mNormalSCSet.CreateSkillShortcut(slot, skillShortcutSet);
        }
    }

    public void CreateChangedSkillShortcut(int slot, SkillShortcutSet skillShortcut)
    {
        if (mChangedSCSet != null)
        {
            mChangedSCSet.CreateSkillShortcut(slot, skillShortcut);
        }
    }

    /// <summary>
    /// Sent to both sets and the servant shortcut; within a set, it stops at the first slot that
    /// accepts the skill.
    /// </summary>
    public void SetShortcutTime(int skillId,bool isStart)
    {
        if (mNormalSCSet != null)
        {
            mNormalSCSet.SetShortcutTime(skillId, isStart);
        }
        if (mChangedSCSet != null)
        {
            mChangedSCSet.SetShortcutTime(skillId, isStart);
        }

        if (mServantShortCut != null)
        {
            mServantShortCut.SetShortcutTime(skillId, isStart);
        }
    }

}

/// <summary>
/// Slots run from 0 to size - 1. Init must run before any method except SetShortcutTime, which
/// checks for a missing array.
/// </summary>
public class UEShortcutSet
{
    private UEShortcutSkill[] mArrayShortCuts;

    public UEShortcutSet()
    {
    }
    public bool Init(int size)
    {
        mArrayShortCuts = new UEShortcutSkill[size];
        return true;
    }
    public void Tick()
    {
        for (int i = 0; i < mArrayShortCuts.Length; i++)
        {
            if (mArrayShortCuts[i] == null)
            {
                continue;
            }
            mArrayShortCuts[i].Tick();
        }
    }

    /// <summary>
    /// Returns false and leaves the slot unchanged when the set is null or has no macro for this
    /// slot number; otherwise it replaces whatever the slot held.
    /// </summary>
    public bool CreateSkillShortcut(int slot,SkillShortcutSet skillShortcut)
    {
        if (skillShortcut == null)
        {
            return false;
        }
        SkillMacro cellMarco = null;
        skillShortcut.skillMacroDic.TryGetValue(slot, out cellMarco);
        if (cellMarco == null)
        {
            return false;
        }

        UEShortcutSkillNormal cellSkill = new UEShortcutSkillNormal();
        cellSkill.Init(cellMarco);
        SetShortcut(slot, cellSkill);
        return true;
    }
    
    /// <summary>
    /// Out-of-range slots return null; with remove set, the slot is also emptied, so the caller
    /// takes the shortcut out.
    /// </summary>
    public UEShortcut GetShortcut(int slot, bool remove=false)
    {
        if (slot < 0 || slot >= mArrayShortCuts.Length)
        {
            return null;
        }
        UEShortcut ret = mArrayShortCuts[slot];
        if (remove)
        {
            mArrayShortCuts[slot] = null;
        }
        return ret;
    }

    /// <summary>
    /// Out-of-range slots are ignored, and passing null clears the slot.
    /// </summary>
    public void SetShortcut(int slot, UEShortcutSkill shortcut)
    {
        if (slot < 0 || slot >= mArrayShortCuts.Length)
        {
            return;
        }
        mArrayShortCuts[slot] = shortcut;
    }

    public void RemoveAllShortcuts()
    {
        for (int i = 0; i < mArrayShortCuts.Length; i++)
        {
            mArrayShortCuts[i] = null;
        }
    }
    public int GetShortcutNum()
    {
        return mArrayShortCuts.Length;
    }
    /// <summary>
    /// Stops at the first shortcut whose SetShortcutTime returns true, so a skill held in two slots
    /// updates only the lower one.
    /// </summary>
    public bool SetShortcutTime(int idskill,bool start)
    {
        if (mArrayShortCuts == null)
        {
            return false;
        }
        for (int i = 0; i < mArrayShortCuts.Length; i++)
        {
            UEShortcutSkill shortCut = mArrayShortCuts[i];
            if (shortCut != null)
            {
                if (shortCut.SetShortcutTime(idskill, start))
                {
                    return true;
                }
            }
        }
        return false;
    }
    public void UpdateInvalidSkill(UESkill skill)
    {
        for (int i = 0; i < mArrayShortCuts.Length; i++)
        {
            UEShortcutSkill shortcut = mArrayShortCuts[i];
            if (shortcut == null)
            {
                continue;
            }
            UESkill shortcutSkill = shortcut.GetSkill();
            if (shortcutSkill != null && shortcutSkill.GetSkillID() == skill.GetSkillID())
            {
            }
        }
    }
    /// <summary>
    /// Returns the lowest-index shortcut that contains the skill, or null if none does.
    /// </summary>
    public UEShortcut GetShortCutBySkill(int skillId)
    {
        UEShortcut shortCut = null;
        for (int i = 0; i < mArrayShortCuts.Length;i++ )
        {
            if (mArrayShortCuts[i] != null && mArrayShortCuts[i].IsContainSkill(skillId))
            {
                shortCut = mArrayShortCuts[i];
                break;
            }
        }
        return shortCut;
    }
}

public class ShortcutCellData
{
    public RuneSkillCell baseData;
    public uint lastStopTime;
    public uint lastStartTime;
    public bool isCasting;
}
