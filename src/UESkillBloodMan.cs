/// <summary>
/// Builds and owns the host player's blood skill slots from the class config of the player's
/// profession and applies levels received from the server. The slots form stages, each holding one
/// main skill followed by its runes, and ID lookups scan them in order. InitSkillMap must run
/// first, because it rebuilds the slots and then sets levels and Active. InitSpareSkill then marks
/// listed skills inactive, and LearnSkillRe updates a single level. A later InitSkillMap creates
/// new objects and drops earlier spare settings.
/// </summary>
public class UESkillBloodMan
{
    private UESkillBlood[] mBloodSkills;
    private CHARACTER_CLASS_CONFIG mConf;

    public UESkillBloodMan()
    {
    }

    public bool Init()
    {
        return true;
    }

    /// <summary>
    /// Rebuilds first so that levels land on fresh objects. Only IDs that the skill manager reports
    /// as passive and that match a slot are touched; other IDs are ignored.
    /// </summary>
    public void InitSkillMap(UEGSS2CHostSkillData.SkillData[] data)
    {
        this.InitBloodSkills();
        for (int i = 0; i < data.Length; i++)
        {
            if (UEGlobal.GetSkillMan().IsPassiveSkill((uint) data[i].idSkill))
            {
                UESkillBlood pkBloodSkill = this.GetSkillByID(data[i].idSkill);
                if (pkBloodSkill != null)
                {
                    pkBloodSkill.SetSkillLevel(data[i].level);
                    // Listed runes become active and listed main skills inactive.
                    pkBloodSkill.Active = pkBloodSkill.IsRune() ? true : false;
                }
            }
        }
    }

    /// <summary>
    /// Copies non-rune slots in array order into a new four-entry array, and unused entries stay
    /// null. Example: 2 runes per stage and 3 stages put the main skills from slots 0, 3 and 6 into
    /// entries 0 to 2, leaving entry 3 null.
    /// </summary>
    public UESkillBlood[] GetSkills()
    {
        UESkillBlood[] newSkills = new UESkillBlood[4];
        int skillIndex = 0;
        for (int i = 0; i < this.mBloodSkills.Length; i++)
        {
            if (!this.mBloodSkills[i].IsRune())
            {
                newSkills[skillIndex] = this.mBloodSkills[i];
                skillIndex++;
            }
        }
        return newSkills;
    }

    /// <summary>
    /// Does nothing before InitSkillMap has built the slots, because GetSkillByID then returns
    /// null.
    /// </summary>
    public void InitSpareSkill(UEGSS2CSpareBloodSkills.SkillData[] data)
    {
        for (int i = 0; i < data.Length; i++)
        {
            if (UEGlobal.GetSkillMan().IsPassiveSkill((uint) data[i].id))
            {
                UESkillBlood pkBloodSkill = this.GetSkillByID(data[i].id);
                if (pkBloodSkill != null)
                {
                    pkBloodSkill.SetSkillLevel(data[i].level);
                    pkBloodSkill.Active = false;
                }
            }
        }
    }

    /// <summary>
    /// The array length is stages × (runes + 1), and slot i is a main skill when i is a multiple of
    /// runes + 1. Example: 2 stages with 2 runes give 6 slots, main skills at 0 and 3 and runes at
    /// 1, 2, 4 and 5. Slots past the config's blood_skill length stay null. Without a host player,
    /// mConf keeps its previous value.
    /// </summary>
    private bool InitBloodSkills()
    {
        if (UEGlobal.GetHostPlayer() != null)
        {
            this.mConf = UEDataUtil.GetCharacterClassConfig(UEGlobal.GetHostPlayer().Profession);
        }
        if (this.mConf != null)
        {
            this.mBloodSkills = new UESkillBlood[this.GetBloodSkillNum()];
            for (int i = 0; i < this.mBloodSkills.Length; i++)
            {
                if ((i >= 0) && (i < this.mConf.blood_skill.Length))
                {
                    this.mBloodSkills[i] = new UESkillBlood(this.mConf.blood_skill[i], !(i % (this.GetRuneNum() + 1) == 0));
                }
            }
        }
        return true;
    }

    public void Tick(uint delTime)
    {
    }

    public int GetStageNum()
    {
        if (this.mConf != null)
        {
            return this.mConf.blood_skill_stage_num;
        }
        return -1;
    }

    public int GetRuneNum()
    {
        if (this.mConf != null)
        {
            return this.mConf.blood_skill_rune_num;
        }
        return -1;
    }

    /// <summary>
    /// Without a config this is -1 × (-1 + 1) = 0.
    /// </summary>
    public int GetBloodSkillNum()
    {
        return (this.GetStageNum() * (this.GetRuneNum() + 1));
    }

    /// <summary>
    /// Returns the first slot with a matching ID, or null when the slots are not built or nothing
    /// matches.
    /// </summary>
    public UESkillBlood GetSkillByID(int skillID)
    {
        if (this.mBloodSkills != null)
        {
            for (int i = 0; i < this.mBloodSkills.Length; i++)
            {
                if (this.mBloodSkills[i].GetSkillID() == skillID)
                {
                    return this.mBloodSkills[i];
                }
            }
        }
        return null;
    }

    public UESkillBlood GetBloodSkillByIndex(int index)
    {
        if (((this.mBloodSkills != null) && (index >= 0)) && (index < this.mBloodSkills.Length))
        {
            return this.mBloodSkills[index];
        }
        return null;
    }

    /// <summary>
    /// Unknown IDs give 0, so a missing prerequisite counts as unlearned.
    /// </summary>
    public int GetSkillLevel(int skillId)
    {
        UESkillBlood pkSkill = this.GetSkillByID(skillId);
        if (pkSkill == null)
        {
            return 0;
        }
        return pkSkill.GetSkillLevel();
    }

    /// <summary>
    /// Levels above 1 play the level-up sound, and level 1 or lower plays the unlock sound. An
    /// unknown ID changes nothing and plays no sound.
    /// </summary>
    public void LearnSkillRe(ushort skillId, int level)
    {
        UESkillBlood pkSkill = this.GetSkillByID(skillId);
        if (pkSkill != null)
        {
            pkSkill.SetSkillLevel(level);
            DlgSkillBlood dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillBlood>();
            if (dlg != null)
            {
                if (level > 1)
                {
                    dlg.playLevelUpSound();
                }
                else
                {
                    dlg.playUnlockSound();
                }
            }
        }
    }

    /// <summary>
    /// False for unknown IDs and for main skills.
    /// </summary>
    public bool IsRuneActived(int skillId)
    {
        UESkillBlood pkSkill = this.GetSkillByID(skillId);
        if (pkSkill == null)
        {
            return false;
        }
        return (pkSkill.IsRune() && pkSkill.IsActived());
    }

    /// <summary>
    /// Returns the first config entry that has the same prerequisite ID as the given rune but a
    /// different skill ID. Example: if runes 11 and 12 both require skill 10, then 11 gives 12.
    /// Returns 0 when the config, the rune or such an entry is missing.
    /// </summary>
    public uint GetRelateRune(uint runeID)
    {
        if (this.mConf == null)
        {
            return 0;
        }
        UESkillBlood pkSkill = this.GetSkillByID((int) runeID);
        if (pkSkill == null)
        {
            return 0;
        }
        for (int i = 0; i < this.mConf.blood_skill.Length; i++)
        {
            if ((pkSkill.GetPreSkillID() == this.mConf.blood_skill[i].premise_skill_id) && (pkSkill.GetSkillID() != this.mConf.blood_skill[i].skill_id))
            {
                return (uint) this.mConf.blood_skill[i].skill_id;
            }
        }
        return 0;
    }

    /// <summary>
    /// True as soon as any built slot can unlock or upgrade; null slots are skipped.
    /// </summary>
    public bool CanUnlockOrUpgrade()
    {
        for (int i = 0; i < this.mBloodSkills.Length; i++)
        {
            if ((this.mBloodSkills[i] != null) && this.mBloodSkills[i].CanUnlockOrUpgrade())
            {
                return true;
            }
        }
        return false;
    }
}
