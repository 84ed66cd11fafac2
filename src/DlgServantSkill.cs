/*
 * Shows the host's summon slots in a five-cell grid and the skill list returned by
 * BuildSummonedSkillList. Without a host servant, the skill view gets zero cells and no callbacks.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgServantSkill : DlgPanel
{
	public DlgGridView EachPorpView;
	public DlgScrollView ServantSkillView;
	private List<UEHostServant.SERVANT_SKILL> mServantSkills;

	public override void OnInit()
	{
		base.OnInit();
		EachPorpView.Init(5, new DlgGridViewBase.DelegateCellEvent(OnCreatePropertyCell), null);
		EachPorpView.UpdateView(-1);
		mServantSkills = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().BuildSummonedSkillList() : null;
		if (mServantSkills != null)
			ServantSkillView.Init(mServantSkills.Count, new DlgGridViewBase.DelegateCellEvent(OnCreateServantSkillCell), null);
		else
			ServantSkillView.Init(0, null, null);
		ServantSkillView.UpdateView(-1);
	}

	void OnCreateServantSkillCell(DlgGridCell cell, int index)
	{
		var skillCell = cell as DlgServantSkillCell;
		if (skillCell != null)
		{
			skillCell.InitSkill(mServantSkills[index]);
		}
	}

	void OnCreatePropertyCell(DlgGridCell cell, int index)
	{
		DlgServantCell sCell = cell as DlgServantCell;
		if (sCell != null && UEGlobal.GetHostServant() != null)
		{
			// Slots below SummonLocationNum show the servant summoned at that index, which may be
			// empty. The remaining cells of the five are initialised with null and the second flag
			// set, unlike the open slots.
			if (index < UEGlobal.GetHostServant().SummonLocationNum)
			{
				UEHostServant.ServantItem item = UEGlobal.GetHostServant().GetSummonServant(index);
				sCell.Init(item, false);
			}
			else
				sCell.Init(null, true);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		mServantSkills = null;
	}
}
