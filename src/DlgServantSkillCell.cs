/*
 * Fills one skill row. The name, level, icon and two description texts come from
 * UEServantUitl.GetDesc. For a summoned-skill entry, the row also shows the points each summon
 * slot gives that skill.
 */
using UnityEngine;

public class DlgServantSkillCell : DlgScrollCell
{
	public UILabel SkillName;
	public UILabel SkillLv;
	public UILabel SkillPoint;
	public UISprite SkillIcon;
	public UILabel[] EachPoints;
	public GameObject ContentObj;
	public UILabel SkillDesc;//介绍
	public UILabel SkillCompDesc;//形态描述，带有间隔

	public void InitSkill(UEHostServant.SERVANT_SKILL servantSkill)
	{
		if (UEGlobal.GetHostServant() == null)
			return;
		// A null skill hides the content. Without a host servant nothing is changed.
		if (servantSkill == null)
		{
			if (ContentObj != null)
				ContentObj.SetActive(false);
			return;
		}
		if (ContentObj != null)
			ContentObj.SetActive(true);
		// The level is fetched with argument -1, the same call DlgServantSkillInfo uses.
		InitSkill(servantSkill.SkillID, servantSkill.GetSkillLevel(-1));		
		if (EachPoints != null)
		{
			for (int i = 0; i < EachPoints.Length; i++)
			{
				// Label i belongs to summon slot i. It shows 0 unless a servant is summoned there
				// and has a point entry for this skill.
				EachPoints[i].text = "0";
				UEHostServant.ServantItem item = UEGlobal.GetHostServant().GetSummonServant(i);
				if (item != null)
				{
					UEHostServant.ServantItem.SkillPoint point = item.GetSkillPoint(servantSkill.SkillID);
					if (point != null)
						EachPoints[i].text = point.Point.ToString();
				}
			}
		}
	}

	public void InitSkill(uint skillID, int level)
	{
		string skillDesc;
		string skillCompDesc;
		string skillName;
		UEServantUitl.GetDesc((int)skillID, level, out skillDesc, out skillCompDesc, out skillName);
		if (SkillName != null)
		{
			SkillName.text = skillName;
		}
		if (SkillPoint != null)
		{
			SkillPoint.text = UIUtility.GetLevelText(level);
		}
		if (SkillIcon != null)
			SkillIcon.spriteName = UESkill.GetIconName(skillID);
		if (SkillDesc != null)
		{
			SkillDesc.text = skillDesc;
		}
		if (SkillCompDesc != null)
		{
			SkillCompDesc.text = skillCompDesc;
		}
	}
}
