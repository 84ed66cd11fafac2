/*
 * Shows one sacrifice altar slot: the required item, how many the player holds against how many
 * are needed, and whether the slot is done. Init looks up the slot's config by the altar's config
 * id. It then fills the item icon and count, sets the done or not-done tip, and resets the
 * completion tween. CompleteSacrifice later writes the new helper and status into the stored altar
 * data, then refreshes the tips and plays the effect and tween.
 */
using System;
using UnityEngine;
public class DlgLeagueSacrificeCell : MonoBehaviour
{
    public DlgInventoryItem NeedItem;
    public DlgButton ItemHoverBtn;
    public GameObject CompleteTip;
    public GameObject UncompleteTip;
    public UILabel NumLabel;
    public GameObject EffectNode;
    public GameObject NormalEffectNode;
    public int CompleteTweenId = 10;
    public string EffectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    public string NormalEffectPath = "Effect&UI&Prefabs&UI_BaiShen_DianJi";

    private SACRIFICE_CONFIG mConfig;
    private UEGSS2CSacrifiteData.AltarData mAltarData;
    /// <summary>
    /// Keeps the looping normal effect from being added again when Init runs more than once on the
    /// same cell.
    /// </summary>
    private bool mIsAddNomalEffect = false;

    public void Init(UEGSS2CSacrifiteData.AltarData altarData)
    {
        DataMan man = UEGlobal.GetDataMan();
        if (man == null)
        {
            return;
        }
        mAltarData = altarData;
        DATA_TYPE t;
        mConfig = man.GetData((uint)altarData.sacrificeCfgId, ID_SPACE.ID_SPACE_CONFIG, out t) as SACRIFICE_CONFIG;

        // Without a config there is no item to show, so the icon, hover and count stay as they
        // were.
        if (mConfig == null)
        {
            return;
        }
        UEIvtrItem item = UEIvtrItem.CreateItem((uint)mConfig.info.ItemId, 0, mConfig.info.ItemCount);
        if (null != NeedItem)
        {
            NeedItem.SetItem(item);
        }
        if (null != ItemHoverBtn)
        {
            ItemHoverBtn.SetOnClickCallback(HoverClickHandler);
        }
        RefreshHaveNum();
        RefreshCompleteStatus();
        UEUITools.ResetTween(gameObject, CompleteTweenId);
        if (NormalEffectNode != null && !mIsAddNomalEffect)
        {
            UEGlobal.AddUIEffect(NormalEffectPath, NormalEffectNode.transform, null);
            mIsAddNomalEffect = true;
        }
    }

    public void RefreshCompleteStatus()
    {

        // Any nonzero status counts as complete; zero shows the uncomplete tip.
        bool isComplete = mAltarData.status != 0;
        if (CompleteTip != null)
        {
            CompleteTip.SetActive(isComplete);
        }
        if (UncompleteTip != null)
        {
            UncompleteTip.SetActive(!isComplete);
        }

    }

    public void RefreshHaveNum()
    {
        if (null != NumLabel && null != mConfig)
        {
            // Reads as held/needed, e.g. 3 held of 5 needed gives "3/5"; with no host pack set the
            // held count is 0.
            int haveNum = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)mConfig.info.ItemId);
            NumLabel.text = String.Format("{0}/{1}",haveNum, mConfig.info.ItemCount);
        }
    }

    void HoverClickHandler()
    {
        if (null == mConfig)
        {
            return;
        }
        UIUtility.ShowIvtrItemHover((uint)mConfig.info.ItemId, DlgEquipHover.From.Other);
    }

    public void CompleteSacrifice(long helpId,UESacrificeMan.SacrificeState status)
    {
        mAltarData.helper = helpId;
        mAltarData.status = (byte)status;
        RefreshCompleteStatus();
        if (EffectNode != null)
        {
            UEGlobal.AddUIEffect(EffectPath, EffectNode.transform, null);
        }
        UEUITools.PlayTween(gameObject, CompleteTweenId);
    }
}
