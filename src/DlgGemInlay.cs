/*
 * Runs the gem inlay panel: an equipment grid, a slot grid for the selected equipment and a sorted
 * list of bag gems that fit it. Picking equipment rebuilds the slot and gem views. Picking a slot
 * switches the gem cells into inlay mode. Picking a gem there sends an inlay command, and clicking
 * a slot's unlay control sends a removal command. Server results arrive through InlayResult and
 * UnlayResult, which may play a flying-icon tween before ResultRefreshUI rebuilds the views. A
 * counter driven by Tick recomputes red points on the equipment cells, the parent tab and a global
 * flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgGemInlay : DlgPanel
{
    public DlgSimpleGridView EquipView;
    public DlgGridView GemSlotView;
    public DlgScrollView GemView;
    public DlgGemEquipItem EquipItem;
    public GameObject NoGemFlag;
    public UILabel EquipNameLabel;
    public GameObject NoGemSlotTip;
    public UILabel InlayCostLabel;
    public UILabel UnlayCostLabel;
    public UISprite tweenSp;
    public TweenPosition TweenPos;
    public int NormalTweenGroup;
    public int InlayTweenGroup;

    /// <summary>
    /// Grid x positions indexed by slot count minus one; for example, equipment with 3 slots uses
    /// SlotPosX[2].
    /// </summary>
    public int[] SlotPosX;

    //选择装备相关
    private UEIvtrEquip mCurSelectEquip;
    private int mCurSelectEquipIndex;
    /// <summary>
    /// The equipment and slot indices from the latest inlay or unlay result are stored so the tween
    /// completion callbacks can refresh the right equipment after the animation.
    /// </summary>
    private int mInlayReEquipIndex;
    private int mInlayReGemIndex;
    private int mUnlayReEquipIndex;
    private int mUnlayReSlotIndex;

    /// <summary>
    /// Pairs a gem with its index in the normal pack; Slot is sent as the gem index in the inlay
    /// command and matched against result indices.
    /// </summary>
    private struct GEM_INFO
    {
        public uint Slot;
        public UEIvtrGem Gem;
    }
    /// <summary>
    /// Gems that fit the selected equipment position, sorted by GemCompare; its order matches the
    /// GemView cell order.
    /// </summary>
    private List<GEM_INFO> mGemList = new List<GEM_INFO>();
    private int mCurSlotIndex = -1;
    /// <summary>
    /// Refilled by GemCellCreate as the gem view builds cells, so ChangeInlayState can toggle every
    /// visible cell.
    /// </summary>
    private List<DlgGemItem> mGemCellList = new List<DlgGemItem>();
    /// <summary>
    /// Every gem in the normal pack, whatever its position mask; used for the red-point scan.
    /// </summary>
    private List<UEIvtrGem> mAllGemList = new List<UEIvtrGem>();
    private bool mIsInalyState;
    private int mInlayMoney;
    private int mUnlayMoney;

    //红点
    private UECounter mRedCounter;
    /// <summary>
    /// True while a result tween plays, so RefreshRedPoint does not rebuild the selected equipment
    /// mid-animation.
    /// </summary>
    private bool isLayTween;

    /// <summary>
    /// Last red-point state per equipment cell, sized from the cell count at init; a change for the
    /// selected equipment triggers a refresh.
    /// </summary>
    private bool[] IsShowRedPoint;

    /// <summary>
    /// Reads inlay and unlay costs from the special config, which stay 0 if it is missing. The
    /// red-point counter and its array are only created when EquipView is set, so Tick does nothing
    /// without it.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        //宝石镶嵌花费
        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        if (config != null)
        {
            mInlayMoney = config.gem_inlay_money;
            mUnlayMoney = config.gem_unlay_money;
        }
        if (InlayCostLabel != null)
        {
            InlayCostLabel.text = mInlayMoney.ToString();
        }
        if (UnlayCostLabel != null)
        {
            UnlayCostLabel.text = mUnlayMoney.ToString();
        }
        //红点
        if (EquipView != null)
        {
            mRedCounter = new UECounter();
            mRedCounter.period = 500;
            mRedCounter.counter = 500;
            mRedCounter.pause = false;
            IsShowRedPoint = new bool[EquipView.GetCellCount()];
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        UpdateShow();
    }

    /// <summary>
    /// The stored index is saved and cleared to -1 first so that EquipSelectCell's same-index early
    /// return does not swallow the reselection; reopening the panel reselects the previous
    /// equipment and rebuilds its views.
    /// </summary>
    public void UpdateShow()
    {
        if (EquipView != null)
        {
            EquipView.Init(EquipCreateCell, EquipSelectCell);
            int temp = mCurSelectEquipIndex;
            mCurSelectEquipIndex = -1;
            EquipView.UpdateView(temp);
        }
    }

    //装备
    private void EquipCreateCell(DlgGridCell cell, int index)
    {
        UEIvtrItem item = null;
        DlgGemEquipItem gemEquip = null;
        UEInventory package = UEGlobal.GetHostEquipment();
        if (package != null)
        {
            item = package.GetItem(index);
            gemEquip = cell.GetComponent<DlgGemEquipItem>();
            if (gemEquip != null)
            {
                if (item == null)
                {
                    gemEquip.SetItem(index, DlgInventoryItem.State.Empty, null);
                }
                else
                {
                    gemEquip.SetItem(index, DlgInventoryItem.State.Occupied, item);
                }
            }
        }
    }

    /// <summary>
    /// Reselecting the current index is ignored. Otherwise the selected equipment is cached, its
    /// name is shown in quality colour, and inlay mode and slot selection are reset directly rather
    /// than through ChangeInlayState, because RefreshGem rebuilds every gem cell with its inlay UI
    /// hidden.
    /// </summary>
    private void EquipSelectCell(DlgGridCell cell, int index)
    {
        if (mCurSelectEquipIndex == index)
        {
            return;
        }
        mCurSelectEquipIndex = index;
        UEIvtrItem item = null;
        UEInventory package = UEGlobal.GetHostEquipment();
        if (package != null)
        {
            item = package.GetItem(index);
            mCurSelectEquip = item as UEIvtrEquip;
        }
        if (EquipNameLabel != null)
        {
            EquipNameLabel.text = string.Empty;
            if (item != null)
            {
                EquipNameLabel.text = item.Name.ToString();
                EquipNameLabel.color = UEUtility.GetQualityColor32(item.Quality);
            }
        }
        //宝石镶嵌
        mIsInalyState = false;
        mCurSlotIndex = -1;
        RefreshInlayInfo();

        //镶嵌显示
        RefreshGem();
    }

    /// <summary>
    /// The no-slot tip shows only when equipment is selected but has zero slots. With nothing
    /// selected, both the tip and the slot grid are hidden.
    /// </summary>
    public void RefreshInlayInfo()
    {
        if (EquipItem != null)
        {
            EquipItem.SetItem(mCurSelectEquip);
        }
        if (mCurSelectEquip == null || mCurSelectEquip.GetSlotNum() == 0)
        {
            //没有宝石槽
            if (NoGemSlotTip != null)
            {
                NoGemSlotTip.SetActive(mCurSelectEquip != null);
            }
            if (GemSlotView != null)
            {
                GemSlotView.Show(false);
            }
        }
        else
        {
            if (NoGemSlotTip != null)
            {
                NoGemSlotTip.SetActive(false);
            }
            if (GemSlotView != null)
            {
                //有宝石槽
                GemSlotView.Show(true);

                // Repositioning is skipped when the slot count exceeds SlotPosX.Length; the grid
                // then keeps its current x.
                if(SlotPosX!= null && mCurSelectEquip.GetSlotNum() <= SlotPosX.Length){
                    Vector3 pos = GemSlotView.transform.localPosition;
                    pos.x = SlotPosX[mCurSelectEquip.GetSlotNum() - 1];
                    GemSlotView.transform.localPosition = pos;
                }


                GemSlotView.Init(mCurSelectEquip.GetSlotNum(), GemSlotCreate, GemSlotSelect);
                GemSlotView.UpdateView();
            }
        }
    }

    //宝石槽
    private void GemSlotCreate(DlgGridCell cell, int index)
    {
        DlgGemSlotItem gemSlot = cell.GetComponent<DlgGemSlotItem>();
        if (gemSlot != null)
        {
            gemSlot.Init(index);
            uint[] inlays = mCurSelectEquip.GetInlayGem();
            uint gemId = 0;
            if (inlays != null && index < inlays.Length)
            {
                gemId = inlays[index];
            }
            gemSlot.SetGemId(gemId);
            gemSlot.SetUnlayClickHandler(UnlayHandler);
        }
    }

    /// <summary>
    /// Clicking the already selected slot deselects it, restores its inlay flag and leaves inlay
    /// mode. Clicking another slot restores the flag on the previous slot, clears it on the new one
    /// and enters inlay mode if needed. That way one slot at a time is marked and the gem cells
    /// show whether they fit.
    /// </summary>
    private void GemSlotSelect(DlgGridCell cell, int index)
    {
        if (mCurSlotIndex == index)
        {
            cell.OnSelected(false);
            DlgGemSlotItem gemSlot = cell.GetComponent<DlgGemSlotItem>();
            if (gemSlot != null)
            {
                gemSlot.SetInlayFlag(true);
            }
            if (mIsInalyState)
            {
                ChangeInlayState();
            }
        }
        else
        {
            // On the first pick mCurSlotIndex is -1, and the null check on last covers the case
            // where GetCell returns nothing for it.
            DlgGridCell last = GemSlotView.GetCell(mCurSlotIndex);
            if (last != null)
            {
                DlgGemSlotItem gemSlot_l = last.GetComponent<DlgGemSlotItem>();
                if (gemSlot_l != null)
                {
                    gemSlot_l.SetInlayFlag(true);
                }
            }
            DlgGemSlotItem gemSlot_n = cell.GetComponent<DlgGemSlotItem>();
            if (gemSlot_n != null)
            {
                gemSlot_n.SetInlayFlag(false);
            }

            mCurSlotIndex = index;

            if (!mIsInalyState)
            {
                ChangeInlayState();
            }
        }
    }

    //宝石镶嵌
    public void RefreshGem()
    {
        uint curEquipMask = 1U << mCurSelectEquipIndex;
        mGemList.Clear();
        mAllGemList.Clear();

        //整理数据
        UEInventory package = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        for (int i = 0; i < package.GetSize(); ++i)
        {
            UEIvtrItem item = package.GetItem(i);
            if (item != null && item is UEIvtrGem)
            {
                mAllGemList.Add(item as UEIvtrGem);
                if ((item as UEIvtrGem).GemPos == 0U || ((item as UEIvtrGem).GemPos & curEquipMask) == 0U)
                {
                    continue;
                }
                GEM_INFO info;
                info = new GEM_INFO();
                info.Gem = item as UEIvtrGem;
                info.Slot = (uint)i;
                mGemList.Add(info);
            }
        }
        //排序
        mGemList.Sort(GemCompare);

        //赋值
        mGemCellList.Clear();

        if (GemView != null)
        {
            GemView.Init(mGemList.Count, GemCellCreate, GemCellSelect);
            GemView.UpdateView();
        }

        if (NoGemFlag != null)
        {
            NoGemFlag.SetActive(mGemList.Count == 0);
        }
    }

    /// <summary>
    /// Orders by GemLevel descending, then pack slot ascending. For example, gems (level 3, slot
    /// 5), (level 3, slot 2) and (level 5, slot 9) sort as slot 9, slot 2, slot 5. CheckUnlayTween
    /// relies on this order to predict where a removed gem lands.
    /// </summary>
    private int GemCompare(GEM_INFO gem1, GEM_INFO gem2)
    {
        if (gem1.Gem.GemLevel > gem2.Gem.GemLevel)
        {
            return -1;
        }
        else if (gem1.Gem.GemLevel < gem2.Gem.GemLevel)
        {
            return 1;
        }
        else
        {
            if (gem1.Slot > gem2.Slot)
            {
                return 1;
            }
            else if (gem1.Slot < gem2.Slot)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }

    private void GemCellCreate(DlgGridCell cell, int index)
    {
        DlgGemItem item = cell.GetComponent<DlgGemItem>();
        if (item != null)
        {
            item.SetItem(mGemList[index].Gem);
            mGemCellList.Add(item);

            if (mIsInalyState)
            {
                //镶嵌状态，显示UI
                item.ShowInlayUI(CheckInlayCondition(mCurSelectEquip, mGemList[index].Gem));
            }
            else
            {
                item.HideInlayUI();
            }
        }
    }

    /// <summary>
    /// Outside inlay mode a click shows the item tip. In inlay mode the gem must pass
    /// CheckInlayCondition, with error messages shown, and the inlay cost must be affordable. A gem
    /// whose IsBind is false then asks for confirmation first, while one whose IsBind is true is
    /// inlaid at once.
    /// </summary>
    private void GemCellSelect(DlgGridCell cell, int index)
    {
        if (!mIsInalyState)
        {
            //tip显示
            UIUtility.ShowIvtrItemHover(mGemList[index].Gem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
        }
        else
        {
            if (CheckInlayCondition(mCurSelectEquip, mGemList[index].Gem, true))
            {
                UEHostTreasure treasure = UEGlobal.GetHostTreasure();
                if (treasure != null)
                {
                    if (!treasure.CheckMoney(mInlayMoney, true))
                    {
                        return;
                    }
                    if (!mGemList[index].Gem.IsBind())
                    {
                        string popMsg = UEGlobal.GetString("GEM_INLAY_BIND_TIP");
                        string popTitle = UEGlobal.GetString("GEM_TITLE");  
                        //弹出宝石镶嵌确认 非绑定
                        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, popMsg, popTitle, InlayPopUpBack,
                            mCurSelectEquipIndex, mGemList[index].Slot, mCurSlotIndex, false);
                    }
                    else
                    {
                        InlayConfirm((short)mCurSelectEquipIndex, (short)mGemList[index].Slot, mCurSlotIndex);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Money is checked again on OK, without the prompt flag, since funds can change while the box
    /// is open.
    /// </summary>
    private void InlayPopUpBack(DlgMsgBox.MB_BUTTON whichBtn, object info1, object info2, object info3)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            int equipIndex = (int)info1;
            uint slotIndex = (uint)info2;
            int gemIndex = (int)info3;
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            if (treasure != null)
            {
                if (!treasure.CheckMoney(mInlayMoney, false))
                {
                    return;
                }
                InlayConfirm((short)equipIndex, (short)slotIndex, gemIndex);
            }
        }
    }

    /// <summary>
    /// Sends the inlay command, then leaves inlay mode and deselects the slot cell; the views are
    /// updated only later, when InlayResult arrives.
    /// </summary>
    private void InlayConfirm(short equipIndex, short gemIndex, int slotIndex)
    {
        UEC2SCmd.GemInlay(IVTR_TYPE.IVTR_EQUIPMENT, equipIndex, gemIndex, slotIndex);
        ChangeInlayState();
        if (GemSlotView != null)
        {
            DlgGridCell cell = GemSlotView.GetCell(mCurSlotIndex);
            if (cell != null)
            {
                cell.OnSelected(false);
            }
        }
        mCurSlotIndex = -1;
    }

    /// <summary>
    /// Toggles inlay mode across the current gem cells. Entering shows each cell's fit verdict
    /// without error messages; leaving hides the verdicts and clears mCurSlotIndex inside the loop.
    /// </summary>
    private void ChangeInlayState()
    {
        mIsInalyState = !mIsInalyState;
        for (int i = 0; i < mGemCellList.Count; ++i)
        {
            if (mIsInalyState)
            {
                //显示当前背包中的所有可镶嵌UI
                UEIvtrGem bag = mGemCellList[i].IvtrItem as UEIvtrGem;
                mGemCellList[i].ShowInlayUI(CheckInlayCondition(mCurSelectEquip, bag));
            }
            else
            {
                mCurSlotIndex = -1;
                mGemCellList[i].HideInlayUI();
            }
        }
    }

    /// <summary>
    /// Leaves inlay mode before sending the removal, so an unlay click during inlay does not leave
    /// the gem cells in inlay display. The command is skipped if the unlay cost cannot be paid.
    /// </summary>
    private void UnlayHandler(int slot)
    {
        //镶嵌中点击卸载，调出镶嵌按钮
        if (mIsInalyState)
        {
            ChangeInlayState();
        }
        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure != null)
        {
            if (!treasure.CheckMoney(mUnlayMoney, true))
            {
                return;
            }
            UEC2SCmd.GemRemove(IVTR_TYPE.IVTR_EQUIPMENT, (short)mCurSelectEquipIndex, (byte)slot);
        }
    }

    /// <summary>
    /// Rejects a gem whose GemPos shares no bit with the equipment's EquipMask. It also rejects a
    /// gem whose type bit is already set in GemTypeMask, meaning that type is already inlaid.
    /// Equipment whose LevelReq lies outside [InlayEquipLvDown, InlayEquipLvUp] is rejected; for
    /// example, a gem with range 20–40 on LevelReq 45 fails. A gem whose InlayLvLimit exceeds the
    /// player level is rejected too. Only the first failing rule shows its message, and only when
    /// showErroMsg is set.
    /// </summary>
    public static bool CheckInlayCondition(UEIvtrEquip equip, UEIvtrGem gem, bool showErroMsg = false)
    {
        if (equip == null || gem == null)
        {
            return false;
        }
        if (gem.GemPos == 0U || (equip.EquipMask & gem.GemPos) == 0U)
        {
            if (showErroMsg)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("GEM_INLAY_ERRO_TYPE"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        if ((equip.GemTypeMask & (1 << gem.GemType)) != 0)
        {
            if (showErroMsg)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("GEM_INLAY_ERRO_REPEAT"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        //等级判定
        if (equip.LevelReq > gem.InlayEquipLvUp || equip.LevelReq < gem.InlayEquipLvDown)
        {
            if (showErroMsg)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("GEM_INLAY_ERRO_USE_LV"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        else if (gem.InlayLvLimit > UEGlobal.GetHostPlayerLevel())
        {
            if (showErroMsg)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("GEM_INLAY_ERRO_LV"), gem.InlayLvLimit), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Called with the server's inlay result. If the tween can play, the gem icon flies from its
    /// gem cell to the slot, and the slot plays its own group; otherwise the views refresh at once.
    /// </summary>
    public void InlayResult(int equipIndex, int gemIndex, int slotIndex)
    {
        //动画
        mInlayReEquipIndex = equipIndex;
        mInlayReGemIndex = gemIndex;

        Vector3 fromPos, toPos;
        bool haveTween = CheckInlayTween(slotIndex, gemIndex, out fromPos, out toPos);

        if (tweenSp != null && tweenSp.transform.parent != null && TweenPos != null && haveTween)
        {
            //检查gemslot是否有宝石
            for (int i = 0; i < mGemList.Count; ++i)
            {
                // gemIndex is a pack index, so it is matched against GEM_INFO.Slot, not the list
                // position.
                if (mGemList[i].Slot == gemIndex)
                {
                    if (mGemList[i].Gem != null)
                    {
                        tweenSp.spriteName = mGemList[i].Gem.GetIconName();
                    }
                    break;
                }
            }
            tweenSp.gameObject.SetActive(true);

            // The tween animates localPosition, so the world positions are converted into
            // tweenSp's parent space.
            Vector3 locoalPosFrom = tweenSp.transform.parent.InverseTransformPoint(fromPos);
            Vector3 locoalPosTo = tweenSp.transform.parent.InverseTransformPoint(toPos);

            tweenSp.transform.localPosition = locoalPosFrom;
            TweenPos.from = locoalPosFrom;
            TweenPos.to = locoalPosTo;
            // The string names the completion method InlayResultUI, which is otherwise called only
            // in the no-tween branch; keep the two names in step.
            UEUITools.PlayTween(this, NormalTweenGroup, true, "InlayResultUI");
            if (GemSlotView != null)
            {
                DlgGridCell cell = GemSlotView.GetCell(slotIndex);
                if (cell != null)
                {
                    // isLayTween is set only when the slot cell exists, so the red-point refresh
                    // is held back only in that case.
                    isLayTween = true;
                    UEUITools.PlayTween(cell, InlayTweenGroup);
                }
            }
        }
        else
        {
            InlayResultUI();
        }
    }

    private void InlayResultUI()
    {
        isLayTween = false;
        if (tweenSp != null)
        {
            tweenSp.gameObject.SetActive(false);
        }
        ResultRefreshUI(mInlayReEquipIndex);
    }

    /// <summary>
    /// Returns false when the result is for equipment other than the selected one, so no tween
    /// plays against the wrong grid. If the gem is not found in mGemList, fromPos stays
    /// Vector3.zero but the method still returns true.
    /// </summary>
    private bool CheckInlayTween(int slotIndex, int gemIndex, out Vector3 fromPos, out Vector3 toPos)
    {
        fromPos = Vector3.zero;
        toPos = Vector3.zero;
        if (mInlayReEquipIndex != mCurSelectEquipIndex)
        {
            return false;
        }
        if (GemView == null || GemSlotView == null)
        {
            return false;
        }

        for (int i = 0; i < mGemList.Count; ++i)
        {
            if (mGemList[i].Slot == gemIndex)
            {
                DlgGridCell cell = GemView.GetCell(i);
                if (cell != null)
                {
                    fromPos = cell.transform.position;
                }
                break;
            }
        }
        DlgGridCell slotCell = GemSlotView.GetCell(slotIndex);
        if (slotCell != null)
        {
            toPos = slotCell.transform.position;
        }

        return true;
    }

    /// <summary>
    /// Same flow as InlayResult in reverse: the icon, read from the slot before any refresh, flies
    /// from the slot to the gem's expected place in the list. UnlayResultUI then refreshes.
    /// </summary>
    public void UnlayResult(int equipIndex, int slotIndex, int packIndex)
    {
        //动画
        mUnlayReEquipIndex = equipIndex;
        mUnlayReSlotIndex = slotIndex;

        Vector3 fromPos = Vector3.zero;
        Vector3 toPos = Vector3.zero;
        bool haveTween = CheckUnlayTween(slotIndex, packIndex, out fromPos, out toPos);

        if (tweenSp != null && tweenSp.transform.parent != null && TweenPos != null && haveTween)
        {
            //获取对应的宝石icon图片
            DlgGridCell slotCell = GemSlotView.GetCell(slotIndex);
            if (slotCell != null)
            {
                DlgGemSlotItem slotItem = slotCell.GetComponent<DlgGemSlotItem>();
                if (slotItem != null && slotItem.IvtrItem != null)
                {
                    // The icon must be read here, before ResultRefreshUI rebuilds the slot grid.
                    tweenSp.spriteName = slotItem.IvtrItem.GetIconName();
                }
            }
            tweenSp.gameObject.SetActive(true);

            Vector3 locoalPosFrom = tweenSp.transform.parent.InverseTransformPoint(fromPos);
            Vector3 locoalPosTo = tweenSp.transform.parent.InverseTransformPoint(toPos);
            tweenSp.transform.localPosition = locoalPosFrom;
            TweenPos.from = locoalPosFrom;
            TweenPos.to = locoalPosTo;
            isLayTween = true;
            UEUITools.PlayTween(this, NormalTweenGroup, true, "UnlayResultUI");
        }
        else
        {
            UnlayResultUI();
        }
    }

    private void UnlayResultUI()
    {
        isLayTween = false;
        if (tweenSp != null)
        {
            tweenSp.gameObject.SetActive(false);
        }
        ResultRefreshUI(mUnlayReEquipIndex);
    }

    /// <summary>
    /// Predicts where the removed gem will land in mGemList's sort order. It returns false if the
    /// slot cell, its slot item or the gem is missing.
    /// </summary>
    private bool CheckUnlayTween(int slotIndex, int packIndex, out Vector3 fromPos, out Vector3 toPos)
    {
        fromPos = Vector3.zero;
        toPos = Vector3.zero;
        if (mUnlayReEquipIndex != mCurSelectEquipIndex)
        {
            return false;
        }
        if (GemView == null || GemSlotView == null)
        {
            return false;
        }

        DlgGridCell slotCell = GemSlotView.GetCell(slotIndex);
        //起始位置
        if (slotCell == null)
        {
            return false;
        }
        fromPos = slotCell.transform.position;

        DlgGemSlotItem slotItem = slotCell.GetComponent<DlgGemSlotItem>();
        if (slotItem == null)
        {
            return false;
        }

        //根据gemslot得到对应的宝石物品
        UEIvtrGem gem = slotItem.IvtrItem as UEIvtrGem;
        if (gem == null)
        {
            return false;
        }
        int firstLessIndex = -1;

        //根据物品确定向背包停留位置
        for (int i = 0; i < mGemList.Count; ++i)
        {
            //同等级但背包位置靠后，或宝石等级更低
            if ((mGemList[i].Slot >= packIndex && mGemList[i].Gem.GemLevel == gem.GemLevel) ||
                mGemList[i].Gem.GemLevel < gem.GemLevel)
            {
                firstLessIndex = i;
                break;
            }
        }

        //找到gem的界面对应停留点
        if (firstLessIndex == -1)
        {
            // No entry ranks after the gem, so it lands past the end of the list.
            toPos = GemView.GetNextPos(false);
        }
        else
        {
            DlgGridCell cell = GemView.GetCell(firstLessIndex);
            if (cell != null)
            {
                toPos = cell.transform.position;
            }
        }

        return true;
    }

    /// <summary>
    /// Refreshes the equipment cell's slot display. The slot grid is rebuilt only if that equipment
    /// is selected, and the gem list is always rebuilt because the pack contents changed.
    /// </summary>
    private void ResultRefreshUI(int equipIndex)
    {
        if (EquipView != null)
        {
            DlgGridCell cellTar = EquipView.GetCell(equipIndex);
            if (cellTar != null)
            {
                DlgGemEquipItem item = cellTar.GetComponent<DlgGemEquipItem>();
                if (item != null)
                {
                    item.RefreshGemSlot();
                }
            }
        }
        if (equipIndex == mCurSelectEquipIndex)
        {
            RefreshInlayInfo();
        }
        RefreshGem();
    }

    /// <summary>
    /// Out-of-range indices are ignored; a valid one is selected in the grid.
    /// </summary>
    public void SelectEquip(int index)
    {
        if (EquipView != null)
        {
            if (index < 0 || index >= EquipView.GetCellCount())
            {
                return;
            }
            EquipView.SelectCell(index, true);
        }
    }



    /// <summary>
    /// Rebuilds mAllGemList, then marks each equipment cell that some pack gem could be inlaid
    /// into, but only if the inlay cost is affordable. The panel's tab cell and
    /// UERedPointGemInlay.GEM_INLAY_RED get the combined result.
    /// </summary>
    private void RefreshRedPoint()
    {
        bool treasureEnough = false;
        if (EquipView == null)
        {
            return;
        }

        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure != null)
        {
            treasureEnough = treasure.CheckMoney(mInlayMoney, false);
        }
        mAllGemList.Clear();

        UEInventory package = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        for (int i = 0; i < package.GetSize(); ++i)
        {
            UEIvtrItem item = package.GetItem(i);
            if (item != null && item is UEIvtrGem)
            {
                mAllGemList.Add(item as UEIvtrGem);
            }
        }

        bool redPoint = false;
        bool redPointCur = false;
        UEIvtrEquip equip = null;
        DlgGridCell cell = null;
        package = UEGlobal.GetHostEquipment();
        if (package != null)
        {
            for (int i = 0; i < package.GetSize(); ++i)
            {
                redPointCur = false;
                equip = package.GetItem(i) as UEIvtrEquip;
                cell = EquipView.GetCell(i);
                if (cell != null)
                {
                    if (treasureEnough)
                    {
                        for (int j = 0; j < mAllGemList.Count; ++j)
                        {
                            //查找是否能镶嵌
                            if (CanInlay(equip, mAllGemList[j]))
                            {
                                redPoint = true;
                                redPointCur = true;
                                break;
                            }
                        }
                    }

                    cell.ShowRedPoint(redPointCur);
                    if (IsShowRedPoint != null && i < IsShowRedPoint.Length && IsShowRedPoint[i] != redPointCur)
                    {
                        IsShowRedPoint[i] = redPointCur;
                        //红点变化，刷新
                        if (i == mCurSelectEquipIndex && !isLayTween)
                        {
                            ResultRefreshUI(i);
                        }
                    }
                }
            }

            //子窗口主页面
            DlgEquipMain equipMain = UEGlobal.GetUIMan().GetDialog<DlgEquipMain>();
            if (equipMain != null)
            {
                DlgGridCell tab = equipMain.GetTabCell(DlgEquipMain.ChildPanelEnum.gem);
                if (tab != null)
                {
                    tab.ShowRedPoint(redPoint);
                }
            }
            //一级菜单
            UERedPointGemInlay.GEM_INLAY_RED = redPoint;
        }
    }

    /// <summary>
    /// Unlike CheckInlayCondition, this also requires a free slot; equipment whose every slot holds
    /// a gem never gets a red point.
    /// </summary>
    private bool CanInlay(UEIvtrEquip equip, UEIvtrGem gem)
    {
        if (equip == null || gem == null)
        {
            return false;
        }

        if (equip.GetSlotNum() == equip.GetNowGemNum())
        {
            return false;
        }

        if (!CheckInlayCondition(equip, gem))
        {
            return false;
        }
        return true;
    }

    protected override void Tick()
    {
        base.Tick();
        if (mRedCounter != null)
        {
            // Frame time is fed to the counter in milliseconds; each time it reports completion,
            // red points are recomputed and the counter is reset.
            uint tick = (uint)(Time.deltaTime * 1000);
            if (mRedCounter.IncCounter(tick))
            {
                //计时完成刷新红点
                RefreshRedPoint();
                mRedCounter.Reset();
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        mGemList.Clear();
        mGemList = null;
        mGemCellList.Clear();
        mGemCellList = null;
        mAllGemList.Clear();
        mAllGemList = null;
        IsShowRedPoint = null;
    }
}
