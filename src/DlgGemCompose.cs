/*
 * Gem composing panel. OnInit loads the compose config, wires the buttons, fills the folding list
 * of gem types and selects the first gem. SelectGemHandler stores the chosen gem and its material
 * gem essence, rebuilds the material cells and refreshes money and counts. Normal compose checks
 * material, level and money before sending the request. Cash compose walks down the chain of lower
 * gems into materialNodeList to price the missing ones, then asks for confirmation and recomputes
 * on OK. ComposeResult refreshes every view and starts a tween whose end callback, TweenOver,
 * hides the flash sprites and adds an effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class DlgGemCompose : DlgPanel
{
	/// <summary>
	/// Number of material cells. RefreshSelectInfo spreads the held material count across this many
	/// cells.
	/// </summary>
	private const int GEM_MATERIAL_NUM = 3;
	public DlgFoldingScrollView GemFoldingView; //宝石界面
	public DlgSimpleGridView MaterialGemView;
	public DlgInventoryItem GemItem;
	public UILabel MoneyLabel;
	public DlgButton ComposeBtn;
	public DlgButton CashBtn;
	public DlgButton GemHoverBtn; //宝石tips悬浮按钮
	public int TweenGroup;
	public GameObject EffectNode;
	private UEGemComposeConf mComposeConf;
	/// <summary>
	/// Set by SelectGemHandler; its id is the target gem and matrrialGemId is the gem consumed to
	/// make it.
	/// </summary>
	private UEGemComposeConf.GemComposeInfo mSelectGemInfo;
	private GEM_ESSENCE mMaterialEssence; //目前选中宝石的材料
	/// <summary>
	/// Host level captured in OnInit and handed to each type cell.
	/// </summary>
	private int CurShowLevel;

	public string EffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";   

	/*
		循环往上面级宝石递归需要的材料参数，可以知道最低等级宝石合成到目标宝石需要消耗哪些宝石，以及需要花费除多少钱，多少钡币
	*/
	private struct GemMaterialNode
	{
		public int needNum; //需要的数量
		public int haveNum; //当前拥有的数量
		public int composeTime; //合成的次数
		public GEM_ESSENCE essence;
	} 
	/// <summary>
	/// Rebuilt by every CheckCashCompose call. Index 0 holds the direct material of the target gem,
	/// and each later node is one gem level lower.
	/// </summary>
	private List<GemMaterialNode> materialNodeList = new List<GemMaterialNode>(); 

	public enum GEM_COMPOSE_TYPE
	{
		Normal = 0,  //正常合成
		Cash = 1,  //索引合成
	}

	public DlgGemCompose()
	{

	}
		
	public override void OnInit()
	{
		base.OnInit();

		mComposeConf = UEGlobal.GetXmlConfigMan().GetConfig<UEGemComposeConf>(UEXmlConfigMan.ConfigType.GemCompose);
		if(ComposeBtn != null)
		{
			ComposeBtn.SetOnClickCallback(ComposeHandler);
		}
		if(CashBtn != null)
		{
			CashBtn.SetOnClickCallback(CashComposeHandler);
		}
		if(GemHoverBtn != null)
		{
			GemHoverBtn.SetOnClickCallback(GemHoverHandler);
		}
		if(mComposeConf != null && GemFoldingView != null)
		{
			// Only refreshed here, so type cells keep the level from panel init until OnInit runs
			// again.
			if(CurShowLevel != UEGlobal.GetHostPlayerLevel())
			{
				CurShowLevel = UEGlobal.GetHostPlayerLevel();
			}
			// One folding cell per gem type. FoldCellCreate fills a cell and FoldCellSelect picks
			// its default gem.
			GemFoldingView.Init(mComposeConf.typeList.Count, FoldCellCreate, FoldCellSelect);
			GemFoldingView.UpdateView();
			// Selects the first gem of the first type only when the config has at least one type
			// with at least one gem.
			if(mComposeConf.typeList.Count > 0 && mComposeConf.typeList[0].Gems != null && mComposeConf.typeList[0].Gems.Count > 0)
			{
				//默认选中第一个
				SelectGemHandler(mComposeConf.typeList[0].Gems[0]);
			}
		}
	}

	private void FoldCellCreate(DlgGridCell cell, int index)
	{
		DlgGemComposeType gemType = cell.GetComponent<DlgGemComposeType>();
		if(gemType != null)
		{
			// Passing SelectGemHandler lets a type cell report the gem the player picks.
			gemType.SetInfo(mComposeConf.typeList[index], SelectGemHandler, CurShowLevel);
		}
	}

	private void FoldCellSelect(DlgGridCell cell, int index)
	{
		DlgGemComposeType gemType = cell.GetComponent<DlgGemComposeType>();
		if(gemType != null)
		{
			gemType.SelectDefault();
		}
	}

	//选中宝石回调
	private void SelectGemHandler(UEGemComposeConf.GemComposeInfo gemInfo)
	{
		mSelectGemInfo = gemInfo;
		DATA_TYPE datatype;
		// The `as` cast leaves mMaterialEssence null when the id is not a GEM_ESSENCE, and later
		// checks then pass by default.
		mMaterialEssence = UEGlobal.GetDataMan().GetData(mSelectGemInfo.matrrialGemId, ID_SPACE.ID_SPACE_ESSENCE, out datatype) as GEM_ESSENCE;
		if(MaterialGemView != null)
		{
			// The grid is re-initialised on each selection so that GemCellCreate fills the cells
			// with the new material.
			MaterialGemView.Init(GemCellCreate, GemCellSelect);
			MaterialGemView.UpdateView();
		}

		if(GemItem != null)
		{
			GemItem.SetItem(mSelectGemInfo.id);
		}
		//刷新底部信息
		RefreshSelectInfo();
	}

	private void RefreshSelectInfo()
	{
		if(mMaterialEssence != null && MoneyLabel != null)
		{
			MoneyLabel.text = mMaterialEssence.compose_need_money.ToString();
		}
		// The cash compose button appears only when material is short.
		bool haveMaterial = CheckMaterial();
		if(CashBtn != null)
		{
			CashBtn.Show(!haveMaterial);
		}

		UEInventory ivtr = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
		if(MaterialGemView != null && ivtr != null)
		{
			for (int i = 0; i < MaterialGemView.GetCellCount(); i++) 
			{
				DlgGridCell cell = MaterialGemView.GetCell(i);
				if(cell == null)
					continue;

				UILabel label = cell.GetCellComponent<UILabel>(0);
				if(label == null || mMaterialEssence == null)
				{
					continue;
				}
				// Spreads the held count over the three cells. With 7 held, cellCount is 2 and pos
				// is 1, so cell 0 shows 3/1 and cells 1 and 2 show 2/1. With 2 held, cells 0 and 1
				// show 1/1 and cell 2 shows a red 0/1.
				int totalNum = ivtr.GetItemTotalNum(mMaterialEssence.id);
				int cellCount = totalNum / GEM_MATERIAL_NUM;
				int pos = totalNum % GEM_MATERIAL_NUM;
				if(pos > i)
				{
					cellCount += 1;
				}

				//修改染色
				if(cellCount >= 1)
				{
					label.color = Color.green;
					label.text = cellCount + "/" + 1;
				}
				else
				{
					label.color = Color.red;
					label.text = 0 + "/" + 1;
				}
			}
		}
	}

	//3个宝石格子创建
	private void GemCellCreate(DlgGridCell cell, int index)
	{
		DlgInventoryItem item = cell.GetComponent<DlgInventoryItem>();
		if(item != null && mMaterialEssence != null)
		{
			item.SetItem(mMaterialEssence.id);
			// Flash sprite at component index 1. It gets the material icon but stays hidden until
			// ComposeResult shows it.
			UISprite sp = cell.GetCellComponent<UISprite>(1);
			if(sp != null && item.IvtrItem != null)
			{
				sp.spriteName = item.IvtrItem.GetIconName();
				sp.gameObject.SetActive(false);
			}
		}
	}

	//3个宝石格子tips
	private void GemCellSelect(DlgGridCell cell, int index)
	{
		UIUtility.ShowIvtrItemHover(mMaterialEssence.id, DlgEquipHover.From.Other);
	}

	//检查材料
	private bool CheckMaterial(bool showNotify = false)
	{
		// Returns true when the essence or the pack is missing, so only a known shortfall blocks
		// composing.
		if(mMaterialEssence != null)
		{
			UEInventory ivtr = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
			if(ivtr != null)
			{
				int haveNum = ivtr.GetItemTotalNum(mMaterialEssence.id);

				//材料不足
				if(mMaterialEssence.compose_need_essence > haveNum)
				{
					if(showNotify)
					{
						UEGlobal.ShowNotify(UEGlobal.GetString("GEM_COMPOSE_NO_MATERIAL_GEM"), DlgTipMan.MessageType.ERROR);
					}
					return false;
				}
			}
		}
		return true;
	}

	//检查等级
	private bool CheckLevel(bool showNotify = false)
	{
		if(mMaterialEssence != null)
		{
			int level = UEGlobal.GetHostPlayerLevel();
			if(mMaterialEssence.compose_lvl_lmt > level)
			{
				if(showNotify)
				{
					UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("GEM_COMPOSE_LEVEL_LIMIT"), mMaterialEssence.compose_lvl_lmt), DlgTipMan.MessageType.ERROR);
				}
				return false;
			}
		}
		return true;
	}

	//正常合成
	private void ComposeHandler()
	{
		// Checks run in order: material, then level, then money. Each check can show its own
		// notify, and the first failure stops the request.
		if(!CheckMaterial(true))
		{
			return;
		}

		if(!CheckLevel(true))
		{
			return;
		}

		UEHostTreasure money = UEGlobal.GetHostTreasure();
		if(money != null && !money.CheckMoney(mMaterialEssence.compose_need_money, true))
		{
			return;
		}
		// The request carries the material gem id, not the target gem id.
		UEC2SCmd.GemCompose(mSelectGemInfo.matrrialGemId, GEM_COMPOSE_TYPE.Normal);
	}

	//索引合成
	private void CashComposeHandler()
	{
		if(!CheckLevel(true))
		{
			return;
		}
		int needMoney = 0;
		int needCash  = 0;
		// Cash and money are computed for the target gem id, which CheckCashCompose resolves to
		// its material chain.
		CheckCashCompose(mSelectGemInfo.id, ref needMoney, ref needCash);
		UEHostTreasure money = UEGlobal.GetHostTreasure();
		if(money == null)
		{
			return;
		}

		if(!money.CheckMoney(needMoney, true))
		{
			return;
		}

		string title = UEGlobal.GetString("GEM_COMPOSE_TITLE");
		string msg = string.Empty;
		if(needCash > 0)
		{
			msg = string.Format(UEGlobal.GetString("GEM_COMPOSE_TIP1"), needCash, needMoney);
		}
		else
		{
			msg = string.Format(UEGlobal.GetString("GEM_COMPOSE_TIP2"), needMoney);
		}

		// The target and material ids travel as info1 and info2, so the confirm callback does not
		// depend on the current selection.
		UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, msg, title, CashComposeConfirm, mSelectGemInfo.id, mSelectGemInfo.matrrialGemId);
	}

	private void CashComposeConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
	{
		if(whichBtn == DlgMsgBox.MB_BUTTON.OK)
		{
			// These casts rely on the box being opened with uint ids, as CashComposeHandler does.
			uint calcId = (uint)info1;
			uint composeId = (uint)info2;
			int needMoney = 0;
			int needCash = 0;
			// Recomputed with the counts at confirm time, then money and cash are checked again
			// before the Cash request is sent.
			CheckCashCompose(calcId, ref needMoney, ref needCash);
			UEHostTreasure money = UEGlobal.GetHostTreasure();
			if(money == null)
			{
				return;
			}
			if(!money.CheckMoney(needMoney, true))
			{
				return;
			}
			long cash = 0;
			if(!money.CheckCash(needCash, ref cash, true, true))
			{
				return;
			}
			UEC2SCmd.GemCompose(composeId, GEM_COMPOSE_TYPE.Cash);
		}
	}

	//索引合成需要的参数
	private void CheckCashCompose(uint composeGemId, ref int needMoney, ref int needCash)
	{
		// Clearing first keeps nodes from an earlier calculation out of this one.
		materialNodeList.Clear();
		//头结点
		GemMaterialNode firstNode = CreateGemMaterialNode(composeGemId);
		if(firstNode.essence != null)
		{
			// The top node needs one compose's worth of material, namely compose_need_essence of
			// the material gem.
			firstNode.needNum = firstNode.essence.compose_need_essence;
		}
		materialNodeList.Add(firstNode);

		//递归往下
		GetGemMaterialInfo(firstNode);

		if(materialNodeList.Count == 0)
		{
			return;
		}

		int lastIndex = materialNodeList.Count - 1;
		bool haveEnough = materialNodeList[lastIndex].needNum <= materialNodeList[lastIndex].haveNum;
		// Money covers only the final compose; cash pays for missing gems at every level.
		needMoney = firstNode.essence.compose_need_money;
		needCash = 0;

		//是因为需要合成的合成宝石，因为可能需要分多个数量来合成
		int composeTime = 0;
		// Works from the lowest level upward. Example, each step needing 3: the nodes are (need 3,
		// have 1), (6, 4), (6, 2). At i=2, total 2 is topped up by 1 and makes 1 compose. At i=1,
		// total 4+1=5 is topped up by 1 and makes 2. At i=0, total 1+2=3 needs nothing. needCash
		// is the price of gem 2 plus the price of gem 1.
		for (int i = lastIndex; i >= 0; i--) 
		{
			GemMaterialNode data = materialNodeList[i];
			//为0代表不需要合成，表示已经有足够的数量或者已经收集到所需资源
			if(!haveEnough)
			{
				int needNum = 0;
				int totalNum = data.haveNum + composeTime;
				//合成宝石的数量
				int pos = totalNum % data.essence.compose_need_essence;
				// Lower levels are topped up to a whole multiple of the per-compose amount, so no
				// leftover gems are bought.
				if(pos != 0 && i > 0)
				{
					needNum = data.essence.compose_need_essence - pos;
				}

				// The top level only needs enough for a single compose, so any surplus gives
				// needNum 0.
				if(i == 0)
				{
					if(totalNum >= data.essence.compose_need_essence)
					{
						needNum = 0;
					}
					else
					{
						needNum = data.essence.compose_need_essence - totalNum;
					}
				}

				//需要合成宝石的次数，下次递归的时候使用
				composeTime = (totalNum + needNum) / data.essence.compose_need_essence;

				needCash = needCash + needNum * GetReplaceCash((int)data.essence.id);
			}
		}
	}
		
	//递归获取需要材料的个数
	private void GetGemMaterialInfo(GemMaterialNode node)
	{
		// Stops once a level holds enough gems or has no gem essence, which ends the chain.
		if(node.needNum <= node.haveNum || node.essence == null)
		{
			return;
		}

		GemMaterialNode nextNode = CreateGemMaterialNode(node.essence.id);
		if(nextNode.essence != null)
		{
			// The shortfall at the level above, multiplied by how many of this gem each compose
			// consumes.
			nextNode.needNum = (node.needNum - node.haveNum) * nextNode.essence.compose_need_essence; 
			materialNodeList.Add(nextNode);
		}

		//递归
		GetGemMaterialInfo(nextNode);
	}

	//创建宝石合成需要的节点
	private GemMaterialNode CreateGemMaterialNode(uint gemId)
	{
		GemMaterialNode node = new GemMaterialNode();	

		// GetMaterialId returns 0 for a gem not in the config; the essence lookup below then finds
		// no GEM_ESSENCE.
		uint materialId = GetMaterialId(gemId);
		UEInventory ivtr = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
		if(ivtr != null)
		{
			node.haveNum = ivtr.GetItemTotalNum(materialId);
		}
		DATA_TYPE datatype;
		GEM_ESSENCE essence = UEGlobal.GetDataMan().GetData(materialId, ID_SPACE.ID_SPACE_ESSENCE, out datatype) as GEM_ESSENCE;
		if(essence != null)
		{
			node.essence = essence;
		}

		return node;
	}

	/// <summary>
	/// Price per missing gem, taken from the item price config.
	/// </summary>
	private int GetReplaceCash(int gemId)
	{
		UEItemPriceConf priceConf = UEGlobal.GetItemPriceConf();
		return priceConf.GetPrice(gemId);
	}

	public void ComposeResult()
	{
		if(GemFoldingView != null)
		{
			// Each type cell re-reads its own info first, then the bottom info and material counts
			// are refreshed.
			for (int i = 0; i < GemFoldingView.GetCellCount(); i++) 
			{
				DlgGridCell cell = GemFoldingView.GetCell(i);
				DlgGemComposeType type = cell.GetComponent<DlgGemComposeType>();
				if(type != null)
				{
					type.RefreshInfo();
				}
			}
		}
		RefreshSelectInfo();

		if(MaterialGemView != null)
		{
			for (int i = 0; i < MaterialGemView.GetCellCount(); i++) 
			{
				DlgGridCell cell = MaterialGemView.GetCell(i);
				if(cell != null)
				{
					UISprite sp = cell.GetCellComponent<UISprite>(1);
					if(sp != null)
					{
						// Shows the flash sprites for the tween; TweenOver hides them again.
						sp.gameObject.SetActive(true);
					}
				}
			}
		}
		// The tween is given the callback by method name, so renaming TweenOver breaks the
		// callback.
		UEUITools.PlayTween(this, TweenGroup, true, "TweenOver", false);
	}

	//闪光动画回调
	private void TweenOver()
	{
		if(MaterialGemView != null)
		{
			for (int i = 0; i < MaterialGemView.GetCellCount(); i++) 
			{
				DlgGridCell cell = MaterialGemView.GetCell(i);
				if(cell != null)
				{
					UISprite sp = cell.GetCellComponent<UISprite>(1);
					if(sp != null)
					{
						sp.gameObject.SetActive(false);
					}
				}
			}
		}

		if(EffectNode != null)
		{
			// The effect is added under EffectNode once the flash tween ends.
			UEGlobal.AddUIEffect(EffectPath, EffectNode.transform);
		}

	}

	//tip悬浮查看
	private void GemHoverHandler()
	{
		UIUtility.ShowIvtrItemHover(mSelectGemInfo.id, DlgEquipHover.From.Other);
	}

	//获取某个当前宝石合成需要的材料
	private uint GetMaterialId(uint gemId)
	{
		// Scans all types for the first gem whose id matches and returns its material id. Returns
		// 0 when there is no match or no config.
		if(mComposeConf != null)
		{
			uint materialId = 0;
			for (int i = 0; i < mComposeConf.typeList.Count; i++) 
			{
				if(materialId > 0)
					break;
				if(mComposeConf.typeList[i].Gems != null)
				{
					for (int j = 0; j < mComposeConf.typeList[i].Gems.Count; j++) 
					{
						if(mComposeConf.typeList[i].Gems[j].id == gemId)
						{
							materialId = mComposeConf.typeList[i].Gems[j].matrrialGemId;
							break;
						}
					}
				}
			}
			return materialId;
		}
		return 0;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// The list is nulled, so CheckCashCompose must not run after destroy.
		materialNodeList.Clear();
		materialNodeList = null;
	}
}
