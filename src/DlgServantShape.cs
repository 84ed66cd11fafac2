/*
 * Lists the host servant's shapes in a scroll view. When one is picked, it shows that shape's
 * model in the demo NPC panel and passes the picked cell to the shape detail dialog. OnInit reads
 * the shape list once into mDatas, and both cell callbacks index it by the same cell index. Each
 * DlgServantShapeCell works out its config and its lock, using or unlocked state when it is
 * created. The detail dialog later reads those cached fields, so UpdateView redraws the view at
 * the current selection rather than only the list.
 */
using UnityEngine;
using System.Collections.Generic;


public class DlgServantShape : DlgPanel
{
	public DlgScrollView ShapeScrollView;
	private List<UIDataServantShape> mDatas;


	public override void OnInit()
	{
		base.OnInit();
		if (UEGlobal.GetHostServant() == null) return;
		mDatas = UEGlobal.GetHostServant().GetProfServantShapes();

		ShapeScrollView.NotSelectIfIndexSame = true;//避免未解锁的形态自动弹出通知获取界面
		ShapeScrollView.Init(mDatas.Count, new DlgGridViewBase.DelegateCellEvent(OnCreateScrollCell), new DlgGridViewBase.DelegateCellEvent(OnSelectScrollCell));
		ShapeScrollView.UpdateView(0);
	}

	/// <summary>
	/// Clears NotSelectIfIndexSame only for this call, so that reselecting the current index fires
	/// OnSelectScrollCell again and refreshes the model and the detail. It then sets the flag back
	/// so that later taps on the same cell are ignored.
	/// </summary>
	public void UpdateView()
    {
        ShapeScrollView.NotSelectIfIndexSame = false;
        ShapeScrollView.UpdateView(ShapeScrollView.CurSelectlIndex);
        ShapeScrollView.NotSelectIfIndexSame = true;
    }

	void OnCreateScrollCell(DlgGridCell cell, int index)
	{
		DlgServantShapeCell scrollCell = cell as DlgServantShapeCell;
		DATA_TYPE data_type;
		SERVANT_SHAPE_CONFIG baseData = UEGlobal.GetDataMan().GetData(mDatas[index].tid, ID_SPACE.ID_SPACE_CONFIG, out data_type) as SERVANT_SHAPE_CONFIG;
		if (scrollCell != null)
			scrollCell.Init(mDatas[index], baseData);
	}

	void OnSelectScrollCell(DlgGridCell cell, int index)
	{
		DlgServantShapeCell scrollCell = cell as DlgServantShapeCell;
		var demoNpcPanel = GetDialog<DlgDemoNPC>();
		// A cell whose config lookup failed keeps a null ShapeConf, and selecting it changes
		// nothing.
		if (scrollCell.ShapeConf == null)
			return;
		if (demoNpcPanel != null && UEGlobal.CanLoadUIModel(UEConfig.UIModelID.NPC_SERVANT_SHAPE))
		{
			demoNpcPanel.LoadDemoNpc(scrollCell.ShapeConf.model_path);
			demoNpcPanel.SetDefaultAction(UENPCDef.NPC_ACTION.ACT_STAND);
			demoNpcPanel.SetScale(scrollCell.ShapeConf.model_ui_scale);
			demoNpcPanel.SetOffset(new Vector3(0f, scrollCell.ShapeConf.model_ui_offset_y, 0f));
		}
		DATA_TYPE data_type;
		SERVANT_SHAPE_CONFIG baseData = UEGlobal.GetDataMan().GetData(mDatas[index].tid, ID_SPACE.ID_SPACE_CONFIG, out data_type) as SERVANT_SHAPE_CONFIG;
		DlgServantShapeDetail servantShapeDetail = UEGlobal.GetUIMan().GetDialog<DlgServantShapeDetail>();
		if (servantShapeDetail != null)
		{
			servantShapeDetail.Init(scrollCell);
		}

	}
	protected override void OnDestroy()
	{
		base.OnDestroy();

		mDatas = null;
	}

}

public class DlgServantShapeCell : DlgScrollCell
{
	//name
	public UILabel Name;
	public UISprite LockSprite;//锁住等状态显示
	
	public string LockName = "appearance_ico_lock";
	public string UnlockName = "appearance_ico_unlock";
	public string UsingName = "appearance_ico_using";

	[HideInInspector]
	public UIDataServantShape ShapeData;
	[HideInInspector]
	public SERVANT_SHAPE_CONFIG ShapeConf;
	[HideInInspector]
	public bool IsUnlock;
	
	public void Init(UIDataServantShape data, SERVANT_SHAPE_CONFIG baseData)
	{
		this.ShapeData = data;
		this.ShapeConf = baseData;
		if (baseData == null)
			return;
		if (Name != null)
			Name.text = baseData.name;

		// Without a host servant the shape counts as locked. An unlocked shape shows the using
		// icon only when it equals the shape of the host player's current servant, and it never
		// shows a red point. A locked shape shows the red point only when it can be unlocked now.
		IsUnlock = UEGlobal.GetHostServant() != null ? UEGlobal.GetHostServant().IsShapeActived(data.tid) : false;
		if (IsUnlock)
		{
			if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().Servant != null && UEGlobal.GetHostPlayer().Servant.ShapeConf != null
				&& data.tid == UEGlobal.GetHostPlayer().GetServServantShapeID())
			{
				LockSprite.spriteName = UsingName;
			}
			else
				LockSprite.spriteName = UnlockName;

			ShowRedPoint(false, DlgButton.RedPointType.Red);
		}
		else
		{
			LockSprite.spriteName = LockName;
			if (UEGlobal.GetHostServant() != null)
				ShowRedPoint(UEGlobal.GetHostServant().CanUnlockServantShape(data.tid), DlgButton.RedPointType.Red);
		}
	}
}
