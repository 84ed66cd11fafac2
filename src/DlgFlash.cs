/*
 * Lists the host player's weapon flash levels and shows, for the selected one, its
 * equipment-enhance and gem requirements, its progress and the action that fits its state. OnInit
 * builds the list from the profession's settings and drops entries the player level has not
 * reached. It then wires the buttons and preselects a level. Selecting a cell rebuilds the detail
 * area starting from ResetContent. Each level's state comes from comparing its lv with the
 * player's ServerEffectLvl (in use), MaxActiveEffectLvl (unlocked) and MaxEffectLvl (requirements
 * met). The unlock and use buttons send commands to the server and hide themselves; RefreshUI and
 * UpdateScrollCellState redraw the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgFlash : DlgPanel
{
    public static bool IsQuickAction = false;
    #region 控件
    public DlgScrollView _scrollView;

    public UILabel _flashName;//闪系名字

    public UILabel _equipDes1;//装备强化条件

    public UILabel _equipDes2;//装备强化条件(已激活时显示)

    public UILabel _gemDes1;//魔石等级要求(强化装备已满足条件时显示)

    public UILabel _gemDes2;//魔石等级要求（魔石开启时显示)

    public GameObject _equipCheckMark;//强化条件已满足的钩钩标记

    public GameObject _gemCheckMark;//魔石条件已满足的钩钩标记

    public UILabel _progressEquip;//装备强化进度显示

    public UISlider _equipSlider;//装备强化进度条

    public UILabel _progressGem;//魔石进度显示

    public UISlider _gemSlider;//魔石进度条

    public DlgButton _enhanceEquipBtn;//前往装备强化界面按钮

    public DlgButton _enhanceGemBtn;//前往魔石界面按钮

    public GameObject _forgeRoot; //有进度条的界面的根节点

    public DlgButton _unlockBtn;//解锁按钮

    public DlgButton _useBtn;//使用按钮

    public GameObject _usingObj;//使用中按钮(替换为使用中三个字)

    public DlgWeaponPreivew _weaponPreview;

    /// <summary>
    /// Entries shown in the list; cell index i shows _data[i].
    /// </summary>
    private List<UEWeaponEnhanceConf.WeaponEnhanceSetting> _data;

    private int curReinforceLv;//前往强化界面前记录的 当前强化等级
    private int curGemLv;//前往魔石界面前记录的 当前魔石等级

    #endregion

    /// <summary>
    /// Index of the selected entry in _data. It stays -1 until a cell is selected, and
    /// OnSelectScrollCell's range test ignores -1.
    /// </summary>
    private int curIndex = -1;

    public override void OnInit()
    {
        base.OnInit();
        ResetContent();
        _data = UEGlobal.GetProfWeaponEnhanceSetting(UEGlobal.GetHostPlayer().Profession);
        if (_data == null || _data.Count < 1)
        {
            return;
        }

        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        if (config == null)
        {
            return;
        }

        // 玩家等级小于解锁等级，不显示强化条目
        int playerLevel = UEGlobal.GetHostPlayerLevel();
        // The loop walks backwards so that RemoveAt never shifts an entry not yet checked. Entry i
        // needs the player level stored in unlock_effect_required_player_lvl[i]. An entry with no
        // slot in that table is dropped; e.g. with a three-level table, every entry from index 3
        // on is removed.
        for (int i = _data.Count - 1; i >= 0; i--)
        {
            // 索引应从零开始
            if (i >= config.unlock_effect_required_player_lvl.Length || playerLevel < config.unlock_effect_required_player_lvl[i])
            {
                _data.RemoveAt(i);
            }
        }

        // These levels feed the progress text and sliders; OnShow reads them again.
        curReinforceLv = GetCurEquipmentEnhanceLv();
        curGemLv       = GetCurEquipmentGemLv();

        if (_enhanceEquipBtn != null)
        {
            _enhanceEquipBtn.SetOnClickCallback(OpenReinforceUI);
        }
        if (_enhanceGemBtn != null)
        {
            _enhanceGemBtn.SetOnClickCallback(OpenGemUI);
        }
        if (_useBtn != null)
        {
            _useBtn.SetOnClickCallback(OnClickUseBtn);
        }
        if (_unlockBtn != null)
        {
            _unlockBtn.SetOnClickCallback(OnClickUnlockBtn);
        }

        if (_scrollView != null)
        {
            _scrollView.Init(_data.Count, OnCreateScrollCell, OnSelectScrollCell);
        }

        //默认选中当前激活武器
        int select = -1;
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            // Targets the first level not yet unlocked. If every reached level is already
            // unlocked, the next level is chosen. E.g. MaxEffectLvl 3 with MaxActiveEffectLvl 3
            // gives 4; MaxEffectLvl 3 with MaxActiveEffectLvl 2 gives 3.
            int curEffectLevel = hostPlayer.MaxEffectLvl;
            // 尽量挑选还未解锁的。
            if (hostPlayer.MaxEffectLvl == hostPlayer.MaxActiveEffectLvl)
            {
                ++curEffectLevel;
            }
            for (int i = 0; i < _data.Count; ++i)
            {
                if (_data[i].lv == curEffectLevel)
                {
                    select = i;
                    break;
                }
            }

            // Falls back to the last remaining entry, so a target level that was filtered out
            // selects the highest listed level. With an empty list this gives -1.
            if (select == -1)
            {
                // 如果选中索引没有找到, 默认选择最后一个被激活的
                select = _data.Count - 1;
            }
        }
        // select is -1 here when hostPlayer is null or the list is empty.
        if (_scrollView != null)
        {
            _scrollView.UpdateView(select);
            _scrollView.SelectAndScrollToCell(select, false, true);
        }
    }

    private void OpenGemUI()
    {
        // 判断等级解锁
        List<UIDataRedPointLevel> redPointLevelList = UIDataUtil.GetLstRedPointLevel();
        // The gem limit comes only from the first red-point level entry. Below its limitLv, an
        // error notice with that level is shown and no dialog opens.
        if (redPointLevelList != null && redPointLevelList.Count > 0)
        {
            UIDataGeneralLimit gem = UIDataUtil.GetGeneralLimit(redPointLevelList[0].gem_inlay);

            if (gem != null && UEGlobal.GetHostPlayerLevel() < gem.limitLv)
            {
                UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("WEAPON_FLASH_GEM_OPEN_LEVEL_HINT"), gem.limitLv), DlgTipMan.MessageType.ERROR, false);
                return;
            }
        }

        // Opens the equipment dialog on its gem child. OpenReinforceUI below does the same for the
        // enhance child, with no level check.
        DlgEquipMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgEquipMain>(false);
        if (dlg != null)
        {
            dlg.OpenChild(DlgEquipMain.ChildPanelEnum.gem);
        }
    }
    private void OpenReinforceUI()
    {
        DlgEquipMain dlg = UEGlobal.GetUIMan().OpenDialog<DlgEquipMain>(false);
        if (dlg != null)
        {
            dlg.OpenChild(DlgEquipMain.ChildPanelEnum.reinfore);
        }
    }

    private void OnClickUnlockBtn()
    {
        if (_data == null || curIndex >= _data.Count)
        {
            return;
        }

        // The button is hidden right after the click, so a second press cannot resend the unlock
        // for the same selection.
        if (_unlockBtn != null)
        {
            _unlockBtn.Hide();
        }
        // 发送解锁命令
        UEC2SCmd.CmdPlayerUnlockEffectLv(_data[curIndex].lv);
    }

    public void FocusOnFlash(int lv)
    {
        if (_scrollView != null)
        {
            // Maps a level to cell index lv - 1, so level 1 selects the first cell. This lines up
            // only while _data holds consecutive levels starting at 1.
            _scrollView.SelectAndScrollToCell(lv - 1, false, true);
        }
    }
    private void OnClickUseBtn()
    {
        if (_data == null || curIndex >= _data.Count)
        {
            return;
        }

        if (_scrollView != null)
        {
            for (int i = 0; i < _scrollView.GetCellCount(); i++)
            {
                DlgFlashCell cell = _scrollView.GetCell(i) as DlgFlashCell;
            }
        }

        // Same pattern as unlocking: the use button is hidden and the server is asked to make the
        // selected lv the one in use.
        if (_useBtn != null)
        {
            _useBtn.Hide();
        }
        // 用协议改变闪灵
        UEC2SCmd.CmdPlayerSwitchEffectLv(_data[curIndex].lv);
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    public void RefreshUI()
    {
        // curIndex of -1 passes this check, but OnSelectScrollCell's range test then does nothing.
        if (_data == null || curIndex >= _data.Count)
        {
            return;
        }

        // Rebuilds the detail area for the current selection. OnSelectScrollCell does not use
        // item, so null is passed.
        OnSelectScrollCell(null, curIndex);
    }

    public void UpdateScrollCellState()
    {
        if (_scrollView == null)
        {
            return;
        }
        // Redraws the lock, in-use and red-point state of every existing cell.
        for (int i = 0; i < _scrollView.GetCellCount(); i++)
        {
            UpdateScrollViewCell(_scrollView.GetCell(i), i);
        }
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (_data == null || item == null)
        {
            return;
        }

        UpdateScrollViewCell(item, index);
    }

    /// <summary>
    /// A cell is locked unless MaxActiveEffectLvl &gt;= lv. The in-use marker follows
    /// ServerEffectLvl == lv. The red point marks levels whose requirements are met but that are
    /// not yet unlocked; e.g. with MaxActiveEffectLvl 2 and MaxEffectLvl 4, levels 3 and 4 get it.
    /// </summary>
    public void UpdateScrollViewCell(DlgGridCell item, int index)
    {
        DlgFlashCell cell = item as DlgFlashCell;

        item.Index = index;

        if (cell._locked != null)
        {
            cell._unLockFont.text = _data[index].uiShowName;
            cell._lockedFont.text = _data[index].uiShowName;
            cell._usingFont.text = _data[index].uiShowName;
            UEHostPlayer player = UEGlobal.GetHostPlayer();
            if (player != null)
            {
                if (player.MaxActiveEffectLvl >= _data[index].lv)
                {
                    cell._locked.SetActive(false);
                    cell._lockedFont.gameObject.SetActive(false);
                    cell._unLockFont.gameObject.SetActive(true);
                }
                else
                {
                    cell._locked.SetActive(true);
                    cell._lockedFont.gameObject.SetActive(true);
                    cell._unLockFont.gameObject.SetActive(false);
                }

                if (player.ServerEffectLvl == _data[index].lv)
                {
                    if (cell != null)
                    {
                        cell._beingUsed.SetActive(true);
                        // The in-use cell hides the unlocked caption; _usingFont's visibility is
                        // not set here.
                        cell._unLockFont.gameObject.SetActive(false);
                    }
                }
                else if (cell != null)
                {
                    cell._beingUsed.SetActive(false);
                }

                // 红点显示判定
                cell.ShowRedPoint(_data[index].lv > player.MaxActiveEffectLvl && _data[index].lv <= player.MaxEffectLvl, DlgButton.RedPointType.Yellow);
            }
        }
    }

    public void OnSelectScrollCell(DlgGridCell item, int index)
    {
        if (_data == null)
        {
            return;
        }
        if (index >= 0 && index < _data.Count)
        {
            // Every selection starts from ResetContent. That hides the checkmarks, buttons and
            // forge area left over from the previous entry before the branches below show what
            // applies.
            ResetContent();

            curIndex = index;
            if (_weaponPreview != null)
            {
                _weaponPreview.RefreshUI(UEGlobal.GetHostPlayer().GetWeaponID(), _data[index].lv);
            }
            if (_flashName != null)
            {
                _flashName.text = _data[index].uiShowName;
            }

            int GemLvRequired = 0;
            SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
            if (config != null)
            {
                // Requirement tables are indexed by lv - 1, so level 1 reads element 0.
                int EquipLVRequired = config.effect_require_enhance_lvl[_data[index].lv - 1];
                if (_equipDes1 != null)
                {
                    // x级为等级条件达成文字
                    _equipDes1.text = string.Format(UEGlobal.GetString("WEAPON_FLASH_EQUIP_REQUIREMENT"), EquipLVRequired);
                }
                if (_equipDes2 != null)
                {
                    _equipDes2.text = string.Format(UEGlobal.GetString("WEAPON_FLASH_EQUIP_REQUIREMENT"), EquipLVRequired);
                }

                if (_progressEquip != null)
                {
                    //强化等级
                    _progressEquip.text = "(" + curReinforceLv.ToString() + "/" + EquipLVRequired.ToString() + ")";
                }

                if (_equipSlider != null)
                {
                    // Progress is the current level over the required one; e.g. enhance level 6
                    // against 10 gives 0.6.
                    _equipSlider.value = (float)curReinforceLv / EquipLVRequired;
                }

                // A required gem level of 0 or less hides the whole gem row through the parent of
                // _progressGem. GemLvRequired also stays 0 when config is null, which hides the
                // gem checkmarks and texts below.
                GemLvRequired = config.effect_require_gem_lvl[_data[index].lv - 1];
                GameObject Gembg = _progressGem != null ? _progressGem.parent.gameObject : null;

                if (Gembg != null)
                {

                    if (GemLvRequired > 0)
                    {
                        Gembg.SetActive(true);
                        if (_gemDes1 != null)
                        {
                            _gemDes1.text = string.Format(UEGlobal.GetString("WEAPON_FLASH_GEM_REQUIREMENT"), GemLvRequired);
                        }
                        if (_gemDes2 != null)
                        {
                            _gemDes2.text = string.Format(UEGlobal.GetString("WEAPON_FLASH_GEM_REQUIREMENT"), GemLvRequired);
                        }
                        if (_progressGem != null)
                        {
                            //魔石等级
                            _progressGem.text = "(" + curGemLv.ToString() + "/" + GemLvRequired.ToString() + ")";
                        }
                        if (_gemSlider != null)
                        {
                            _gemSlider.value = (float)curGemLv / GemLvRequired;
                        }
                    }
                    else
                    {
                        Gembg.SetActive(false);
                    }
                }
            }

            // The branches below are tested in order and the first match wins: in use, unlocked,
            // requirements met, not met. E.g. with ServerEffectLvl 2, MaxActiveEffectLvl 3 and
            // MaxEffectLvl 5: level 2 shows the in-use label, 3 the use button, 4 and 5 the unlock
            // button, and 6 the forge area.
            UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
            // 判断按钮可见状态
            if (hostPlayer != null)
            {
                //正在使用
                if (hostPlayer.ServerEffectLvl == _data[index].lv)
                {
                    if (_equipCheckMark != null)
                    {
                        _equipCheckMark.SetActive(true);
                    }
                    if (_gemCheckMark != null)
                    {
                        _gemCheckMark.SetActive(GemLvRequired > 0);
                    }

                    if (_usingObj != null)
                    {
                        _usingObj.SetActive(true);
                    }
                }
                //已激活
                else if (hostPlayer.MaxActiveEffectLvl >= _data[index].lv)
                {
                    if (_equipCheckMark != null)
                    {
                        _equipCheckMark.SetActive(true);
                    }
                    if (_gemCheckMark != null)
                    {
                        _gemCheckMark.SetActive(GemLvRequired > 0);
                    }

                    if (_useBtn != null)
                    {
                        _useBtn.Show();
                    }

                }
                //已满足解锁条件但未解锁
                else if (hostPlayer.MaxEffectLvl >= _data[index].lv)
                {
                    if (_equipCheckMark != null)
                    {
                        _equipCheckMark.SetActive(true);
                    }
                    if (_gemCheckMark != null)
                    {
                        _gemCheckMark.SetActive(GemLvRequired > 0);
                    }

                    if (_unlockBtn != null)
                    {
                        _unlockBtn.Show();
                    }
                }
                //未满足解锁条件，显示前往强化、魔石界面按钮
                else if (hostPlayer.MaxEffectLvl <= _data[index].lv)
                {
                    // Reaching this branch means MaxEffectLvl < lv, so its test always holds here.
                    if (_forgeRoot != null)
                    {
                        _forgeRoot.SetActive(true);
                    }
                    // The gem shortcut is shown only for levels that have a gem requirement.
                    if (_enhanceGemBtn)
                    {
                        if (GemLvRequired > 0)
                        {
                            _enhanceGemBtn.Show();
                        }
                        else
                        {
                            _enhanceGemBtn.Hide();
                        }
                    }
                }

                //控制描述显示状态
                if (hostPlayer.MaxEffectLvl >= _data[index].lv)
                {
                    // Met levels show the second set of requirement texts and unmet levels the
                    // first. In either set, the gem text appears only when a gem level is
                    // required.
                    if (_equipDes1 != null)
                    {
                        _equipDes1.gameObject.SetActive(false);
                    }
                    if (_gemDes1 != null)
                    {
                        _gemDes1.gameObject.SetActive(false);
                    }
                    if (_equipDes2 != null)
                    {
                        _equipDes2.gameObject.SetActive(true);
                    }
                    if (_gemDes2 != null)
                    {
                        _gemDes2.gameObject.SetActive(GemLvRequired > 0);
                    }
                }
                else
                {

                    if (_equipDes1 != null)
                    {
                        _equipDes1.gameObject.SetActive(true);
                    }
                    if (_gemDes1 != null)
                    {
                        _gemDes1.gameObject.SetActive(GemLvRequired > 0);
                    }
                    if (_equipDes2 != null)
                    {
                        _equipDes2.gameObject.SetActive(false);
                    }
                    if (_gemDes2 != null)
                    {
                        _gemDes2.gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the texts, hides the checkmarks, the action buttons and the forge area, and zeroes
    /// both sliders. The gem row's parent and the gem shortcut button are left as they are.
    /// </summary>
    private void ResetContent()
    {
        if (_flashName != null)
        {
            _flashName.text = string.Empty;
        }

        if (_equipDes1 != null)
        {
            _equipDes1.text = string.Empty;
        }

        if (_equipDes2 != null)
        {
            _equipDes2.text = string.Empty;
        }

        if (_gemDes1 != null)
        {
            _gemDes1.text = string.Empty;
        }

        if (_gemDes2 != null)
        {
            _gemDes2.text = string.Empty;
        }

        if (_progressEquip != null)
        {
            _progressEquip.text = string.Empty;
        }

        if (_progressGem != null)
        {
            _progressGem.text = string.Empty;
        }

        if (_equipCheckMark != null)
        {
            _equipCheckMark.SetActive(false);
        }

        if (_gemCheckMark != null)
        {
            _gemCheckMark.SetActive(false);
        }

        if (_unlockBtn != null)
        {
            _unlockBtn.Hide();
        }

        if (_useBtn != null)
        {
            _useBtn.Hide();
        }

        if (_usingObj != null)
        {
            _usingObj.SetActive(false);
        }

        if (_equipSlider != null)
        {
            _equipSlider.value = 0;
        }

        if (_gemSlider != null)
        {
            _gemSlider.value = 0;
        }

        if (_forgeRoot != null)
        {
            _forgeRoot.SetActive(false);
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // Stops the ACTIVE_FLASH quick action when the panel is shown.
        if (UEGlobal.GetQuickActionMan() != null)
        {
            UEGlobal.GetQuickActionMan().StopCurAction(UEQuickActionMan.ActionType.ACTIVE_FLASH);
        }
        
        // Re-read on every show, since OnInit reads them only once.
        curReinforceLv = GetCurEquipmentEnhanceLv();
        curGemLv       = GetCurEquipmentGemLv();
        RefreshUI();
    }

    /// <summary>
    /// Both helpers return 0 when the host equipment inventory is missing, which shows as zero
    /// progress.
    /// </summary>
    private int GetCurEquipmentEnhanceLv()
    {
        UEInventory inventory = UEGlobal.GetHostEquipment();
        if (inventory != null)
        {
            return inventory.GetAllEquipmentReinforceLv();
        }
        return 0;
    }

    private int GetCurEquipmentGemLv()
    {
        UEInventory inventory = UEGlobal.GetHostEquipment();
        if (inventory != null)
        {
            return inventory.GetAllEquipGemLv();
        }
        return 0;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _data = null;
    }
}
