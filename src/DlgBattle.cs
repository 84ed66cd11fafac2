/*
 * Drives the battle sign-up panel. OnInit caches the battle instance config, wires each button
 * that is present, and chooses which entry cost to show: the premise item if the host owns enough
 * of it, otherwise the vital requirement. It also starts an async map texture load, which OnClose
 * releases. OnShow and RefreshRegisterState show Join only while unregistered and Cancel
 * otherwise. Joining checks ping first; a MIDDLE_LOWER ping asks for confirmation, and
 * RegisterConfirm registers only on OK.
 */
using System;
using UnityEngine;

public class DlgBattle : DlgPanel
{
    public DlgButton ExchangeBtn;
    public DlgButton JoinBtn;
    public DlgButton CancelBtn;
    public DlgButton PrizeBtn;
    public UILabel WaitPlayerLabel;
    public UILabel WaitTimeLabel;
    public UILabel CostLabel;
    public UISprite CostItemSp;
    public DlgButton CostItemHoverBtn;
    public UISprite CostVitalSp;
    public UILabel CostTipLabel;
    public DlgButton HelpBtn;
    public UITexture MapTexture;
    /// <summary>
    /// Read once in OnInit and null when there is no battle manager. The cost display and
    /// ShowHoverHandler both read this cached value.
    /// </summary>
    private DYNAMIC_INSTANCE_CONFIG mConfig;
    /// <summary>
    /// The same path is passed to GetUIAsset and to ReleaseAsset in OnClose, so both calls must
    /// keep using this one field.
    /// </summary>
    private string mTexturePath = "Interface&Atlas&Textures&Texture_Map&16";
    public override void OnInit()
    {
        base.OnInit();
        mConfig = UEGlobal.GetBattleMan() == null ? null : UEGlobal.GetBattleMan().GetBattleInstanceConfig();
        if (ExchangeBtn != null)
        {
            ExchangeBtn.SetOnClickCallback(ExchangeClickHandler);
        }
        if (JoinBtn != null)
        {
            JoinBtn.SetOnClickCallback(JoinClickHandler);
        }
        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelClickHandler);
        }
        if (PrizeBtn != null)
        {
            PrizeBtn.SetOnClickCallback(PrizeClickHandler);
        }
        if (HelpBtn != null)
        {
            HelpBtn.SetOnClickCallback(HelpClickHandler);
        }
        if (CostItemHoverBtn != null)
        {
            CostItemHoverBtn.SetOnClickCallback(ShowHoverHandler);
        }
        bool itemCanUse = false;
        DATA_ESSENCE costItem = null;
        if(mConfig != null && mConfig.premise_item != null)
        {
            // With no pack set the owned count is 0. Example: cost 2 with 3 owned shows the item
            // cost; cost 2 with 1 owned falls back to the vital cost.
            int ownedNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)mConfig.premise_item.id, true);
            if (mConfig.premise_item.cost <= ownedNum)
            {
                itemCanUse = true;
                DATA_TYPE dataType;
                // itemCanUse stays true even if this lookup returns null. In that case the item
                // sprite name and the tip text are left as they were.
                costItem = UEGlobal.GetDataMan().GetData((uint) mConfig.premise_item.id, ID_SPACE.ID_SPACE_ESSENCE, out dataType) as DATA_ESSENCE;
            }
        }
        if (CostLabel != null && mConfig != null)
        {
            if(itemCanUse == false)
            {
                CostLabel.text = mConfig.min_vital_req.ToString();
            }else
            {
                CostLabel.text = mConfig.premise_item.cost.ToString();
            }
        }
        if (CostVitalSp != null)
        {
            // The vital sprite and the item sprite are toggled as opposites, so only one of them
            // is ever visible.
            CostVitalSp.gameObject.SetActive(!itemCanUse);
        }
        if (CostItemSp != null)
        {
            CostItemSp.gameObject.SetActive(itemCanUse);
            if(itemCanUse && costItem != null)
            {
                CostItemSp.spriteName = UIUtility.GetIconName(costItem.item_prop.icon_path);
            }
        }
        if (CostTipLabel != null)
        {
            if(itemCanUse == false)
            {
                CostTipLabel.text = UEGlobal.GetString("BATTLE_COST_VITAL");
            }else if(costItem != null)
            {
                CostTipLabel.text = string.Format(UEGlobal.GetString("BATTLE_COST_ITEM"), costItem.name);
            }
        }
        if (MapTexture != null)
        {
            // The load is asynchronous; MapTextureLoaded assigns the result when it arrives.
            UEGlobal.GetUIAsset(mTexturePath, MapTextureLoaded);
        }
    }

    void MapTextureLoaded(string str, object obj)
    {
        if (null == obj)
        {
            // A null asset leaves the texture unchanged.
            return;
        }
        if (MapTexture != null)
        {
            MapTexture.mainTexture = obj as Texture;
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UEBattleMan man = UEGlobal.GetBattleMan();
        if (man == null)
        {
            // Without a battle manager the panel closes itself instead of showing.
            Close();
            return;
        }
        UETeamPlatformBaseMan.TeamPlatform_STATE battleState = man.GetBattleState();
        if (JoinBtn != null)
        {
            // Join and Cancel take opposite conditions, so exactly one of them is shown for any
            // state.
            JoinBtn.Show(battleState == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
        }
        if (CancelBtn != null)
        {
            CancelBtn.Show(battleState != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
        }
    }

    private void JoinClickHandler()
    {
        if(UEGlobal.GetBattleMan() != null && UEGlobal.GetBattleMan().CheckCanRegister() && UEGlobal.GetGame() != null)
        {
            UELocalInfo localInfo = UEGlobal.GetGame().LocalInfo;
            // Defaults to GOOD when there is no local info, so registration then goes ahead
            // without a prompt.
            PING_STATE state = PING_STATE.GOOD;
            if (localInfo != null)
            {
                float percent = 0;
                state = localInfo.GetPingPercent(ref percent);
            }
            // Only MIDDLE_LOWER asks the player to confirm; every other ping state registers
            // directly.
            if (state == PING_STATE.MIDDLE_LOWER)
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
                                     UEGlobal.GetString("ARENA_LOW_NET"),
                                     UEGlobal.GetString("BATTLE"),
                                     RegisterConfirm, null, null, null, false, false, false);
                return;
            }
            DoRegishter();
        }
    }

    private void RegisterConfirm(DlgMsgBox.MB_BUTTON whichBtn, System.Object info1 = null, System.Object info2 = null, System.Object info3 = null)
    {
        // Any button other than OK drops the registration.
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            DoRegishter();
        }
    }

    private void DoRegishter()
    {
        if (UEGlobal.GetBattleMan() != null)
        {
            // The same fixed id is passed to DoRegisterCancel in CancelClickHandler.
            UEGlobal.GetBattleMan().DoRegister(6779, 0);
        }
    }

    private void CancelClickHandler()
    {
        if(UEGlobal.GetBattleMan() != null)
        {
            UETeamPlatformBaseMan.TeamPlatform_STATE state = UEGlobal.GetBattleMan().GetBattleState();
            // Once a match is found or the ready phase has started, cancelling is refused and an
            // error notice is shown.
            if (state == UETeamPlatformBaseMan.TeamPlatform_STATE.MatchOk || state == UETeamPlatformBaseMan.TeamPlatform_STATE.Ready || state == UETeamPlatformBaseMan.TeamPlatform_STATE.AllReady)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("TEAM_MATCH_CANCEL_ERRO"), DlgTipMan.MessageType.ERROR,false);
                return;
            }
            // Nothing to cancel while unregistered.
            if (state == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister)
                return;

            UEGlobal.GetBattleMan().DoRegisterCancel(6779);
        }
    }

    public void RefreshRegisterState()
    {
        // Uses the same toggle as OnShow, but does not close the panel when the manager is
        // missing.
        if (UEGlobal.GetBattleMan() != null)
        {
            UETeamPlatformBaseMan.TeamPlatform_STATE state = UEGlobal.GetBattleMan().GetBattleState();
            if (JoinBtn != null)
            {
                JoinBtn.Show(state == UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
            }
            if (CancelBtn != null)
            {
                CancelBtn.Show(state != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister);
            }
        }
    }

    private void ExchangeClickHandler()
    {
        DlgExchange dlg = UEGlobal.GetUIMan().OpenDialog<DlgExchange>(false);
        if (dlg != null)
        {
            // Opens the exchange dialog on a fixed shop id.
            dlg.SelectShop(7054);
        }
    }

    private void PrizeClickHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgBattleAward>(false);
    }

    private void HelpClickHandler()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgBattleInfo>(false);
    }

    private void ShowHoverHandler()
    {
        // The hover only appears when the config names a premise item.
        if(mConfig != null && mConfig.premise_item != null)
        {
            UIUtility.ShowIvtrItemHover((uint)mConfig.premise_item.id, DlgEquipHover.From.Other);
        }
    }

    public override void OnClose()
    {
        base.OnClose();
        if (MapTexture != null)
        {
            // The texture is cleared before the asset is released with the same path and callback
            // used to load it.
            MapTexture.mainTexture = null;
            UEUITools.ReleaseAsset(mTexturePath, MapTextureLoaded, true);
        }
    }
}
