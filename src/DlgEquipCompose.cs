/*
 * Drives an equipment-composing dialog built on NGUI widgets. OnInit loads the tier list and wires
 * the callbacks, then RefreshData builds the tier list, the equipment list of the current tier,
 * the material slots and the bag list. Picking a tier refills the equipment list. Picking an
 * equipment sets mSelectEssence, after which RefreshMaterial fills mMatrialList and
 * isEnoughMatrial, and RefreshBagEquip lists matching pack items. ComposeHandler relies on the
 * state RefreshMaterial left behind and sends the request; ComposeResult then animates the slots.
 * Separately, Tick re-checks the red-point hints about every 500 ms.
 */
using System.Collections.Generic;
using UnityEngine;


public class DlgEquipCompose : DlgPanel
{
    public DlgScrollView _typeView;
    public DlgScrollView _equipView;
    public UILabel _equipName;
    public DlgScrollView _bagView;

    public DlgSimpleGridView _materialView;
    public DlgButton _composeEquipBtn;
    public DlgButton _composeBtn;
    public DlgCheckBox _typeCheck;
    public UILabel _moneyLabel;
    public GameObject _effectNode;
    public UIPlayTween _playTween;
    /// <summary>
    /// Resource path of the effect that ComposeTweenResult attaches under _effectNode once the
    /// compose tween finishes.
    /// </summary>
    public string _effectPath = "Effect&UI&Prefabs&UI_DianJin_Jin_BaoGuang";
    
    /// <summary>
    /// Its checked state is passed to CheckComposeCondition by RefreshMaterial. RefreshMaterial
    /// shows it only when the standard materials are not met.
    /// </summary>
    public DlgCheckBox MaterialCheckbox;
    
    //// 当前子装数据
    private UEEqiupForgeMan.EQUIP_LEVEL_ID mCurrentData;
    // 类型列表
    private List<UEEqiupForgeMan.EQUIP_LEVEL_ID> mEquipTypeList;
    //// 合成物品列表
    private List<UEEqiupForgeMan.COMPOSE_MATERIAL> mMatrialList = new List<UEEqiupForgeMan.COMPOSE_MATERIAL>();
    //// 装备子装列表
    private List<EQUIPMENT_ESSENCE> tempEssenceList;
    private UEHostPlayer hostplayer;
    //// 当前选择的合成装备物体
    private DlgGridCell mSelectCell;
    //// 当前选择的合成装备数据
    private EQUIPMENT_ESSENCE mSelectEssence;

    /// <summary>
    /// Equipment pack, fetched again on every RefreshData and scanned by RefreshBagEquip for items
    /// of the selected id.
    /// </summary>
    private UEInventory mBagInventory;

    /// <summary>
    /// Inventory item on _composeEquipBtn. RefreshMaterial gives it a preview item of the selected
    /// equipment, and ComposeEquipClick shows that item's hover.
    /// </summary>
    private DlgInventoryItem mDlgItem;
    /// <summary>
    /// Throttles the red-point checks in Tick. It is created in OnInit after RefreshData, which is
    /// why Tick tests it for null.
    /// </summary>
    private UECounter counter;
    /// <summary>
    /// Raised by OnMaterialCheck just before RefreshMaterial and lowered once the cells are built.
    /// onCreateMaterialCell therefore plays per-cell tweens only on that one refresh.
    /// </summary>
    private bool mCheckMaterial;
    /// <summary>
    /// Gate read by ComposeHandler and written only by RefreshMaterial. It starts true.
    /// </summary>
    private bool isEnoughMatrial = true;

    /// <summary>
    /// Default slot sprites, indexed by the slot number found in OnCreateEquipCell. That loop stops
    /// before 10, so ten entries are needed.
    /// </summary>
    public string[] EQUIP_DEFAULT = new string[]
    {
        "equip_WuQi_ico_default",
        "equip_MaoZi_ico_default",
        "equip_HuJian_ico_default",
        "equip_HuWan_ico_default",
        "equip_ShangYi_ico_default",
        "equip_KuZi_ico_default",
        "equip_XieZi_ico_default",
        "equip_XiangLian_ico_default",
        "equip_JieZhi_ico_default",
        "equip_JieZhi_ico_default"
    };

    /// <summary>
    /// Pairs a matching pack item with its pack slot, so the hover opened from the bag list can
    /// refer to that exact slot.
    /// </summary>
    public struct BAG_EQUIP_ITEM
    {
        public int packIndex;
        public UEIvtrItem ivtrEquip;
    }

    //// 背包中满足合成条件的装备
    private List<BAG_EQUIP_ITEM> PackEquipList = new List<BAG_EQUIP_ITEM>();

    #region 初始化
    /// <summary>
    /// _materialView is initialised before RefreshData because RefreshMaterial reads its cell list.
    /// mCurrentData is also set first, so RefreshEquip has a tier to load.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        mEquipTypeList = UEEqiupForgeMan.GetInstance().GetMatchEquip();
        hostplayer = UEGlobal.GetHostPlayer();
        _composeBtn.SetOnClickCallback(ComposeHandler);
        _composeEquipBtn.SetOnClickCallback(ComposeEquipClick);
        _materialView.Init(null, OnSelectCell);
        _materialView.UpdateView();
        _typeCheck.SetOnCheckCallback(OnCheck);
        mDlgItem = _composeEquipBtn.GetComponent<DlgInventoryItem>();
        MaterialCheckbox.SetOnCheckCallback(OnMaterialCheck);
        mCurrentData = UEEqiupForgeMan.GetInstance().GetComposeDefaultType();
        RefreshData();
        counter = new UECounter();
        counter.period = 500;
    }

    /// <summary>
    /// Rebuilds every list from the current tier and selection, then resets the layout to show the
    /// equipment list with _typeCheck unchecked.
    /// </summary>
    public void RefreshData()
    {
        mBagInventory = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        _typeView.Init(mEquipTypeList.Count, OnCreateTypeCell, OnSelectTypeCell);
        _typeView.UpdateView();

        RefreshEquip();
        RefreshMaterial();
        RefreshBagEquip();

        _typeView.Show(false);
        _equipView.Show(true);
        _typeCheck.SetChecked(false,false);
    }

    /// <summary>
    /// The checkbox flips between the tier list (checked) and the equipment list (unchecked).
    /// </summary>
    private void OnCheck(bool isChecked)
    {
        _typeView.Show(isChecked);
        _equipView.Show(!isChecked);
    }

    /// <summary>
    /// The argument is ignored because RefreshMaterial reads MaterialCheckbox.IsChecked() itself.
    /// The flag only enables the per-cell swap tween for this refresh.
    /// </summary>
    private void OnMaterialCheck(bool isChecked)
    {
        mCheckMaterial = true;
        RefreshMaterial();
    }

    private void OnCreateTypeCell(DlgGridCell item, int index)
    {
        UILabel typeName = item.GetCellComponent<UILabel>(0);
        typeName.text = mEquipTypeList[index].name;
    }

    /// <summary>
    /// Switches tier and rebuilds the equipment list, then unchecks _typeCheck, the toggle whose
    /// OnCheck callback swaps the two lists.
    /// </summary>
    private void OnSelectTypeCell(DlgGridCell item, int index)
    {
        mCurrentData = mEquipTypeList[index];
        RefreshEquip();
        _typeCheck.SetChecked(false,true);
    }

    #region 装备部分
    /// <summary>
    /// When GetProfessionEquip returns null, _equipView keeps whatever it showed before.
    /// </summary>
    private void RefreshEquip()
    {
        tempEssenceList = UEEqiupForgeMan.GetInstance().GetProfessionEquip(mCurrentData);
        if (tempEssenceList == null)
        {
            return;
        }
        _equipView.Init(tempEssenceList.Count, OnCreateEquipCell, OnSelectEquipCell);
        _equipView.UpdateView(0);
    }

    private void OnCreateEquipCell(DlgGridCell item, int index)
    {
        // Guards against cells created beyond the end of tempEssenceList.
        if (tempEssenceList == null || tempEssenceList.Count == 0 || tempEssenceList.Count <= index)
        {
            return;
        }
        DlgEquipComposeItem equipComposeItem = item.gameObject.GetComponent<DlgEquipComposeItem>();
        if (equipComposeItem == null)
        {
            return;
        }

        equipComposeItem._nameLabel.text = tempEssenceList[index].name;
        equipComposeItem._nameLabel.color = UEUtility.GetQualityColor32(tempEssenceList[index].item_prop.item_quality);

        // Stored on the cell so OnSelectEquipCell can recover the essence without an index lookup.
        equipComposeItem.Essence = tempEssenceList[index];

        // Uses the lowest slot bit set in equip_mask. For example, a mask of 0b100 fails at slots
        // 0 and 1, matches at bit 2 and shows EQUIP_DEFAULT[2].
        for (EQUIPMENT_SLOT i = EQUIPMENT_SLOT.WEAPON; (int) i < 10; i++)
        {
            if ((tempEssenceList[index].equip_mask & (1 << (int) i)) != 0)
            {
                equipComposeItem.EquipMaskSprite.spriteName = EQUIP_DEFAULT[(int) i];
                break;
            }
        }
    }

    /// <summary>
    /// Reads the Essence stored by OnCreateEquipCell and makes it the current selection, then
    /// refreshes the materials and the bag list for it.
    /// </summary>
    private void OnSelectEquipCell(DlgGridCell item, int index)
    {
        if(mSelectCell!=null && mSelectCell!=item)
        {
            mSelectCell.Selected = false;
            mSelectCell = item;
        }
        DlgEquipComposeItem compose = item.gameObject.GetComponent<DlgEquipComposeItem>();
        mSelectEssence = compose.Essence;
        RefreshMaterial();
        RefreshBagEquip();
    }
    #endregion

    #region 合成
    //刷新合成材料
    public void RefreshMaterial()
    {
        // With no selection, every material slot is blanked and the cost shows 0. The cells stay
        // active in this case, unlike the hiding done further down.
        List<DlgGridCell> cells = _materialView.GetCellList();
        if (mSelectEssence == null)
        {
            _equipName.gameObject.SetActive(false);
            _composeEquipBtn.Show(false);
            for (int i = 0; i < cells.Count; i++)
            {
                UISprite iconSprite = cells[i].GetCellComponent<UISprite>(0);
                if (iconSprite != null)
                {
                    iconSprite.gameObject.SetActive(false);
                }

                UISprite iconAddMask = cells[i].GetCellComponent<UISprite>(2);
                if (iconAddMask != null)
                {
                    iconAddMask.gameObject.SetActive(false);
                }

                UILabel countLabel = cells[i].GetCellComponent<UILabel>(1);
                if (countLabel != null)
                {
                    countLabel.text = string.Empty;
                }

                UISprite lvSprite = cells[i].GetCellComponent<UISprite>(3);
                if (lvSprite != null)
                {
                    lvSprite.gameObject.SetActive(false);
                }
            }
            _moneyLabel.text = "0";
            return;
        }
        _moneyLabel.text = mSelectEssence.money_compose.ToString();
        _equipName.gameObject.SetActive(true);
        _composeEquipBtn.Show(true);
        _equipName.text = mSelectEssence.name;
        _equipName.color = UEUtility.GetQualityColor32(mSelectEssence.item_prop.item_quality);
        // Preview item for the compose button, built from the selected id with 0 as its second
        // argument.
        UEIvtrEquip newEquip = new UEIvtrEquip(mSelectEssence.id, 0);
        if (mDlgItem != null)
        {
            mDlgItem.SetItem(newEquip);
        }
        
        DATA_TYPE dataType;
        // If no compose config is found, the method stops here. The header then shows the new
        // equipment while mMatrialList, isEnoughMatrial and the material cells keep what the last
        // full refresh set.
        EQUIPMENT_COMPOSE_CONFIG composeConfig = UEGlobal.GetGame().DataMan.GetData(mSelectEssence.compose_conf_id, ID_SPACE.ID_SPACE_CONFIG, out dataType) as EQUIPMENT_COMPOSE_CONFIG;
        if (composeConfig == null)
        {
            return;
        }


        // The old count is taken before Clear, because the slot tween below is chosen by comparing
        // old and new counts.
        int listCount = mMatrialList.Count;
        mMatrialList.Clear();
        
        bool isStandardMatrial = false;
        bool TempEnoughMatrial = false;
        bool checkSucc = false;

        // Fills mMatrialList and the three flags. The third argument is true here and false in the
        // red-point checks.
        UEEqiupForgeMan.GetInstance().CheckComposeCondition(mSelectEssence, MaterialCheckbox.IsChecked(), true, ref mMatrialList,
            ref isStandardMatrial, ref TempEnoughMatrial, ref checkSucc);
        
        MaterialCheckbox.Show(!isStandardMatrial);

        // Enough means the standard materials are met. Failing that, when the checkbox is ticked,
        // TempEnoughMatrial decides. For example, standard false, box ticked and Temp true gives
        // true; with the box unticked it stays false.
        isEnoughMatrial = isStandardMatrial;
        if (!isStandardMatrial && MaterialCheckbox.IsChecked())
        {
            isEnoughMatrial = TempEnoughMatrial;
        }
        
        // Only as many cells as there are materials stay visible; the rest are hidden.
        for (int i = 0; i < cells.Count; i++)
        {
            if (i < mMatrialList.Count)
            {
                onCreateMaterialCell(cells[i], i);
                cells[i].gameObject.SetActive(true);
            }
            else
            {
                cells[i].gameObject.SetActive(false);
            }
        }

        //播放动画
        mCheckMaterial = false;
        // The slot layout tween plays only when the material count changed. For example, going
        // from 2 to 3 plays group 2, from 3 to 2 plays group 1, and from 0 to 2 plays group 1. Any
        // change away from 2 or 3 also plays, by the old count.
        if (mMatrialList.Count != listCount)
        {
            _playTween.StopAll();
            _playTween.onFinished.Clear();

            if (listCount == 2 || (listCount == 0 && mMatrialList.Count == 3))
            {
                _playTween.tweenGroup = 2;
                _playTween.ResetTween();
                _playTween.Play();
            }
            if (listCount == 3 || (listCount == 0 && mMatrialList.Count == 2))
            {
                _playTween.tweenGroup = 1;
                _playTween.ResetTween();
                _playTween.Play();
            }
        }
    }

    /// <summary>
    /// Lists pack items whose Tid equals the selected essence id, keeping each slot index. The list
    /// is empty when nothing is selected or there is no pack.
    /// </summary>
    public void RefreshBagEquip()
    {
        PackEquipList.Clear();
        if (mSelectEssence!=null && mBagInventory!=null)
        {
            for (int i = 0; i < mBagInventory.GetSize(); i++)
            {
                UEIvtrItem ivtrEquip = mBagInventory.GetItem(i);
                if (ivtrEquip == null)
                {
                    continue;
                }
                if (ivtrEquip.Tid == mSelectEssence.id)
                {
                    BAG_EQUIP_ITEM tempEquipItem;
                    tempEquipItem = new BAG_EQUIP_ITEM();
                    tempEquipItem.packIndex = i;
                    tempEquipItem.ivtrEquip = ivtrEquip;
                    PackEquipList.Add(tempEquipItem);
                }
            }
        }

        _bagView.Init(PackEquipList.Count, OnCreateBagItemCell, OnSelectBagItemCell);
        _bagView.UpdateView();
    }
    #endregion

    #region 点击事件
    //点击合成装备
    private void ComposeEquipClick()
    {
        // Shows the hover of the preview item that RefreshMaterial put into mDlgItem.
        if (mSelectEssence!=null)
        {
            UIUtility.ShowIvtrItemHover(mDlgItem.IvtrItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
        }
    }

    /// <summary>
    /// Fills a bag cell from PackEquipList, which RefreshBagEquip rebuilt just before calling Init.
    /// </summary>
    private void OnCreateBagItemCell(DlgGridCell item, int index)
    {
        DlgInventoryItem itemCell = item.GetComponent<DlgInventoryItem>();
        if (itemCell == null)
        {
            return;
        }
        itemCell.SetItem(PackEquipList[index].ivtrEquip);
    }

    /// <summary>
    /// Passes the pack slot so the hover treats the item as one the player owns.
    /// </summary>
    private void OnSelectBagItemCell(DlgGridCell item, int index)
    {
        UIUtility.ShowIvtrItemHover(PackEquipList[index].ivtrEquip, DlgEquipHover.From.OtherOwnEquip, EQUIPMENT_SLOT.INVALID, PackEquipList[index].packIndex);
    }

    /// <summary>
    /// Cell components by index: 0 is the icon, 1 the count label, 2 the mask sprite and 3 the
    /// level badge.
    /// </summary>
    private void onCreateMaterialCell(DlgGridCell item, int index)
    {
        UISprite iconSprite=  item.GetCellComponent<UISprite>(0);
        UILabel countLabel = item.GetCellComponent<UILabel>(1);
        UISprite iconAddMask = item.GetCellComponent<UISprite>(2);
        UISprite levelSprite = item.GetCellComponent<UISprite>(3);
        if (iconSprite != null)
        {
            iconSprite.gameObject.SetActive(true);
            iconSprite.spriteName = mMatrialList[index].requireItem.GetIconName();
        }

        if (iconAddMask != null)
        {
            // Plays the cell's swap tween only on a checkbox refresh and only when the material
            // icon differs from what the mask showed before. That old sprite name is what makes a
            // change detectable.
            if (mCheckMaterial)
            {
                if (iconAddMask.spriteName != mMatrialList[index].requireItem.GetIconName())
                {
                    UEUITools.PlayTween(item.gameObject, 10, true, false);
                }
            }
            iconAddMask.spriteName = mMatrialList[index].requireItem.GetIconName();
        }

        if (countLabel != null)
        {
            countLabel.gameObject.SetActive(true);
            // Shows held over needed, for example "1/2", in red when short. Otherwise the label
            // uses the item's name color.
            countLabel.text = string.Format("{0}/{1}", mMatrialList[index].bagCount, mMatrialList[index].needCount);
            if (mMatrialList[index].bagCount < mMatrialList[index].needCount)
            {
                countLabel.color = Color.red;
            }
            else
            {
                countLabel.color = mMatrialList[index].requireItem.GetNameColor();
            }
        }

        if (levelSprite != null)
        {
            uint levelPathId = mMatrialList[index].requireItem.GetLevelPathId();
            // A level path id of 0 means no badge, so the sprite is hidden.
            if (levelPathId == 0)
            {
                levelSprite.gameObject.SetActive(false);
            }
            else
            {
                levelSprite.gameObject.SetActive(true);
                levelSprite.spriteName = UIUtility.GetSpNameById(levelPathId);
            }
        }

    }

    /// <summary>
    /// Checks, in order, the selection, the money for money_compose, then isEnoughMatrial. It then
    /// sends the tids of every listed material with the target id.
    /// </summary>
    private void ComposeHandler()
    {
        if (mSelectEssence==null)
        {
            return;
        }
        if (UEGlobal.GetHostTreasure() == null || !UEGlobal.GetHostTreasure().CheckMoney(mSelectEssence.money_compose, true))
        {
            return;
        }
        if (!isEnoughMatrial)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("COMPOSE_NOTENOUGH_MATRIAL"),DlgTipMan.MessageType.ERROR,false);
            return;
        }
        uint[] materialTids = new uint[mMatrialList.Count];
        for (int i = 0; i < mMatrialList.Count; i++)
        {
            materialTids[i] = mMatrialList[i].requireItem.Tid;
        }
        UEC2SCmd.CmdEquipCompose(mSelectEssence.id, materialTids);
    }

    /// <summary>
    /// Reads mSelectEssence.id directly, so it expects a selection to exist. Two materials use
    /// tween group 4 and three use group 3; any other count keeps the current group.
    /// </summary>
    public void ComposeResult(uint tid)
    {
        if (tid == mSelectEssence.id)
        {
            _playTween.StopAll();
            if (mMatrialList.Count == 2)
            {
                _playTween.tweenGroup = 4;
            }
            else if (mMatrialList.Count == 3)
            {
                _playTween.tweenGroup = 3;
            }

            // Mask sprites are shown for the duration of the tween and hidden again by
            // ComposeTweenResult.
            for (int i = 0; i < _materialView.GetCellCount(); i++)
            {
                UISprite iconAddMask = _materialView.GetCell(i).GetCellComponent<UISprite>(2);
                if (iconAddMask != null)
                {
                    iconAddMask.gameObject.SetActive(true);
                }
            }
            _playTween.ResetTween();
            _playTween.onFinished.Clear();
            // Clearing onFinished first keeps exactly one ComposeTweenResult callback per compose.
            _playTween.onFinished.Add(new EventDelegate(ComposeTweenResult));
            _playTween.Play();
            // Refreshes the counts after the compose. If the material count changes,
            // RefreshMaterial stops this tween and plays a layout tween instead.
            RefreshMaterial();
        }
    }

    /// <summary>
    /// Finish callback of the compose tween: it resets the tween, hides the masks and then spawns
    /// the _effectPath effect.
    /// </summary>
    private void ComposeTweenResult()
    {
        _playTween.ResetTween();
        for (int i = 0; i < _materialView.GetCellCount(); i++)
        {
            UISprite iconAddMask = _materialView.GetCell(i).GetCellComponent<UISprite>(2);
            if (iconAddMask != null)
            {
                iconAddMask.gameObject.SetActive(false);
            }
        }

        UEGlobal.AddUIEffect(_effectPath, _effectNode.transform, null);
    }

    public void OnSelectCell(DlgGridCell cell, int index)
    {
        // Ignores clicks on slots that have no material behind them.
        if (index >= 0 && mMatrialList.Count > 0 && index < mMatrialList.Count)
        {
            UIUtility.ShowIvtrItemHover(mMatrialList[index].requireItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
        }
    }
    #endregion
    #endregion

    #region 红点检查
    protected override void Tick()
    {
        base.Tick();
        // Converts seconds to milliseconds to match the counter's 500 period, so the checks run
        // about twice a second.
        uint deltaTime = (uint)(Time.deltaTime * 1000);
        if (counter!=null && counter.IncCounter(deltaTime))
        {
            CheckEquipList();
            CheckOther();
        }
    }

    /// <summary>
    /// Marks each equipment cell of the current tier. It does nothing when the tier's level is
    /// above GetDefaultEquipLv.
    /// </summary>
    private void CheckEquipList()
    {
        if (tempEssenceList == null || mCurrentData==null)
        {
            return;
        }

        int defaultLv = UEEqiupForgeMan.GetInstance().GetDefaultEquipLv();
        if (mCurrentData.level > defaultLv)
        {
            return;
        }

        // Passed as null and reused across the loop. With false as the third argument, the
        // material list is presumably not needed.
        List<UEEqiupForgeMan.COMPOSE_MATERIAL> tempList = null;
        bool isStandardMatrial = false;
        bool TempEnoughMatrial = false;
        bool checkSucc = false;

        for (int i = 0; i < tempEssenceList.Count; i++)
        {
            UEEqiupForgeMan.GetInstance().CheckComposeCondition(tempEssenceList[i],true,false, ref tempList,
            ref isStandardMatrial, ref TempEnoughMatrial, ref checkSucc);
            // Cells are matched to tempEssenceList by position; missing cells are skipped.
            DlgGridCell gridCell = _equipView.GetCell(i);
            if (gridCell == null)
            {
                continue;
            }
            // Red point only when the materials pass (standard or alternate), checkSucc is true
            // and IsBetterEquipment agrees. Every other path clears it.
            if (isStandardMatrial || TempEnoughMatrial)
            {
                if (checkSucc)
                {
                    if (UERedPointEquipCompose.IsBetterEquipment(tempEssenceList[i]))
                    {
                        gridCell.ShowRedPoint(true);
                    }
                    else
                    {
                        gridCell.ShowRedPoint(false);     
                    }
                }
                else
                {
                    gridCell.ShowRedPoint(false);
                }
            }
            else
            {
                gridCell.ShowRedPoint(false);
            }
        }
    }

    /// <summary>
    /// Marks tier cells and _typeCheck. Tiers above the default level are cleared. Otherwise the
    /// first qualifying equipment lights the tier and ends its loop; if none qualifies, the last
    /// equipment checked leaves the cell cleared.
    /// </summary>
    private void CheckOther()
    {
        int defaultLv = UEEqiupForgeMan.GetInstance().GetDefaultEquipLv();

        List<UEEqiupForgeMan.EQUIP_LEVEL_ID> equipList = UEEqiupForgeMan.GetInstance().EquipList;
        if (equipList == null)
        {
            return;
        }
        bool checkMask = false;
        for (int i = 0; i < equipList.Count; i++)
        {
            if (equipList[i].level > defaultLv)
            {
                TypeViewCellRedPoint(i, false);
            }
            else
            {
                // Local list that hides the field of the same name, so the equipment list of the
                // current tier is not disturbed.
                List<EQUIPMENT_ESSENCE> tempEssenceList = UEEqiupForgeMan.GetInstance().GetProfessionEquip(equipList[i]);
                if (tempEssenceList == null)
                {
                    continue;
                }
                List<UEEqiupForgeMan.COMPOSE_MATERIAL> tempList = null;
                bool isStandardMatrial = false;
                bool TempEnoughMatrial = false;
                bool checkSucc = false;

                for (int j = 0; j < tempEssenceList.Count; j++)
                {
                    UEEqiupForgeMan.GetInstance().CheckComposeCondition(tempEssenceList[j],true,false, ref tempList,
               ref isStandardMatrial, ref TempEnoughMatrial, ref checkSucc);
                    if (isStandardMatrial || TempEnoughMatrial)
                    {
                        if (checkSucc)
                        {
                            if (UERedPointEquipCompose.IsBetterEquipment(tempEssenceList[j]))
                            {
                                TypeViewCellRedPoint(i, true);
                                // checkMask lights _typeCheck only for a qualifying tier other
                                // than the one already shown.
                                if (mCurrentData != null && (equipList[i].id != mCurrentData.id))
                                {
                                    checkMask = true;
                                }
                                break;
                            }
                            else
                            {
                                TypeViewCellRedPoint(i, false);  
                            }
                        }
                        else
                        {
                            TypeViewCellRedPoint(i, false);  
                        }
                    }
                    else
                    {
                        TypeViewCellRedPoint(i, false);  
                    }
                }
            }
        }

        if (_typeCheck!=null)
        {
            _typeCheck.ShowRedPoint(checkMask);
        }
    }

    /// <summary>
    /// Red-point helper for the tier list that tolerates a missing view or cell.
    /// </summary>
    private void TypeViewCellRedPoint(int index,bool isShow)
    {
        if (_typeView != null)
        {
            DlgGridCell gridCell = _typeView.GetCell(index);
            if (gridCell != null)
            {
                gridCell.ShowRedPoint(isShow);
            }
        }
    }
    #endregion

    #region 外部传入
    /// <summary>
    /// Treats str as an equipment id. It searches the tiers in order and stops at the first tier
    /// containing that id. For example, "57" found at position 3 of tier 1 loads tier 1, then
    /// selects and scrolls to cell 3.
    /// </summary>
    public override void OperateCall(string str)
    {
        base.OperateCall(str);
        
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        int param;
        if(int.TryParse(str, out param) && mEquipTypeList!=null)
        {
            int index=-1;
            int typeIndex=-1;
            for (int i = 0; i < mEquipTypeList.Count; i++)
            {
                // GetProfessionEquip can return null, as RefreshEquip checks; such tiers are
                // skipped.
                List<EQUIPMENT_ESSENCE> tempEssenceList = UEEqiupForgeMan.GetInstance().GetProfessionEquip(mEquipTypeList[i]);
                if (tempEssenceList == null)
                {
                    continue;
                }
                for (int j = 0; j < tempEssenceList.Count; j++)
                {
                    if (tempEssenceList[j].id == param)
                    {
                        index = j;
                        break;
                    }
                }
                if (index !=-1)
                {
                    typeIndex = i;
                    break;
                }
            }
            

            // Both indices must be set. Non-numeric or unmatched input leaves the dialog
            // unchanged.
            if(index!=-1 && typeIndex!=-1)
            {
                mCurrentData = mEquipTypeList[typeIndex];
                RefreshEquip();
                if (_equipView!=null)
                {
                    _equipView.SelectCell(index, true);
                    _equipView.ScrollToCell(index);
                }
            }
        }
    }
#endregion

    /// <summary>
    /// Drops the list references once the panel is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        mEquipTypeList = null;
        tempEssenceList = null;
        mMatrialList = null;
    }
}
/// <summary>
/// Component on each equipment cell. OnCreateEquipCell fills it and OnSelectEquipCell reads Essence
/// from it.
/// </summary>
public class DlgEquipComposeItem : MonoBehaviour
{
    public UILabel _nameLabel;
    public UISprite EquipMaskSprite;
    public EQUIPMENT_ESSENCE Essence;
}
