/*
 * Keeps the host's learned skills keyed by skill id, each one a UESkill with a base level.
 * InitSkillMap rebuilds the table from a full data list, and OnHostLearnSkill applies a single
 * change. Both go through AddSkill, where a level of 0 removes the skill.
 */
using System.Collections.Generic;
using BelraVex;

public class UEHostUserSkill
{
	private Dictionary<int, UESkill> mLearnedSkillDic = new Dictionary<int, UESkill>();  //已经学习的所有技能

	public UEHostUserSkill()
	{
		
	}

	/// <summary>
	/// 根据读取到的用户技能数据列表构建技能map
	/// </summary>
	public void InitSkillMap(UEGSS2CHostSkillData.SkillData[] data)
	{
		mLearnedSkillDic.Clear();
		for (int i = 0; i < data.Length; ++i)
		{
			// Only the first entry for each id in one list is kept; later duplicates are logged
			// and skipped.
			if (mLearnedSkillDic.ContainsKey(data[i].idSkill))
			{
                UELogMan.LogError("contains the same skill, id = " + data[i].idSkill);
				continue;
			}
			AddSkill(data[i].idSkill, data[i].level);
		}
	}

	/// <summary>
	/// 当主角学习技能时调用
	/// </summary>
    public void OnHostLearnSkill(ushort idSkill, byte level)
    {
		AddSkill(idSkill, level);
    }

    /// <summary>
    /// Returns the skill only when it has been learned and InPositiveClass reports true; otherwise
    /// returns null.
    /// </summary>
    public UESkill GetPositiveSkillByID(int id)
    {
        //PASSIVE被动技能id为0，作为特殊情况
        if (id == 0)
        {
            return null;
        }

        UESkill skill = GetSkill(id);
        if (skill != null && skill.InPositiveClass())
        {
            return skill;
        }

        return null;
    }

    public int GetCommonLevel()
    {
        return 0;
    }

    public UESkill GetSkill(int id)
    {
        UESkill skill = null;
        mLearnedSkillDic.TryGetValue(id, out skill);
        return skill;
    }

    public bool ApplySkillShortcut(int idSkill, bool showHint)
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        host.skillHandeler.CastSkill(idSkill, false, 0, showHint);
        return true;
    }

	/// <summary>
	/// 0 also stands for a skill that has not been learned.
	/// </summary>
	public int GetSkillLevel(int id)
	{
		UESkill skill = GetSkill(id);
		if (skill != null)
			return skill.GetBaseLevel();
		return 0;
	}

	private void AddSkill(int idSkill, byte level)
	{
		if (mLearnedSkillDic != null)
		{
            // A level of 0 removes an existing entry; an unknown id with level 0 changes nothing.
            if (level > 0)
            {
				if(mLearnedSkillDic.ContainsKey(idSkill))	//已经存在技能，则更新技能等级
				{
					UESkill skill = null;
					mLearnedSkillDic.TryGetValue(idSkill, out skill);
					if(skill != null)
						skill.SetBaseLevel(level);
				}
				else
				{
					// A skill that CreateSkill cannot build is logged and not stored, so later
					// lookups for that id return null.
					UESkill skill = UESkill.CreateSkill(idSkill);
					if (skill != null)
					{
						skill.SetBaseLevel(level);
						mLearnedSkillDic.Add(idSkill, skill);
					}
					else
					{
                        UELogMan.LogError("can not create skill, id = " + idSkill);
					}
				}
            }
            else
            {
                if (mLearnedSkillDic.ContainsKey(idSkill))
                {
                    mLearnedSkillDic.Remove(idSkill);
                }
            }
            
        }
	}
}
