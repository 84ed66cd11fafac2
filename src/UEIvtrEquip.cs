using System;
using System.Collections.Generic;
using BelraVex;

public class UEIvtrEquip : UEIvtrItem
{
    public enum EQUIP_TYPE
    {
        EQUIP_UNKNOWN = -1,
        EQUIP_WEAPON,
        EQUIP_ARMOR,
        EQUIP_FASHION,
        EQUIP_WING,
        EQUIP_MAGICWEAPON,
    }

    #region properties
    public enum PROP_ENHANCE_TYPE
    {
        ATK,
        DEF,
        HP,
        MP,
        MINGZHONG,
        SHANBI,
        NUM,
    }

    public class ENHANCE_PROPERTY
    {
        //该部分根据强化等级计算出装备属性的变化
        //atk
        public int damageMin;
        public int damageMax;
        public int damageAvg;
        //def
        public int defence;
        //hp
        public int hpAdded;
        //mp
        public int mpAdded;
        //hit
        public int hit;
        //dodge
        public int dodge;

        //等级
        public int level;
        //属性倍率
        public float ratio;
        public float nextRatio;
        //材料信息
        public uint needTid;
        public uint needCount;
        public uint needMoney;
        public float enhanceRatio;

        //神器属性
        public int magicWeaponLevel;
        public int magicWeaponExp;
        public int magicWeaponSkillId;
        public int magicWeaponSkillLevel;
        public int magicWeaponSkillNextLevel;
        //每一级所需升级经验
        public int[] magicWeaponExpTable = new int[100];

        //战斗力
        public float essFightPower;
        public int refineFightPower;
        public int specAddonFightPower;

        //最大强化等级
        public int maxLevel
        {
            get
            {
                ENHANCE_LEVEL_LIMIT_CONFIG config = UEDataUtil.GetEnhanceLevelConfig();
                int level = UEGlobal.GetHostPlayerLevel();
                // The cap is indexed by host level; if there is no config or the level is off the
                // end of the table, the cap is 0, which makes IsTopIntensifyLvl true.
                if (config != null && level < config.level_limit.Length)
                {
                    return (int)config.level_limit[level];
                }
                return 0;
            }
        }
        //attack base properties
        public bool IsHasAtk()
        {
            // Both min and max must be positive to count as having attack.
            return damageMin > 0 && damageMax > 0;
        }
        //defence base properties
        public bool IsHasDef()
        {
            return defence > 0;
        }
        //hp base properties
        public bool IsHasHpAdded()
        {
            return hpAdded > 0;
        }
        //mp properties
        public bool IsHasMpAdded()
        {
            return mpAdded > 0;
        }
        //hit properties
        public bool IsHasHit()
        {
            return hit > 0;
        }
        //dodge properties
        public bool IsHasDodge()
        {
            return dodge > 0;
        }

        public ENHANCE_PROPERTY Clone()
        {
            return MemberwiseClone() as ENHANCE_PROPERTY;
        }
    }

    public class AddonProp
    {
        public REFINE_ADDON_CONFIG refineAddonConf;
        public ADDON_PACKAGE_CONFIG addonPackageConf;
        public uint type;
        public bool isInt;
        public int intValue;
        public float floatValue;

        public void Add(AddonProp other)
        {
            // Props of different int/float kinds are not merged; the call is silently ignored.
            if (isInt != other.isInt)
            {
                return;
            }
            intValue += other.intValue;
            floatValue += other.floatValue;
        }

        string GetSpecialDesc()
        {
            // 有行列属性则返回行列属性
            if (refineAddonConf != null && refineAddonConf.desc_text > 0 && UEGlobal.GetDataMan() != null)
            {
                return UEGlobal.GetDataMan().GetTextByID(refineAddonConf.desc_text);
            }
            if (addonPackageConf != null && addonPackageConf.desc_text > 0 && UEGlobal.GetDataMan() != null)
            {
                return UEGlobal.GetDataMan().GetTextByID(addonPackageConf.desc_text);
            }
            return null;
        }

        public string GetDesc()
        {
            string specialStr = GetSpecialDesc();
            if (!string.IsNullOrEmpty(specialStr))
            {
                return specialStr;
            }

            // Master or resist types are always formatted as floats from intValue, whatever isInt
            // holds.
            if (UEGlobal.IsMasterOrResist((int)type))
            {
                return string.Format(UEGlobal.GetString("EQUIP_PROP_ADDON_FLOAT"), GetPropTypeDesc(), UEGlobal.GetMasterOrResistFloat(intValue));
            }
            else if (isInt)
            {
                return string.Format(UEGlobal.GetString("EQUIP_PROP_ADDON_INT"), GetPropTypeDesc(), intValue);
            }
            else
            {
                // Float values are fractions and are shown as percents with up to two decimals:
                // 0.125 shows 12.5.
                return string.Format(UEGlobal.GetString("EQUIP_PROP_ADDON_FLOAT"), GetPropTypeDesc(), (floatValue * 100).ToString("0.##"));
            }
        }

        public string GetPropTypeDesc()
        {
            return GetPropTypeDesc(type);
        }

        public static string GetPropTypeDesc(uint type)
        {
            return UEGlobal.GetString("ADDON_TYPE_" + type);
        }
    }
    #endregion

    #region members

    /// <summary>
    /// 宝石最大孔数
    /// </summary>
    public const int MAX_GEM_NUM = 4;
    public bool ShowSuiteFlag;
    #endregion

    #region constructors
    public UEIvtrEquip(uint tid, uint expire)
        :
        base(tid, expire)
    {
        this.ClassID = IVTR_ITEMCLASS.ICID_EQUIP;
        DBEssence = UEDataUtil.GetEquipEssence(tid);
        if (DBEssence == null)
        {
            return;
        }
        DataMan dataMan = UEGlobal.GetGame() != null ? UEGlobal.GetDataMan() : null;
        if (dataMan == null)
        {
            return;
        }
        DATA_TYPE tmpType;
        RandomConfig = dataMan.GetData(
            (uint)DBEssence.prop_ran_id,
            ID_SPACE.ID_SPACE_CONFIG,
            out tmpType) as EQUIPMENT_PROPERTY_RANDOM_CONFIG;
        // A config id that resolves to another data type is treated as no random config, and base
        // values are then used unchanged.
        if (tmpType != DATA_TYPE.DT_EQUIPMENT_PROPERTY_RANDOM_CONFIG)
        {
            RandomConfig = null;
        }

        InitItemCommonData(DBEssence.item_prop);
        LevelReq = DBEssence.require_level;
        ProfReq = DBEssence.character_combo_id;
        GenderReq = DBEssence.require_gender;
        EquipMask = DBEssence.equip_mask;
        Quality = DBEssence.item_prop.item_quality;
        SuiteConfID = DBEssence.id_suit_conf;
        ShowSuiteFlag = (DBEssence.show_suit_flag == 1);
        MaxGemSlotNum = DBEssence.gem_slot_num;
        Name = DBEssence.name;

        NeedDetail = true;
        NamePre = string.Empty;
        GemTypeMask = 0;

        DynaData = new UEIvtrEquipDynaData();
        EquipProp = new ENHANCE_PROPERTY();
        CalEquipProp();
    }

    public UEIvtrEquip(UEIvtrEquip equip)
        :
        base((UEIvtrItem)equip)
    {
        DBEssence = equip.DBEssence;
        RandomConfig = equip.RandomConfig;
        // Dynamic data and enhance properties are cloned so that changes to the copy do not reach
        // the source; the essence and random config are shared.
        DynaData = equip.DynaData.Clone();
        LevelReq = equip.LevelReq;
        ProfReq = equip.ProfReq;
        GenderReq = equip.GenderReq;
        EquipMask = equip.EquipMask;
        RefineMaxLev = equip.RefineMaxLev;
        SuiteConfID = equip.SuiteConfID;
        ShowSuiteFlag = equip.ShowSuiteFlag;
        MaxGemSlotNum = equip.MaxGemSlotNum;
        CompareDesc = equip.CompareDesc;
        GemTypeMask = equip.GemTypeMask;
        EquipProp = equip.EquipProp.Clone();
        NamePre = equip.NamePre;
    }
    #endregion

    #region methods
    public EQUIPMENT_ESSENCE DBEssence { get; set; }
    public EQUIPMENT_PROPERTY_RANDOM_CONFIG RandomConfig { get; set; }
    public UEIvtrEquipDynaData DynaData { get; set; }
    public int LevelReq { get; set; }
    public uint ProfReq { get; set; }
    public uint GenderReq { get; set; }
    public uint EquipMask { get; set; }
    public int RefineMaxLev { get; set; }
    public uint SuiteConfID { get; set; }
    public uint MaxGemSlotNum { get; set; }
    public string CompareDesc { get; set; }
    public int GemTypeMask { get; set; }
    public ENHANCE_PROPERTY EquipProp { get; set; }
    public string NamePre { get; set; }

    public override UEIvtrItem Clone()
    {
        return new UEIvtrEquip(this);
    }

    public override bool SetItemInfo(byte[] infoData)
    {
        base.SetItemInfo(infoData);
        // Dynamic data that fails to parse falls back to defaults, so CalEquipProp and the MD5
        // update always run and the call always returns true.
        if (!DynaData.SetItemInfo(infoData))
        {
            DynaData.DefaultInfo();
        }
        if (DBEssence != null)
        {
            Name = DBEssence.name;
        }
        CalEquipProp();
        UpdateInfoMD5();
        return true;
    }

    public virtual bool SetItemInfo(UEIvtrItem item)
    {
        if (item == null)
        {
            return false;
        }
        if (item.ClassID != IVTR_ITEMCLASS.ICID_EQUIP)
        {
            return false;
        }
        UEIvtrEquip equip = (UEIvtrEquip)item;
        if (equip == null)
        {
            return false;
        }
        // The dynamic data is shared by reference here, not cloned as in the copy constructor, and
        // CalEquipProp is not run.
        DynaData = equip.DynaData;
        if (DBEssence != null)
        {
            Name = DBEssence.name;
        }
        return true;
    }

    public override bool SetEmptyInfo()
    {
        return base.SetEmptyInfo();
    }

    /// <summary>
    /// With forverForbid a level shortfall does not block, since the level can still be reached;
    /// profession, gender and error states always block.
    /// </summary>
    public bool CanEquipPutOnBase(bool forverForbid)
    {
        if (IsEquipment())
        {
            EQUIP_STATE state = UEGlobal.GetHostPlayer().CanUseEquipment(this);
            if (!forverForbid)
            {
                if (state == EQUIP_STATE.PROF ||
                    state == EQUIP_STATE.GENDER ||
                    state == EQUIP_STATE.ERROR ||
                    state == EQUIP_STATE.LEV)
                {
                    return false;
                }
            }
            else
            {
                if (state == EQUIP_STATE.PROF ||
                    state == EQUIP_STATE.GENDER ||
                    state == EQUIP_STATE.ERROR)
                {
                    return false;
                }
            }
        }
        return true;
    }
    
    public enum EQUIP_STATE
    {
        OK,
        ERROR,
        LEV,
        GENDER,
        PROF,
        LESS_GEM_SLOT,
    }

    public bool Use(IVTR_TYPE packType, int slotPack, int slotEquipment = -1)
    {
        if (!CanUse(packType, slotPack))
        {
            return false;
        }
        if (packType == IVTR_TYPE.IVTR_EQUIPMENT)
        {
            return TakeOffItem(slotEquipment);
        }
        else if (packType == IVTR_TYPE.IVTR_EQUIP_PACK)
        {
            EQUIP_STATE state = UEGlobal.GetHostPlayer().CanUseEquipment(this);
            if (state != EQUIP_STATE.OK)
            {
                // Too few gem slots offers to open the gem inlay panel and does not show an error;
                // slotEquipment is passed on as the slot to select there.
                if (state == EQUIP_STATE.LESS_GEM_SLOT)
                {
                    UEGlobal.PopupMsgBox(
                                DlgMsgBox.MB_STYLE.OK_CANCEL,
                                UEGlobal.GetString("GEM_REFINE_UNLAY"),
                                UEGlobal.GetString("GEM_REFINE_TITLE"),
                                UnlayConfirm, slotEquipment, null, null);                       
                }
                else
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("EQUIP_STATE_" + state), 
                        DlgTipMan.MessageType.ERROR);
                } 
                return false;
            }
            // Bit 1 of BindState marks an item that binds on equip; an unbound one asks for
            // confirmation first, and equipping then happens in BoundAndEquipCallBack.
            if ((BindState & 2u) > 0)
            {
                if (!IsBind())
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL,
                        UEGlobal.GetString("EQUIP_BIND_CONFIRM"), null,
                        BoundAndEquipCallBack, slotPack, slotEquipment, null);
                    return false;
                }
            }
            return EquipItem(slotPack, slotEquipment);
        }
        return false;
    }

    private void UnlayConfirm(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            int packSlot = (int)info1;
            DlgEquipMain dlgEquip = UEGlobal.GetUIMan().OpenDialog<DlgEquipMain>();
            if (dlgEquip != null)
            {
                dlgEquip.OpenChild(DlgEquipMain.ChildPanelEnum.gem);
            }
            DlgGemMain gemMain = UEGlobal.GetUIMan().GetDialog<DlgGemMain>();
            if (gemMain != null)
            {
                gemMain.ShowChild(DlgGemMain.GEM_CHILD.GEM_INLAY);
            }
            DlgGemInlay gemInlay = UEGlobal.GetUIMan().GetDialog<DlgGemInlay>();
            if (gemInlay != null)
            {
                gemInlay.SelectEquip(packSlot);
            }
        }
    }

    void BoundAndEquipCallBack(
        DlgMsgBox.MB_BUTTON whickBtn,
        object info1 = null,
        object info2 = null,
        object info3 = null)
    {
        if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            // The item is fetched again by pack slot, because the pack may have changed while the
            // dialog was open.
            int packSlot = (int)info1;
            int equipSlot = (int)info2;
            UEIvtrEquip equip = (UEIvtrEquip)UEGlobal.GetHostEquipPack().GetItem(
                packSlot);
            if (equip != null)
            {
                equip.EquipItem(packSlot, equipSlot);
            }
        }
    }

    /// <summary>
    /// overrided from UEIvtrItem
    /// </summary>
    public override ItemUseError CheckItemIconState()
    {
        if (DBEssence == null)
        {
            return ItemUseError.ERR_COMMON;
        }
        return base.CheckItemIconState();
    }

    public bool EquipItem(int slotPack, int slotEquipment = -1)
    {
        int emptySlot = -1;
        int firstSlot = -1;
        int finalSlot = -1;
        if (slotEquipment == -1)
        {
            // Equipment slots 0 to 9 are scanned; the first free slot the mask allows wins, and
            // otherwise the first allowed slot is used and its item gets swapped out.
            for (int slot = 0; slot < 10; slot++)
            {
                if (CanEquippedToSlot((EQUIPMENT_SLOT)slot))
                {
                    if (firstSlot < 0)
                    {
                        firstSlot = slot;
                    }
                    UEIvtrItem item = UEGlobal.GetPackItem(IVTR_TYPE.IVTR_EQUIPMENT, slot);
                    if (item == null && emptySlot < 0)
                    {
                        emptySlot = slot;
                        break;
                    }
                }
            }
            if (emptySlot >= 0)
            {
                finalSlot = emptySlot;
            }
            else if (firstSlot >= 0)
            {
                finalSlot = firstSlot;
            }
            else
            {
                return false;
            }
        }
        else
        {
            finalSlot = slotEquipment;
        }
        // The swap is only sent as a command; this returns true once the command is issued, not
        // when the server confirms it.
        UEC2SCmd.CmdSwapItem(IVTR_TYPE.IVTR_EQUIP_PACK,
                               IVTR_TYPE.IVTR_EQUIPMENT,
                               slotPack,
                               finalSlot);
        if (UEGlobal.GetHelpMan() != null)
        {
            // Help event 5 is raised with the tid after every equip request.
            UEGlobal.GetHelpMan().OnHelpEvent(5, (int)Tid);
        }
        return true;
    }

    public bool TakeOffItem(int slot)
    {
        UEInventory inventory = UEGlobal.GetHostEquipPack();
        int emptySlot = inventory != null ? inventory.SearchEmpty() : -1;
        if (emptySlot < 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HOST_PACK_FULL"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        UEC2SCmd.CmdSwapItem(IVTR_TYPE.IVTR_EQUIPMENT, IVTR_TYPE.IVTR_EQUIP_PACK, slot, emptySlot);
        return true;
    }

    /// <summary>
    /// 获取装备部位
    /// </summary>
    public EQUIPMENT_SLOT GetEquipSlot()
    {
        // Slots below 8 return the first slot the mask allows; slots 8 and 9 are the two ring
        // slots and need the extra choice below.
        for (EQUIPMENT_SLOT equipSlot = EQUIPMENT_SLOT.WEAPON; (int)equipSlot < 10; equipSlot++)
        {
            if ((int)equipSlot < 8)
            {
                if (CanEquippedToSlot(equipSlot))
                {
                    return equipSlot;
                }
            }
            else if (CanEquippedToSlot(equipSlot))
            {
                UEInventory equipment = UEGlobal.GetHostEquipment();
                int fightPower = 0;
                int fightPower1 = 0;
                UEIvtrEquip equip = (UEIvtrEquip)equipment.GetItem(8);
                UEIvtrEquip equip1 = (UEIvtrEquip)equipment.GetItem(9);

                // A ring that is already worn reports its own slot, so taking it off and comparing
                // stay consistent.
                if (equip != null && equip == this)
                {
                    return EQUIPMENT_SLOT.RING1;
                }
                if (equip1 != null && equip1 == this)
                {
                    return EQUIPMENT_SLOT.RING2;
                }

                if (equip != null && equip1 != null)
                {
                    fightPower = equip.GetFinalFightPower(false);
                    fightPower1 = equip1.GetFinalFightPower(false);
                    // With both rings worn, the weaker one (RING1 on a tie) is the one to replace.
                    if (fightPower <= fightPower1)
                    {
                        return EQUIPMENT_SLOT.RING1;
                    }
                    else
                    {
                        return EQUIPMENT_SLOT.RING2;
                    }
                }
                else if (equip != null && equip1 == null)
                {
                    return EQUIPMENT_SLOT.RING2;
                }
                else if (equip == null && equip1 != null)
                {
                    return EQUIPMENT_SLOT.RING1;
                }
                else if (equip == null && equip1 == null)
                {
                    return EQUIPMENT_SLOT.RING1;
                }
            }
        }
        return EQUIPMENT_SLOT.INVALID;
    }

    public bool CanEquippedToSlot(EQUIPMENT_SLOT equipslot)
    {
        // Bit n of EquipMask allows slot n. A mask of 0x300 allows only slots 8 and 9.
        return (EquipMask & (1 << (int)equipslot)) != 0 ? true : false;
    }

    public bool CanEquippedToProf(int prof)
    {
        return (ProfReq & (1 << prof)) != 0 ? true : false;
    }

    public bool CanEquippedToGender(int gender)
    {
        // GenderReq 2 means either gender can use the item.
        return GenderReq == gender || GenderReq == 2 ? true : false;
    }

    public bool CanEquippedToHost()
    {
        if (UEGlobal.GetHostPlayer() != null)
        {
            return CanEquippedToProf(UEGlobal.GetHostPlayer().Profession)
                    && CanEquippedToGender(UEGlobal.GetHostPlayer().Gender) ? true : false;
        }
        return false;
    }

    public int GetLevelRequirement()
    {
        return DBEssence != null ? LevelReq : 1;
    }

    public virtual EQUIP_TYPE GetEquipmentType()
    {
        return DBEssence != null ? (EQUIP_TYPE)DBEssence.equip_type : EQUIP_TYPE.EQUIP_UNKNOWN;
    }

    public virtual int GetEquipmentLevel()
    {
        return DBEssence != null ? (int)DBEssence.level : 0;
    }

    public bool IsWeapon()
    {
        return GetEquipmentType() == EQUIP_TYPE.EQUIP_WEAPON;
    }

    public bool IsArmor()
    {
        return GetEquipmentType() == EQUIP_TYPE.EQUIP_ARMOR;
    }

    public bool IsFashion()
    {
        return GetEquipmentType() == EQUIP_TYPE.EQUIP_FASHION;
    }

    public override bool CompareItemSequence(UEIvtrItem item)
    {
        if (item == null)
        {
            return false;
        }
        if (ClassID == item.ClassID)
        {
            UEIvtrEquip e = (UEIvtrEquip)item;
            // Sort order: higher enhance, then higher quality, then higher required level, then
            // lower equip mask; when all are equal the base comparison decides.
            if (this.DynaData.enhance_level > e.DynaData.enhance_level)
            {
                return true;
            }
            else if (this.DynaData.enhance_level < e.DynaData.enhance_level)
            {
                return false;
            }
            else if (this.Quality > e.Quality)
            {
                return true;
            }
            else if (this.Quality < e.Quality)
            {
                return false;
            }
            else if (this.DBEssence.require_level > e.DBEssence.require_level)
            {
                return true;
            }
            else if (this.DBEssence.require_level < e.DBEssence.require_level)
            {
                return false;
            }
            else if (this.DBEssence.equip_mask < e.DBEssence.equip_mask)
            {
                return true;
            }
            else if (this.DBEssence.equip_mask > e.DBEssence.equip_mask)
            {
                return false;
            }
        }
        return base.CompareItemSequence(item);
    }

    public void InitLocalProperties(UEIvtrEquipDynaData mainEssence)
    {
        if (this.DBEssence != null)
        {
            DynaData.enhance_level = mainEssence.enhance_level;
            // The values are appended, not replaced, so calling this more than once repeats
            // entries.
            for (int i = 0; i < mainEssence.enhance_value.Count; ++i)
            {
                DynaData.enhance_value.Add(mainEssence.enhance_value[i]);
            }
            DynaData.process_addon_group = mainEssence.process_addon_group;
            DynaData.process_addon_expire_time = mainEssence.process_addon_expire_time;
        }
    }

    public float GetEnhanceRatio(int level)
    {
        int index = level - 1;
        if (index < 0)
        {
            return 0f;
        }
        // The index is clamped to 39, so it assumes ratio_addon has at least 40 entries; levels
        // above 40 use the level 40 ratio.
        if (index >= 40)
        {
            index = 39;
        }
        uint tid = this.DBEssence.ext_ID;
        if (tid != 0)
        {
            DATA_TYPE tmpType;
            ENHANCE_ADDON_CONFIG essence = (ENHANCE_ADDON_CONFIG)UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out tmpType);
            if (essence != null && tmpType == DATA_TYPE.DT_ENHANCE_ADDON_CONFIG)
            {
                return essence.ratio_addon[index];
            }
        }
        return 0f;
    }

    public int GetEnhanceLevel()
    {
        return this.EquipProp.level;
    }

    public int GetNowGemNum()
    {
        int gSlotNum = this.DynaData.inlay_id.Length;
        int numInlay = 0;
        for (int gIdx = 0; gIdx < gSlotNum; gIdx++)
        {
            if (this.DynaData.inlay_id[gIdx] != 0)
            {
                numInlay++;
            }
        }
        return numInlay;
    }

    public int GetSlotNum()
    {
        return DynaData.inlay_num;
    }

    public uint[] GetInlayGem()
    {
        return this.DynaData != null ? this.DynaData.inlay_id : null;
    }

    public int GetOpenHoleNum()
    {
        return DynaData.inlay_num;
    }

    /// <summary>
    /// 是否存在加成属性,决定能否洗练
    /// </summary>
    public UI_ERROR_CODE CheckCanBaptize()
    {
        int len = DynaData.refine_addon.Length;
        for (int i = 0; i < len; i++)
        {
            if (DynaData.refine_addon[i].id != 0)
            {
                return UI_ERROR_CODE.ERRORCODE_SUCCESS;
            }
        }
        return UI_ERROR_CODE.ERRORCODE_30;//表明没有属性，提示不能洗练
    }

    public int GetRefineIndex(int refineId)
    {
        int index = -1;
        int attrLen = DynaData.refine_addon.Length;
        for (int i = 0; i < attrLen; i++)
        {
            DATA_TYPE tmpType;
            REFINE_ADDON_CONFIG refineValueNode =
                            UEGlobal.GetDataMan() == null ? null : UEGlobal.GetDataMan().GetData(
                               (uint)DynaData.refine_addon[i].id,
                               ID_SPACE.ID_SPACE_CONFIG, out tmpType) as REFINE_ADDON_CONFIG;
            if (refineValueNode != null && refineValueNode.prop_type == refineId)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    public UI_ERROR_CODE CheckCanIntensify()
    {
        if (IsTopIntensifyLvl())
        {
            return UI_ERROR_CODE.ERRORCODE_26;
        }
        return UI_ERROR_CODE.ERRORCODE_SUCCESS;
    }

    public UI_ERROR_CODE CheckCanInlay()
    {
        // Inlay is refused once the number of filled sockets reaches the opened count inlay_num.
        if (GetNowGemNum() >= DynaData.inlay_num)
        {
            return UI_ERROR_CODE.ERRORCODE_29;//空孔已经存满宝石了
        }
        return UI_ERROR_CODE.ERRORCODE_SUCCESS;
    }

    public UI_ERROR_CODE CheckCanUninlay()
    {
        if (GetNowGemNum() > 0)
        {
            return UI_ERROR_CODE.ERRORCODE_SUCCESS;
        }
        else
        {
            return UI_ERROR_CODE.ERRORCODE_14;//未镶嵌任何宝石
        }
    }

    public bool IsTopIntensifyLvl()
    {
        return EquipProp.level >= EquipProp.maxLevel;
    }

    public UI_ERROR_CODE CheckCanIntensifyTransferSrc()
    {
        if (GetEnhanceLevel() <= 0)
        {
            return UI_ERROR_CODE.ERRORCODE_3;//转移强化等级必须大于0
        }
        return UI_ERROR_CODE.ERRORCODE_SUCCESS;
    }

    public UI_ERROR_CODE CheckCanIntensifyTransferDst(IVTR_TYPE packType, int slot)
    {
        UEInventory inventory = null;
        if (UEGlobal.GetHostPackSet() != null)
        {
            inventory = UEGlobal.GetHostPackSet().GetPack(packType);
        }
        if (inventory == null)
        {
            return UI_ERROR_CODE.ERRORCODE_1;
        }
        UEIvtrItem item = inventory.GetItem(slot);
        if (item == null)
        {
            return UI_ERROR_CODE.ERRORCODE_1;
        }
        UEIvtrEquip equip = (UEIvtrEquip)item;
        if (equip == null)
        {
            return UI_ERROR_CODE.ERRORCODE_1;
        }
        // The target must share at least one slot bit, must have a higher enhance level than this
        // source, and must not need a higher level.
        if ((EquipMask & equip.EquipMask) == 0)
        {
            return UI_ERROR_CODE.ERRORCODE_4;//部位不匹配
        }
        if (equip.GetEnhanceLevel() <= this.GetEnhanceLevel())
        {
            return UI_ERROR_CODE.ERRORCODE_5;//强化等级低于被转移装备的强化等级
        }
        if (equip.GetLevelRequirement() > this.GetLevelRequirement())
        {
            return UI_ERROR_CODE.ERRORCODE_6;//装备等级低于被转移的装备等级
        }
        return UI_ERROR_CODE.ERRORCODE_SUCCESS;
    }

    protected int VisualizeFloatPercent(int p)
    {
        // Rounds to the nearest percent; 0.456 would give 46 if p held a fraction, but an int p
        // always gives p*100.
        return (int)(p * 100f + 0.5f);
    }

    protected string GetAttackDesc()
    {
        if (EquipProp.IsHasAtk())
        {
            string attackStr = UEGlobal.GetString("ATTACK");
            if (IsWeapon())
            {
                if (EquipProp.level > 0)
                {
                    // The tooltip shows the base value and then the enhance bonus rounded up. Min
                    // 100 with ratio 0.15 shows 100 and +15.
                    int enhanceMin = BelraVex.UEMathUtil.Ceil(EquipProp.damageMin * EquipProp.ratio);
                    int enhanceMax = BelraVex.UEMathUtil.Ceil(EquipProp.damageMax * EquipProp.ratio);
                    attackStr += string.Format(UEGlobal.GetString("EQUIP_PROP_RANGE_INT_EXT_FORMAT"),
                        EquipProp.damageMin, EquipProp.damageMax, enhanceMin, enhanceMax);
                }
                else
                {
                    attackStr += string.Format(UEGlobal.GetString("EQUIP_PROP_RANGE_INT_FORMAT"),
                        EquipProp.damageMin, EquipProp.damageMax);
                }
            }
            else
            {
                if (EquipProp.level > 0)
                {
                    int enhanceAvg = BelraVex.UEMathUtil.Ceil(EquipProp.damageAvg * EquipProp.ratio);
                    // For non-weapons the bonus is based on the average damage while the shown
                    // base value is damageMin.
                    attackStr += string.Format(UEGlobal.GetString("EQUIP_PROP_INT_EXT_FORMAT"),
                        EquipProp.damageMin, enhanceAvg);
                }
                else
                {
                    attackStr += string.Format(UEGlobal.GetString("EQUIP_PROP_INT_FORMAT"),
                        EquipProp.damageMin);
                }
            }
            return attackStr;
        }
        return null;
    }

    protected string GetDefenceDesc()
    {
        if (EquipProp.IsHasDef())
        {
            string defenceStr = UEGlobal.GetString("DEFENCE");
            if (EquipProp.level > 0)
            {
                int enhanceDef = BelraVex.UEMathUtil.Ceil(EquipProp.defence * EquipProp.ratio);
                defenceStr += string.Format(UEGlobal.GetString("EQUIP_PROP_INT_EXT_FORMAT"),
                    EquipProp.defence, enhanceDef);
            }
            else
            {
                defenceStr += string.Format(UEGlobal.GetString("EQUIP_PROP_INT_FORMAT"),
                    EquipProp.defence);
            }
            return defenceStr;
        }
        return null;
    }

    protected string GetHpDesc()
    {
        if (EquipProp.IsHasHpAdded())
        {
            string hpStr = UEGlobal.GetString("HP");
            if (EquipProp.level > 0)
            {
                int enhanceHpadded = BelraVex.UEMathUtil.Ceil(EquipProp.hpAdded * EquipProp.ratio);
                hpStr += string.Format(UEGlobal.GetString("EQUIP_PROP_INT_EXT_FORMAT"),
                    EquipProp.hpAdded, enhanceHpadded);
            }
            else
            {
                hpStr += string.Format(UEGlobal.GetString("EQUIP_PROP_INT_FORMAT"),
                    EquipProp.hpAdded);
            }
            return hpStr;
        }
        return null;
    }

    protected string GetHitDesc()
    {
        if (EquipProp.IsHasHit())
        {
            string hitStr = UEGlobal.GetString("HIT");
            if (EquipProp.level > 0)
            {
                int enhanceHit = BelraVex.UEMathUtil.Ceil(EquipProp.hit * EquipProp.ratio);
                hitStr += string.Format(UEGlobal.GetString("EQUIP_PROP_INT_EXT_FORMAT"),
                    EquipProp.hit, enhanceHit);
            }
            else
            {
                hitStr += string.Format(UEGlobal.GetString("EQUIP_PROP_INT_FORMAT"),
                    EquipProp.hit);
            }
            return hitStr;
        }
        return null;
    }

    protected string GetDodgeDesc()
    {
        if (EquipProp.IsHasDodge())
        {
            string dodgeStr = UEGlobal.GetString("ARMOR");
            if (EquipProp.level > 0)
            {
                int enhanceDodge = BelraVex.UEMathUtil.Ceil(EquipProp.dodge * EquipProp.ratio);
                dodgeStr += string.Format(UEGlobal.GetString("EQUIP_PROP_INT_EXT_FORMAT"),
                    EquipProp.dodge, enhanceDodge);
            }
            else
            {
                dodgeStr += string.Format(UEGlobal.GetString("EQUIP_PROP_INT_FORMAT"),
                    EquipProp.dodge);
            }
            return dodgeStr;
        }
        return null;
    }

    public List<string> GetBasePropDesc()
    {
        List<string> retList = new List<string>();
        string basePropStr = null;
        basePropStr = GetAttackDesc();
        if (!string.IsNullOrEmpty(basePropStr))
        {
            retList.Add(basePropStr);
        }
        basePropStr = GetDefenceDesc();
        if (!string.IsNullOrEmpty(basePropStr))
        {
            retList.Add(basePropStr);
        }
        basePropStr = GetHpDesc();
        if (!string.IsNullOrEmpty(basePropStr))
        {
            retList.Add(basePropStr);
        }
        basePropStr = GetHitDesc();
        if (!string.IsNullOrEmpty(basePropStr))
        {
            retList.Add(basePropStr);
        }
        basePropStr = GetDodgeDesc();
        if (!string.IsNullOrEmpty(basePropStr))
        {
            retList.Add(basePropStr);
        }
        return retList;
    }

    protected virtual int GetSpecialLvl(string fmt)
    {
        int lvl = GetEnhanceLevel();
        if (lvl > 0)
        {
            // The string is only assigned to the local parameter, so callers never see "+level";
            // only the return value matters.
            fmt = string.Format("+{0}",lvl);
            return lvl;
        }
        else
        {
            return -1;
        }
    }

    public void GetSuiteEquipDesc(out string suitename, out string[] equipnames
                , out string[] addondescs)
    {
        if (DBEssence.id_suit_conf == 0)
        {
            suitename = null;
            equipnames = null;
            addondescs = null;
            return;
        }

        DATA_TYPE tmpType;
        SUITE_CONFIG suiteConf = UEGlobal.GetDataMan().GetData(DBEssence.id_suit_conf,
                    ID_SPACE.ID_SPACE_CONFIG, out tmpType) as SUITE_CONFIG;
        if (suiteConf == null || tmpType != DATA_TYPE.DT_SUITE_CONFIG)
        {
            suitename = null;
            equipnames = null;
            addondescs = null;
            return;
        }

        bool[] arrEquiped;
        // The count only covers parts worn now; assumePuton is false, so the tooltip shows the
        // real state.
        int inSuitCount = GetSuitCurEquipCount(false, out arrEquiped);
        int equipCount = 0;
        for (int i = 0; i < suiteConf.equip_parts.Length; i++)
        {
            if (suiteConf.equip_parts[i] > 0)
            {
                equipCount++;
            }
        }
        suitename = string.Format(UEGlobal.GetString("EQUIP_PROP_SUIT_NAME"),suiteConf.name
            , inSuitCount, equipCount);
        equipnames = new string[suiteConf.equip_parts.Length];
        if (arrEquiped != null && arrEquiped.Length == suiteConf.equip_parts.Length)
        {
            // The loop runs over the number of non-zero parts, not the full array, so it assumes
            // the non-zero parts come first in equip_parts.
            for (int i = 0; i < equipCount; i++)
            {
                int type = arrEquiped[i] ? 2 : 0;
                equipnames[i] = GetDescText(type, false, UEDataUtil.GetItemName(suiteConf.equip_parts[i]));
            }
        }
        addondescs = new string[suiteConf.active_addon_id.Length];
        // Bonus i is marked active when i < inSuitCount - 1, matching the "i + 2 pieces" label.
        // With 3 pieces worn, bonuses 0 and 1 (2-piece and 3-piece) show as active.
        int goodCountIndex = inSuitCount - 1;
        for (int i = 0; i < suiteConf.active_addon_id.Length; i++)
        {
            if (suiteConf.active_addon_id[i] == 0)
            {
                continue;
            }
            ADDON_PACKAGE_CONFIG addonConf = UEGlobal.GetDataMan() == null ? null : UEGlobal.GetDataMan().GetData(suiteConf.active_addon_id[i], ID_SPACE.ID_SPACE_CONFIG,out tmpType) as ADDON_PACKAGE_CONFIG;
            if (addonConf != null && tmpType == DATA_TYPE.DT_ADDON_PACKAGE_CONFIG)
            {
                int type = i < goodCountIndex ? 2 : 0;
                List<AddonProp> addonProps = GetAddonPropsByAddonPackID(addonConf.id);
                string addonProp = null;
                if (addonProps != null && addonProps.Count > 0)
                {
                    addonProp = addonProps[0].GetDesc();
                }
                addondescs[i] = GetDescText(type, false, UEGlobal.GetString("EQUIP_PROP_SUIT_ADDON"),
                    i + 2, addonProp);
            }
        }
    }

    private int GetSuitCurEquipCount(bool assumePuton, out bool[] arrEquiped)
    {
        DATA_TYPE tmpType;
        SUITE_CONFIG suiteConf = UEGlobal.GetDataMan().GetData(DBEssence.id_suit_conf,
            ID_SPACE.ID_SPACE_CONFIG, out tmpType) as SUITE_CONFIG;
        if (suiteConf == null || tmpType != DATA_TYPE.DT_SUITE_CONFIG)
        {
            arrEquiped = null;
            return 0;
        }
        arrEquiped = new bool[suiteConf.equip_parts.Length];
        uint[] equips = UEGlobal.GetHostPlayer() != null ? UEGlobal.GetHostPlayer().Equips : null;
        if (equips == null || equips.Length <= 0)
        {
            return 0;
        }
        bool hasSameTid = false;
        int inSuitCount = 0;
        // A copy of the worn tids is kept so that each matched entry can be zeroed; this way one
        // worn item counts for at most one suit part, even when parts repeat.
        List<uint> playerEquips = new List<uint>(equips);
        for (int i = 0; i < suiteConf.equip_parts.Length; i++)
        {
            if (suiteConf.equip_parts[i] == 0)
            {
                continue;
            }
            int index = playerEquips.IndexOf(suiteConf.equip_parts[i]);
            if (index != -1)
            {
                inSuitCount++;
                arrEquiped[i] = true;
                playerEquips[index] = 0;
                if (suiteConf.equip_parts[i] == Tid)
                {
                    hasSameTid = true;
                }
            }
        }
        // With assumePuton this item is counted once, but only if its tid was not already matched
        // among worn items, so it is never counted twice.
        if (assumePuton && !hasSameTid)
        {
            for (int i = 0; i < suiteConf.equip_parts.Length; i++)
            {
                if (suiteConf.equip_parts[i] == Tid)
                {
                    inSuitCount++;
                    arrEquiped[i] = true;
                    break;
                }
            }
        }
        return inSuitCount;
    }

    public int GetFinalFightPower(bool assumePuton = false)
    {
        //战力公式：ⅰ装备的基础战力*{1+（当前强化值/max强化值）}+装备上的逐个行百洗练属性的战力+附加战力。注：首先计算装备的基础战力*{1+（当前强化值/max强化值）}，然后加上行百属性的战力，然后加上其他附加属性的战力
        if (EquipProp != null)
        {
            float ehancefp = GetEnhanceFightPower(assumePuton);
            // Sum of essence, refine, special addon and enhance fight power, truncated to int; -1
            // means there are no properties.
            return (int)(EquipProp.essFightPower
                                + EquipProp.refineFightPower
                                + EquipProp.specAddonFightPower
                                + ehancefp);
        }
        return -1;
    }

    private float GetEnhanceFightPower(bool assumePuton)
    {
        if (DBEssence == null)
        {
            return 0f;
        }
        UEInventory inventory = UEGlobal.GetHostPackSet() != null ? UEGlobal.GetHostPackSet().GetPack(IVTR_TYPE.IVTR_EQUIPMENT) : null;
        if (inventory == null)
        {
            return 0f;
        }
        float ratio = 0f;
        // The equipped pack is searched by template id, so the first slot holding the same tid is
        // checked, and the ratio is used only if that item is this very object.
        int slot = inventory.FindItem(Tid);
        UEIvtrItem item = null;
        if (slot >= 0)
        {
            item = inventory.GetItem(slot);
        }
        if (item != null && item == this && EquipProp != null)
        {
            ratio = EquipProp.ratio;
        }
        else if (assumePuton)
        {
            UEIvtrEquip equip = inventory.GetItem((int)GetEquipSlot()) as UEIvtrEquip;
            if (equip != null && equip.EquipProp != null)
            {
                ratio = equip.EquipProp.ratio;
            }
        }
        else
        {
            ratio = EquipProp.ratio;
        }
        // Enhance fight power scales only the essence part. Essence power 200 with ratio 0.3 adds
        // 60.
        return EquipProp.essFightPower * ratio;
    }

    private List<uint> GetSuitAddonPacks(bool assumePuton)
    {
        List<uint> addonProps = new List<uint>();
        bool[] arrEquiped;
        int inSuitCount = GetSuitCurEquipCount(assumePuton, out arrEquiped);
        DATA_TYPE tmpType;
        SUITE_CONFIG suiteConf = UEGlobal.GetDataMan().GetData(DBEssence.id_suit_conf
            , ID_SPACE.ID_SPACE_CONFIG, out tmpType) as SUITE_CONFIG;
        if (suiteConf == null || tmpType != DATA_TYPE.DT_SUITE_CONFIG)
        {
            return addonProps;
        }
        if (inSuitCount > 0)
        {
            // Same threshold as the tooltip: bonus i applies when i < inSuitCount - 1, so one worn
            // piece gives no bonus.
            int goodIndex = inSuitCount - 1;
            for (int i = 0; i < suiteConf.active_addon_id.Length; i++)
            {
                if (suiteConf.active_addon_id[i] == 0)
                {
                    continue;
                }
                ADDON_PACKAGE_CONFIG addonConf = UEGlobal.GetDataMan().GetData(suiteConf.active_addon_id[i],
                ID_SPACE.ID_SPACE_CONFIG, out tmpType) as ADDON_PACKAGE_CONFIG;
                if (addonConf != null && tmpType == DATA_TYPE.DT_ADDON_PACKAGE_CONFIG)
                {
                    if (i < goodIndex)
                    {
                        addonProps.Add(addonConf.id);
                    }
                }
            }
        }
        return addonProps;
    }

    private List<AddonProp> GetSuitAddonProps(bool assumePuton)
    {
        List<AddonProp> addonProps = new List<AddonProp>();
        List<uint> addonIds = GetSuitAddonPacks(assumePuton);
        for (int i = 0; i < addonIds.Count; i++)
        {
            if (addonIds[i] == 0)
            {
                continue;
            }
            DATA_TYPE tmpType;
            ADDON_PACKAGE_CONFIG addonConf = UEGlobal.GetDataMan().GetData(
                            addonIds[i], ID_SPACE.ID_SPACE_CONFIG, out tmpType) as ADDON_PACKAGE_CONFIG;
            if (addonConf != null && tmpType == DATA_TYPE.DT_ADDON_PACKAGE_CONFIG)
            {
                addonProps.AddRange(GetAddonPropsByAddonPackID(addonConf.id));
            }
        }
        return addonProps;
    }

    private int GetSuitFightPower(bool assumePuton)
    {
        int power = 0;
        List<uint> addonIds = GetSuitAddonPacks(assumePuton);
        for (int i = 0; i < addonIds.Count; i++)
        {
            if (addonIds[i] == 0)
            {
                continue;
            }
            DATA_TYPE tmpType;
            ADDON_PACKAGE_CONFIG addonConf = UEGlobal.GetDataMan().GetData(
                            addonIds[i], ID_SPACE.ID_SPACE_CONFIG, out tmpType) as ADDON_PACKAGE_CONFIG;
            if (addonConf != null && tmpType == DATA_TYPE.DT_ADDON_PACKAGE_CONFIG)
            {
                if (addonConf.fight_power > 0)
                {
                    power += (int)addonConf.fight_power;
                }
            }
        }
        return power;
    }

    public string GetProfReqDesc()
    {
        bool allProf = true;
        // Only professions 1 to 5 are checked; bit 0 is ignored when deciding "all professions".
        for (int i = 1; i < 6; i++)
        {
            if ((1 << i & ProfReq) == 0)
            {
                allProf = false;
                break;
            }
        }
        if (allProf)
        {
            return UEGlobal.GetString("ALL_PROF");
        }

        string retStr = string.Empty;
        int colorType;
        int hostProf = UEGlobal.GetHostPlayer().Profession;
        if ((1 << hostProf & ProfReq) != 0)
        {
            // Colour 2 is used when the host's profession is allowed, 6 when it is not.
            colorType = 2; //满足条件
        }
        else
        {
            colorType = 6; //不满足条件
        }

        for (int i = 1; i < 6; i++)
        {
            if ((1 << i & ProfReq) != 0)
            {
                retStr += UEPlayerUtil.GetProfessionName(i);
                retStr += ",";
            }
        }
        retStr = retStr.TrimEnd(',');
        return UEUtility.GetColorStr(colorType) + retStr;
    }

    private void CalEquipProp()
    {
        if (DBEssence == null)
        {
            return;
        }
        if (EquipProp == null)
        {
            return;
        }
        float essFightPower = 0;
        if (RandomConfig != null)
        {
            // Only column 5 of the random damage table is used; essRange lifts both min and max
            // equally, so a roll adding 4 shifts 10-20 to 14-24 and adds 4*5=20 to essence fight
            // power.
            int essRange = (int)(RandomConfig.dmg_var_point[5] * DynaData.prop_ratio.dmg);
            EquipProp.damageMin = DBEssence.min_dmg + essRange;
            EquipProp.damageMax = DBEssence.max_dmg + essRange;
            essFightPower += (essRange * 5);
            // The max-damage roll only widens the top of the range and is weighted at half the
            // rate, so a roll of 6 adds 6 to damageMax and 15 to fight power.
            essRange = (int)(RandomConfig.dmg_max_point[5] * DynaData.prop_ratio.dmg_var);
            EquipProp.damageMax += essRange;
            essFightPower += (essRange * 5f / 2f);
            // Integer division truncates, so min 14 and max 31 give an average of 22.
            EquipProp.damageAvg = (EquipProp.damageMin + EquipProp.damageMax) / 2;

            // Random weights used for fight power: defence 15, hp 0.3, hit 12.5, dodge 12.5 per
            // point; hit and dodge read column 3 of their tables, defence and hp column 5.
            int essDefence = (int)(RandomConfig.def_point[5] * DynaData.prop_ratio.def);
            EquipProp.defence = DBEssence.defence + essDefence;
            essFightPower += (essDefence * 15);

            int essHpAdded = (int)(RandomConfig.hp_point[5] * DynaData.prop_ratio.max_hp);
            EquipProp.hpAdded = DBEssence.hp + essHpAdded;
            essFightPower += (essHpAdded * 0.3f);

            int essHit = (int)(RandomConfig.hit_point[3] * DynaData.prop_ratio.attack);
            EquipProp.hit = DBEssence.hit + essHit;
            essFightPower += (essHit * 12.5f);

            int essDodge = (int)(RandomConfig.jouk_point[3] * DynaData.prop_ratio.armor);
            EquipProp.dodge = DBEssence.dodge + essDodge;
            essFightPower += (essDodge * 12.5f);
        }
        else
        {
            // Without a random config the property object is replaced, so any earlier level, ratio
            // or fight power values on it are dropped and essence fight power gets no random part.
            EquipProp = new ENHANCE_PROPERTY();
            EquipProp.damageMin = DBEssence.min_dmg;
            EquipProp.damageMax = DBEssence.max_dmg;
            EquipProp.damageAvg = (EquipProp.damageMin + EquipProp.damageMax) / 2;
            EquipProp.defence = DBEssence.defence;
            EquipProp.hpAdded = DBEssence.hp;
            // mpAdded is only filled in this branch; with a random config it keeps whatever value
            // the object already had.
            EquipProp.mpAdded = DBEssence.mp;
            EquipProp.hit = DBEssence.hit;
            EquipProp.dodge = DBEssence.dodge;
        }

        //加载强化属性
        EquipProp.level = DynaData.enhance_level;
        uint tid = this.DBEssence.ext_ID;
        if (tid != 0)
        {
            DATA_TYPE tmpType;
            ENHANCE_ADDON_CONFIG essence = (ENHANCE_ADDON_CONFIG)UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out tmpType);
            if (essence != null && tmpType == DATA_TYPE.DT_ENHANCE_ADDON_CONFIG)
            {
                ENHANCE_RATIO_CONFIG enerationConfig = (ENHANCE_RATIO_CONFIG)UEGlobal.GetDataMan().GetData(
                    this.DBEssence.id_enhance_data_conf, ID_SPACE.ID_SPACE_CONFIG, out tmpType);
                // Past the end of the ratio table the last ratio is kept and all next-level and
                // material fields are zeroed, which marks the item as having nothing further to
                // enhance. With a 10-entry table, level 12 uses ratio_addon[9].
                if (EquipProp.level > essence.ratio_addon.Length - 1)
                {
                    int index = essence.ratio_addon.Length - 1;
                    EquipProp.ratio = essence.ratio_addon[index];
                    EquipProp.nextRatio = 0;
                    EquipProp.needTid = 0;
                    EquipProp.needCount = 0;
                    EquipProp.needMoney = 0;
                    EquipProp.enhanceRatio = 0;
                }
                else
                {
                    // Level n uses ratio_addon[n-1] and previews ratio_addon[n]; level 0 has no
                    // bonus and previews entry 0.
                    if (EquipProp.level > 0)
                    {
                        EquipProp.ratio = essence.ratio_addon[EquipProp.level - 1];
                        EquipProp.nextRatio = essence.ratio_addon[EquipProp.level];
                    }
                    else
                    {
                        EquipProp.ratio = 0;
                        EquipProp.nextRatio = essence.ratio_addon[0];
                    }
                    // The material row is read at index level, the row for the next step, with no
                    // check on the length of data_conf.
                    if (enerationConfig != null)
                    {
                        EquipProp.needTid = enerationConfig.data_conf[EquipProp.level].enhance_item_id1;
                        EquipProp.needCount = enerationConfig.data_conf[EquipProp.level].enhance_item_num;
                        EquipProp.needMoney = enerationConfig.data_conf[EquipProp.level].enhance_item_money;
                        EquipProp.enhanceRatio = enerationConfig.data_conf[EquipProp.level].enhance_ratio_by_level;
                    }
                }
            }
        }

        GEM_ESSENCE tmpEssence = null;
        // The gem mask is rebuilt from zero each time so gems that were taken out no longer count;
        // bit n set means a gem of gem_type n is inlaid.
        GemTypeMask = 0;
        {
            DATA_TYPE tmpType;
            for (int i = 0; i < DynaData.inlay_id.Length; i++)
            {
                if (DynaData.inlay_id[i] != 0)
                {
                    tmpEssence = UEGlobal.GetDataMan().GetData(DynaData.inlay_id[i],
                        ID_SPACE.ID_SPACE_ESSENCE, out tmpType) as GEM_ESSENCE;
                    if (tmpEssence != null && tmpType == DATA_TYPE.DT_GEM_ESSENCE)
                    {
                        GemTypeMask |= 1 << tmpEssence.gem_type;
                    }
                }
            }
        }

        // essFightPower is the table value plus the random part; the enhance share is added later
        // in GetEnhanceFightPower, not here.
        EquipProp.essFightPower = DBEssence.fight_power + essFightPower;
        if (DynaData.refine_addon != null)
        {
            int len = DynaData.refine_addon.Length;
            REFINE_ADDON_CONFIG refineConf = null;
            // Reset before summing so repeated recalculation does not add the refine power twice.
            EquipProp.refineFightPower = 0;
            for (int i = 0; i < len; i++)
            {
                if (DynaData.refine_addon[i] == null || DynaData.refine_addon[i].id == 0)
                {
                    continue;
                }
                // Negative ids are logged and skipped, since casting them to uint would look up an
                // unrelated id.
                if (DynaData.refine_addon[i].id < 0)
                {
                    UELogMan.LogError(Tid + ", DynaData.refine_addon[i].id == " + DynaData.refine_addon[i].id, LoggerFile.LF_DEFAULT);
                    continue;
                }
                DATA_TYPE tmpType;
                refineConf = UEGlobal.GetDataMan().GetData((uint)DynaData.refine_addon[i].id,
                    ID_SPACE.ID_SPACE_CONFIG, out tmpType) as REFINE_ADDON_CONFIG;
                if (refineConf != null && tmpType == DATA_TYPE.DT_REFINE_ADDON_CONFIG)
                {
                    float factor = 1;
                    REFINE_ADDON_CONFIG conf = UEGlobal.GetDataMan().GetData((uint)DynaData.refine_addon[i].id,
                        ID_SPACE.ID_SPACE_CONFIG, out tmpType) as REFINE_ADDON_CONFIG;
                    if (conf != null && tmpType == DATA_TYPE.DT_REFINE_ADDON_CONFIG && conf.high != 0f)
                    {
                        factor = conf.high;
                    }
                    // With factor >= 1 the ratio is scaled by high and truncated before being
                    // divided back, so power follows the truncated whole value. For example ratio
                    // 0.57, high 10, combat 20: (int)5.7=5, 5*2=10, not 11.4.
                    if (factor >= 1)
                    {
                        EquipProp.refineFightPower += (int)(((int)(DynaData.refine_addon[i].ratio * factor))
                                            * (refineConf.combat / factor));
                    }
                    else
                    {
                        EquipProp.refineFightPower += (int)(DynaData.refine_addon[i].ratio
                            * refineConf.combat);
                    }
                }
            }
        }
        if (DynaData.spec_addon_group != 0)
        {
            if (DynaData.spec_addon_group < 0)
            {
                UELogMan.LogError(Tid + ", DynaData.spec_addon_group == " + DynaData.spec_addon_group, LoggerFile.LF_DEFAULT);
                // A negative group logs and returns at once; this is the last step, so only
                // specAddonFightPower keeps its earlier value.
                return;
            }
            DATA_TYPE tmpType;
            ADDON_PACKAGE_CONFIG specConf = UEGlobal.GetDataMan().GetData((uint)DynaData.spec_addon_group,
                ID_SPACE.ID_SPACE_CONFIG, out tmpType) as ADDON_PACKAGE_CONFIG;
            if (specConf != null && tmpType == DATA_TYPE.DT_ADDON_PACKAGE_CONFIG)
            {
                EquipProp.specAddonFightPower = specConf.fight_power;
            }
        }
    }

    public List<string> GetAddonDesc()
    {
        List<string> detailAddons = new List<string>();
        List<AddonProp> props = GetSpecAddonProps();
        for (int i = 0; i < props.Count; i++)
        {
            // Type 64 entries are never listed in the tooltip.
            if (props[i] == null || props[i].type == 64)//经验奖励倍数，不需要显示
            {
                continue;
            }
            detailAddons.Add(props[i].GetDesc());
        }

        props = GetRefineAddonProps();
        for (int i = 0; i < props.Count; i++)
        {
            if (props[i] == null || props[i].type == 64)//经验奖励倍数，不需要显示
            {
                continue;
            }
            detailAddons.Add(props[i].GetDesc());
        }
        return detailAddons;
    }

    public int GetReinforceAddDefence(bool isCurrent = true)
    {
        float ratio = isCurrent ? EquipProp.ratio : EquipProp.nextRatio;
        return BelraVex.UEMathUtil.Floor(DBEssence.defence * ratio);
    }

    public int GetReinforceAddHp(bool isCurrent = true)
    {
        float ratio = isCurrent ? EquipProp.ratio : EquipProp.nextRatio;
        return BelraVex.UEMathUtil.Floor(DBEssence.hp * ratio);
    }

    public int GetHp()
    {
        if (EquipProp.IsHasHpAdded())
        {
            if (EquipProp.level > 0)
            {
                // Here the bonus is truncated, not rounded up as in the tooltip, so the two can
                // differ by 1.
                int enhanceHpadded = (int)(EquipProp.hpAdded * EquipProp.ratio);
                return EquipProp.hpAdded + enhanceHpadded;
            }
            else
            {
                return EquipProp.hpAdded;
            }
        }
        return -1;
    }

    public int GetDefence()
    {
        if (EquipProp.IsHasDef())
        {
            if (EquipProp.level > 0)
            {
                int enhanceHpadded = (int)(EquipProp.defence * EquipProp.ratio);
                return EquipProp.defence + enhanceHpadded;
            }
            else
            {
                return EquipProp.defence;
            }
        }
        return -1;
    }

    public int GetReinforceLevelAfterEquip()
    {
        UEIvtrEquip destEquip = UIUtility.GetDestEquip(this);
        return (destEquip == null || destEquip.EquipProp == null) ? 0 : destEquip.EquipProp.level;
    }

    public List<AddonProp> GetCompareBaseProps()
    {
        List<AddonProp> retList = new List<AddonProp>();
        UEIvtrEquip destEquip = UIUtility.GetDestEquip(this);
        int reinforceLevelAfterPutOn = GetReinforceLevelAfterEquip();
        float ratio = 0f;
        uint tid = this.DBEssence.ext_ID;
        if (tid != 0)
        {
            DATA_TYPE tmpType;
            ENHANCE_ADDON_CONFIG essence = (ENHANCE_ADDON_CONFIG)UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out tmpType);
            if (essence != null && tmpType == DATA_TYPE.DT_ENHANCE_ADDON_CONFIG)
            {
                // At or above the last table index no enhance bonus is counted in the comparison.
                if (reinforceLevelAfterPutOn >= essence.ratio_addon.Length - 1)
                {
                    // 达到最高强化等级时不计强化加成
                }
                else if (reinforceLevelAfterPutOn > 0)
                {
                    ratio = essence.ratio_addon[reinforceLevelAfterPutOn - 1];
                }
                else
                {
                    ratio = 0;
                }
            }
        }
        //weapon compare props
        if (EquipProp.IsHasAtk())
        {
            AddonProp tip = new AddonProp();
            tip.type = 5;
            tip.isInt = true;
            // The type 5 entry is min damage plus the bonus on average damage. With min 100, avg
            // 150 and ratio 0.2 this gives 130.
            tip.intValue = (int)(EquipProp.damageMin + EquipProp.damageAvg * ratio);
            retList.Add(tip);

            tip = new AddonProp();
            tip.type = 7;
            tip.isInt = true;
            // The type 7 entry holds the spread (max - min) plus the same bonus, not the absolute
            // max.
            tip.intValue = (int)(EquipProp.damageMax - EquipProp.damageMin + (EquipProp.damageAvg * ratio));
            retList.Add(tip);
        }
        //armor compare props
        if (EquipProp.IsHasDef())
        {
            AddonProp tip = new AddonProp();
            tip.type = 17;
            tip.isInt = true;
            tip.intValue = EquipProp.defence;
            tip.intValue += (int)(EquipProp.defence * ratio);
            retList.Add(tip);
        }
        //wing compare props
        if (EquipProp.IsHasHpAdded())
        {
            AddonProp tip = new AddonProp();
            tip.type = 1;
            tip.isInt = true;
            tip.intValue = EquipProp.hpAdded;
            tip.intValue += (int)(EquipProp.hpAdded * ratio);
            retList.Add(tip);
        }
        //accuracy
        if (EquipProp.IsHasHit())
        {
            AddonProp tip = new AddonProp();
            tip.type = 9;
            tip.isInt = true;
            tip.intValue = EquipProp.hit + (int)(EquipProp.hit * ratio);
            retList.Add(tip);
        }
        //jouk
        if (EquipProp.IsHasDodge())
        {
            AddonProp tip = new AddonProp();
            tip.type = 11;
            tip.isInt = true;
            tip.intValue = EquipProp.dodge + (int)(EquipProp.dodge * ratio);
            retList.Add(tip);
        }
        return retList;
    }

    /// <summary>
    /// 取得装备的附加属性数
    /// </summary>
    public int GetAddonPropsNum()
    {
        if (DBEssence != null)
        {
            // Always at least 1, even when the essence lists 0 addons.
            return Math.Max(DBEssence.addon_num, 1);
        }
        return 1;
    }

    public List<AddonProp> GetRefineAddonProps()
    {
        List<AddonProp> retList = new List<AddonProp>();
        int len = DynaData.refine_addon.Length;
        REFINE_ADDON_CONFIG refineConf = null;
        for (int i = 0; i < len; i++)
        {
            if (DynaData.refine_addon[i] == null || DynaData.refine_addon[i].id == 0)
            {
                // Unlike CalEquipProp, the first empty or negative entry stops the loop, so later
                // refine slots are not listed.
                break;
            }
            if (DynaData.refine_addon[i].id < 0)
            {
                UELogMan.LogError(Tid + ", DynaData.refine_addon[i].id == " + DynaData.refine_addon[i].id, LoggerFile.LF_DEFAULT);
                break;
            }
            DATA_TYPE tmpType;
            refineConf = UEGlobal.GetDataMan().GetData((uint)DynaData.refine_addon[i].id, ID_SPACE.ID_SPACE_CONFIG,
                out tmpType) as REFINE_ADDON_CONFIG;
            if (refineConf != null && tmpType == DATA_TYPE.DT_REFINE_ADDON_CONFIG)
            {
                AddonProp tip = new AddonProp();
                tip.refineAddonConf = refineConf;
                tip.type = refineConf.prop_type;
                tip.isInt = refineConf.diff == 0;
                if (refineConf.diff == 0)
                {
                    // diff 0 means a whole-number value: high 50 at ratio 0.6 gives 30; otherwise
                    // the product is kept as a fraction and shown as a percent.
                    tip.intValue = (int)(refineConf.high * DynaData.refine_addon[i].ratio);
                }
                else
                {
                    tip.floatValue = refineConf.high * DynaData.refine_addon[i].ratio;
                }
                retList.Add(tip);
            }
        }
        return retList;
    }
    /// <summary>
    /// 取得附加属性组的属性
    /// </summary>
    public List<AddonProp> GetSpecAddonProps()
    {
        return GetAddonPropsByAddonPackID((uint)DynaData.spec_addon_group);
    }

    /// <summary>
    /// 用ADDON_PACKAGE表取得属性
    /// </summary>
    /// <param name="addonPackID"></param>
    public List<AddonProp> GetAddonPropsByAddonPackID(uint addonPackID)
    {
        List<AddonProp> retList = new List<AddonProp>();
        if (addonPackID != 0)
        {
            DATA_TYPE tmpType;
            ADDON_PACKAGE_CONFIG specConf = UEGlobal.GetDataMan().GetData((uint)addonPackID, ID_SPACE.ID_SPACE_CONFIG,
                out tmpType) as ADDON_PACKAGE_CONFIG;
            if (specConf != null && tmpType == DATA_TYPE.DT_ADDON_PACKAGE_CONFIG)
            {
                for (int i = 0; i < specConf.id_addon_prop.Length; ++i)
                {
                    if (specConf.id_addon_prop[i] > 0)
                    {
                        PROPERTY_ADDON propAddon = (PROPERTY_ADDON)UEGlobal.GetDataMan().GetData((uint)specConf.id_addon_prop[i],
                            ID_SPACE.ID_SPACE_ADDON, out tmpType);
                        if (propAddon != null && tmpType == DATA_TYPE.DT_PROPERTY_ADDON)
                        {
                            AddonProp tip = new AddonProp();
                            tip.addonPackageConf = specConf;
                            tip.type = (uint)propAddon.addon_type;
                            tip.isInt = propAddon.param_type == 0;
                            if (propAddon.param_type == 0)
                            {
                                tip.intValue = propAddon.int_value;
                            }
                            else
                            {
                                tip.floatValue = propAddon.float_value;
                            }
                            retList.Add(tip);
                        }
                    }
                }
            }
        }
        return retList;
    }

    public Dictionary<uint, AddonProp> GetAllPropDic(bool assumePuton)
    {
        Dictionary<uint, AddonProp> allProps = new Dictionary<uint, AddonProp>();
        List<AddonProp> baseProps = GetCompareBaseProps();
        List<AddonProp> refineProps = GetRefineAddonProps();
        List<AddonProp> addonProps = GetSpecAddonProps();
        List<AddonProp> suiteProps = GetSuitAddonProps(assumePuton);
        for (int i = 0; i < baseProps.Count; i++)
        {
            AddonProp existProp;
            if (allProps.TryGetValue(baseProps[i].type, out existProp))
            {
                // Merging changes the first prop stored under a type, and that object can be one
                // just built by GetRefineAddonProps or another source; the result keys each type
                // once.
                existProp.Add(baseProps[i]);
            }
            else
            {
                allProps.Add(baseProps[i].type, baseProps[i]);
            }
        }
        for (int i = 0; i < refineProps.Count; i++)
        {
            AddonProp existProp;
            if (allProps.TryGetValue(refineProps[i].type, out existProp))
            {
                existProp.Add(refineProps[i]);
            }
            else
            {
                allProps.Add(refineProps[i].type, refineProps[i]);
            }
        }
        for (int i = 0; i < addonProps.Count; i++)
        {
            AddonProp existProp;
            if (allProps.TryGetValue(addonProps[i].type, out existProp))
            {
                existProp.Add(addonProps[i]);
            }
            else
            {
                allProps.Add(addonProps[i].type, addonProps[i]);
            }
        }
        for (int i = 0; i < suiteProps.Count; i++)
        {
            AddonProp existProp;
            if (allProps.TryGetValue(suiteProps[i].type, out existProp))
            {
                existProp.Add(suiteProps[i]);
            }
            else
            {
                allProps.Add(suiteProps[i].type, suiteProps[i]);
            }
        }
        return allProps;
    }

    public bool CanDecompose()
    {
        if (ClassID != IVTR_ITEMCLASS.ICID_EQUIP)
        {
            return false;
        }
        UEInventory inventory = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_EQUIP_PACK);
        // Only items in the equip pack can be decomposed; search is by tid, so any item there with
        // the same tid passes.
        if (inventory == null || inventory.FindItem(Tid) < 0)
        {
            return false;
        }
        if (DBEssence.decompose_conf_id == 0)
        {
            return false;
        }
        return true;
    }

    #endregion
}
