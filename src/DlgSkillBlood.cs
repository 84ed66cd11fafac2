/*
 * Drives a panel that lists blood skills and runes in a grid view, shows details and costs for the
 * selected entry, and sends learn, upgrade and rune-switch commands. OnInit wires the buttons,
 * gives the grid OnSelectSkill as its selection callback, and fills mSkillCells with one cell per
 * grid slot, each bound to the blood skill at the same index. OnShow and UpdateShow rebind those
 * cells from the skill manager and refresh the paired lock and unlock line objects, then OnShow
 * selects the first cell. The click handlers read the selected cell's skill data and check
 * prerequisites, money, items and player level before sending a command; none of them changes
 * skill state directly.
 */
using System.Text;
using UnityEngine;


public class DlgSkillBlood : DlgPanel
    {

        public DlgSimpleGridView SkillView;

        public UILabel _desc;
        public UILabel _compDesc;
        public UILabel _name;
        public UILabel _lv;

        public DlgButton _unlockBtn;
        public DlgButton _upgradeBtn;
        public DlgButton _activeBtn;
        public DlgButton _lockBtn;

        /// <summary>
        /// Shown when the selected unlocked skill is at its upgrade cap, or when its upgrade money
        /// cost is zero.
        /// </summary>
        public GameObject TipFullObj = null;

        public UILabel _upgradeCostMoney;
        public UILabel _unlockCostMoney;

        public UILabel _unlockCostItemNum;

        public DlgInventoryItem _unlockCostItem;
        public DlgButton _unlockCostItemButton;

        public UILabel _unlockLabel;
        public UILabel _lockLabel;

        /// <summary>
        /// Upgrade area for unlocked skills; it is hidden on every selection and shown again only
        /// in the unlocked branch of OnSelectSkill.
        /// </summary>
        public GameObject UpgradeRuneObj;
        public DlgInventoryItem RuneUpgradeCostItem;
        public DlgButton RuneUpgradeCostItemBtn;
        public UILabel RuneUpgradeCostItemNum;
        public DlgButton RuneUpgradeBtn;
        public DlgButton ActiveRuneMarkBtn;

        /// <summary>
        /// Paired with LockLine by index i, which is also the skill index; UpdateLineLock shows
        /// exactly one object of each pair. The loop bound comes from UnLockLine, so LockLine needs
        /// at least as many entries.
        /// </summary>
        public GameObject[] UnLockLine;
        public GameObject[] LockLine;

        /// <summary>
        /// Effect asset that PlayUpgradeEffect attaches under a cell's "EffectNode" child; when it
        /// is null or empty, no effect is added.
        /// </summary>
        public string _effectPath;

        /// <summary>
        /// Typed copies of the grid cells, where slot i holds blood skill i. Set in OnInit and read
        /// by UpdateShow and GetSkillCell, so it stays null when OnInit returns early.
        /// </summary>
        DlgSkillBloodCell[] mSkillCells;
        

        public DlgSkillBlood() { }
        
        public override void OnInit()
        {
            base.OnInit();

            if (_unlockBtn != null)
            {
                _unlockBtn.SetOnClickCallback(OnUnlockBtnClick);
            }
            if (_upgradeBtn != null)
            {
                _upgradeBtn.SetOnClickCallback(OnUpgradeBtnClick);
            }
            if (_activeBtn != null)
            {
                _activeBtn.SetOnClickCallback(OnActiveBtnClick);
            }

            // Without the skill blood manager the grid is not set up, mSkillCells stays null and
            // UpdateLineLock is not reached.
            if (UEGlobal.GetSkillBloodMan() == null)
            {
                return;    
            }

            if(SkillView != null)
            {
                SkillView.Init(OnInitSkill, OnSelectSkill);
                SkillView.UpdateView(-1);

                var cells = SkillView.GetCellList();
                if(cells != null)
                {
                    // The array is sized to the grid's cell count at this point; OnShow later
                    // refills it with the same indices, so that count must stay the same.
                    mSkillCells = new DlgSkillBloodCell[cells.Count];
                    for (int i = 0; i < cells.Count; i++)
                    {
                        if(i >= 0 && i < mSkillCells.Length)
                        {
                            mSkillCells[i] = cells[i] as DlgSkillBloodCell;
                            // Binding by index makes the grid order define which blood skill each
                            // cell shows.
                            mSkillCells[i].Init(UEGlobal.GetSkillBloodMan().GetBloodSkillByIndex(i));
                        }
                        
                    }
                }
               
            }
            UpdateLineLock();
        }

        /// <summary>
        /// For each index, the unlocked line is shown when that skill's level is above 0 and the
        /// locked line otherwise. For example, level 0 shows LockLine[i] and hides UnLockLine[i],
        /// while level 2 does the reverse. A pair is left unchanged when either object, the manager
        /// or the skill entry is null.
        /// </summary>
        void UpdateLineLock()
        {
            
            var DataInfo = UEGlobal.GetSkillBloodMan();
            for (int i = 0; i < UnLockLine.Length; i++)
            {
                if(LockLine[i] != null && UnLockLine[i] != null && DataInfo != null)
                {
                    // GetSkills is read with the same index as the line arrays, so the skill order
                    // must match the line order.
                    var skillArray = DataInfo.GetSkills();
                    if(skillArray[i] != null)
                    {
                        UnLockLine[i].SetActive(skillArray[i].GetSkillLevel() > 0);//It means b skill unlocked
                        LockLine[i].SetActive(skillArray[i].GetSkillLevel() <= 0);//It means b skill locked
                    }
                }
            }

        }

        /// <summary>
        /// Checks run in a fixed order: prerequisite skill level, then money, then the unlock item
        /// count, then player level. The learn command is sent only when all of them pass. When
        /// CheckMoney returns false, this method does nothing more.
        /// </summary>
        void OnUnlockBtnClick()
        {
            UEHostTreasure hostTres = UEGlobal.GetHostTreasure();
            DlgSkillBloodCell cell = SkillView.GetSelectedCell() as DlgSkillBloodCell;
            if(cell != null && cell.SkillData != null && hostTres != null)
            {
                if (cell.SkillData.GetNeedPreSkillLevel() > cell.SkillData.GetPreSkillLevel())
                {
                    // The localized format receives the required prerequisite level as its
                    // argument.
                    UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("NOT_ENOUGH_PREMISE_LEVEL"), cell.SkillData.GetNeedPreSkillLevel()), DlgTipMan.MessageType.SUCCES);
                    return;
                }
                if (hostTres.CheckMoney(cell.SkillData.GetUnlockCostMoney()))
                {
                    UEInventory hostInventory = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
                    // Counts the unlock cost item across the normal pack. For example, needing 5
                    // while holding 3 shows RUNNE_BLOOD_NOT_ENOUGH, while holding 5 or more moves
                    // on to the level check.
                    int totalRuneBlood = hostInventory.GetItemTotalNum(cell.SkillData.GetUnlockCostItemId());

                    if (cell.SkillData.GetUnlockCostItemNum() <= totalRuneBlood)
                    {
                        // The command goes out only when CheckPlayerLevel returns true for the
                        // skill's unlock level.
                        if(UIUtility.CheckPlayerLevel(cell.SkillData.GetUnlockLevel(),true))
                        {
                            // The second argument is true here for unlocking, and false in the
                            // upgrade path.
                            UEC2SCmd.CmdLearnSkill(cell.SkillData.GetSkillID(), true, false);
                        }
                    }
                    else
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("RUNNE_BLOOD_NOT_ENOUGH"), DlgTipMan.MessageType.ERROR);
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in order: money, the level limit, the data's own max-level flag, and then the
        /// upgrade item count. Only when all pass does it send the learn command with the unlock
        /// flag set to false.
        /// </summary>
        void OnUpgradeBtnClick()
        {
            DlgSkillBloodCell cell = SkillView.GetSelectedCell() as DlgSkillBloodCell;
            if (cell != null)
            {
                UESkillBlood pSkillInfo = cell.SkillData;
                UEHostTreasure hostTres = UEGlobal.GetHostTreasure();
                if (hostTres == null || pSkillInfo == null)
                {
                    return;
                }
                if (!hostTres.CheckMoney(pSkillInfo.GetUpgradeCostMoney()))
                {
                    return;
                }
                // For example, with a limit of 10 and a current level of 10 this notifies and
                // stops. Runes and other skills get different message keys.
                if (pSkillInfo.GetMaxLevelLimit() <= pSkillInfo.GetSkillLevel())//已经达到等级上限
                {
                    if (pSkillInfo.IsRune())
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("RUNNE_UPGRADE_MAX_LIMIT"), DlgTipMan.MessageType.SUCCES);
                    }
                    else
                    {
                        UEGlobal.ShowNotify(UEGlobal.GetString("SKILL_UPGRADE_MAX_LIMIT"), DlgTipMan.MessageType.SUCCES);
                    }

                    return;
                }
                // This second cap check uses IsUpgradeToMaxLevel and always shows the rune message
                // key, as an error.
                if (cell.SkillData.IsUpgradeToMaxLevel())
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("RUNNE_UPGRADE_MAX_LIMIT"), DlgTipMan.MessageType.ERROR);
                    return; 
                }

                UEInventory hostInventory = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
                int totalCostItemNum = hostInventory.GetItemTotalNum((uint)cell.SkillData.GetUpgradeCostItemId());

                // For example, holding 4 of a required 3 sends the command, while holding 2 shows
                // BOUNTY_NOTIFY_NOT_ENOUGH_ITEM.
                if (totalCostItemNum >= cell.SkillData.GetUpgradeCostItemNum())
                {
                    UEC2SCmd.CmdLearnSkill(pSkillInfo.GetSkillID(), false, false);
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("BOUNTY_NOTIFY_NOT_ENOUGH_ITEM"), DlgTipMan.MessageType.ERROR);
                }
            }
        }

        void OnActiveBtnClick()
        {
            DlgSkillBloodCell cell = SkillView.GetSelectedCell() as DlgSkillBloodCell;
            if (cell != null)
            {
                // Looks up the rune currently related to the selected skill and sends a switch
                // from that rune to the selected one.
                uint oldRuneID = UEGlobal.GetSkillBloodMan().GetRelateRune((uint)cell.SkillData.GetSkillID());
                UEC2SCmd.SwitchSkillBlood(oldRuneID, (uint)cell.SkillData.GetSkillID());
            }
        }

        /// <summary>
        /// Left empty; cells are bound to data in OnInit and UpdateShow instead.
        /// </summary>
        void OnInitSkill(DlgGridCell cell, int index)
        {
        }

        /// <summary>
        /// Refreshes the cached cells from the grid, rebinds every cell through UpdateShow, then
        /// selects index 0. The detail area is filled by OnSelectSkill, which the grid received as
        /// its selection callback.
        /// </summary>
        public override void OnShow()
        {
            base.OnShow();

            var cells = SkillView.GetCellList();
            for (int i = 0; i < cells.Count; i++)
            {
                mSkillCells[i] = cells[i] as DlgSkillBloodCell;
            }

            UpdateShow();

            if (SkillView != null)
            {
                SkillView.SelectCell(0,true);
            }
        }
        /// <summary>
        /// Fills the detail area for the chosen cell: costs are white when affordable and red
        /// otherwise, item counts read "have/need", and texts come from GetDesc. It then hides
        /// every action control and shows one set based on state: a lock button for locked skills
        /// below the player level or prerequisite level, the unlock button for other locked skills,
        /// and the upgrade area for unlocked skills, with rune-specific activate and upgrade
        /// buttons.
        /// </summary>
        void OnSelectSkill(DlgGridCell cell, int index)
        {
            var skillCell = cell as DlgSkillBloodCell;
            if (skillCell == null || !skillCell.IsDataInited())
            {
                if(_desc != null)
                {
                    // A cell without data shows "Error" and leaves the other widgets as they were.
                    _desc.text = "Error";
                }

                return;
            }

            UESkillBlood pSkillData = skillCell.SkillData;

            UEHostTreasure hostTres = UEGlobal.GetHostTreasure();
            if (pSkillData == null || hostTres == null)
            {
                return;
            }

            if (_upgradeCostMoney != null)
            {
                _upgradeCostMoney.text = pSkillData.GetUpgradeCostMoney().ToString();
                _upgradeCostMoney.color = hostTres.CheckMoney(pSkillData.GetUpgradeCostMoney(), false) ? Color.white : Color.red;
            }
            if (_unlockCostMoney != null)
            {
                _unlockCostMoney.text = pSkillData.GetUnlockCostMoney().ToString();
                _unlockCostMoney.color = hostTres.CheckMoney(pSkillData.GetUnlockCostMoney(), false) ? Color.white : Color.red;
            }
            if (_unlockCostItem != null)
            {
                _unlockCostItem.SetItem(pSkillData.GetUnlockCostItemId());
            }
            if (_unlockCostItemButton != null)
            {
                // The item buttons are re-wired on each selection; their handlers read the
                // selected cell when clicked, not this one.
                _unlockCostItemButton.SetOnClickCallback(ItemBtnOnClick);
            }
            if (RuneUpgradeCostItemBtn != null)
            {
                RuneUpgradeCostItemBtn.SetOnClickCallback(RuneUpgradeItemBtnOnClick);
            }
            if (_unlockCostItemNum != null)
            {
                UEInventory hostInventory = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
                int totalRuneBlood = hostInventory.GetItemTotalNum(pSkillData.GetUnlockCostItemId());
                // For example, holding 3 of a required 5 shows "3/5" in red.
                _unlockCostItemNum.text = totalRuneBlood + "/" + pSkillData.GetUnlockCostItemNum().ToString();
                _unlockCostItemNum.color = pSkillData.GetUnlockCostItemNum() <= totalRuneBlood ? Color.white : Color.red;
            }

            if(ActiveRuneMarkBtn != null)
            {
                // Hidden on every selection and not shown again anywhere in this method.
                ActiveRuneMarkBtn.gameObject.SetActive(false);
            }

            string desc;
            string detailDesc;
            string name;
            string lv;
            string iconID;
            string type;

            pSkillData.GetDesc(
                out desc,
                out detailDesc,
                out name,
                out lv,
                out iconID,
                out type
                );

            if (_desc != null)
            {
                _desc.text = desc;
            }
            if (_compDesc != null)
            {
                _compDesc.text = detailDesc;
            }
            if (_name != null)
            {
                _name.text = name;
                UIUtility.AppendDebugID(_name, pSkillData.GetSkillID());
            }
            if (_lv != null)
            {
                _lv.text = UIUtility.GetLevelText(pSkillData.GetSkillLevel());
            }

            // All action controls are hidden first so that only the state branches below decide
            // what is visible. Without this, a button from the previous selection would stay on
            // screen.
            if (_activeBtn != null)
            {
                _activeBtn.Show(false);
            }
            if (_unlockBtn != null)
            {
                _unlockBtn.Show(false);
            }  
            if (_lockBtn != null)
            {
                _lockBtn.Show(false);
            }
            if (UpgradeRuneObj != null)
            {
                UpgradeRuneObj.gameObject.SetActive(false);
            }

            if (RuneUpgradeCostItem != null)
            {
                RuneUpgradeCostItem.SetItem((uint)pSkillData.GetUpgradeCostItemId());
            }
            if (RuneUpgradeCostItemNum != null)
            {
                UEInventory hostInventory = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
                int totalRuneBlood = hostInventory.GetItemTotalNum((uint)pSkillData.GetUpgradeCostItemId());
                RuneUpgradeCostItemNum.text = totalRuneBlood + "/" + pSkillData.GetUpgradeCostItemNum().ToString();
                RuneUpgradeCostItemNum.color = pSkillData.GetUpgradeCostItemNum() <= totalRuneBlood ? Color.white : Color.red; 
            }
            
            if (pSkillData.IsLocked())
            {
                // For example, an unlock level of 30 with a player at level 25 shows LV_OPEN
                // formatted with 30.
                if (skillCell.SkillData.GetUnlockLevel() > UEGlobal.GetPlayerLevel())
                {
                    if (_lockLabel != null)
                    {
                        _lockLabel.text = string.Format(UEGlobal.GetString("LV_OPEN"), pSkillData.GetUnlockLevel().ToString());
                    }

                    _lockBtn.Show(true);
                }
                else if (skillCell.SkillData.GetNeedPreSkillLevel() > skillCell.SkillData.GetPreSkillLevel())
                {
                    if (_lockLabel != null)
                    {
                        string desc1;
                        string detailDesc1;
                        string name1;
                        string lv1;
                        string iconID1;
                        string type1;

                        // The prerequisite skill is looked up only for its display name; the other
                        // GetDesc outputs are discarded.
                        var preSkillData = UEGlobal.GetSkillBloodMan().GetSkillByID(pSkillData.GetPreSkillID());
                        preSkillData.GetDesc(
                            out desc1,
                            out detailDesc1,
                            out name1,
                            out lv1,
                            out iconID1,
                            out type1
                            );
                        _lockLabel.text = string.Format(UEGlobal.GetString("NEED_PREMISE_LEVEL"), name1, skillCell.SkillData.GetNeedPreSkillLevel().ToString());
                    }
                    _lockBtn.Show(true);
                }
                else
                {
                    _unlockBtn.Show(true);
                }      
            }
            else
            {
                if (UpgradeRuneObj != null)
                {
                    UpgradeRuneObj.gameObject.SetActive(true);
                }
                if(TipFullObj != null)
                {
                    // At the cap, the full tip is shown and the rune upgrade button is hidden;
                    // otherwise the reverse. This toggle happens only when TipFullObj is assigned.
                    if(pSkillData.IsUpgradeToMaxLevel())
                    {
                        TipFullObj.SetActive(true);
                        RuneUpgradeBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        TipFullObj.SetActive(false);
                        RuneUpgradeBtn.gameObject.SetActive(true);
                    }                
                }             
                // For runes, this overrides the upgrade button set above. An inactive rune shows
                // the activate button and no upgrade button, and an active rune shows the upgrade
                // button unless it is at the cap.
                if (pSkillData.IsRune())
                {
                    uint relateRuneID = UEGlobal.GetSkillBloodMan().GetRelateRune((uint)pSkillData.GetSkillID());
                    var oldActiveRuneSkill = UEGlobal.GetSkillBloodMan().GetSkillByID((int)relateRuneID);
                    if(!pSkillData.Active)
                    {
                        _activeBtn.Show(true);
                        RuneUpgradeBtn.gameObject.SetActive(false);
                    }
                    else
                    {
                        _activeBtn.Show(false);
                        if(pSkillData.IsUpgradeToMaxLevel())
                        {
                            RuneUpgradeBtn.gameObject.SetActive(false);
                        }
                        else
                        {
                            RuneUpgradeBtn.gameObject.SetActive(true);
                        }                 
                    }
                    // A zero upgrade money cost turns the full tip on even below the cap. This
                    // step only ever turns it on.
                    if (pSkillData.GetUpgradeCostMoney() == 0 && TipFullObj != null)
                    {
                        TipFullObj.SetActive(true);
                    }
                }
                else
                {
                    if (pSkillData.GetUpgradeCostMoney() == 0 && TipFullObj != null)
                    {
                        TipFullObj.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the hover for the upgrade cost item of the cell that is selected at click time.
        /// </summary>
        private void RuneUpgradeItemBtnOnClick()
        {
            DlgSkillBloodCell cell = SkillView.GetSelectedCell() as DlgSkillBloodCell;
            UIUtility.ShowIvtrItemHover((uint)cell.SkillData.GetUpgradeCostItemId(), DlgEquipHover.From.Other);
        }

        /// <summary>
        /// Shows the hover for the unlock cost item of the cell that is selected at click time.
        /// </summary>
        private void ItemBtnOnClick()
        {
            DlgSkillBloodCell cell = SkillView.GetSelectedCell() as DlgSkillBloodCell;
            UIUtility.ShowIvtrItemHover(cell.SkillData.GetUnlockCostItemId(), DlgEquipHover.From.Other);
        }

        public void playUnlockSound()
        {
            // Plays the panel object's tween selected by the number passed to PlayTween.
            UEUITools.PlayTween(gameObject, 3);
        }

        public void playLevelUpSound()
        {
            UEUITools.PlayTween(gameObject, 4);
        }

        /// <summary>
        /// Linear search of the cached cells by skill id, returning null when none match. It needs
        /// mSkillCells from OnInit.
        /// </summary>
        public DlgSkillBloodCell GetSkillCell(int skillId)
        {
            for (int i = 0; i < mSkillCells.Length; i++)
            {
                if(mSkillCells[i].SkillData != null && mSkillCells[i].SkillData.GetSkillID() == skillId)
                {
                    return mSkillCells[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Rebinds every cached cell to the current skill at its index, refreshes the grid and then
        /// the line pairs. It does nothing when the skill blood manager is missing.
        /// </summary>
        public void UpdateShow()
        {
            if (UEGlobal.GetSkillBloodMan() == null)
            {
                return;
            }

            if(mSkillCells != null)
            {
                for (int i = 0; i < mSkillCells.Length; i++)
                {
                    mSkillCells[i].Init(UEGlobal.GetSkillBloodMan().GetBloodSkillByIndex(i));
                }
            }

            if(SkillView != null)
            {
                SkillView.UpdateView(-1);
            }

            UpdateLineLock();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Drops the cached cell references after the base cleanup.
            mSkillCells = null;
        }

        /// <summary>
        /// Adds the _effectPath effect under the "EffectNode" child of the cell for the given id.
        /// Nothing happens when no cell matches, the child is missing or the path is empty.
        /// </summary>
        public void PlayUpgradeEffect(int skillID)
        {
            DlgSkillBloodCell cell = GetSkillCell(skillID);
            if (cell != null)
            {
                var pos = cell.transform.Find("EffectNode");
                if (pos != null && !string.IsNullOrEmpty(_effectPath))
                {
                    UEGlobal.AddUIEffect(_effectPath, pos);
                }
            }
        }
    };
