/*
 * Combines one skill's static data with the player's levels for that skill, and provides static
 * helpers that read the same data by skill id or process id. CreateSkill and InitSkill fetch the
 * essence and up to 16 process records from the skill manager and store them on the instance.
 * Instance queries read those stored records. Static overloads use GetEssence and GetProcess, then
 * pass the record to an overload that takes it directly. Many numeric fields hold expression ids,
 * which the skill expression manager turns into a number or into text that is parsed. Cooldown,
 * buff and common-level state come from the host user and host player globals.
 */
using UnityEngine;
using System.Collections.Generic;
using GNETSKILL;
using SKILL_PROCESS = SkillExpTypes.SKILL_PROCESS;
using SKILL_ESSENCE = SkillExpTypes.SKILL_ESSENCE;


public class UESkill
{
    /// <summary>
    /// Kinds of progress bar for a perform. IsShowEnchantBar sets only PRAY or CHARGE. NONE is its
    /// starting value when no info object is passed.
    /// </summary>
    public enum ENCHANTBAR_TYPE
    {
        NONE = 0,
        PRAY,
        CHARGE,
        CHANNEL,
    }

    /// <summary>
    /// Filled by the instance IsShowEnchantBar when a bar should show. performTime comes from
    /// GetPerformTime, and extraTime is the maximum charge time for CHARGE bars and 0 otherwise.
    /// </summary>
    public class ENCHANTBAR_INFO
    {
        public ENCHANTBAR_TYPE type;
        public ulong performTime;
        public ulong extraTime;
        public byte positivePrg; // 正面性技能进度
    }

    /// <summary>
    /// Four per-level tables of 64 entries each. The GetLearn* methods index them directly by skill
    /// level with no bounds check, so the level must be in 0..63 or the read throws.
    /// </summary>
    protected class SkillSeq
    {
        public int[] learn_pre_level_sq = new int[64];
        public int[] learn_pre_item_sq = new int[64];
        public int[] learn_exp_force_sq = new int[64];
        public int[] learn_exp_money_sq = new int[64];
    }


    protected SkillExpTypes.SKILL_ESSENCE mSkillEssence;
    /// <summary>
    /// One slot per perform index. InitSkill fills slots in order from essence.process_id up to the
    /// first zero id. A slot stays null when its process lookup returns nothing.
    /// </summary>
    protected SkillExpTypes.SKILL_PROCESS[] mSkillProcess = new SkillExpTypes.SKILL_PROCESS[16];
    /// <summary>
    /// -1 means no current process. GetCurrProcess then returns null, so the action getters called
    /// without an index return null or -1 until SetCurrProcessIndex stores a real index.
    /// </summary>
    protected int mCurProcessIndex = -1;//当前释放到哪个process
    protected SkillSeq mSkillSeq;
    protected int mSkillID;
    protected uint mPhase;
    /// <summary>
    /// Learned level. ReadyToCast refuses any value of 0 or below, and the instance GetDesc uses it
    /// for the description's level.
    /// </summary>
    protected int mBaseLevel;
    /// <summary>
    /// Extra levels that GetSkillLevel adds to the base. AddAddonLevel keeps it at 0 or above, but
    /// SetAddonLevel stores any value.
    /// </summary>
    protected int mAddonLevel;
    /// <summary>
    /// Cap on the level GetSkillLevel reports, applied only when greater than 0.
    /// </summary>
    protected int mServerMaxLevel;
    /// <summary>
    /// When greater than 0, GetSkillLevel returns it in place of every other level source,
    /// including the cap.
    /// </summary>
    protected int mServerOverlayLevel;
    protected string mDesc;
    /// <summary>
    /// Item skills report only their base level from GetSkillLevel.
    /// </summary>
    protected bool mItemSkill;

    /// <summary>
    /// Perform durations keyed by process id, shared by all instances. RecordPerformTime writes it
    /// and GetPerformTimeFromMap reads it.
    /// </summary>
    protected static Dictionary<int, int> mPerformTimeMap;

    //技能参数
    protected float[] mActParam;

    public UESkill()
    {
        
    }

    /// <summary>
    /// The array is kept by reference, so later changes the caller makes to it show up in every
    /// action name and time lookup.
    /// </summary>
    public void SetParam(float[] actParam)
    {
        mActParam = actParam;
    }
    public void SetCurrProcessIndex(int currProcessIndex)
    {
        mCurProcessIndex = currProcessIndex;
    }
    /// <summary>
    /// Each action getter resolves a process through GetValideProcess and then asks the chosen
    /// action of that process for its name or time. It returns null, or -1 for times, when no
    /// process is found.
    /// </summary>
    public string GetActName(int processIndex = -1)
    {
        SKILL_PROCESS targetProcess=GetValideProcess(processIndex);
        if (targetProcess != null)
        {
            return targetProcess.action.GetName(mActParam);            
        }
        return null;
    }
    /// <summary>
    /// -1 is the no-process result, so callers must not treat it as a duration.
    /// </summary>
    public int GetActTime(int processIndex=-1)
    {
        SKILL_PROCESS targetProcess = GetValideProcess(processIndex);
        if (targetProcess != null)
        {
            return targetProcess.action.GetActionTime(mActParam);
        }
        return -1;
    }
    public string GetServantActName(int processIndex=-1)
    {
        SKILL_PROCESS targetProcess = GetValideProcess(processIndex);
        if (targetProcess != null)
        {
            return targetProcess.servant_action.GetName(mActParam);
        }
        return null;
    }
    public int GetServantActTime(int processIndex=-1)
    {
        SKILL_PROCESS targetProcess = GetValideProcess(processIndex);
        if (targetProcess != null)
        {
            return targetProcess.servant_action.GetActionTime(mActParam);
        }
        return -1;
    }
    public string GetFollowingActName(int processIndex = -1)
    {
        SKILL_PROCESS targetProcess = GetValideProcess(processIndex);
        if (targetProcess != null)
        {
            return targetProcess.following_action.GetName(mActParam);
        }
        return null;
    }
    public int GetFollowingActTime(int processIndex = -1)
    {
        SKILL_PROCESS targetProcess = GetValideProcess(processIndex);
        if (targetProcess != null)
        {
            return targetProcess.following_action.GetActionTime(mActParam);
        }
        return -1;
    }
    public string GetVictimActName(int processIndex = -1)
    {
        SKILL_PROCESS targetProcess = GetValideProcess(processIndex);
        if (targetProcess != null)
        {
            return targetProcess.victim_action.GetName(mActParam);
        }
        return null;
    }
    public int GetVictimActTime(int processIndex = -1)
    {
        SKILL_PROCESS targetProcess = GetValideProcess(processIndex);
        if (targetProcess != null)
        {
            return targetProcess.victim_action.GetActionTime(mActParam);
        }
        return -1;
    }
    /// <summary>
    /// A negative index selects the current process, and any other index goes through
    /// GetProcessByIndex's 0..15 bounds check. For example, -1 with mCurProcessIndex 0 gives slot
    /// 0, and 20 gives null.
    /// </summary>
    private SKILL_PROCESS GetValideProcess(int processIndex = -1)
    {
        SKILL_PROCESS targetProcess = null;
        if (processIndex >= 0)
        {
            targetProcess = GetProcessByIndex(processIndex);
        }
        else
        {
            targetProcess = GetCurrProcess();
        }
        return targetProcess;
    }




    /// <summary>
    /// Raises only the base level, with no check against the essence's level_max.
    /// </summary>
    public void LevelUp()
    {
        mBaseLevel++;
    }

    public float GetCoolPercent()
    {
        return GetCoolPercent(mSkillID);
    }

    /// <summary>
    /// Returns 0 when there is no host user or cooldown manager, so ReadyToCast then treats the
    /// skill as off cooldown.
    /// </summary>
    public static float GetCoolPercent(int idSkill)
    {
        UEHostCoolTime cdMan = UEGlobal.GetHostUser() != null ? UEGlobal.GetHostUser().CoolTimeMan : null;
        return cdMan != null ? cdMan.GetSkillCTPercent(idSkill) : 0f;
    }

    public int GetCoolTime(ref int maxTime)
    {
        return GetCoolTime(mSkillID, ref maxTime);
    }

    /// <summary>
    /// maxTime is reset to 0 first, so callers get 0 and 0 when no host user, manager or cooldown
    /// entry exists.
    /// </summary>
    public static int GetCoolTime(int idSkill, ref int maxTime)
    {
        maxTime = 0;
        UEHostCoolTime cdMan = UEGlobal.GetHostUser() != null ? UEGlobal.GetHostUser().CoolTimeMan : null;
        UEHostCoolTime.CoolTime ct = cdMan != null ? cdMan.GetSkillCT(idSkill) : null;
        if (ct != null)
        {
            maxTime = ct.MaxTime;
            return ct.CurTime;
        }

        return 0;
    }

    /// <summary>
    /// Checks run in a fixed order: essence loaded, host player present, premise buff held (only
    /// when buff_premise is above 0), skill learned, and cooldown finished. Any cooldown percent
    /// above zero blocks the cast.
    /// </summary>
    public bool ReadyToCast()
    {
        if (mSkillEssence == null) return false;

        //判断技能前置buff
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null) return false;

        if (mSkillEssence.buff_premise > 0 && !hostPlayer.DoHaveBuff(mSkillEssence.buff_premise))
        {
            return false;
        }

        if (mBaseLevel <= 0)
        {
            return false; // not learned, cannot be casted 
        }

        if (this.GetCoolPercent() > 0f)
        {
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Looks up the learned instance in the host user's skill list, so ids the player has not got,
    /// or a missing host user, give false.
    /// </summary>
    public static bool ReadyToCast(int idSkill)
    {
        UEHostUserSkill userSkill = UEGlobal.GetHostUserSkill();
        if (userSkill != null)
        {
            UESkill skill = userSkill.GetSkill(idSkill);
            if (skill != null)
                return skill.ReadyToCast();
        }
        return false;
    }

    public int GetSkillID()
    {
        return mSkillID;
    }

    /// <summary>
    /// The item-skill and overlay branches skip the cap. For example, base 3, addon 2 and common 1
    /// give 6, which a server max of 5 clips to 5. An overlay of 8 returns 8 whatever the cap is.
    /// With bIncCommon false the common level is left out.
    /// </summary>
    public int GetSkillLevel(bool bIncCommon=true)
    {
        if (mItemSkill)
        {
            return mBaseLevel; 
        }
        else
        {
            //如果服务器强制给了技能等级，直接返回
            if (mServerOverlayLevel > 0)
            {
                return mServerOverlayLevel;
            }
            int iLevel = mBaseLevel + mAddonLevel;
            if (bIncCommon && UEGlobal.GetHostUser() != null)
            {
                iLevel += UEGlobal.GetHostUser().UserSkillMan.GetCommonLevel();
            }

            // UI上显示的等级 受服务器的技能最大等级限制
            if (mServerMaxLevel > 0 && iLevel > mServerMaxLevel)
            {
                iLevel = mServerMaxLevel;
            }

            return iLevel;
        }
    }

    /// <summary>
    /// Returns 0 when there is no host user, matching the case in GetSkillLevel where nothing is
    /// added.
    /// </summary>
    public int GetCommonLevel()
    {
        return UEGlobal.GetHostUser() != null ? UEGlobal.GetHostUser().UserSkillMan.GetCommonLevel() : 0;
    }

    public void SetAddonLevel(int iLevel)
    {
        mAddonLevel = iLevel;
    }

    public int GetAddonLevel()
    {
        return mAddonLevel;
    }

    /// <summary>
    /// Clamps at zero. For example, an addon of 1 plus -3 gives 0, not -2.
    /// </summary>
    public void AddAddonLevel(int iLevel)
    {
        mAddonLevel += iLevel;
        if (mAddonLevel < 0)
        {
            mAddonLevel = 0;
        }
    }

    public void SetBaseLevel(int iLevel)
    {
        mBaseLevel = iLevel;
    }

    public int GetBaseLevel()
    {
        return mBaseLevel;
    }

    public void SetServerMaxLevel(int iLevel)
    {
        mServerMaxLevel = iLevel;
    }

    public int GetServerMaxLevel()
    {
        return mServerMaxLevel;
    }

    public void SetServerOverlayLevel(int iLevel)
    {
        mServerOverlayLevel = iLevel;
    }

    public int GetServerOverlayLevel()
    {
        return mServerOverlayLevel;
    }

    /// <summary>
    /// Passes mBaseLevel rather than GetSkillLevel, so addon, common and server levels do not
    /// change the numbers in the text.
    /// </summary>
    public void GetDesc(out string desc, out string compDesc, out string name, out string attackType, out string actionName, out string postion)
    {
        GetDesc(mSkillID, mBaseLevel, out desc, out compDesc, out name, out attackType, out actionName, out postion);
    }

    public string GetSkillName()
    {
        return GetSkillName((uint)mSkillID);
    }

    /// <summary>
    /// Searches the UI skill list linearly by tid first. If there is no entry, it falls back to the
    /// essence's display_name text from the data manager, and gives an empty string when neither
    /// exists. Id 0 always ends at the empty string because GetEssence returns null for it.
    /// </summary>
    public static string GetSkillName(uint skillID)
    {
        UIDataSkill uiDataSkill = null;//查询描述
        List<UIDataSkill> lstIDataSkill = UIDataUtil.GetLstSkill();
        for (int i = 0; i < lstIDataSkill.Count; i++)
        {
            if (lstIDataSkill[i].tid == skillID)
            {
                uiDataSkill = lstIDataSkill[i];
                break;
            }
        }

        if (uiDataSkill != null)
        {
            return uiDataSkill.name;
        }
        else
        {
            SKILL_ESSENCE essence = GetEssence((int)skillID);
            if (essence != null)
                return UEGlobal.GetDataMan().GetSkillTextByID(essence.display_name);
            else
                return string.Empty;
        }
    }

    /// <summary>
    /// Every output is set to empty before the lookup, so callers get empty strings when the skill
    /// has no UI entry or formatting fails. The level is clamped to at least 1 before it is put
    /// into the formulas.
    /// </summary>
    public static void GetDesc(int idSkill, int level, out string useDesc, out string compDesc, out string name, out string attackType, out string actionName, out string postion)
    {
        level = System.Math.Max(1, level);
        useDesc = string.Empty;
        compDesc = string.Empty;
        name = string.Empty;
        attackType = string.Empty;
        actionName = string.Empty;
        postion = string.Empty;

        UIDataSkill uiDataSkill = null;//查询描述
        List<UIDataSkill> lstIDataSkill = UIDataUtil.GetLstSkill();
        for (int i = 0; i < lstIDataSkill.Count; i++)
        {
            if (lstIDataSkill[i].tid == idSkill)
            {
                uiDataSkill = lstIDataSkill[i];
                break;
            }
        }

        if (uiDataSkill != null)
        {
            name = GetSkillName(uiDataSkill.tid);

            attackType = uiDataSkill.attackType;
            actionName = uiDataSkill.actionName;
            postion = uiDataSkill.postion;

            // Every occurrence of "level" in the formula text is replaced by the level number,
            // then the text is computed. For example, "level*10" at level 3 becomes "3*10", which
            // gives 30. A missing formula computes "0".
            string val = "0";
            if (uiDataSkill.descNum != null)
            {
                val = uiDataSkill.descNum.Replace("level", level.ToString());
            }

            string compVal = "0";
            if (uiDataSkill.compDescNum != null)
            {
                compVal = uiDataSkill.compDescNum.Replace("level", level.ToString());
            }

            ExpressionTool.ExprResult exp = ExpressionTool.Compute(val);
            ExpressionTool.ExprResult compexp = ExpressionTool.Compute(compVal);

            // With resultType 1 the value is truncated to an int. Otherwise "0.##" shows up to two
            // decimals, so 2.5 prints as "2.5" and 3.0 as "3". If the second Format throws,
            // useDesc keeps its formatted text while compDesc stays empty, and the error is
            // logged.
            try
            {
                if (uiDataSkill.resultType == 1)
                {
                    useDesc = string.Format(uiDataSkill.useDesc, (int)exp.num);
                    compDesc = string.Format(uiDataSkill.compDesc, (int)compexp.num);
                }
                else
                {
                    useDesc = string.Format(uiDataSkill.useDesc, exp.num.ToString("0.##"));
                    compDesc = string.Format(uiDataSkill.compDesc, compexp.num.ToString("0.##"));
                }
            }
            catch (System.Exception e)
            {
                BelraVex.UELogMan.LogError("Format skill desc error : " + uiDataSkill.useDesc + " or " + uiDataSkill.compDesc + "," + e.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
            }
        }
    }

    public bool IsItemSkill()
    {
        return mItemSkill;
    }

    public void SetItemSkillFlag(bool bItemSkill)
    {
        mItemSkill = bItemSkill;
    }

    /// <summary>
    /// These essence accessors read mSkillEssence without a null check, so they need a skill built
    /// by CreateSkill or InitSkill.
    /// </summary>
    public SKILL_TYPE GetSkillType()
    {
        return (SKILL_TYPE)mSkillEssence.type;
    }

    public SKILL_USEMODE GetUseMode()
    {
        return (SKILL_USEMODE)mSkillEssence.use_type;
    }

    public SKILL_SELECT_TYPE GetSelectType()
    {
        return (SKILL_SELECT_TYPE)mSkillEssence.select_target_type;
    }

    public bool IsSubObjCtrlSkill()
    {
        return IsSubObjCtrlSkill(mSkillEssence);
    }

    public bool IsDirSkill()
    {
        return IsDirSkill(mSkillEssence);
    }

    public bool IsSelfPetSkill()
    {
        return IsSelfPetSkill(mSkillEssence);
    }

    public bool InPassiveClass()
    {
        return InPassiveClass((SKILL_TYPE)mSkillEssence.type);
    }

    public bool InPositiveClass()
    {
        return InPositiveClass((SKILL_TYPE)mSkillEssence.type);
    }

    public bool InDamageClass()
    {
        return InDamageClass((SKILL_TYPE)mSkillEssence.type);
    }

    public bool InBlessClass()
    {
        return InBlessClass((SKILL_TYPE)mSkillEssence.type);
    }

    public string GetIconName()
    {
        return UIUtility.GetIconName(mSkillEssence.icon_path);
    }

    public static string GetIconName(uint skillId)
    {
        SKILL_ESSENCE essence = UEGlobal.GetSkillMan().GetEssence(skillId);
        if (essence != null)
        {
            return UIUtility.GetIconName(essence.icon_path);
        }

        return string.Empty;
    }

    public bool IsAutoAttack()
    {
        return IsAutoAttack(mSkillEssence);
    }

    public bool IsImmovable()
    {
        return (mSkillEssence.time_type == 0);
    }

    public bool IsInstant()
    {
        return (mSkillEssence.time_type == 1);
    }

    /// <summary>
    /// A cooldown_id of 0 means the skill uses its own id as its cooldown group. For example,
    /// cooldown_id 0 with id 1203 gives 1203.
    /// </summary>
    public int GetCooldownID()
    {
        return mSkillEssence.cooldown_id != 0 ? mSkillEssence.cooldown_id : (int)mSkillEssence.id;
    }

    /// <summary>
    /// The level indexes the 64-entry tables directly, so any level outside 0..63 throws.
    /// </summary>
    public int GetLearnCharLevelReq(int iSkilllLvl)
    {
        return mSkillSeq.learn_pre_level_sq[iSkilllLvl];
    }

    public int GetLearnItemReq(int iSkilllLvl)
    {
        return mSkillSeq.learn_pre_item_sq[iSkilllLvl];
    }

    public int GetLearnCostForce(int iSkilllLvl)
    {
        return mSkillSeq.learn_exp_force_sq[iSkilllLvl];
    }

    public int GetLearnCostMoney(int iSkilllLvl)
    {
        return mSkillSeq.learn_exp_money_sq[iSkilllLvl];
    }

    /// <summary>
    /// The essence stores an expression id, not a distance, and the expression manager resolves it
    /// to a number here.
    /// </summary>
    public float GetCastMaxDist()
    {
       return (float)GetExprNumValueByIndex(mSkillEssence.exp_pray_max_distance); 
    }

    public float GetCastTraceDist()
    {
        return (float)GetExprNumValueByIndex(mSkillEssence.exp_pray_pursue_distance); 
    }

    public bool CanCastInFight()
    {
        return true;
    }

    /// <summary>
    /// Stun and silence both depend on the single ignore_big_control flag, and a skill with no
    /// essence can be cast in neither.
    /// </summary>
    public bool CanCastInStun()
    {
        if (mSkillEssence != null && mSkillEssence.ignore_big_control)
        {
            return true;
        }

        return false;
    }

    public bool CanCastInSilence()
    {
        if (mSkillEssence != null && mSkillEssence.ignore_big_control)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// An index outside 0..15 gives RANGE_INVALID. An empty slot inside the range goes to the
    /// static overload, which casts -1.
    /// </summary>
    public SKILL_RANGE_TYPE GetPerformRangeType(int performIndex)
    {
        if (mSkillProcess == null || performIndex < 0 || performIndex >= 16)
        {
            return SKILL_RANGE_TYPE.RANGE_INVALID;
        }

        return GetPerformRangeType(mSkillProcess[performIndex]);
    }

    /// <summary>
    /// Only the first process, index 0, is checked. Unknown skills give MOVE_NONE and therefore
    /// false.
    /// </summary>
    public static bool CanSkillMove(int idSkill)
    {
        return GetPerformMoveType(idSkill, 0) != SKILLMOVE_TYPE.MOVE_NONE;
    }

    public static SKILLMOVE_TYPE GetPerformMoveType(int idSkill, int performIndex)
    {
        SKILL_PROCESS proc = GetProcess(idSkill, performIndex);
        return GetPerformMoveType(proc);
    }

    public static SKILLMOVE_TYPE GetPerformMoveType(SKILL_PROCESS process)
    {
        if (process == null) return SKILLMOVE_TYPE.MOVE_NONE;
        return (SKILLMOVE_TYPE)process.move_type;
    }

    public static bool IsMoveTypeToMoveDir(SKILLMOVE_TYPE moveType)
    {
        // True only for the two move types that head to a target position or direction.
        return moveType == SKILLMOVE_TYPE.MOVE_TO_TARGET_POS || moveType == SKILLMOVE_TYPE.MOVE_TO_TARGET_DIR;
    }

    public static SkillMoveStyle GetPerformMoveStyle(SKILL_PROCESS process)
    {
        if (process == null) return SkillMoveStyle.NONE;
        return (SkillMoveStyle)process.move_style;
    }

    public static float GetDirMoveAngle(SKILL_PROCESS process)
    {
        if (process == null) return 0f;
        return process.move_param;
    }

    /// <summary>
    /// Always reports NOTCARE and leaves nComboMask unchanged.
    /// </summary>
    public COMBO_RELATION GetComboRelation(ref int nComboMask)
    {
        return COMBO_RELATION.COMBOREL_NOTCARE;
    }

    public SKILL_ESSENCE GetEssence()
    {
        return mSkillEssence;
    }

    /// <summary>
    /// Returns null for indexes outside 0..15 as well as for empty slots.
    /// </summary>
    public SKILL_PROCESS GetProcessByIndex(int index)
    {
        if (mSkillProcess == null || index < 0 || index >= 16)
            return null;
        return mSkillProcess[index];
    }

    public SKILL_PROCESS GetCurrProcess()
    {
        return GetProcessByIndex(mCurProcessIndex);
    }

    /// <summary>
    /// Charge time is added only for index 0 and only when asked for. For example, a duration of
    /// 800 and a maximum charge of 1200 give 2000. The process at the index is read without a null
    /// check, so the slot must be filled.
    /// </summary>
    public int GetPerformTime(int index, bool incChargeTime=false)
    {
        if (index < 0 || index >= 16)
            return 0;

        int maxChargeTime = 0;
        if (incChargeTime && index == 0)
        {
            maxChargeTime = GetMaxChargeTime(index);
        }

        uint expDuration = GetProcessByIndex(index).exp_duration;
        int performTime = (int)GetExprNumValueByIndex(expDuration);
        return performTime + maxChargeTime;
    }

    /// <summary>
    /// Sums the durations of consecutive processes up to the first zero id in the essence, without
    /// charge time. For example, processes of 500, 300 and 700 give 1500.
    /// </summary>
    public int GetTotalPerformTime()
    {
        int time = 0;
        for (int i=0; i < 16; ++i)
        {
            if (mSkillEssence.process_id[i] == 0)
                break;

            time += GetPerformTime(i);
        }
        return time;
    }

    /// <summary>
    /// Reads the process at the index without a null check, and resolves its charge-time expression
    /// to a number.
    /// </summary>
    public int GetMaxChargeTime(int index)
    {
        uint expDuration = GetProcessByIndex(index).exp_max_charge_time;
        return (int)GetExprNumValueByIndex(expDuration);
    }

    /// <summary>
    /// Returns null when the skill manager has no essence for the id. A new skill starts at level
    /// 0, so ReadyToCast stays false until a base level is set.
    /// </summary>
    public static UESkill CreateSkill(int id)
    {
        UESkill skill = new UESkill();
        if (!InitSkill(skill, id))
        {
            skill = null;
        }

        return skill;
    }

    

    public static bool IsAutoAttack(int idSkill)
    {
        SKILL_ESSENCE essence = GetEssence(idSkill);
        if (essence == null)
            return false;

        return IsAutoAttack(essence);
    }

    public static bool IsChannelSkill(int idSkill)
    {
        SKILL_ESSENCE essence = GetEssence(idSkill);
        if (essence == null)
            return false;

        return IsChannelSkill(essence.time_display_type);
    }

    public static string GetBuffIcon(int idBuff)
    {
        return null;
    }


    /// <summary>
    /// These three helpers pass the id to the skill expression manager. The text form is what the
    /// parse-based helpers below convert with int.Parse or float.Parse.
    /// </summary>
    public static string GetExprByIndex(uint index)
    {
        return UEGlobal.GetSkillExpMan().GetExpression(index);
    }

    public static double GetExprNumValueByIndex(uint index)
    {
        return UEGlobal.GetSkillExpMan().GetNumByID(index, null);
    }

    public static string GetExprStringValueByIndex(uint index)
    {
        return UEGlobal.GetSkillExpMan().GetStringByID(index, null);
    }

    /// <summary>
    /// Returns 0 for an index outside 0..15 or an unknown skill, the same value an unused process
    /// slot holds.
    /// </summary>
    public static uint GetProcessID(int idSkill, int performIndex)
    {
        if (performIndex < 0 || performIndex >= 16)
        {
            return 0;
        }

        SKILL_ESSENCE ess = GetEssence(idSkill);
        if (ess == null)
        {
            return 0;
        }

        return ess.process_id[performIndex];
    }

    /// <summary>
    /// Speed is read only when target_affect_dt is 2. Otherwise, or when no expression text exists,
    /// the result is 0. Text that float.Parse cannot read throws.
    /// </summary>
    public static float GetPerformFlySpeed(SKILL_PROCESS proc)
    {
        if (proc == null || proc.target_affect_dt != 2)
        {
            return 0f;
        }

        string sz = GetExprByIndex(proc.exp_target_affect_fs);
        if (sz == null) return 0f;
        return float.Parse(sz);
    }

    public static bool IsAutoAttack(SKILL_ESSENCE ess)
    {
        if (ess == null) return false;
        return IsAutoAttack((SKILL_USEMODE)ess.use_type);
    }

    /// <summary>
    /// Only use mode 0 counts as an auto attack.
    /// </summary>
    public static bool IsAutoAttack(SKILL_USEMODE useWay)
    {
        return (useWay == 0/*SKILL_USE_AUTO_ATTACK*/) ? true : false;
    }

    public static bool IsChannelSkill(SKILL_BARSHOW_TYPE time_display_type)
    {
        return (time_display_type == SKILL_BARSHOW_TYPE.BAR_SHOW_CHANNEL) ? true : false;
    }

    /// <summary>
    /// Reads ess without a null check, unlike the other essence overloads.
    /// </summary>
    public static bool IsInstant(SKILL_ESSENCE ess)
    {
        return (ess.time_type == 1 /*SKILL_TIME_INSTANT*/);
    }

    public bool IsSelectTargetSkill()
    {
        return IsSelectTargetSkill((SKILL_SELECT_TYPE)mSkillEssence.select_target_type);
    }

    /// <summary>
    /// True for select type 0 or SELECT_TARGET_BEGIN.
    /// </summary>
    public static bool IsSelectTargetSkill(SKILL_SELECT_TYPE attack_type)
    {
        return (attack_type == 0/*SKILL_TARGET_FRIEND*/ || attack_type == SKILL_SELECT_TYPE.SELECT_TARGET_BEGIN);
    }

    public static bool IsSubObjCtrlSkill(SKILL_ESSENCE ess)
    {
        return (ess != null && IsSubObjCtrlSkill((SKILL_SELECT_TYPE)ess.select_target_type));
    }

    public static bool IsSubObjCtrlSkill(SKILL_SELECT_TYPE type)
    {
        return (type == SKILL_SELECT_TYPE.SELECT_SUBOBJECT);
    }

    public SKILL_SELECT_TYPE GetAttackType()
    {
        return (SKILL_SELECT_TYPE)mSkillEssence.select_target_type;
    }

    public static bool IsDirSkill(SKILL_ESSENCE ess)
    {
        return (ess != null ? IsDirSkill((SKILL_SELECT_TYPE)ess.select_target_type) : false);
    }

    public static bool IsDirSkill(SKILL_SELECT_TYPE select_target_type)
    {
        return select_target_type == SKILL_SELECT_TYPE.SELECT_STICK;
    }

    public static bool IsSelfPetSkill(SKILL_ESSENCE ess)
    {
        return (ess != null ? IsSelfPetSkill((SKILL_SELECT_TYPE)ess.select_target_type) : false);
    }

    /// <summary>
    /// Returns false for every select type, so each IsSelfPetSkill overload is false.
    /// </summary>
    public static bool IsSelfPetSkill(SKILL_SELECT_TYPE select_target_type)
    {
        return false;
    }

    
    /// <summary>
    /// dir is written only when the method returns true. Text in slot 50 that int.Parse cannot read
    /// throws, not returning false.
    /// </summary>
    public static bool GetPerformForceInfo(SKILL_PROCESS proc, ref PERFORM_FORCE_DIR dir)
    {
        if (proc == null)
        {
            return false;
        }

        // 冲量方向是取exp_self_account_data[50]内容
        string sz = GetExprByIndex(proc.exp_self_account_data[50]);
        if (sz == null)
        {
            return false;
        }

        dir = (PERFORM_FORCE_DIR)(int.Parse(sz));
        
        return true;
    }

    public static bool GetPerformForceInfo(int idSkill, byte idxPerform, ref PERFORM_FORCE_DIR dir)
    {
        SKILL_PROCESS proc = GetProcess(idSkill, idxPerform);
        if (proc == null)
        {
            return false;
        }

        return UESkill.GetPerformForceInfo(proc, ref dir);
    }

    

    /// <summary>
    /// Id 0 returns null without asking the skill manager, which many static helpers rely on to
    /// treat 0 as no skill.
    /// </summary>
    public static SKILL_ESSENCE GetEssence(int idSkill)
    {
        if (idSkill == 0)
        {
            return null;
        }

        SKILL_ESSENCE ess = UEGlobal.GetSkillMan().GetEssence((uint)idSkill);

        return ess;
    }

    /// <summary>
    /// Resolves in two steps: the essence gives the process id for the perform index, and the skill
    /// manager gives the process. A zero id or missing record at either step gives null.
    /// </summary>
    public static SKILL_PROCESS GetProcess(int idSkill, int performIndex)
    {
        SKILL_ESSENCE ess = GetEssence(idSkill);
        if (ess == null)
            return null;

        return GetProcess(ess, performIndex);
    }

    public static SKILL_PROCESS GetProcessByID(int idPerform)
    {
        if (idPerform == 0)
        {
            return null;
        }

        SKILL_PROCESS process = UEGlobal.GetSkillMan().GetProcess((uint)idPerform);

        return process;
    }


    /// <summary>
    /// Out-of-range indexes and a null essence give 0, which GetProcess then turns into null.
    /// </summary>
    public static int GetProcessID(SKILL_ESSENCE ess, int performIndex)
    {
        if (ess == null || performIndex < 0 || performIndex >= 16)
        {
            return 0;
        }

        return (int)ess.process_id[performIndex];
    }

    public static SKILL_PROCESS GetProcess(SKILL_ESSENCE ess, int performIndex)
    {
        int id = GetProcessID(ess, performIndex);
        if (id == 0)
            return null;

        return GetProcessByID(id);
    }


    /**
    *	判断技能属于哪个类别
    */
    public static bool InPassiveClass(SKILL_TYPE skillType)
    {
        return skillType == SKILL_TYPE.TYPE_PASSIVE;
    }

    /// <summary>
    /// Bless counts as positive but not as damage, while attack and curse count as both.
    /// </summary>
    public static bool InPositiveClass(SKILL_TYPE skillType)
    {
        return (skillType == (int)SKILL_TYPE.TYPE_ATTACK) || (skillType == SKILL_TYPE.TYPE_BLESS) || (skillType == SKILL_TYPE.TYPE_CURSE);
    }

    public static bool InDamageClass(SKILL_TYPE skillType)
    {
        return (skillType == (int)SKILL_TYPE.TYPE_ATTACK || skillType == SKILL_TYPE.TYPE_CURSE);
    }

    public static bool InBlessClass(SKILL_TYPE skillType)
    {
        return skillType == SKILL_TYPE.TYPE_BLESS;
    }

    public SKILL_DISPLAY_EFFECT GetDislayEffect()
    {
        return SKILL_DISPLAY_EFFECT.SKILL_DISPLAY_EFFECT_NONE;
    }

    /// <summary>
    /// Always -1, and the essence is not consulted.
    /// </summary>
    public float GetCastMPReq()
    {
        return -1f;
    }


    public PERFORM_CLASS GetPerformClass(int performIndex)
    {
        if (mSkillProcess == null || performIndex < 0 || performIndex >= 16)
        {
            return PERFORM_CLASS.PERFORM_TYPE_INVALID;
        }

        return GetPerformClass(mSkillProcess[performIndex]);
    }

    public static PERFORM_CLASS GetPerformClass(int idSkill, int performIndex)
    {
        return GetPerformClass(GetProcess(idSkill, performIndex));
    }

    public static PERFORM_CLASS GetPerformClass(SKILL_PROCESS process)
    {
        if (process == null)
        {
            return PERFORM_CLASS.PERFORM_TYPE_INVALID;
        }

        return (PERFORM_CLASS)process.type;
    }

    /// <summary>
    /// Reads expression slot 11, the same slot GetPerformAimMask parses, and returns 0 when the
    /// process or its text is missing.
    /// </summary>
    public static int GetPerformJudgeMask(SKILL_PROCESS process)
    {
        if (process == null)
        {
            return 0;
        }

        string sz = GetExprByIndex(process.exp_self_account_data[11]);
        if (sz == null)
        {
            return 0;
        }

        return int.Parse(sz);
    }
    
    public PERFORM_DAMAGE_TYPE GetPerformDamageType(int performIndex)
    {
        if (mSkillProcess == null || performIndex < 0 || performIndex >= 16)
        {
            return PERFORM_DAMAGE_TYPE.DAMAGE_NONE;
        }

        return UESkill.GetPerformDamageType(mSkillProcess[performIndex]);
    }
    
    public static PERFORM_DAMAGE_TYPE GetPerformDamageType(SKILL_PROCESS process)
    {
        if (process == null)
        {
            return PERFORM_DAMAGE_TYPE.DAMAGE_NONE;
        }

        return (PERFORM_DAMAGE_TYPE)process.damage_type;
    }
    
    public bool CaperformCancel(int performIndex)
    {
        if (mSkillProcess == null || performIndex < 0 || performIndex >= 16)
        {
            return false;
        }

        return UESkill.CaperformCancel(mSkillProcess[performIndex]);
    }

    public static bool CaperformCancel(int idSkill, int performIndex)
    {
        SKILL_PROCESS process = GetProcess(idSkill, performIndex);
        if (process == null)
        {
            return false;
        }

        return CaperformCancel(process);
    }

    /// <summary>
    /// A null process or missing expression counts as cancelable, but the skill-id overload returns
    /// false when it cannot find the process. When present, any nonzero parsed value means
    /// cancelable.
    /// </summary>
    public static bool CaperformCancel(SKILL_PROCESS process)
    {
        if (process == null)
        {
            return true;
        }

        string sz = GetExprByIndex(process.exp_self_account_data[53]);
        if (sz == null)
        {
            return true;
        }

        return (int.Parse(sz)) != 0 ? true : false;
    }


    /// <summary>
    /// Only slots 0 and 1 are checked, and an empty slot ends the search with false. chargePerform
    /// is set only when true is returned. For example, a pray in slot 0 and a charge in slot 1 give
    /// true with chargePerform 1.
    /// </summary>
    public bool IsChargeSkill(ref byte chargePerform)
    {
        for (byte i = 0; i < 2/*只有前两段可蓄气*/; i++)
        {
            SKILL_PROCESS proc = mSkillProcess[i];
            if (proc == null)
            {
                return false;
            }

            if (UESkill.IsChargePerform((PERFORM_CLASS)proc.type))
            {
                chargePerform = i;
                return true;
            }
        }

        return false;
    }

    public static bool IsChargeSkill(int idSkill, ref byte chargePerform)
    {
        return IsChargeSkill(GetEssence(idSkill), ref chargePerform);

    }

    /// <summary>
    /// Same search as the instance overload, but it resolves processes through the essence's
    /// process ids instead of the stored slots.
    /// </summary>
    public static bool IsChargeSkill(SKILL_ESSENCE ess, ref byte chargePerform)
    {
        if (ess == null)
        {
            return false;
        }

        for (byte i = 0; i < 2/*只有前两段可蓄气*/; i++)
        {
            SKILL_PROCESS proc = GetProcess(ess, i);
            if (proc == null)
            {
                return false;
            }

            if (UESkill.IsChargePerform((PERFORM_CLASS)proc.type))
            {
                chargePerform = i;
                return true;
            }
        }

        return false;
    }

    public static bool IsChargePerform(PERFORM_CLASS performType)
    {
        return performType == PERFORM_CLASS.PERFORM_TYPE_CHARGE;
    }

    /// <summary>
    /// An unknown skill or empty perform slot gives false.
    /// </summary>
    public static bool IsCyclePerform(int idSkill, byte perform)
    {
        SKILL_PROCESS proc = GetProcess(idSkill, perform);
        if (proc == null)
        {
            return false;
        }

        return IsCyclePerform((PERFORM_CLASS)proc.type);
    }

    public static bool IsCyclePerform(PERFORM_CLASS performType)
    {
        return performType == PERFORM_CLASS.PERFORM_TYPE_CYCLE;
    }

    /// <summary>
    /// An index outside 0..15 or an empty slot returns false before info is touched. A null info
    /// still gets the show result but nothing is filled in.
    /// </summary>
    public bool IsShowEnchantBar(int performIndex, ref ENCHANTBAR_INFO info)
    {
        if (mSkillProcess == null || performIndex < 0 || performIndex >= 16)
        {
            return false;
        }

        SKILL_PROCESS proc = mSkillProcess[performIndex];
        if (proc == null)
        {
            return false;
        }

        PERFORM_CLASS perfType = (PERFORM_CLASS)proc.type;
        // The incoming info type only seeds the ref value. IsShowEnchantBar overwrites it only for
        // pray and charge performs; the local copy is written back to info.type below.
        ENCHANTBAR_TYPE type = (info != null) ? info.type : ENCHANTBAR_TYPE.NONE;
        bool bShow = IsShowEnchantBar(perfType, ref type);
        if (bShow && info != null)
        {
            //获取吟唱时间和蓄气时间
            info.type = type;
            info.performTime = (ulong)GetPerformTime(performIndex);
            // This tests the local type variable, which IsShowEnchantBar updates.
            info.extraTime = (ulong)((type == ENCHANTBAR_TYPE.CHARGE) ? GetMaxChargeTime(performIndex) : 0);
        }
        return bShow;
    }

    /// <summary>
    /// Only the show flag is returned, and the bar type found is discarded.
    /// </summary>
    public static bool IsShowEnchantBar(int idSkill, int performIndex)
    {
        SKILL_PROCESS proc = GetProcess(idSkill, performIndex);
        if (proc == null)
        {
            return false;
        }

        ENCHANTBAR_TYPE type = ENCHANTBAR_TYPE.NONE;
        return IsShowEnchantBar(proc, ref type);
    }

    public static bool IsShowEnchantBar(SKILL_PROCESS process, ref ENCHANTBAR_TYPE type)
    {
        return (process != null ? IsShowEnchantBar((PERFORM_CLASS)process.type, ref type) : false);
    }

    /// <summary>
    /// Pray and charge performs set type and return true. Any other class returns false and leaves
    /// type as the caller passed it.
    /// </summary>
    public static bool IsShowEnchantBar(PERFORM_CLASS performType, ref ENCHANTBAR_TYPE type)
    {
        switch (performType)
        {
            case PERFORM_CLASS.PERFORM_TYPE_PRAY:
                type = ENCHANTBAR_TYPE.PRAY;
                return true;
            case PERFORM_CLASS.PERFORM_TYPE_CHARGE:
                type = ENCHANTBAR_TYPE.CHARGE;
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Id 0 or an unknown process gives 0. Otherwise the split count is the integer text in
    /// expression slot 8.
    /// </summary>
    public static int GetPerformSplits(int idPerform)
    {
        if (idPerform == 0)
        {
            return 0;
        }

        SKILL_PROCESS process = GetProcessByID(idPerform);
        if (process == null)
        {
            return 0;
        }

        return GetPerformSplits(process);
    }

    public static int GetPerformSplits(SKILL_PROCESS process)
    {
        if (process == null)
        {
            return 0;
        }

        string sz = GetExprByIndex(process.exp_self_account_data[8]);
        if (sz == null)
        {
            return 0;
        }

        return int.Parse(sz);
    }

    public static SKILL_RANGE_TYPE GetPerformRangeType(SKILL_PROCESS proc)
    {
        // A null process casts -1, so callers get the range value for -1, not an exception.
        return (SKILL_RANGE_TYPE)(proc != null ? proc.range_type : -1);
    }

    public static bool IsPerformRangeSingleObj(SKILL_RANGE_TYPE range)
    {
        // True for the self point, target point and owner range types.
        return range == SKILL_RANGE_TYPE.RANGE_SELF_POINT || range == SKILL_RANGE_TYPE.RANGE_TARGET_POINT || range == SKILL_RANGE_TYPE.RANGE_OWNER;
    }

    /// <summary>
    /// Any one matching pair is enough. For example, curMask 0x01 and nextMask 0x02 give 0x02 &amp;
    /// 0x12 = 0x02, which is true. curMask 0x08 and nextMask 0x01 give 0x01 &amp; 0x10 = 0, which
    /// is false.
    /// </summary>
    public static bool CanAddComboNumber(int curMask, int nextMask)
    {
        bool bCanAddComboNumber = false;

        // add combo number : 1
        if ((curMask & 0x01) != 0 && (nextMask & 0x12) != 0)
        {
            // 左击 -----[左击, 向前左击]
            bCanAddComboNumber = true;
        }
        if ((curMask & 0x02) != 0 && (nextMask & 0x14) != 0)
        {
            // 右击 ----- [右击, 向前右击]
            bCanAddComboNumber = true;
        }
        if ((curMask & 0x04) != 0 && (nextMask & 0x18) != 0)
        {
            // 上击 ----- [上击, 向前上击]
            bCanAddComboNumber = true;
        }
        if ((curMask & 0x08) != 0 && (nextMask & 0x10) != 0)
        {
            // 下击 ----- [下击]
            bCanAddComboNumber = true;
        }
        return bCanAddComboNumber;
    }

    /// <summary>
    /// Out-of-range indexes and empty slots give AIMMASK_COMMON, the same default the static
    /// overloads use.
    /// </summary>
    public AIM_MASK GetPerformAimMask(int perform)
    {
        if (mSkillProcess == null || perform < 0 || perform >= 16)
        {
            return AIM_MASK.AIMMASK_COMMON;
        }

        return GetPerformAimMask(mSkillProcess[perform]);
    }

    public static AIM_MASK GetPerformAimMask(int idSkill, int perform)
    {
        SKILL_PROCESS pro = UESkill.GetProcess(idSkill, perform);
        if (pro == null)
        {
            return AIM_MASK.AIMMASK_COMMON;
        }

        return GetPerformAimMask(pro);
    }

    public static AIM_MASK GetPerformAimMask(SKILL_PROCESS process)
    {
        if (process == null)
        {
            return AIM_MASK.AIMMASK_COMMON;
        }

        string sz = GetExprByIndex(process.exp_self_account_data[11]);
        if (sz == null)
        {
            return AIM_MASK.AIMMASK_COMMON;
        }

        return (AIM_MASK)(int.Parse(sz));
    }

    /// <summary>
    /// seq is cleared first, then filled from the comma-separated integer text of the expression.
    /// For example, "1,5,10" gives [1, 5, 10]. With no expression text, seq stays empty.
    /// </summary>
    public void CalcSeqValue(List<int> seq, int idSeq)
    {
        seq.Clear();
        string sz = GetExprByIndex((uint)idSeq);
        if (sz != null)
        {
            string[] strs = sz.Split(',');
            for (int i = 0; i < strs.Length; ++i)
            {
                seq.Add(int.Parse(strs[i]));
            }
        }
    }

    /// <summary>
    /// Reruns InitSkill with the same id, keeping levels and flags. On failure the previous essence
    /// and processes stay in place.
    /// </summary>
    public bool RefreshEssence()
    {
        int _id = mSkillID;
        return InitSkill(this, _id);
    }

    /// <summary>
    /// Id 0 is ignored, and a later call for the same id overwrites the earlier time.
    /// </summary>
    public static void RecordPerformTime(int idPerform, int perfTime)
    {
        if (idPerform != 0)
            mPerformTimeMap[idPerform] = perfTime;
    }

    /// <summary>
    /// A cache miss with forceGet parses the process's duration text. That result is not stored
    /// back. A miss with forceGet false returns 0.
    /// </summary>
    public static int GetPerformTimeFromMap(int idPerform, bool forceGet = true)
    {
        int time;
        if (mPerformTimeMap.TryGetValue(idPerform, out time))
        {
            return time;
        }
        else if (forceGet)
        {
            return ForceGetPerformTime(GetProcessByID(idPerform));
        }

        return 0;
    }

    /// <summary>
    /// Gives the configured cooldown from the essence expression, not the remaining time that
    /// GetCoolTime(int, ref int) reads from the cooldown manager.
    /// </summary>
    public static int GetCoolTime(int idSkill)
    {
        SKILL_ESSENCE ess = GetEssence(idSkill);
        if (ess != null)
        {
            string sz = GetExprByIndex(ess.exp_cooldown_time);
            if (sz != null)
            {
                return int.Parse(sz);
            }
        }

        return 0;
    }


    public bool IsPerformHasWeakness_ByIndex(int idxPerform)
    {
        SKILL_PROCESS proc = GetProcessByIndex(idxPerform);
        return IsPerformHasWeakness(proc);

    }

    public static bool IsPerformHasWeakness(int idPerform)
    {
        SKILL_PROCESS proc = GetProcessByID(idPerform);
        return IsPerformHasWeakness(proc);

    }

    //查询process中 进度和胜利失败是否有要求
    public static bool IsPerformHasWeakness(SKILL_PROCESS process)
    {
        if (process == null)
        {
            return false;
        }

        string sz = GetExprByIndex(process.exp_self_account_data[18]);
        if (sz == null)
        {
            return false;
        }

        int workmask = int.Parse(sz);
        return workmask == 0 ? false : true;
    }

    /// <summary>
    /// Reads ess without a null check and casts the essence-level move_type directly.
    /// </summary>
    public static SkillMoveType GetSkillMoveType(SKILL_ESSENCE ess)
    {
        return (SkillMoveType)ess.move_type;
    }

    /// <summary>
    /// Parses the duration text with int.Parse, while GetPerformTime converts the same expression
    /// to a number and truncates it. Text with a fraction throws here.
    /// </summary>
    protected static int ForceGetPerformTime(SKILL_PROCESS process)
    {
        if (process == null)
        {
            return 0;
        }

        string sz = GetExprByIndex(process.exp_duration);
        if (sz == null)
        {
            return 0;
        }

        return int.Parse(sz);
    }

    /// <summary>
    /// Returns false and leaves the skill unchanged when the essence is missing. Process slots are
    /// written before the essence and id are assigned, and filling stops at the first zero process
    /// id.
    /// </summary>
    protected static bool InitSkill(UESkill skill, int id)
    {
        SkillsMan skillMan = UEGlobal.GetSkillMan();
        SKILL_ESSENCE essence = skillMan.GetEssence((uint)id);
        if (essence == null)
        {
            return false;
        }
        for (int i = 0; i < skill.mSkillProcess.Length; ++i)
        {
            if (essence.process_id[i] == 0)
            {
                break;
            }

            SKILL_PROCESS pro = skillMan.GetProcess(essence.process_id[i]);
            if (pro != null)
            {
                skill.mSkillProcess[i] = pro;
            }
        }

        skill.mSkillEssence = essence;
        skill.mSkillID = id;
        return true;
    }

    /// <summary>
    /// Scans all 16 slots, skipping empty ones, and returns true as soon as any process has a move
    /// type other than MOVE_NONE.
    /// </summary>
    public bool IsSkillChangeSelfPos()
    {
        if (mSkillProcess == null)
        {
            return false;
        }

        for (int i = 0; i < mSkillProcess.Length; ++i)
        {
            SKILL_PROCESS pro = mSkillProcess[i];
            if (pro == null)
                continue;

            if (pro.move_type != (int)SKILLMOVE_TYPE.MOVE_NONE)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only on an exact match with a stored process's move_type. Empty slots are
    /// skipped.
    /// </summary>
    public bool IsSkillHasMoveByType(SKILLMOVE_TYPE type)
    {
        if (mSkillProcess == null)
        {
            return false;
        }

        for (int i = 0; i < mSkillProcess.Length; ++i)
        {
            SKILL_PROCESS pro = mSkillProcess[i];
            if (pro == null)
                continue;

            if (pro.move_type == (int)type)
            {
                return true;
            }
        }

        return false;
    }




    /// <summary>
    /// Returns the process only when its perform class is SUBOBJ, so ordinary processes with a
    /// valid id still give null.
    /// </summary>
    public static SKILL_PROCESS GetSubObjProcessByID(int idPerform)
    {
        if (idPerform == 0)
        {
            return null;
        }

        SKILL_PROCESS process = UEGlobal.GetSkillMan().GetProcess((uint)idPerform);
        if (process != null && GetPerformClass(process) == PERFORM_CLASS.PERFORM_TYPE_SUBOBJ)
        {
            return process;
        }

        return null;
    }


    /// <summary>
    /// -1 means the skill manager has no essence for the id.
    /// </summary>
    public static int GetSkillLevelMax(uint skillId)
    {
        SKILL_ESSENCE essence = UEGlobal.GetSkillMan().GetEssence(skillId);
        if (essence != null)
        {
            return essence.level_max;
        }

        return -1;
    }
}
