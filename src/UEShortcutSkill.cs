/*
 * Base for shortcut buttons that cast the host player's skills. It keeps a per-shortcut table of
 * cell data keyed by skill id, holding cast start and stop times. mSkillID names the skill the
 * button currently fires, and subclasses set it. Execute resolves that id through the host's skill
 * list, handles charge skills, and passes through a 350 ms repeat guard before asking UEGlobal to
 * cast. The start and stop times written by SetShortcutTime feed both that guard and the
 * premise-skill countdown in GetUseSkillLimitedTimeScale.
 */
using System.Collections.Generic;
using UnityEngine;
using GNETSKILL;

public class UEShortcutSkill : UEShortcut
{
    /// <summary>
    /// Keyed by skill id, except in SetShortcutTime and IsContainSkill, which match on each cell's
    /// baseData.skillId instead.
    /// </summary>
    protected Dictionary<int, ShortcutCellData> mShortcutCellDic = null;
    /// <summary>
    /// -1 until a subclass assigns an id; any value of 0 or below makes GetSkill return null.
    /// </summary>
    protected int mSkillID = -1;

    public UEShortcutSkill()
    {
        mShortcutCellDic = new Dictionary<int, ShortcutCellData>();
    }

    public Dictionary<int, ShortcutCellData> GetShortcutCellDic()
    {
        return mShortcutCellDic;
    }

    public virtual int GetSlot()
    {
        // -1 when the shortcut has no slot; subclasses override this.
        return -1;
    }

    /// <summary>
    /// 当前技能
    /// </summary>
    /// <returns></returns>
    public UESkill GetSkill()
    {
        if (mSkillID <= 0)
        {
            return null;
        }

        // The skill object is looked up fresh on every call from the host's skill list, so it
        // follows whatever mSkillID currently holds.
        return UEGlobal.GetHostUserSkill() != null ? UEGlobal.GetHostUserSkill().GetSkill(mSkillID) : null;
    }

    /// <summary>
    /// 执行技能 攻击
    /// </summary>
    /// <returns></returns>
    public override bool Execute(bool showHint = false, bool byHost = true)
    {
        base.Execute(showHint, byHost);

        // 当前技能
        UESkill curSkill = GetSkill();
        if (curSkill == null)
        {
            return false;
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        // A missing host player or the InQTEState flag blocks the press before any charge
        // handling.
        if (hostPlayer == null || hostPlayer.InQTEState)
        {
            return false;
        }

        byte chargeType = 0;
        // Pressing a charge skill's shortcut while that skill is already being cast does not start
        // a new cast. It returns true, and sends a stop-charge command only when byHost is false.
        if (curSkill.IsChargeSkill(ref chargeType) && hostPlayer.IsCastingSkill((uint)curSkill.GetSkillID()))
        {
            if (!byHost)
            {
                UEC2SCmd.CmdStopCharge((ushort)curSkill.GetSkillID());
            }
            return true;
        }

        return ExecuteSkill(curSkill, showHint);
    }

    public bool ExecuteSkill(UESkill skill, bool showHint)
    {
        if (skill == null)
        {
            return false;
        }

        ShortcutCellData cell = null;
        // The skill must also have a cell in this shortcut's table; a skill known to the host but
        // absent here is refused.
        mShortcutCellDic.TryGetValue(skill.GetSkillID(), out cell);
        if (cell == null)
        {
            return false;
        }

        // Repeat guard: a start recorded under 350 ms ago rejects the press. For example, with
        // lastStartTime 10000 and now 10200, the difference is 200 < 350, so the call returns
        // false. A cell that has never started keeps 0 and passes.
        if (UETimeUtil.GetMilliSecond() - cell.lastStartTime < 350)
        {
            return false;
        }

        if (skill.GetBaseLevel() <= 0)
        {
            // A base level of 0 or below counts as not learned; the press is logged and refused.
            BelraVex.UELogMan.LogError("Execute skill error, skill.level == " + skill.GetBaseLevel());
            return false;
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        bool ok = false;

        // Success depends only on ApplySkillShortcut; the checks above only decide whether it is
        // called.
        ok = UEGlobal.ApplySkillShortcut(skill.GetSkillID(), showHint);

        return ok;
    }

    public override bool ExecuteRelease()
    {
        base.ExecuteRelease();
        UESkill curSkill = GetSkill();
        if (curSkill == null)
        {
            return false;
        }

        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return false;
        }

        byte chargeType = 0;
        // Releasing the button ends a charge skill's charge. For any other skill, release still
        // returns true as long as the skill and host player exist.
        if (curSkill.IsChargeSkill(ref chargeType))
        {
            UEC2SCmd.CmdStopCharge((ushort)curSkill.GetSkillID());

        }
        return true;
    }

    /// <summary>
    /// shortcut 只有一个 id
    /// </summary>
    /// <param name="start"></param>
    public bool SetShortcutTime(int idskill,bool start/*true:start false:end*/)
    {
        if (mShortcutCellDic == null)
        {
            return false;
        }
        // Iterates over a copy of the keys taken before the loop.
        List<int> idList = new List<int>(mShortcutCellDic.Keys);
        for (int i = 0; i < idList.Count; ++i)
        {
            ShortcutCellData cell = null;
            mShortcutCellDic.TryGetValue(idList[i], out cell);
            if (cell != null)
            {
                // A cell with null baseData matches any idskill. Only the first matching cell in
                // dictionary order is updated, because the method returns as soon as one is found.
                if (cell.baseData == null || (cell.baseData != null && cell.baseData.skillId == idskill))
                {
                    if (start)
                    {
                        cell.lastStartTime = UETimeUtil.GetMilliSecond();
                    }
                    else
                    {
                        cell.lastStopTime = UETimeUtil.GetMilliSecond();
                    }
                    // isCasting mirrors the last call: true after a start, false after an end.
                    cell.isCasting = start;
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 是否包含某个skill的shortcut
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    public bool IsContainSkill(int skillId)
    {
        bool test = false;
        Dictionary<int, ShortcutCellData>.Enumerator itor = mShortcutCellDic.GetEnumerator();
        while (itor.MoveNext())
        {
            // Compares each cell's baseData.skillId rather than the dictionary key, stopping at
            // the first match.
            if (itor.Current.Value.baseData.skillId == skillId)
            {
                test = true;
                break;
            }
        }
        return test;
    }

    /// <summary>
    /// 是否有前置类
    /// </summary>
    /// <param name="skillId"></param>
    /// <returns></returns>
    public bool IsEndSkill(int skillId)
    {
        // Ids with no cell in this shortcut give false.
        if (!mShortcutCellDic.ContainsKey(skillId))
            return false;
        bool test = true;
        Dictionary<int, ShortcutCellData>.Enumerator itor = mShortcutCellDic.GetEnumerator();
        while (itor.MoveNext())
        {
            // The result is true unless some cell names skillId as its premise. For example, with
            // cell B requiring A, IsEndSkill(A) is false and IsEndSkill(B) is true.
            if (itor.Current.Value.baseData.premiseSkillId == skillId)
            {
                test = false;
                break;
            }
        }
        return test;
    }


    /// <summary>
    /// invalid:0
    /// 1:casting
    /// 0~1:remaining time percent
    /// </summary>
    /// <returns></returns>
    public float GetUseSkillLimitedTimeScale(int idskill)
    {
        // An active cast of this skill reports 1 before any cell lookup.
        if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().IsCastingSkill((uint)idskill))
            return 1;

        if (mShortcutCellDic == null)
        {
            return 0;
        }
        ShortcutCellData cell = null;
        mShortcutCellDic.TryGetValue(idskill, out cell);
        if (cell == null)
        {
            return 0;
        }
        // Only a skill with a premise skill can have a countdown; every other path returns 0.
        if (cell.baseData != null && cell.baseData.premiseSkillId > 0)
        {
            ShortcutCellData laterSkillCell = null;
            mShortcutCellDic.TryGetValue(cell.baseData.premiseSkillId, out laterSkillCell);
            if (laterSkillCell == null)
            {
                return 0;
            }
            // 0 means the premise skill's cast has never been recorded as stopped, so no countdown
            // runs.
            if (laterSkillCell.lastStopTime == 0)
            {
                return 0;
            }

            // The fraction of the premise window still left after the premise skill stopped. For
            // example, with premiseSkillActiveTime 3000 and a stop 1000 ms ago, 1 - 1000/3000 ≈
            // 0.667. From 3000 ms on, the value is at or below 0 and is clamped to 0.
            float percent = 1 - (float)(UETimeUtil.GetMilliSecond() - laterSkillCell.lastStopTime) / cell.baseData.premiseSkillActiveTime;
            return Mathf.Clamp01(percent);
        }
        return 0;
    }

    public virtual bool IsCurrentSkillDefault()
    {
        // The base treats every skill as the default; UEShortcutSkillNormal compares against its
        // own DefaultSkillID.
        return true;
    }

    public virtual int GetUnlockLevel()
    {
        return 1;
    }

    public int GetSkillID()
    {
        return mSkillID;
    }
}
