/*
 * Shows one shape's unlock requirements, its unlock and skill-activation buttons, and its active
 * and passive skill, for the cell chosen in the shape list. Init keeps the cell and its config.
 * Refresh runs from Init and again from OnShow, and each time it rebuilds every widget from the
 * cell plus the current host servant state. Refresh resets mCurMeetServantCount, the requirement
 * grid's creation callback OnCreateGridCell raises it once per met requirement, and the progress
 * label then reads it. Tapping a requirement hides the parent shape panel and opens that servant's
 * info, and the info's back callback shows the panel again.
 */
using UnityEngine;


public class DlgServantShapeDetail : DlgChild
{
	public DlgGridView RequireServantView;
	public UILabel Name;

	public GameObject LockRoot;
	public GameObject UnlockRoot;
	public GameObject LockStateObj;
	public DlgButton UnlockBtn;
	public UILabel Progress;
	//技能
	public DlgSimpleTabView SkillTabView;
	public DlgServantSkillCell SkillCell;
	public DlgServantSkillCell PassiveSkillCell;
	public GameObject SkillObj;
	public GameObject PassiveSkillObj;
	public DlgButton ActiveSkillBtn;

	private SERVANT_SHAPE_CONFIG mServantConf;
	private DlgServantShapeCell mShapeCell;
	private SERVANT_SHAPE_CONFIG.SERVANT_REQ[] mUnlockServants;//解锁条件
	private int mCurMeetServantCount = 0;
	private bool mCanUnlockShape;//可解锁

	public void Init(DlgServantShapeCell shapeCell)
	{
		mShapeCell = shapeCell;
		mServantConf = shapeCell.ShapeConf;
		Refresh();

		if (SkillTabView != null)
		{
			SkillTabView.Init(new DlgGridViewBase.DelegateCellEvent(OnSelectSkillTabCell));
			SkillTabView.UpdateView(0);
		}
	}

	void OnSelectSkillTabCell(DlgGridCell cell, int index)
	{
		// Tab index 1 shows the passive skill, and every other index shows the active one.
		ShowSkill(index == 1);
	}

	void ShowSkill(bool isPassive)
	{
		if (SkillObj != null)
			SkillObj.SetActive(!isPassive);
		if (PassiveSkillObj != null)
			PassiveSkillObj.SetActive(isPassive);
	}

	void Refresh()
	{
		if (mShapeCell == null) return;
		mCurMeetServantCount = 0;
		mUnlockServants = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().GetRequireServants(mServantConf.id) : null;
		mCanUnlockShape = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().CanUnlockServantShape(mServantConf.id) : false;
		if (Name != null)
			Name.text = mServantConf.name;

		// Lock state comes from the cell's IsUnlock as computed at the cell's last Init. The
		// unlocked section is also hidden when this is the shape the host player's servant
		// currently uses.
		LockRoot.SetActive(!mShapeCell.IsUnlock);
		UnlockRoot.SetActive(mShapeCell.IsUnlock);
		var player = UEGlobal.GetHostPlayer();
		if (player != null && player.Servant != null && player.Servant.ShapeConf != null
			&& player.Servant.ShapeConf.id == mServantConf.id)
		{
			UnlockRoot.SetActive(false);
		}

		if (RequireServantView != null)
		{
			RequireServantView.Init(mUnlockServants.Length, new DlgGridViewBase.DelegateCellEvent(OnCreateGridCell), new DlgGridViewBase.DelegateCellEvent(OnSelectGridCell));
			RequireServantView.UpdateView(-1);
		}

		if (UnlockBtn != null)
		{
			UnlockBtn.Show(mCanUnlockShape);
			UnlockBtn.SetOnClickCallback(UnlockBtnOnClick);
		}
		// The met-versus-total requirement progress shows only while the shape is locked and not
		// yet unlockable. Otherwise the label is cleared.
		if (!mShapeCell.IsUnlock && !mCanUnlockShape)
		{
			Progress.text = UIUtility.GetProgressText(mCurMeetServantCount, mUnlockServants.Length);
			if (LockStateObj != null)
				LockStateObj.SetActive(true);
		}
		else
		{
			Progress.text = string.Empty;
			if (LockStateObj != null)
				LockStateObj.SetActive(false);
		}

		if (ActiveSkillBtn != null)
		{
			ActiveSkillBtn.SetOnClickCallback(ActiveSkillBtnOnClick);
			ActiveSkillBtn.Show(mShapeCell.IsUnlock);
		}

		if (SkillCell != null)
		{
			// Both skills use the same level, which GetActiveSkillLevel sums from the requirement
			// servants.
			SkillCell.InitSkill(mServantConf.luck_skill_id, GetActiveSkillLevel());
		}
		if (PassiveSkillCell != null)
		{
			PassiveSkillCell.InitSkill(mServantConf.passive_luck_skill_id, GetActiveSkillLevel());
		}
	}

	void OnSelectGridCell(DlgGridCell cell, int index)
	{
		DlgServantShape p = ParentPanel as DlgServantShape;
		if (p != null)
			p.Hide();

		DlgServantCell cCell = cell as DlgServantCell;
		if (cCell != null)
		{
			DlgServantInfo dlg = UEGlobal.GetUIMan().OpenDialog<DlgServantInfo>(false);
			if (dlg != null)
				dlg.UpdateView(cCell.Item, false, BackCallback);
		}
	}

	void BackCallback()
	{
		DlgServantShape p = ParentPanel as DlgServantShape;
		if (p != null)
			p.Show();
	}

	public int GetActiveSkillLevel()
	{
		// For each requirement whose servant the host owns, adds that servant's shown star count
		// if it is activated, or the requirement's star count if not. Unowned servants add
		// nothing. Example: an owned activated servant at 3 stars plus an owned inactive one
		// requiring 2 stars gives 5. The result is 0 without a host servant.
		int level = 0;
		if (UEGlobal.GetHostServant() != null)
		{
			for (int i = 0; i < mUnlockServants.Length; i++)
			{
				var servant = UEGlobal.GetHostServant().GetServantItem(mUnlockServants[i].req_unlock_servant_id);
				if (servant != null)
					level += servant.Actived ? servant.GetShowStarNum() : mUnlockServants[i].req_servant_star;
			}
		}
		return level;
	}

	public void OnCreateGridCell(DlgGridCell cell, int index)
	{
		DlgServantCell cCell = cell as DlgServantCell;
		if (cCell != null)
		{
			SERVANT_SHAPE_CONFIG.SERVANT_REQ unlockServant = mUnlockServants[index];
			UEHostServant.ServantItem servant = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().GetServantItem(unlockServant.req_unlock_servant_id)
				: null;
			if (servant != null)
			{
				cCell.SetLevel(unlockServant.req_servant_level);
				cCell.SetStarNum(unlockServant.req_servant_star);
				// A met requirement shows the marker in cell component 0, clears the gray and
				// counts toward the progress. An unmet one hides the marker and grays the cell.
				// The count only moves when that component exists.
				bool meetsUnlockRequire = servant.IsMeetUnlockShapeRequire(unlockServant);
				Component meetComp = cCell.GetCellComponent<Component>(0);
				if (meetComp != null)
				{
					meetComp.gameObject.SetActive(meetsUnlockRequire);
					cCell.SetShowGray(!meetsUnlockRequire);
					if (meetsUnlockRequire)
						mCurMeetServantCount++;
				}

				cCell.Init(servant, false);
			}
			else
			{
				// A servant the host does not own gets an empty cell with the marker hidden and is
				// not counted.
				cCell.Init(null, false);
				Component meetComp = cCell.GetCellComponent<Component>(0);
				if (meetComp != null)
					meetComp.gameObject.SetActive(false);
			}
		}
	}
	/// <summary>
	/// 解锁
	/// </summary>
	void UnlockBtnOnClick()
	{
		// The command takes the shape id as a ushort.
		UEC2SCmd.CmdPlayerChangeServantShape((ushort)mShapeCell.ShapeData.tid);
	}

	/// <summary>
	/// 激活主动技能
	/// </summary>
	void ActiveSkillBtnOnClick()
	{
		if (UEGlobal.GetHostServant() == null) return;
		if (mShapeCell != null && mShapeCell.ShapeData != null)
		{
			UEC2SCmd.CmdActiveServantSkill(mShapeCell.ShapeData.tid);
		}
	}

	public override void OnShow()
	{
		base.OnShow();
		Refresh();
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();

		mUnlockServants = null;
	}
}
