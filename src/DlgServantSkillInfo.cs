/*
 * A hover panel showing one servant skill's name with its debug id, its level and the two
 * description texts. It also offers a lookup of a skill's UI data by id.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgServantSkillInfo : DlgCommonHover
{
	public UILabel SkillName;
	public UILabel Lv;
	public UILabel SkillDesc;
	public UILabel SkillDescNext;

	protected UEHostServant.SERVANT_SKILL mServantSkill;

	public void Init(UEHostServant.SERVANT_SKILL servantSkill)
	{
		// A null skill returns early and leaves the labels from the previous call in place.
		if (servantSkill == null)
			return;
		
		string skillDesc;
		string skillCompDesc;
		string skillName;
		UEServantUitl.GetDesc((int)servantSkill.SkillID, servantSkill.GetSkillLevel(-1), out skillDesc, out skillCompDesc, out skillName);
        mServantSkill = servantSkill;
		if (SkillName != null)
		{
			SkillName.text = skillName;
            if(mServantSkill != null)
                UIUtility.AppendDebugID(SkillName, mServantSkill.SkillID);
		}
		if (Lv != null)
		{
			Lv.text = UIUtility.GetLevelText(servantSkill.GetSkillLevel(-1));
		}
		if (SkillDesc != null)
		{
			SkillDesc.text = skillDesc;
		}
		if (SkillDescNext != null)
		{
			SkillDescNext.text = skillCompDesc;
		}
	}

	public UIDataServantSkill GetServantSkillUIData(uint skillID)
	{
		// Searches the list in order and returns the first entry whose tid equals skillID, or null
		// when none matches.
		List<UIDataServantSkill> lstServantSkill = UIDataUtil.GetLstServantSkill();
		for (int i = 0; i < lstServantSkill.Count; ++i)
		{
			if (lstServantSkill[i].tid == skillID)
			{
				return lstServantSkill[i];
			}
		}
		return null;
	}
}
