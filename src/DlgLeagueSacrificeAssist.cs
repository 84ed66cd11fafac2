/*
 * Confirmation dialog for helping another player's altar sacrifice. SetHelpInfo stores the helped
 * role, token and altar. It loads the sacrifice config to show the required item and the altar
 * config to show the award, then refreshes the help and item counters; OnShow repeats that
 * refresh. ConfirmClickHandler checks the action limit, the help count and the owned items before
 * it sends HelpSacrifice with the stored role and token, then closes the dialog.
 */
using UnityEngine;

public class DlgLeagueSacrificeAssist : DlgPanel
{
    public UILabel TitleLabel;
    public DlgInventoryItem SacrificeItem;
    public UILabel HelpTimeLable;
    public DlgButton CancelBtn;
    public DlgButton ConfirmBtn;
    public UILabel ItemNumLabel;
    public DlgButton ItemHoverBtn;
    public DlgInventoryItem AwardItem;
    public DlgButton AwardHoverBtn;
    public UILabel AwardNumLabel;
    public string EffectPath;
    public GameObject EffectNode;

    /// <summary>
    /// Set by SetHelpInfo; ConfirmClickHandler sends mHelpedRoleId and mToken, while mAltarId
    /// selects the award config.
    /// </summary>
    private long mHelpedRoleId;
    private int mToken;
    private int mAltarId;
    private int mSacrificeId;
    private SACRIFICE_CONFIG mConfig;
    private UEHostPlayer mHostPlayer;
    private UESacrificeMan mSacrificeMan;

    public override void OnInit()
    {
        base.OnInit();
        if(CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelClickHandler);
        }
        if (ConfirmBtn != null)
        {
            ConfirmBtn.SetOnClickCallback(ConfirmClickHandler);
        }
        if(ItemHoverBtn != null)
        {
            ItemHoverBtn.SetOnClickCallback(ItemHoverClickHandler);
        }
        if(EffectNode != null)
        {
            UEGlobal.AddUIEffect(EffectPath, EffectNode.transform);
        }
        if(AwardHoverBtn != null)
        {
            AwardHoverBtn.SetOnClickCallback(AwardHoverClickHandler);
        }

        // Cached here and read by RefreshHelpTime; ConfirmClickHandler fetches its own fresh
        // references instead.
        mHostPlayer = UEGlobal.GetHostPlayer();
        mSacrificeMan = UEGlobal.GetSacrificeMan();
    }

    public override void OnShow()
    {
        base.OnShow();
        RefreshHelpTime();
        RefreshPackNum();
    }

    public void SetHelpInfo(long roleId, int sacrificeId, int token, int altarId)
    {
        mHelpedRoleId = roleId;
        mToken = token;
        mAltarId = altarId;
        mSacrificeId = sacrificeId;

        string name = UEGlobal.GetPlayerName(roleId, false);

        if (TitleLabel != null)
        {
            TitleLabel.text = string.Format(UEGlobal.GetString("SACRIFICE_HELP"), name);
        }

        DataMan dataMan = UEGlobal.GetDataMan();
        if(dataMan != null)
        {
            DATA_TYPE type;
            // An item is built from the config's item id and ItemCount and shown in the
            // required-item slot.
            mConfig = dataMan.GetData((uint)sacrificeId, ID_SPACE.ID_SPACE_CONFIG, out type) as SACRIFICE_CONFIG;
            if(mConfig != null)
            {
                UEIvtrItem item = UEIvtrItem.CreateItem((uint)mConfig.info.ItemId, 0, mConfig.info.ItemCount, null);
                if(SacrificeItem != null)
                {
                    SacrificeItem.SetItem(item, -1);
                }
            }
        }

        if(mSacrificeMan != null)
        {
            // mAltarId is used as an altar index here, the same lookup the sacrifice panel
            // performs with a cell index.
            ALTAR_CONFIG config = mSacrificeMan.GetAltarConfigByIndex(mAltarId);
            if(config != null)
            {
                UEIvtrItem item = mSacrificeMan.GetSacrificeAward((uint)config.AwardTaskId);
                if(AwardItem != null)
                {
                    AwardItem.SetItem(item, -1);
                }
                if(AwardNumLabel != null)
                {
                    AwardNumLabel.text = UEGlobal.GetString("MULTIPLY") + item.Count.ToString();
                }
            }
        }

        RefreshHelpTime();
        RefreshPackNum();
    }

    public void RefreshHelpTime()
    {
        if(HelpTimeLable != null && mHostPlayer != null && mSacrificeMan != null)
        {
            // Shows how many helps have been used so far against the maximum from the sacrifice
            // manager.
            HelpTimeLable.text = string.Format(UEGlobal.GetString("SACRIFICE_HELP_TIME"), mHostPlayer.HelpSacrificeTime, mSacrificeMan.GetMaxHelpNum());
        }
    }

    public void RefreshPackNum()
    {
        if(ItemNumLabel != null && mConfig != null)
        {
            int ownedNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)mConfig.info.ItemId, true);
            // Shows owned over required, for example 3/5 when three of five needed items are in
            // the pack.
            ItemNumLabel.text = ownedNum + "/" + mConfig.info.ItemCount;
        }
    }

    private void CancelClickHandler()
    {
        this.Close();
    }

    private void ConfirmClickHandler()
    {
        if (UEGlobal.IsLimited(LIMIT_BIT.LIMIT_OPERATE_ACTION))
        {
            UEGlobal.ShowNotify(UEGlobal.GetLimitedErrorTip(LIMIT_BIT.LIMIT_OPERATE_ACTION), DlgTipMan.MessageType.ERROR);
            return;
        }

        UEHostPlayer player = UEGlobal.GetHostPlayer();
        UESacrificeMan sacrificeMan = UEGlobal.GetSacrificeMan();
        if (player == null 
            || sacrificeMan == null
            || mConfig == null)
        {
            return;
        }

        // Helping stops once the used count reaches the maximum: with a maximum of 5, a help is
        // allowed at 4 used and refused at 5.
        if (player.HelpSacrificeTime >= sacrificeMan.GetMaxHelpNum())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_HELP_ERRO_NUM"), DlgTipMan.MessageType.ERROR);
            return;
        }

        int ownedNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)mConfig.info.ItemId, true);
        if (ownedNum < mConfig.info.ItemCount)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SACRIFICE_ERRO_NOTENOUGH_ITEM"), DlgTipMan.MessageType.ERROR);
            return;
        }

        // The dialog closes right after sending the request and does not wait for a reply.
        UEC2SDlv.HelpSacrifice(mHelpedRoleId, mToken, false);

        this.Close();
    }

    private void ItemHoverClickHandler()
    {
        if(SacrificeItem != null)
        {
            UIUtility.ShowIvtrItemHover(SacrificeItem.IvtrItem, DlgEquipHover.From.Other);
        }
    }

    private void AwardHoverClickHandler()
    {
        if(AwardItem != null)
        {
            UIUtility.ShowIvtrItemHover(AwardItem.IvtrItem, DlgEquipHover.From.Other);
        }
    }
}
