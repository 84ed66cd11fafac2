/*
 * Drives a macro-bound skill button whose skills come from the currently active rune variant. Init
 * stores the macro and calls ChangeRune, which rebuilds the cell table from that variant's skill
 * list. Each Tick then chooses mSkillID. A cell qualifies when its skill is ready to cast and its
 * premise skill, if any, started within premiseSkillActiveTime. The highest-priority qualifying
 * cell wins, and DefaultSkillID is used when none qualify. Init must run before GetSlot or
 * ChangeRune, since both read mMacroData.
 */
using System.Collections.Generic;

public class UEShortcutSkillNormal : UEShortcutSkill
{
    private SkillMacro mMacroData;
    public int DefaultSkillID = 0;
    /// <summary>
    /// Scratch list reused on every Tick to avoid reallocation; it is cleared at the end of each
    /// Tick.
    /// </summary>
    List<ShortcutCellData> mCandidateList = new List<ShortcutCellData>();

    public UEShortcutSkillNormal()
    {
    }

    public override int GetSlot()
    {
        // The button id from the macro passed to Init.
        return mMacroData.btnId;
    }

    public int GetDefaultSkillID()
    {
        return DefaultSkillID;
    }

    public void Init(SkillMacro macroData)
    {
        mMacroData = macroData;

        ChangeRune();
    }

    // for change rune
    public void ChangeRune()
    {
        if (UEGlobal.GetSkillRuneMan() == null)
            return;

        int activedRunePos = UEGlobal.GetSkillRuneMan().GetActivedRunePos(mMacroData.btnId, -1);

        RuneSkill skillRune;
        var isSucceed = mMacroData.runeSkillDic.TryGetValue(activedRunePos, out skillRune);
        if (isSucceed)
        {
            // The table is replaced only when the active rune position has an entry. Otherwise the
            // previous cells and DefaultSkillID stay and an error is logged.
            mShortcutCellDic.Clear();
            this.DefaultSkillID = skillRune.defaultSkillId;
            if (skillRune.skillCellList != null)
            {
                for (int i = 0; i < skillRune.skillCellList.Count; ++i)
                {
                    ShortcutCellData cell = new ShortcutCellData();
                    cell.baseData = skillRune.skillCellList[i];
                    cell.lastStopTime = 0;
                    // Dictionary.Add throws if two cells in the rune list share a skillId.
                    mShortcutCellDic.Add(cell.baseData.skillId, cell);
                }
            }
        }
        else
        {
            BelraVex.UELogMan.LogError("Shortcut Init Error, activedRunePos = " + activedRunePos);
        }
    }

    public override void Tick()
    {
        base.Tick();
        uint now = UETimeUtil.GetMilliSecond();

        UEHostUserSkill hostUserSkill = UEGlobal.GetHostUserSkill();
        if (hostUserSkill == null)
        {
            return;
        }

        var itor = mShortcutCellDic.GetEnumerator();
        while (itor.MoveNext())
        {
            ShortcutCellData cell = itor.Current.Value;

            if (!UESkill.ReadyToCast(cell.baseData.skillId))
            {
                continue;
            }

            if (cell.baseData.premiseSkillId > 0)
            {
                ShortcutCellData laterSkillCell = null;
                mShortcutCellDic.TryGetValue(cell.baseData.premiseSkillId, out laterSkillCell);
                if (laterSkillCell == null)
                {
                    continue;
                }
                // The premise must have a recorded start, and the time since it must not exceed
                // premiseSkillActiveTime. For example, with a window of 2000 and a start at 5000,
                // now = 6500 gives 1500, so the cell is kept; now = 7100 gives 2100, so it is
                // skipped.
                if ((laterSkillCell.lastStartTime == 0) || ((now - laterSkillCell.lastStartTime) > cell.baseData.premiseSkillActiveTime))
                {
                    continue;
                }
            }

            mCandidateList.Add(cell);
        }

        int skillId = -1;
        if (mCandidateList.Count <= 0)
        {
            skillId = DefaultSkillID;
        }
        else if (mCandidateList.Count == 1)
        {
            skillId = mCandidateList[0].baseData.skillId;
        }
        else
        {
            int priority = 0;
            for (int i = 0; i < mCandidateList.Count; ++i)
            {
                // The comparison is strictly greater, so among equal priorities the first
                // candidate in dictionary enumeration order wins.
                if (mCandidateList[i].baseData.priority > priority)
                {
                    skillId = mCandidateList[i].baseData.skillId;
                    priority = mCandidateList[i].baseData.priority;
                }
            }
        }

        if (mSkillID != skillId)
        {
            mSkillID = skillId;
        }

        mCandidateList.Clear();
    }

    public override bool IsCurrentSkillDefault()
    {
        if (mSkillID == DefaultSkillID)
        {
            return true;
        }
        return false;
    }

    public override int GetUnlockLevel()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
            return base.GetUnlockLevel();
        // With a host player present, the unlock level comes from DefaultSkillID, not from the
        // currently chosen skill.
        return UESkillUtility.GetUnlockLevel(DefaultSkillID);
    }
}
