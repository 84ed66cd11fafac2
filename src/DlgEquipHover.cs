/*
 * Drives the equipment hover popup, which is made of child dialogs: details, comparison with
 * equipped gear, custom link, operation buttons, set bonuses and the equipment bar. Init records
 * where the popup was opened from and picks the link data. It then calls UpdateEquip in init mode
 * and plays an opening tween chosen by which of the set and bar panels ended up visible.
 * UpdateEquip can also be called alone to switch items; it notes panel visibility before and after
 * and plays the matching expand or collapse tween.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// <para>类名 : DlgEquipHover</para>
/// <para>描述 : 装备q界面</para> 
/// </summary>
public class DlgEquipHover : DlgPanel
{
    public enum From
    {
        Equipment,
        EquipPack,
        DlgEquip,
        OtherOwnEquip,//查看其他人身上的装备
        Other,//显示点选装备的悬浮框
    }

    /// <summary>
    /// Members are numbered in declaration order and cast to int as tween group ids in PlayTween,
    /// so reordering or inserting members changes which group plays.
    /// </summary>
    public enum TweenGroupID
    {
        None,
        InitAll,
        InitAllWithoutSuit,
        InitAllWithoutPack,
        InitAllWithoutBoth,
        ShowSuitWithPack,
        ShowSuitWithoutPack,
        HideSuitWithPack,
        HideSuitWithoutPack,
        ShowCompare,
    }

    //当前装备
    public UEIvtrEquip CurEquip = null;

    //对比装备
    public UEIvtrEquip DestEquip = null;

    private EQUIPMENT_SLOT mEquipmentSlot;

    private From mFrom;

    //自定义link数据
    UIDataIvtrItem mItemData = null;

    //装备位置索引
    int mEquipPackSlot = 0;

    /// <summary>
    /// When the popup is opened from DlgEquip with a pack slot, the item in that slot must be the
    /// same instance as curEquip; otherwise nothing changes and no tween plays.
    /// </summary>
    public void Init(UEIvtrEquip curEquip, From from, EQUIPMENT_SLOT equipmentSlot = EQUIPMENT_SLOT.INVALID, int equipPackSlot = -1)
    {
        if (equipPackSlot >= 0 && from == From.DlgEquip)
        {
            UEInventory pack = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
            if (pack != null)
            {
                UEIvtrItem mItem = pack.GetItem(equipPackSlot);
                if (mItem != curEquip)
                {
                    //currEquip为点击link时保存的装备数据，和查询背包时的数据不同要返回 防止侧边栏link未更新的问题
                    return;
                }
            }
        }
        mEquipmentSlot = equipmentSlot;
        mEquipPackSlot = equipPackSlot;
        mFrom = from;

        //装备的自定义link
        UIDataIvtrItem mFindItem = null;
        List<UIDataIvtrItem> mLinkEquips = UIDataUtil.GetLstIvtrItem();
        // Keeps the last link entry whose tid matches, since the loop does not stop at the first
        // match.
        for (int i = 0; i < mLinkEquips.Count; i++)
        {
            if (mLinkEquips[i].tid == curEquip.Tid)
            {
                mFindItem = mLinkEquips[i];
            }
        }
        mItemData = mFindItem;

        //隐藏套装框，否则套装翻译需要切换，容易出现闪烁，破坏悬浮框整体性
        DlgEquipHoverSuit old_dlg_suit = GetDialog<DlgEquipHoverSuit>();
        if (old_dlg_suit != null)
        {
            old_dlg_suit.Hide();
        }
        // isInit is true here, so UpdateEquip skips its transition tweens and PlayInitTween plays
        // the opening one.
        UpdateEquip(curEquip, mFrom == From.Equipment, true, mEquipPackSlot);

        PlayInitTween();
    }

    //更新装备详情
    public void UpdateEquip(UEIvtrEquip curEquip, bool updateFromEquipment = false, bool isInit = false, int packSlot = 0)
    {
        CurEquip = curEquip;
        DestEquip = UIUtility.GetDestEquip(CurEquip);
        // Replaces the stored pack slot (defaulting to 0); the operation buttons and the bar
        // selection below read it.
        mEquipPackSlot = packSlot;

        // 当前装备
        DlgEquipHoverMsg msg = GetDialog<DlgEquipHoverMsg>();
        if (msg != null)
        {
            List<UIDataIvtrItem> mLinkEquips = UIDataUtil.GetLstIvtrItem();
            UIDataIvtrItem mFindItem = null;
            // The details panel gets the first matching link entry, while Init keeps the last.
            for (int i = 0; i < mLinkEquips.Count; i++)
            {
                if (mLinkEquips[i].tid == curEquip.Tid)
                {
                    mFindItem = mLinkEquips[i];
                    break;
                }
            }

            msg.Init(CurEquip,mFindItem);
        }

        // 对比装备
        DlgEquipHoverCompare compare = GetDialog<DlgEquipHoverCompare>();
        // Compare visibility is captured before and after the update; only a change from hidden to
        // shown plays ShowCompare later.
        bool isHoverOldOuterTranslate = false;
        bool isHoverOldInnerTranslate = false;
        if (compare != null)
        {
            isHoverOldOuterTranslate = compare.IsShow();
            if (msg != null)
            {
                // The compare panel changes only when the details panel exists: updating from
                // equipped gear hides it, and otherwise it compares CurEquip with DestEquip.
                if (updateFromEquipment)
                {
                    compare.Hide();
                }
                else
                {
                    compare.Show();
                    compare.Init(CurEquip, DestEquip);
                }
            }
            isHoverOldInnerTranslate = compare.IsShow();
        }

        // 自定义link
        DlgItemHoverLink link = GetDialog<DlgItemHoverLink>();
        if (link != null)
        {
            link.Init(curEquip, mItemData);

            // The link panel is shown only when updating from equipped gear and the popup came
            // from Other or Equipment; every other case hides it.
            if (updateFromEquipment)
            {
                if (mFrom == From.Other || mFrom == From.Equipment)
                {
                    link.Show(true);
                }
                else
                {
                    link.Show(false);
                }
            }
            else
            {
                link.Show(false);
            }
        }

        // 操作按钮
        DlgEquipHoverOperation op= GetDialog<DlgEquipHoverOperation>();
        if (op != null)
        {
            op.SetEquipPackSlot(mEquipPackSlot, (int)mEquipmentSlot);

            // Button sets by source: Equipment shows put-on unless updating from equipped gear.
            // Pack sources show all buttons, or all but auction when CanBeAuctioned is false or
            // UEGlobal.IsLimited(30) is true. Other hides the buttons, and OtherOwnEquip shows
            // put-on and decompose. UpdateBtn runs afterwards for every source.
            if (mFrom == From.Equipment)
            {
                if (updateFromEquipment)
                {
                    op.Hide();
                }
                else
                {
                    op.Show();
                    op.ShowPutOn();
                }
            }
            else if (mFrom == From.EquipPack || mFrom == From.DlgEquip)
            {
                op.Show();
                if (curEquip.CanBeAuctioned() && !UEGlobal.IsLimited(30))
                {
                    op.ShowAll();
                }
                else
                {
                    op.ShowAllButAuction();
                }
            }
            else if (mFrom == From.Other)
            {
                op.Hide();
            }
            else if (mFrom == From.OtherOwnEquip)
            {
                op.ShowPutOnAndDecompse();
            }

            op.UpdateBtn();
        }

        // Runs after the link, compare and button setup so that, for From.Other, its choices
        // replace theirs.
        HandleShowFromOther();

        // 套装
        bool isHoverOldSuit = false;
        bool isHoverTargetSuit = false;
        DlgEquipHoverSuit suit = GetDialog<DlgEquipHoverSuit>();
        if (suit != null)
        {
            isHoverOldSuit = suit.IsShow();
            // The set panel appears only for items with a SuiteConfID above 0.
            if (CurEquip != null && CurEquip.SuiteConfID > 0)
            {
                string selfDesc;
                string[] suitActiveDesc;
                string[] suitDeactiveDesc;

                CurEquip.GetSuiteEquipDesc(out selfDesc, out suitActiveDesc, out suitDeactiveDesc);
                suit.SetAddonEquipDescs(selfDesc, suitActiveDesc, suitDeactiveDesc);
                suit.Show();
            }
            else
            {
                suit.Hide();
            }
            isHoverTargetSuit = suit.IsShow();
        }

        // 装备栏
        DlgEquipHoverPack pack = GetDialog<DlgEquipHoverPack>();
        if (pack != null)
        {
            if (mFrom == From.Equipment)
            {
                pack.Show();
                pack.Init(mEquipmentSlot);
            }
            else if (mFrom == From.EquipPack || mFrom == From.DlgEquip)
            {
                pack.Show();
                pack.Init(mEquipmentSlot);
                pack.SelectEquip(mEquipPackSlot);
            }
            else
            {
                pack.Hide();
            }
        }

        // 展开补间
        if (!isInit)
        {
            // 对比
            if (!isHoverOldOuterTranslate && isHoverOldInnerTranslate)
            {
                PlayTween(DlgEquipHover.TweenGroupID.ShowCompare);
            }

            // The set tween depends on whether the bar is open: a set panel that just appeared or
            // disappeared plays the WithPack or WithoutPack variant, and an unchanged set panel
            // plays none.
            bool isPackOpen = false;
            pack = GetDialog<DlgEquipHoverPack>();
            if (pack != null)
            {
                isPackOpen = pack.IsShow();
            }
            if (isPackOpen)
            {
                if (!isHoverOldSuit && isHoverTargetSuit)
                {
                    PlayTween(DlgEquipHover.TweenGroupID.ShowSuitWithPack);
                }
                else if (isHoverOldSuit && !isHoverTargetSuit)
                {
                    PlayTween(DlgEquipHover.TweenGroupID.HideSuitWithPack);
                }
            }
            else
            {
                if (!isHoverOldSuit && isHoverTargetSuit)
                {
                    PlayTween(DlgEquipHover.TweenGroupID.ShowSuitWithoutPack);
                }
                else if (isHoverOldSuit && !isHoverTargetSuit)
                {
                    PlayTween(DlgEquipHover.TweenGroupID.HideSuitWithoutPack);
                }
            }
        }
    }

    //打开装备展示
    void PlayInitTween()
    {
        // Picks one of four opening tweens from set and bar visibility; a missing dialog counts as
        // closed, so with neither present InitAllWithoutBoth plays.
        bool suitOpen = false;
        bool packOpen = false;
        DlgEquipHoverPack pack = GetDialog<DlgEquipHoverPack>();
        if (pack != null)
        {
            packOpen = pack.IsShow();
        }
        DlgEquipHoverSuit suit = GetDialog<DlgEquipHoverSuit>();
        if (suit != null)
        {
            suitOpen = suit.IsShow();
        }

        if (suitOpen && packOpen)
        {
            PlayTween(DlgEquipHover.TweenGroupID.InitAll);
        }
        else if (!suitOpen && packOpen)
        {
            PlayTween(DlgEquipHover.TweenGroupID.InitAllWithoutSuit);
        }
        else if (suitOpen && !packOpen)
        {
            PlayTween(DlgEquipHover.TweenGroupID.InitAllWithoutPack);
        }
        else
        {
            PlayTween(DlgEquipHover.TweenGroupID.InitAllWithoutBoth);
        }
    }

    //处理其他玩家查看装备时对悬浮框显示的处理
    void HandleShowFromOther()
    {
        // Acts only for From.Other with all three dialogs present. Once CurEquip's detail data is
        // ready, it hides the link and shows the compare panel and the buttons with the switch
        // button; until then it shows only the link.
        if (mFrom != From.Other)
        {
            return;
        }

        DlgEquipHoverCompare equipOldEquip = GetDialog<DlgEquipHoverCompare>();
        if (equipOldEquip == null)
        {
            return;
        }

        DlgEquipHoverOperation equipOperation = GetDialog<DlgEquipHoverOperation>();
        if (equipOperation == null)
        {
            return;
        }

        DlgItemHoverLink itemLink = GetDialog<DlgItemHoverLink>();
        if (itemLink == null)
        {
            return;
        }

        if (CurEquip.DetailDataReady)
        {
            itemLink.Show(false);
            equipOldEquip.Show(true);
            equipOperation.Show(true);
            equipOperation.ShowSwitch();
        }
        else
        {
            itemLink.Show(true);
            //比较框不显示
            equipOldEquip.Show(false);
            equipOperation.Hide();
        }
    }

    //播放动画
    public void PlayTween(TweenGroupID groupId)
    {
        // Plays the group whose int value matches the enum member on this panel's GameObject, with
        // the same two flags for every group.
        UEUITools.PlayTween(gameObject, (int)groupId, true, false);
    }
}
