/*
 * Panel for registering in the chaos war. OnInit caches the instance config, wires the buttons and
 * shows the entry item cost against the held count; a counter in Tick refreshes that count once
 * per period. OnShow and RefreshRegisterState show Join only while unregistered and Cancel
 * otherwise. Joining warns first when the ping state is MIDDLE_LOWER, and cancelling is refused
 * once a match is found or ready. The map texture is loaded on init and released on close.
 */
using System;
using UnityEngine;

internal class DlgChaosBattle : DlgPanel
{
	public DlgButton BloodSkillbtn;

	public DlgButton ExchangeBtn;

	public DlgButton JoinBtn;

	public DlgButton CancelBtn;

	public DlgButton PrizeBtn;

	public UILabel CostLabel;

	public DlgInventoryItem costItem;

	public DlgButton CostItemHoverBtn;

	public DlgButton BuyItemBtn;

	public DlgButton HelpBtn;

	public UITexture MapTexture;

	/// <summary>
	/// Link operation IDs that the blood skill and exchange buttons pass to the link operate
	/// manager.
	/// </summary>
	public int BloodSkillLinkOperate = 135;

	public int ExchangeChaosWarLinkOperate = 136;

	private UECounter mCounter;

	/// <summary>
	/// Instance config cached once in OnInit. When it or its premise item is null, the cost
	/// display, Refresh and the item hover do nothing.
	/// </summary>
	private DYNAMIC_INSTANCE_CONFIG mConfig;

	/// <summary>
	/// Asset path requested in OnInit and released with the same path and callback in OnClose.
	/// </summary>
	public string mTexturePath = "Interface&Atlas&Textures&Texture_Map&10";

	public override void OnInit()
	{
		base.OnInit();
		this.mConfig = ((UEGlobal.GetChaorsWarMan() != null) ? UEGlobal.GetChaorsWarMan().GetChaorsWarInstanceConfig() : null);
		this.mCounter = new UECounter();
		// Period of 1000 in the units that UEGlobal.GetTickTime adds; Tick calls Refresh each time
		// the counter fills.
		this.mCounter.period = 1000u;
		this.mCounter.Reset(false);
		if (this.BloodSkillbtn != null)
		{
			this.BloodSkillbtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.BloodSkillbtnClickHandler));
		}
		if (this.ExchangeBtn != null)
		{
			this.ExchangeBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ExchangeClickHandler));
		}
		if (this.JoinBtn != null)
		{
			this.JoinBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.JoinClickHandler));
		}
		if (this.CancelBtn != null)
		{
			this.CancelBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.CancelClickHandler));
		}
		if (this.PrizeBtn != null)
		{
			this.PrizeBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.PrizeClickHandler));
		}
		if (this.HelpBtn != null)
		{
			this.HelpBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.HelpClickHandler));
		}
		if (this.CostItemHoverBtn != null)
		{
			this.CostItemHoverBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.ShowHoverHandler));
		}
		// Without a config or premise item, the cost item, cost label, buy button callback and map
		// texture are all left unset.
		if (this.mConfig == null || this.mConfig.premise_item == null)
		{
			return;
		}
		if (this.costItem != null)
		{
			this.costItem.SetItem((uint)this.mConfig.premise_item.id);
		}
		bool hasEnough = false;
		// The cost is met when the held count reaches premise_item.cost: with cost 2, holding 3
		// hides the buy button and holding 1 shows it. A missing pack set counts as 0 held.
		int heldNum = (UEGlobal.GetHostPackSet() != null) ? UEGlobal.GetHostPackSet().GetItemNum((uint)this.mConfig.premise_item.id, true) : 0;
		if (this.mConfig.premise_item.cost <= heldNum)
		{
			hasEnough = true;
		}
		if (this.CostLabel != null && this.mConfig != null)
		{
			this.CostLabel.text = this.mConfig.premise_item.cost + "/" + heldNum;
		}
		if (this.BuyItemBtn != null)
		{
			this.BuyItemBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.BuyItemClickHandler));
			this.BuyItemBtn.Show(!hasEnough);
		}
		if (this.MapTexture != null)
		{
			UEGlobal.GetUIAsset(this.mTexturePath, new System.Action<string, object>(this.MapTextureLoaded));
		}
	}

	private void MapTextureLoaded(string texturePath, object texture)
	{
		// A null result leaves the current texture in place.
		if (texture == null)
		{
			return;
		}
		if (this.MapTexture != null)
		{
			this.MapTexture.mainTexture = (texture as Texture);
		}
	}

	public override void OnShow()
	{
		base.OnShow();
		UEChaorsWarMan chaorsWarMan = UEGlobal.GetChaorsWarMan();
		// Without a chaos war manager, the panel closes itself as soon as it is shown.
		if (chaorsWarMan == null)
		{
			this.Close();
			return;
		}
		UETeamPlatformBaseMan.TeamPlatform_STATE chaorsWarState = chaorsWarMan.GetChaorsWarState();
		if (this.JoinBtn != null)
		{
			this.JoinBtn.Show(chaorsWarState == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
		}
		if (this.CancelBtn != null)
		{
			this.CancelBtn.Show(chaorsWarState != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
		}
	}

	protected override void Tick()
	{
		base.Tick();
		if (this.mCounter != null)
		{
			// Adds this frame's tick time; when the counter is full, Refresh runs and the counter
			// restarts, so the item count updates on the period rather than every frame.
			this.mCounter.IncCounter(UEGlobal.GetTickTime());
			if (this.mCounter.IsFull())
			{
				this.Refresh();
				this.mCounter.Reset(false);
			}
		}
	}

	private void Refresh()
	{
		if (this.mConfig == null || this.mConfig.premise_item == null)
		{
			return;
		}
		bool hasEnough = false;
		// Repeats the cost check from OnInit so the label and buy button follow changes in the
		// item count while the panel is open.
		int heldNum = (UEGlobal.GetHostPackSet() != null) ? UEGlobal.GetHostPackSet().GetItemNum((uint)this.mConfig.premise_item.id, true) : 0;
		if (this.mConfig.premise_item.cost <= heldNum)
		{
			hasEnough = true;
		}
		if (this.CostLabel != null && this.mConfig != null)
		{
			this.CostLabel.text = this.mConfig.premise_item.cost + "/" + heldNum;
		}
		if (this.BuyItemBtn != null)
		{
			this.BuyItemBtn.Show(!hasEnough);
		}
	}

	private void JoinClickHandler()
	{
		// Nothing happens unless the manager reports that the player can register and a game
		// instance exists.
		if (UEGlobal.GetChaorsWarMan() != null && UEGlobal.GetChaorsWarMan().CheckCanRegister() && UEGlobal.GetGame() != null)
		{
			UELocalInfo localInfo = UEGlobal.GetGame().LocalInfo;
			// The ping state defaults to GOOD, so without local info the player registers
			// directly. Only MIDDLE_LOWER prompts the OK/CANCEL warning, whose OK goes through
			// RegisterConfirm.
			PING_STATE pingState = PING_STATE.GOOD;
			if (localInfo != null)
			{
				float pingPercent = 0f;
				pingState = localInfo.GetPingPercent(ref pingPercent);
			}
			if (pingState == PING_STATE.MIDDLE_LOWER)
			{
				UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("ARENA_LOW_NET"), UEGlobal.GetString("CHAOS_WAR"), new DlgMsgBox.DelegateMsgBox(this.RegisterConfirm), null, null, null, false, false, false);
			}
			else
			{
				this.DoRegishter();
			}
		}
	}

	private void RegisterConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
	{
		if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
		{
			this.DoRegishter();
		}
	}

	private void DoRegishter()
	{
		if (UEGlobal.GetChaorsWarMan() != null)
		{
			// The same value 7250 is passed to DoRegisterCancel in CancelClickHandler.
			UEGlobal.GetChaorsWarMan().DoRegister(7250, 0);
		}
	}

	private void CancelClickHandler()
	{
		if (UEGlobal.GetChaorsWarMan() != null)
		{
			UETeamPlatformBaseMan.TeamPlatform_STATE chaorsWarState = UEGlobal.GetChaorsWarMan().GetChaorsWarState();
			// Cancelling is refused with an error once the match is found or the team is ready or
			// all ready, and does nothing while unregistered; any other state sends the cancel.
			if (chaorsWarState == UETeamPlatformBaseMan.TeamPlatform_STATE.MatchOk || chaorsWarState == UETeamPlatformBaseMan.TeamPlatform_STATE.Ready || chaorsWarState == UETeamPlatformBaseMan.TeamPlatform_STATE.AllReady)
			{
				UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_CANCEL_ERRO"), DlgTipMan.MessageType.ERROR, false);
				return;
			}
			if (chaorsWarState == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
			{
				return;
			}
			UEGlobal.GetChaorsWarMan().DoRegisterCancel(7250);
		}
	}

	/// <summary>
	/// Re-syncs Join/Cancel visibility with the current state using the same rule as OnShow; unlike
	/// OnShow, it does not close the panel when the manager is missing.
	/// </summary>
	public void RefreshRegisterState()
	{
		if (UEGlobal.GetChaorsWarMan() != null)
		{
			UETeamPlatformBaseMan.TeamPlatform_STATE chaorsWarState = UEGlobal.GetChaorsWarMan().GetChaorsWarState();
			if (this.JoinBtn != null)
			{
				this.JoinBtn.Show(chaorsWarState == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
			}
			if (this.CancelBtn != null)
			{
				this.CancelBtn.Show(chaorsWarState != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
			}
		}
	}

	private void BloodSkillbtnClickHandler()
	{
		if (UEGlobal.GetLinkOperateMan() != null)
		{
			UEGlobal.GetLinkOperateMan().LinkOperate(this.BloodSkillLinkOperate, string.Empty);
		}
	}

	private void ExchangeClickHandler()
	{
		if (UEGlobal.GetLinkOperateMan() != null)
		{
			UEGlobal.GetLinkOperateMan().LinkOperate(this.ExchangeChaosWarLinkOperate, string.Empty);
		}
	}

	private void PrizeClickHandler()
	{
		// Requests the sacrifice data before opening the award dialog.
		UEC2SCmd.GetSacrificeData();
		UEGlobal.GetUIMan().OpenDialog<DlgChaosBattleAward>(false);
	}

	private void BuyItemClickHandler()
	{
		DlgGeneralItemBuy dlgGeneralItemBuy = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
		// The buy dialog is initialised only for a positive item id.
		if (dlgGeneralItemBuy != null && this.mConfig.premise_item.id > 0)
		{
			dlgGeneralItemBuy.InitData((uint)this.mConfig.premise_item.id, -1);
		}
	}

	private void HelpClickHandler()
	{
	}

	private void ShowHoverHandler()
	{
		if (this.mConfig != null && this.mConfig.premise_item != null)
		{
			UIUtility.ShowIvtrItemHover((uint)this.mConfig.premise_item.id, DlgEquipHover.From.Other);
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		if (this.MapTexture != null)
		{
			this.MapTexture.mainTexture = null;
			// Clears the texture, then releases the asset with the same path and callback used to
			// load it.
			UEUITools.ReleaseAsset(this.mTexturePath, new System.Action<string, object>(this.MapTextureLoaded), true);
		}
	}
}
