/*
 * Fills a grid with the gems of one gem type, listing only gems whose essence data exists and
 * whose inlay level limit is at or below the host player's level. Each cell's label shows how many
 * of that gem the normal pack's materials could make. SetInfo must run first: it stores the type
 * and the select callback, rebuilds mShowInfo and starts the grid with the create and select
 * handlers, which look up cells by their index in mShowInfo. RefreshInfo later recomputes every
 * label from the pack.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgGemComposeType : MonoBehaviour {

	public UILabel TypeLabel= null;
	public UISprite TypeIcon = null;
	public DlgGridView GemView = null;

	struct GEM_ESSENCE_INFO
	{
		public UEGemComposeConf.GemComposeInfo composeInfo;
		public GEM_ESSENCE essence;
	}
	private UEGemComposeConf.GemTypeInfo mTypeInfo;
	private System.Action<UEGemComposeConf.GemComposeInfo> mSelectGemAction;
	/// <summary>
	/// Holds the filtered gems in grid order, so a grid cell index is also an index into this list.
	/// </summary>
	private List<GEM_ESSENCE_INFO> mShowInfo = new List<GEM_ESSENCE_INFO>();


	public void SetInfo(UEGemComposeConf.GemTypeInfo typeInfo,System.Action<UEGemComposeConf.GemComposeInfo> action,int showLevel)
	{
		mTypeInfo = typeInfo;
		mSelectGemAction = action;

		if (TypeLabel != null)
		{
			TypeLabel.text = typeInfo.name;
		}
		if (TypeIcon != null)
		{
			TypeIcon.spriteName = CommonUtility.GetFileName(typeInfo.icon,true);
		}

		if (GemView != null)
		{
			int playerLevel = UEGlobal.GetHostPlayerLevel();
			// Cleared so that calling SetInfo again replaces the old list instead of adding to it.
			mShowInfo.Clear();
			for(int i=0;i<typeInfo.Gems.Count;i++)
			{
				DATA_TYPE dataType;
				GEM_ESSENCE essence = UEGlobal.GetDataMan().GetData(mTypeInfo.Gems[i].id, ID_SPACE.ID_SPACE_ESSENCE, out dataType) as GEM_ESSENCE;
				// Gems are skipped here, so a cell index can differ from the gem's index in
				// typeInfo.Gems.
				if (essence != null && essence.inlay_lvl_lmt <= playerLevel)
				{
					GEM_ESSENCE_INFO info = new GEM_ESSENCE_INFO();
					info.composeInfo = typeInfo.Gems[i];
					info.essence = essence;
					mShowInfo.Add(info);
				}
			}

			GemView.Init(mShowInfo.Count, GemCellCreate, GemCellSelect);
			GemView.UpdateView (-1);
		}
	}

	void GemCellCreate(DlgGridCell cell,int index)
	{
		SetNameInfo(index);

		UISprite sprite = cell.GetCellComponent<UISprite>(1);
		if (sprite != null)
		{
			sprite.spriteName = CommonUtility.GetFileName(mShowInfo[index].composeInfo.icon,true);
		}
	}
	void SetNameInfo(int index)
	{
		if (index < 0 || index >= mShowInfo.Count)
			return;
		if (GemView == null)
		{
			return;
		}
		DlgGridCell cell = GemView.GetCell(index);
		if (cell == null)
		{
			return;
		}
		
		UILabel label = cell.GetCellComponent<UILabel>(0);
		if (label == null)
		{
			return;
		}

		// When there is no normal pack, the label keeps whatever text it already had.
		UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
		if (pack != null)
		{
			int materialNum = pack.GetItemTotalNum(mShowInfo[index].composeInfo.matrrialGemId);

			DATA_TYPE dataType;
			GEM_ESSENCE materialEssence = UEGlobal.GetDataMan().GetData(mShowInfo[index].composeInfo.matrrialGemId, ID_SPACE.ID_SPACE_ESSENCE, out dataType) as GEM_ESSENCE;
			int composeLevel = 0;
			// The zero check avoids dividing by zero when the material needs no essence count.
			if (materialEssence != null && materialEssence.compose_need_essence != 0)
			{
				// Integer division drops the remainder: 7 materials needing 3 each give a count of
				// 2.
				composeLevel = materialNum/materialEssence.compose_need_essence;
			}
			
			// A count of 0, or missing material data, shows the plain name without a count.
			if (composeLevel == 0)
			{
				label.text = mShowInfo[index].composeInfo.name;
			}
			else
			{
				label.text = string.Format(UEGlobal.GetString("GEM_COMPOSE_NAME"),mShowInfo[index].composeInfo.name,composeLevel);
			}
		}
	}
	void GemCellSelect(DlgGridCell cell,int index)
	{
		if (mSelectGemAction != null)
		{
			mSelectGemAction(mShowInfo[index].composeInfo);
		}
	}

	public void SelectDefault()
	{
		if (mSelectGemAction != null && GemView != null)
		{
			GemView.SelectCell(0,true);
		}

	}
	public void RefreshInfo()
	{
		if (GemView != null)
		{
			// Loops over the grid's own cell count, and SetNameInfo ignores any index beyond
			// mShowInfo.
			for(int i=0;i<GemView.GetCellCount();i++)
			{
				SetNameInfo(i);
			}
		}
	}
	void OnDestroy()
	{
		mSelectGemAction = null;
		mShowInfo.Clear();
		mShowInfo = null;
	}
}
