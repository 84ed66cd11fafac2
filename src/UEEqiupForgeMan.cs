/*
 * Builds, once, a list of equipment composition tiers from compose data and answers which tiers
 * and which equipment fit the host player's level and profession. It also answers whether the
 * equipment bag and money cover a composition. GetInstance creates the singleton and fills
 * EquipList by parsing each tier's comma-separated template ids per profession. Each tier turns
 * those ids into essence records on first request and caches them. The level queries scan
 * EquipList in its stored order, so their answers only make sense when the compose list comes in
 * rising level order.
 */
using System;
using System.Collections.Generic;

public class UEEqiupForgeMan
{
    /// <summary>
    /// Created on the first GetInstance call and never replaced, so compose data is read only once
    /// per run.
    /// </summary>
    private static UEEqiupForgeMan mInstance = null;
    /// <summary>
    /// Filled once by InitEquipInfo in compose-data order; every level query below walks it front
    /// to back.
    /// </summary>
    public List<EQUIP_LEVEL_ID> EquipList = new List<EQUIP_LEVEL_ID>();

    public static UEEqiupForgeMan GetInstance()
    {
        if ( mInstance == null )
        {
            mInstance = new UEEqiupForgeMan();
            // Runs right after construction, so the first caller already gets a filled list.
            mInstance.InitEquipInfo();
        }
        return mInstance;
    }

    private UEEqiupForgeMan()
    {
    }

    /// <summary>
    /// One composition tier, holding its id, level, name, the template ids for each profession, and
    /// the essence lists built lazily from them.
    /// </summary>
    public class EQUIP_LEVEL_ID
    {
        public int id;
        public int level;
        public string name;
        public List<int> warriorEquipTids;
        public List<int> demonEquipTids;
        public List<int> mageEquipTids;
        public List<int> dangerEquipTids;
        public List<int> archerEquipTids;

        /// <summary>
        /// A null entry means not yet resolved; the matching getter fills it on first call and
        /// returns the cached list afterwards.
        /// </summary>
        private List<EQUIPMENT_ESSENCE> mWarriorEquips;
        private List<EQUIPMENT_ESSENCE> mDemonEquips;
        private List<EQUIPMENT_ESSENCE> mMageEquips;
        private List<EQUIPMENT_ESSENCE> mDangerEquips;
        private List<EQUIPMENT_ESSENCE> mArcherEquips;

        /// <summary>
        /// The five profession getters share this pattern. Because InitEquipInfo always assigns
        /// non-null id lists, each getter resolves data once and then reuses the list.
        /// </summary>
        public List<EQUIPMENT_ESSENCE> GetWarriorEquips()
        {
            if ( mWarriorEquips != null )
            {
                return mWarriorEquips;
            }

            mWarriorEquips = GetEssence( warriorEquipTids );
            return mWarriorEquips;
        }

        public List<EQUIPMENT_ESSENCE> GetDemonEquips()
        {
            if ( mDemonEquips != null )
            {
                return mDemonEquips;
            }

            mDemonEquips = GetEssence( demonEquipTids );
            return mDemonEquips;
        }

        public List<EQUIPMENT_ESSENCE> GetMageEquips()
        {
            if ( mMageEquips != null )
            {
                return mMageEquips;
            }

            mMageEquips = GetEssence( mageEquipTids );
            return mMageEquips;
        }

        public List<EQUIPMENT_ESSENCE> GetDangerEquips()
        {
            if ( mDangerEquips != null )
            {
                return mDangerEquips;
            }

            mDangerEquips = GetEssence( dangerEquipTids );
            return mDangerEquips;
        }

        public List<EQUIPMENT_ESSENCE> GetArcherEquips()
        {
            if ( mArcherEquips != null )
            {
                return mArcherEquips;
            }

            mArcherEquips = GetEssence( archerEquipTids );
            return mArcherEquips;
        }

        /// <summary>
        /// Returns null only for a null id list. Ids that do not resolve to an EQUIPMENT_ESSENCE in
        /// the essence id space are dropped, so the result can be shorter than tids, or empty.
        /// </summary>
        private List<EQUIPMENT_ESSENCE> GetEssence( List<int> tids )
        {
            if ( tids == null )
            {
                return null;
            }

            List<EQUIPMENT_ESSENCE> lstEquip = new List<EQUIPMENT_ESSENCE>();
            for ( int i = 0; i < tids.Count; i++ )
            {
                DATA_TYPE dt;
                EQUIPMENT_ESSENCE ec = UEGlobal.GetGame().DataMan.GetData( (uint)tids[i], ID_SPACE.ID_SPACE_ESSENCE, out dt ) as EQUIPMENT_ESSENCE;
                if ( ec != null )
                {
                    lstEquip.Add( ec );
                }
            }
            return lstEquip;
        }
    }

    /// <summary>
    /// One row of a composition requirement: the item to show, how many are in the bag, and how
    /// many are needed.
    /// </summary>
    public struct COMPOSE_MATERIAL
    {
        public UEIvtrItem requireItem;
        public int bagCount;
        public int needCount;
    }

    private void InitEquipInfo()
    {
        List<UIDataCompose> lstCompose = UIDataUtil.GetLstCompose();
        if ( lstCompose != null )
        {
            for ( int i = 0; i < lstCompose.Count; i++ )
            {
                EQUIP_LEVEL_ID tpInfo = new EQUIP_LEVEL_ID();
                tpInfo.id = lstCompose[i].id;
                tpInfo.level = lstCompose[i].lv;
                tpInfo.name = lstCompose[i].name;
                // Each list is created before GetEquipTid runs, because that method only appends
                // to it.
                tpInfo.warriorEquipTids = new List<int>();
                GetEquipTid( lstCompose[i].warriorEquips, ref tpInfo.warriorEquipTids );

                tpInfo.demonEquipTids = new List<int>();
                GetEquipTid( lstCompose[i].demonEquips, ref tpInfo.demonEquipTids );

                tpInfo.mageEquipTids = new List<int>();
                GetEquipTid( lstCompose[i].mageEquips, ref tpInfo.mageEquipTids );

                tpInfo.dangerEquipTids = new List<int>();
                GetEquipTid( lstCompose[i].dangerEquips, ref tpInfo.dangerEquipTids );

                tpInfo.archerEquipTids = new List<int>();
                GetEquipTid( lstCompose[i].archerEquips, ref tpInfo.archerEquipTids );

                EquipList.Add( tpInfo );
            }
        }
    }

    /// <summary>
    /// Empty or null strings add nothing. Otherwise, entries that parse as int are kept and the
    /// rest are skipped; for example, "101, abc,,205" adds 101 and 205, since int.TryParse allows
    /// surrounding whitespace.
    /// </summary>
    private void GetEquipTid( string equipStr, ref List<int> tidList )
    {
        if ( !string.IsNullOrEmpty( equipStr ) )
        {
            string[] arrEquip = equipStr.Split( new char[] { ',' } );
            for ( int j = 0; j < arrEquip.Length; j++ )
            {
                int tid;
                if ( int.TryParse( arrEquip[j], out tid ) )
                {
                    tidList.Add( tid );
                }
            }
        }
    }
    /// <summary>
    /// Returns the level of the highest tier at or below the player's level. With tiers 10, 20 and
    /// 30, a player at level 25 stops at 30 and gets 20. A player at level 5 gets the first tier,
    /// 10. A player at level 40 finishes the loop with -1 and gets the last tier, 30. An empty list
    /// returns -1.
    /// </summary>
    public int GetDefaultEquipLv()
    {
        int level = UEGlobal.GetHostPlayerLevel();
        int getLv = -1;
        for ( int i = 0; i < EquipList.Count; i++ )
        {
            if ( EquipList[i].level > level )
            {
                if ( i == 0 )
                {
                    getLv = EquipList[0].level;
                }
                else
                {
                    getLv = EquipList[i - 1].level;
                }
                break;
            }
        }
        if ( getLv == -1 && EquipList.Count > 0 )
        {
            getLv = EquipList[EquipList.Count - 1].level;
        }

        return getLv;
    }

    /// <summary>
    /// Takes every tier at or below the player's level plus the first tier above it; with tiers 10,
    /// 20 and 30 and a player at level 15, the result is 10 and 20.
    /// </summary>
    public List<EQUIP_LEVEL_ID> GetMatchEquip()
    {
        List<EQUIP_LEVEL_ID> lstEquips = new List<EQUIP_LEVEL_ID>();
        int level = UEGlobal.GetHostPlayerLevel();
        for ( int i = 0; i < EquipList.Count; i++ )
        {
            if ( EquipList[i].level <= level )
            {
                lstEquips.Add( EquipList[i] );
            }
            else
            {
                lstEquips.Add( EquipList[i] );
                break;
            }
        }
        return lstEquips;
    }

    /// <summary>
    /// Returns the first tier whose level equals the default level, or null when EquipList is empty
    /// and the default level is -1.
    /// </summary>
    public EQUIP_LEVEL_ID GetComposeDefaultType()
    {
        int level = GetDefaultEquipLv();
        for ( int i = 0; i < EquipList.Count; i++ )
        {
            if ( EquipList[i].level == level )
            {
                return EquipList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Unlike GetMatchEquip, this adds no tier above the default level, and it scans the whole list
    /// without stopping early.
    /// </summary>
    public List<EQUIP_LEVEL_ID> GetComposeMatchTypes()
    {
        List<EQUIP_LEVEL_ID> lstEquips = new List<EQUIP_LEVEL_ID>();
        int level = GetDefaultEquipLv();
        for ( int i = 0; i < EquipList.Count; i++ )
        {
            if ( EquipList[i].level <= level )
            {
                lstEquips.Add( EquipList[i] );
            }
        }
        return lstEquips;
    }

    /// <summary>
    /// Returns null when the tier or host player is missing, or when the profession matches none of
    /// the five branches; PROF_DANCER reads the danger lists.
    /// </summary>
    public List<EQUIPMENT_ESSENCE> GetProfessionEquip( EQUIP_LEVEL_ID levelEquip )
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if ( levelEquip == null || hostPlayer == null )
        {
            return null;
        }
        if ( hostPlayer.Profession == DataDef.PROF_WARRIOR )
        {
            return levelEquip.GetWarriorEquips();
        }
        else if ( hostPlayer.Profession == DataDef.PROF_DEMON )
        {
            return levelEquip.GetDemonEquips();
        }
        else if ( hostPlayer.Profession == DataDef.PROF_MAGE )
        {
            return levelEquip.GetMageEquips();
        }
        else if ( hostPlayer.Profession == DataDef.PROF_DANCER )
        {
            return levelEquip.GetDangerEquips();
        }
        else if ( hostPlayer.Profession == DataDef.PROF_ARCHER )
        {
            return levelEquip.GetArcherEquips();
        }
        return null;
    }

    /// <summary>
    /// 计算合成需求，是否够需求
    /// </summary>
    /// <param name="essence">目标装备</param>
    /// <param name="materialList">合成需求列表</param>
    public void CheckComposeCondition( EQUIPMENT_ESSENCE essence, bool checkAlternative, bool createMaterialList, ref List<COMPOSE_MATERIAL> materialList, ref bool materialEnough, ref bool alternativeEnough, ref bool moneyEnough )
    {
        // Returning early leaves every ref output exactly as the caller passed it in.
        UEInventory pInv = UEGlobal.GetHostPack( IVTR_TYPE.IVTR_EQUIP_PACK );
        DATA_TYPE dt;
        EQUIPMENT_COMPOSE_CONFIG compse_conf = UEGlobal.GetGame().DataMan.GetData( essence.compose_conf_id, ID_SPACE.ID_SPACE_CONFIG, out dt ) as EQUIPMENT_COMPOSE_CONFIG;
        if ( compse_conf == null || pInv == null )
        {
            return;
        }

        // moneyEnough is false when there is no treasure object or it reports too little money for
        // essence.money_compose.
        if ( UEGlobal.GetHostTreasure() != null && UEGlobal.GetHostTreasure().CheckMoney( essence.money_compose, false ) )
        {
            moneyEnough = true;
        }
        else
        {
            moneyEnough = false;
        }

        // Both flags start true and can only be cleared below; alternativeEnough is only checked
        // for items whose main count already falls short.
        materialEnough = true;
        alternativeEnough = true;
        // When createMaterialList is false, materialList is never touched, so the caller's value,
        // possibly null, is kept.
        if ( createMaterialList )
        {
            materialList = new List<COMPOSE_MATERIAL>();
        }

        for ( int i = 0; i < compse_conf.require_items.Length; i++ )
        {
            // Requirement slots with an item id of 0 or less count as empty and are skipped.
            if ( compse_conf.require_items[i].item_id > 0 )
            {
                bool bItemValid = true;
                int itemCount = pInv.GetItemTotalNum( (uint)compse_conf.require_items[i].item_id );
                int alterCount = 0;
                // Example: a slot needs 5 and the bag holds 3, so materialEnough becomes false. If
                // its alternative needs 2 and the bag holds 2, alternativeEnough stays true. A
                // slot with no alternative clears alternativeEnough instead.
                if ( itemCount < compse_conf.require_items[i].item_count )
                {
                    bItemValid = false;
                    materialEnough = false;
                }
                if ( !bItemValid )
                {
                    if ( compse_conf.require_items[i].alternative_item_id > 0 )
                    {
                        alterCount = pInv.GetItemTotalNum( (uint)compse_conf.require_items[i].alternative_item_id );
                        if ( alterCount < compse_conf.require_items[i].alternative_item_count )
                        {
                            alternativeEnough = false;
                        }
                    }
                    else
                    {
                        alternativeEnough = false;
                    }
                }
                if ( createMaterialList )
                {
                    // A row shows the alternative's counts only when the main item is short, an
                    // alternative exists, and checkAlternative is set; otherwise it shows the main
                    // item's counts even when short. alterCount stays 0 when the alternative was
                    // never counted.
                    if ( !bItemValid && compse_conf.require_items[i].alternative_item_id > 0 && checkAlternative )
                    {
                        COMPOSE_MATERIAL itemMaterial;
                        itemMaterial = new COMPOSE_MATERIAL();
                        itemMaterial.requireItem = UEIvtrItem.CreateItem( (uint)compse_conf.require_items[i].item_id, 0u, 1, null );
                        itemMaterial.requireItem = UEIvtrItem.CreateItem( (uint)compse_conf.require_items[i].alternative_item_id, 0u, 1, null );
                        itemMaterial.bagCount = alterCount;
                        itemMaterial.needCount = compse_conf.require_items[i].alternative_item_count;
                        materialList.Add( itemMaterial );
                    }
                    else
                    {
                        COMPOSE_MATERIAL itemMaterial;
                        itemMaterial = new COMPOSE_MATERIAL();
                        itemMaterial.requireItem = UEIvtrItem.CreateItem( (uint)compse_conf.require_items[i].item_id, 0u, 1, null );
                        itemMaterial.bagCount = itemCount;
                        itemMaterial.needCount = compse_conf.require_items[i].item_count;
                        materialList.Add( itemMaterial );
                    }
                }
            }
        }
    }
}
