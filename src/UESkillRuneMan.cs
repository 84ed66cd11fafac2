/*
 * Keeps the host player's skill and rune state per branch and answers the skill UI's queries about
 * it. A server branch message reaches OnCmdBranchData, which stores learned levels and active rune
 * choices for that branch. On the first call it also builds the fixed 19-slot button layout for
 * branches 0 to 2 from the shortcut config. Then it builds a five-slot upgrade list per branch,
 * whose default skill IDs come from that layout, so the layout must exist first. Several queries
 * treat a negative branch as the host player's current branch, so a host player must exist when
 * they run.
 */
using System;
using System.Collections.Generic;
using System.Text;

using BelraVex;

public class UESkillRuneMan
{
    /// <summary>
    /// Three base slots plus four skill types with four rune positions each: 3 + 4 × 4 = 19, the
    /// same size as the slot array in BranchSkillData.
    /// </summary>
    public const int SKILL_RUNE_COUNT = 19;

    #region inner class SelfBranchSkillData

    /// <summary>
    /// Server-side state of one branch: learned skills keyed by skill ID and, for each of four
    /// skill types, the skill ID whose rune is active.
    /// </summary>
    public class SelfBranchSkillData
    {
        public int branch;
        /// <summary>
        /// Keyed by skill ID; an absent key means the skill has not been learned in this branch.
        /// </summary>
        public Dictionary<int, SkillPair> skill_pairs = new Dictionary<int, SkillPair>();
        /// <summary>
        /// Indexed by skill type 0 to 3; OnCmdBranchData replaces it with the message's own array.
        /// </summary>
        public ushort[] active_rune_skill = new ushort[4];

        #region info class SkillPair
        public class SkillPair
        {
            public ushort skill_id;
            public byte base_level;
        }
        #endregion

        /// <summary>
        /// Returns null when the skill has not been learned in this branch.
        /// </summary>
        public SkillPair GetSkill(int skillId)
        {
            SkillPair pair;
            skill_pairs.TryGetValue(skillId, out pair);
            return pair;
        }

        /// <summary>
        /// A missing skill reads as level 0, which IsSkillLocked treats as locked.
        /// </summary>
        public byte GetSkillLevel(int skillId)
        {
            SkillPair pair = GetSkill(skillId);
            return pair != null ? pair.base_level : (byte)0;
        }

        /// <summary>
        /// Uses Dictionary.Add, so adding an ID already present throws; LearnSkill only calls this
        /// after GetSkill found nothing.
        /// </summary>
        public void AddSkill(ushort skillId, byte baseLevel)
        {
            SkillPair pair = new SkillPair();
            pair.skill_id = skillId;
            pair.base_level = baseLevel;
            skill_pairs.Add(skillId, pair);
        }

        /// <summary>
        /// A skill type outside 0 to 3 is reported as inactive instead of indexing out of range.
        /// </summary>
        public bool IsRuneActive(int skillId, int skillType)
        {
            if (skillType >= 0 && skillType < active_rune_skill.Length)
            {
                if (active_rune_skill[skillType] == skillId)
                {
                    return true;
                }
            }
            return false;
        }
    }
    #endregion

    #region inner class BranchSkillData

    /// <summary>
    /// UI layout of one branch: 19 slots built from the shortcut config for the host player's
    /// profession. Slots whose macro or rune skill is missing stay null, and callers receive null
    /// for them.
    /// </summary>
    public class BranchSkillData
    {
        /// <summary>
        /// Slots 0 to 2 are base skills on button 0; slots 3 to 18 hold four skill types, each a
        /// group of four rune positions.
        /// </summary>
        private UESkillRune[] mSkillRunes = new UESkillRune[19];
        public SkillShortcutSet SkillShowcutSet;

        public BranchSkillData(int branch)
        {
            // Reads the host player's profession, so the host player must exist before InitUIData
            // runs.
            UESkillShortcutConfig shortcutConf = UEGlobal.GetXmlConfigMan().GetConfig<UESkillShortcutConfig>(UEXmlConfigMan.ConfigType.SkillShortcut);
            if (shortcutConf != null)
            {
                SkillShowcutSet = shortcutConf.GetSkillShortcutByProfessionAndBranch(UEGlobal.GetHostPlayer().Profession, branch);
            }

            // Without a shortcut set every slot stays null, and GetActivedRuneDefaultSkillID and
            // GetDefaultSkillID return -1 for this branch.
            if (SkillShowcutSet == null)
            {
                for (int i = 0; i < mSkillRunes.Length; ++i)
                {
                    mSkillRunes[i] = null;
                }
                return;
            }

            for (int i = 0; i < mSkillRunes.Length; ++i)
            {
                UESkillRune skillRune = new UESkillRune();
                skillRune.branch = branch;

                // Slots 0 to 2 all read rune skill 0 of button 0 and are never runes; that rune
                // skill needs at least three skill cells.
                if (i < 3)
                {
                    skillRune.SetIsRune(false);
                    skillRune.btnId = 0;
                    skillRune.runePos = 0;

                    SkillMacro skillMacro = SkillShowcutSet.GetSkillMacro(skillRune.btnId);
                    if (skillMacro == null)
                    {
                        // Skipping leaves the slot null, because the assignment at the end of the
                        // loop is not reached.
                        continue;
                    }

                    RuneSkill runeSkill = skillMacro.GetRuneSkill(0);
                    if (runeSkill == null)
                    {
                        continue;
                    }

                    if (runeSkill.skillCellList.Count >= 3)
                    {
                        skillRune.SetRuneSkill(runeSkill);
                    }
                    else
                    {
                        UELogMan.LogError("runeSkill.skillCellList.Count < 3", LoggerFile.LF_DEFAULT);
                    }
                }
                else
                {
                    // Example: i = 9 gives index 6, skill type 1, rune position 2 and button 2.
                    // Position 0 in each group is the base skill and positions 1 to 3 are runes.
                    int runeSkillIndex = i - 3;
                    int skillType = runeSkillIndex / 4;
                    int runePos = runeSkillIndex % 4;

                    skillRune.SetIsRune(runePos != 0);
                    skillRune.skillType = skillType;
                    skillRune.runePos = runePos;
                    skillRune.btnId = skillType + 1;

                    SkillMacro skillMacro = SkillShowcutSet.GetSkillMacro(skillRune.btnId);
                    if (skillMacro == null)
                    {
                        continue;
                    }
                    RuneSkill runeSkill = skillMacro.GetRuneSkill(skillRune.runePos);
                    if (runeSkill == null)
                    {
                        continue;
                    }

                    // Rune slots need only one skill cell, unlike the three base slots.
                    if (runeSkill.skillCellList.Count >= 1)
                    {
                        skillRune.SetRuneSkill(runeSkill);
                    }
                    else
                    {
                        UELogMan.LogError("runeSkill.skillCellList.Count < 1", LoggerFile.LF_DEFAULT);
                    }
                }

                mSkillRunes[i] = skillRune;
            }
        }

        /// <summary>
        /// Linear search over all slots; returns the first non-null slot with that skill ID, or
        /// null.
        /// </summary>
        public UESkillRune GetSkillRuneBySkillId(int skillId)
        {
            for (int i = 0; i < mSkillRunes.Length; ++i)
            {
                if (mSkillRunes[i] != null && mSkillRunes[i].GetSkillID() == skillId)
                {
                    return mSkillRunes[i];
                }
            }
            return null;
        }
        /// <summary>
        /// Only the upper bound is checked; an index of 19 or more returns null.
        /// </summary>
        public UESkillRune GetSkillRune(int index)
        {
            if (index < mSkillRunes.Length)
            {
                return mSkillRunes[index];
            }
            return null;
        }

        /// <summary>
        /// Returns the rune position of the first active slot on that button, or 0, the base skill,
        /// when none is active.
        /// </summary>
        public int GetActivedRunePos(int btnId)
        {
            for (int i = 0; i < mSkillRunes.Length; ++i)
            {
                if (mSkillRunes[i] != null)
                {
                    if (mSkillRunes[i].btnId == btnId && mSkillRunes[i].IsActived())
                    {
                        return mSkillRunes[i].runePos;
                    }
                }
            }
            return 0;
        }
    }
    #endregion

    #region inner class DefaultSkillUpgrade

    /// <summary>
    /// Pairs a default skill ID with its learn record, looked up once at construction. The record
    /// is null when the skill has no essence or no valid learn ID.
    /// </summary>
    public class DefaultSkillUpgrade
    {
        public int skillId { get; set; }
        public SkillExpTypes.SKILL_LEARN skillLearn { get; set; }

        public DefaultSkillUpgrade(int skillId)
        {
            this.skillId = skillId;
            skillLearn = UESkillUtility.GetSkillLearn((uint)skillId);
        }
    }
    #endregion

    #region class members

    /// <summary>
    /// Branch to server skill data; an entry is replaced whole on every branch message.
    /// </summary>
    private Dictionary<int, SelfBranchSkillData> mSelfBranchDataDic = new Dictionary<int, SelfBranchSkillData>();
    // branch, BranchSkillData
    private Dictionary<int, BranchSkillData> mSkillDataDic = new Dictionary<int, BranchSkillData>();
    // branch, List<DefaultSkillUpgrade>
    private Dictionary<int, List<DefaultSkillUpgrade>> mSkillUpgradeDic = new Dictionary<int, List<DefaultSkillUpgrade>>();

    #endregion

    public UESkillRuneMan()
    {
    }

    #region interface functions

    public bool Init()
    {
        return true;
    }

    public void OnCmdBranchData(UEGSS2CBranchData branchData)
    {
        SelfBranchSkillData skillData = new SelfBranchSkillData();
        skillData.branch = branchData.branch;
        for (int i = 0; i < branchData.skill_pairs.Length; ++i)
        {
            skillData.AddSkill(branchData.skill_pairs[i].skill_id, branchData.skill_pairs[i].base_level);
        }
        // Assigns the array reference, so ActivateRuneSkill later writes into the message's array.
        skillData.active_rune_skill = branchData.active_rune_skill;

        // Removes any earlier entry so that Add does not throw on a repeated branch.
        if (mSelfBranchDataDic.ContainsKey(branchData.branch))
        {
            mSelfBranchDataDic.Remove(branchData.branch);
        }
        mSelfBranchDataDic.Add(branchData.branch, skillData);

        // Must run before the upgrade list below, because GetDefaultSkillID reads the layout it
        // builds; later calls return at once.
        InitUIData();

        // upgrade dict
        if (!mSkillUpgradeDic.ContainsKey(branchData.branch))
        {
            // Built only the first time a branch is seen. Slots 0 to 4 take the default skill of
            // buttons 0 to 4, or -1 when that button has no config.
            int[] defaultSkillIds = new int[5];
            List<DefaultSkillUpgrade> skillUpgradeList = new List<DefaultSkillUpgrade>();
            for (int i = 0; i < defaultSkillIds.Length; ++i)
            {
                defaultSkillIds[i] = GetDefaultSkillID(branchData.branch, i);
                skillUpgradeList.Add(new DefaultSkillUpgrade(defaultSkillIds[i]));
            }
            mSkillUpgradeDic.Add(branchData.branch, skillUpgradeList);
        }
    }

    /// <summary>
    /// Builds branches 0, 1 and 2 once; any existing entry makes later calls do nothing, so the
    /// layouts keep the profession read on the first call.
    /// </summary>
    public void InitUIData()
    {
        if (mSkillDataDic.Count > 0)
        {
            return;
        }

        mSkillDataDic.Add(0, new BranchSkillData(0));
        mSkillDataDic.Add(1, new BranchSkillData(1));
        mSkillDataDic.Add(2, new BranchSkillData(2));
    }

    /// <summary>
    /// Prices one more level for the default skill in a slot and returns a status. 0 means the
    /// level was bought, 1 that it would reach the player's level, and 2 that money is short. -1
    /// means the level is 0 or less or data is missing. Callers repeat the call and carry levelInc
    /// and moneyAmount through ref.
    /// </summary>
    public int UpgradeCostMoney(int branch, int slot, ref int levelInc, ref long moneyAmount)
    {
        List<DefaultSkillUpgrade> skillUpgradeList;
        if (mSkillUpgradeDic.TryGetValue(branch, out skillUpgradeList) && UEGlobal.GetHostUser() != null)
        {
            // The level being priced is the learned level, read through the host user's
            // SkillRuneMan, plus the levels already bought. upgradeMoney[curLevel - 1] is the cost
            // of leaving that level.
            int curLevel = UEGlobal.GetHostUser().SkillRuneMan.GetSkillLevel(branch, skillUpgradeList[slot].skillId) + levelInc;
            UEHostPlayer player = UEGlobal.GetHostPlayer();
            if (player != null)
            {
                if (curLevel >= player.Level)
                {
                    return 1;
                }
                else if (curLevel <= 0)
                {
                    return -1;
                }
                else if (moneyAmount < skillUpgradeList[slot].skillLearn.upgradeMoney[curLevel - 1])
                {
                    return 2;
                }
                else if (curLevel < player.Level && moneyAmount >= skillUpgradeList[slot].skillLearn.upgradeMoney[curLevel - 1])
                {
                    // Example: learned level 3, levelInc 0, player level 10, money 500 and
                    // upgradeMoney[2] = 200 return 0 with levelInc 1 and money 300. The next call
                    // prices level 4 with upgradeMoney[3].
                    levelInc++;
                    moneyAmount -= skillUpgradeList[slot].skillLearn.upgradeMoney[curLevel - 1];
                    return 0;
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// A branch with no data, or a skill at level 0, counts as locked.
    /// </summary>
    public bool IsSkillLocked(int branch, int skillId)
    {
        SelfBranchSkillData branchData;
        if (mSelfBranchDataDic.TryGetValue(branch, out branchData))
        {
            return branchData.GetSkillLevel(skillId) == 0;
        }
        return true;
    }

    /// <summary>
    /// Unlike IsSkillLocked, a branch with no data reports the rune as active.
    /// </summary>
    public bool IsRuneActived(int branch, int skillId, int skillType)
    {
        SelfBranchSkillData branchData;
        if (mSelfBranchDataDic.TryGetValue(branch, out branchData))
        {
            return branchData.IsRuneActive(skillId, skillType);
        }
        return true;
    }

    public int GetSkillLevel(int branch, int skillId)
    {
        SelfBranchSkillData skillData = GetBranchSkillData(branch);
        return skillData != null ? skillData.GetSkillLevel(skillId) :  0;
    }

    /// <summary>
    /// Applies a learned or upgraded skill to the host player's current branch; nothing happens
    /// before that branch's data has arrived.
    /// </summary>
    public void LearnSkill(ushort skillId, byte baseLevel)
    {
        SelfBranchSkillData skillData = GetBranchSkillData(-1);

        if (skillData != null)
        {
            // A known skill only gets its level replaced, plus the level-up sound.
            SelfBranchSkillData.SkillPair skill = skillData.GetSkill(skillId);
            if (skill != null)
            {
                skill.base_level = baseLevel;
                DlgSkillActive skillActiv = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
                if (skillActiv != null)
                {
                    skillActiv.playLevelUpSound();
                }
            }
            else
            {
                // A new skill that sits in a rune slot at level 1 gets a notice and the unlock
                // sound, unless the player is in a changed shape. The skill is added either way.
                UESkillRune skillRune = UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().GetSkillRuneBySkillID(UEGlobal.GetHostPlayer().Branch, skillId) : null;
                if (skillRune != null)
                {
                    UEPlayer player = UEGlobal.GetHostPlayer();
                    if (player != null && player.ChangedShapeConf == null)
                    {
                        if ((skillRune.IsRune() == true) && baseLevel == 1)
                        {
                            UEGlobal.ShowNotify(UEGlobal.GetString("RUNE_SKILL_GET"), DlgTipMan.MessageType.SPECIAL, false);
                            DlgSkillActive skillActiv = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
                            if (skillActiv != null)
                            {
                                skillActiv.playUnlockSound();
                            }
                        }
                    }
                }
                skillData.AddSkill(skillId, baseLevel);
            }
        }
    }

    /// <summary>
    /// A negative branch means the host player's current branch; returns null when no data has
    /// arrived for it.
    /// </summary>
    public SelfBranchSkillData GetBranchSkillData(int branch = -1)
    {
        if (branch < 0)
        {
            branch = UEGlobal.GetHostPlayer().Branch;
        }

        SelfBranchSkillData retData;
        mSelfBranchDataDic.TryGetValue(branch, out retData);

        return retData;
    }

    /// <summary>
    /// Records the chosen rune's skill for type 0 to 3 in the current branch; other types are
    /// ignored.
    /// </summary>
    public void ActivateRuneSkill(int skillType, ushort skillId)
    {
        if (skillType >= 0 && skillType < 4)
        {
            SelfBranchSkillData skillData = GetBranchSkillData(-1);
            if (skillData != null)
            {
                skillData.active_rune_skill[skillType] = skillId;
            }
        }
    }

    /// <summary>
    /// Returns 0, the base position, while the player uses shaped skills or the branch has no
    /// layout.
    /// </summary>
    public int GetActivedRunePos(int btnId, int branch = -1)
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null && !player.IsUsingShapedSkill())
        {
            if (branch < 0)
            {
                branch = UEGlobal.GetHostPlayer().Branch;
            }

            BranchSkillData skillData;
            if (mSkillDataDic.TryGetValue(branch, out skillData))
            {
                return skillData.GetActivedRunePos(btnId);
            }
        }
        return 0;
    }

    public UESkillRune GetSkillRune(int branch, int index)
    {
        BranchSkillData skillData;
        if (mSkillDataDic.TryGetValue(branch, out skillData))
        {
            return skillData.GetSkillRune(index);
        }
        return null;
    }

    public UESkillRune GetSkillRuneBySkillID(int branch, int skillId)
    {
        BranchSkillData skillData;
        if (mSkillDataDic.TryGetValue(branch, out skillData))
        {
            return skillData.GetSkillRuneBySkillId(skillId);
        }
        return null;
    }

    /// <summary>
    /// Sends one unlock command for each base-skill slot in the current branch that can be
    /// unlocked. It skips rune slots, logs null slots and returns whether any command was sent.
    /// </summary>
    public bool UnlockSkills()
    {
        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            return false;
        }

        bool sended = false;
        for (int i = 0; i < SKILL_RUNE_COUNT; i++)
        {
            UESkillRune isSkillCell = UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().GetSkillRune(player.Branch, i) : null;
            if (isSkillCell == null)
            {
                BelraVex.UELogMan.LogError("skillRune == null, _branch == " + player.Branch, LoggerFile.LF_DEFAULT);
                continue;
            }
            else if (isSkillCell.IsRune() == true)
            {
                continue;
            }
            else if (isSkillCell.CanUnlock())
            {
                UEC2SCmd.CmdUnlockSkill(isSkillCell.GetSkillID());
                sended = true;
            }
        }
        return sended;
    }

    /// <summary>
    /// Unlock level of whichever rune is active on the button; -1 when no skill ID or no learn
    /// record is found.
    /// </summary>
    public int GetBtnUnlockLevel(int branch, int btnID)
    {
        int skillId = GetActivedRuneDefaultSkillID(branch, btnID);
        if (skillId > 0)
        {
            return UESkillUtility.GetUnlockLevel(skillId);
        }
        return -1;
    }

    /// <summary>
    /// Default skill of the rune active on the button, using its position as the rune index.
    /// Returns -1 when the branch, config, macro or rune skill is missing.
    /// </summary>
    public int GetActivedRuneDefaultSkillID(int branch, int btnID)
    {
        BranchSkillData branchData;
        if (mSkillDataDic != null && mSkillDataDic.TryGetValue(branch, out branchData))
        {
            if (branchData != null && branchData.SkillShowcutSet != null)
            {
                SkillMacro macro = branchData.SkillShowcutSet.GetSkillMacro(btnID);
                if (macro != null)
                {
                    int pos = branchData.GetActivedRunePos(btnID);
                    RuneSkill runeSkill = macro.GetRuneSkill(pos);
                    if (runeSkill != null)
                    {
                        return runeSkill.defaultSkillId;
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Same as GetActivedRuneDefaultSkillID, but always reads rune 0, the base skill.
    /// </summary>
    public int GetDefaultSkillID(int branch, int btnID)
    {
        BranchSkillData branchData;
        if (mSkillDataDic != null && mSkillDataDic.TryGetValue(branch, out branchData))
        {
            if (branchData != null && branchData.SkillShowcutSet != null)
            {
                SkillMacro macro = branchData.SkillShowcutSet.GetSkillMacro(btnID);
                if (macro != null)
                {
                    RuneSkill runeSkill = macro.GetRuneSkill(0);
                    if (runeSkill != null)
                    {
                        return runeSkill.defaultSkillId;
                    }
                }
            }
        }

        return -1;
    }

    public void Tick(uint deltaTime)
    {
    }

    /// <summary>
    /// Returns true as soon as one checked slot of the current branch can be unlocked or upgraded.
    /// </summary>
    public bool CanUnlockOrUpgradeRune()
    {
        if (UEGlobal.GetHostPlayer() == null)
        {
            return false;
        }

        for (int i = 0; i < SKILL_RUNE_COUNT; ++i)
        {
            // Maps i = 0 to slot 0 and each i ≥ 1 to slot i + 2, which skips slots 1 and 2. i = 17
            // and 18 give 19 and 20, for which GetSkillRune returns null.
            int index = i;
            if (i >= 1)
            {
                index += 2;
            }

            UESkillRune skillRune = UEGlobal.GetSkillRuneMan() != null ? UEGlobal.GetSkillRuneMan().GetSkillRune(UEGlobal.GetHostPlayer().Branch, index) : null;
            if (skillRune != null && skillRune.CanUnlockOrUpgrade())
            {
                return true;
            }
        }
        return false;
    }
    #endregion
}
