/*
 * Holds typed game data records, loaded from one binary resource, together with the id-to-string
 * tables that go with them. LoadData fills the string maps first. It then reads a version header
 * and one block per data type in enum order, keeping each block's records compressed and filing
 * them by template id into the dictionary of the id space that mDictDT2Space assigns to the type.
 * GetData and GetNextData decompress a record on first touch, using the per-type size saved during
 * loading and CreateTypeData to build the concrete object, and keep the result in place under one
 * shared lock.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using BelraVex;
using System;

/// <summary>
/// LoadData must run before any lookup; until then every space dictionary is empty and every type
/// size is zero, so lookups return null or zero.
/// </summary>
public class DataMan
{
    /// <summary>
    /// One stored record: its type, its payload and whether the payload has been through
    /// DecompressData. The type is kept beside the data because several types share one space
    /// dictionary, and only the type decides which concrete class and buffer size decompression
    /// uses.
    /// </summary>
    class DataWrapper
    {
        /// <summary>
        /// Set once decompression has been attempted, even when it gave null, so the lazy paths do
        /// not try again; DecompressData returns null for anything that is no longer
        /// DATA_COMPRESSED, so a second attempt would lose the record.
        /// </summary>
        public bool decompressed;
        public DATA_TYPE type;
        /// <summary>
        /// Holds a DATA_COMPRESSED while decompressed is false, then the concrete record or null.
        /// </summary>
        public DATA_BASE data;

        public DataWrapper(DATA_TYPE dt)
        {
            type = dt;
        }
    }

    /// <summary>
    /// One dictionary per ID_SPACE, indexed by the space's integer value and keyed by template id;
    /// all types routed to the same space share that one dictionary.
    /// </summary>
    private List<Dictionary<uint, DataWrapper>> mLstID2WapDict = new List<Dictionary<uint, DataWrapper>>();
    /// <summary>
    /// There is one enumerator per space for GetNextData. Each is created in the constructor and
    /// taken again after records are loaded into its space.
    /// </summary>
    private List<Dictionary<uint, DataWrapper>.Enumerator> mLstID2WapDictEnum = new List<Dictionary<uint, DataWrapper>.Enumerator>();
    /// <summary>
    /// Type-to-space routing filled in the constructor; a type absent from this map cannot be
    /// loaded, and that makes LoadData fail.
    /// </summary>
    private Dictionary<DATA_TYPE, ID_SPACE> mDictDT2Space = new Dictionary<DATA_TYPE, ID_SPACE>();
    /// <summary>
    /// Uncompressed byte size of each type's records, indexed by the type's integer value and taken
    /// from each block header; an entry stays zero until its type's block has been read.
    /// </summary>
    private int[] mLstTypeSize = new int[(int)DATA_TYPE.DT_MAX];
    /// <summary>
    /// Serializes decompression in GetData, GetNextData and DecompressData; C# lock is reentrant,
    /// so DecompressData locking again on the thread that already holds it does not block.
    /// </summary>
    private System.Object _decompLock = new System.Object();

    public DataMan()
    {
        // Creates a slot for every space value from zero to ID_SPACE_COUNT - 1, so after
        // construction no slot in either list is null.
        for(int i=0; i<(int)ID_SPACE.ID_SPACE_COUNT; i++)
        {
            Dictionary<uint, DataWrapper> dwd = new Dictionary<uint, DataWrapper>();
            mLstID2WapDict.Add(dwd);
            // This first enumerator runs over an empty dictionary, so GetNextData returns null for
            // the space until a load replaces it.
            mLstID2WapDictEnum.Add(dwd.GetEnumerator());
        }

        // Every type LoadData walks needs an entry here. Types mapped to the same space share one
        // dictionary, so their template ids must not collide: a later record with the same id
        // replaces the earlier one whatever its type.
        mDictDT2Space[DATA_TYPE.DT_PROPERTY_ADDON]                  = ID_SPACE.ID_SPACE_ADDON;
        mDictDT2Space[DATA_TYPE.DT_QTE_CONFIG]                      = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_QTE_PLAYER_MONSTER_INTERACTION_CONFIG]                      = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_VIP_CONFIG]                      = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_DROP_BY_LEVEL_CONFIG]                        = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_GEM_TYPE_CONFIG]                             = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_BODY_TRANSFORM_CONFIG]                       = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_COMMON_MONSTER_CONFIG]                       = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_TITLE_PROP_CONFIG]                           = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_CHARGE_RATIO_CONFIG]                         = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_ENEMY_FACTION_CONFIG]                        = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_ADDON_PACKAGE_CONFIG]                        = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_ADDON_STORAGE_CONFIG]                        = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_DYNAMIC_INSTANCE_CONFIG]                     = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_DUNGEON_TIMES_PRICE_CONFIG]                  = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_COPY_WIPEOUT_CONFIG]                         = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SOLO_CHALLENGE_DUNGEON_CONFIG]               = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_LEAGUE_CONFIG]                               = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_LEAGUE_REPU_CONFIG]                          = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_LEAGUE_WAR_MAP_CONFIG]                       = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_LEAGUE_WAR_COPY_CONFIG]                      = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_MONSTER_NPC_PACK_CONFIG]                     = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_MINE_PACK_CONFIG]                            = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_ENHANCE_RATIO_CONFIG]                        = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_ENHANCE_ADDON_CONFIG]                        = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_ENHANCE_TRANSFER_CONFIG]                     = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_PATH_MOVE_CONFIG]                            = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_TASK_FIX_CONFIG]                             = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_REPUTATION_CONFIG]                           = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_PARAM_ADJUST_CONFIG]                         = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_RESURRECT_TIME_CONFIG]                       = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SELF_SERVICE_CONFIG]                         = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SPECIAL_ID_CONFIG]                           = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_VITAL_BUY_CONFIG]                            = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_PLAYER_LEVELEXP_CONFIG]                      = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_TEXT_PACK_CONFIG]                            = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_ITEM_EXCHANGE_CONFIG]                        = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_REFINE_ADDON_CONFIG]                         = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_REFINE_STORAGE_CONFIG]                       = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SYSTEM_MAIL_CONFIG]                          = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_BATTLE_FIELD_CONFIG]                         = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SUMMON_MONSTER_NPC_PACK_CONFIG]              = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SUMMON_MINE_PACK_CONFIG]                     = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SUMMON_CATEGORY_CONFIG]                      = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_CHARRACTER_CLASS_CONFIG]                     = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_EQUIPMENT_PROPERTY_RANDOM_CONFIG]            = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_LEVEL_ADAPT_WEIGHT_CONFIG]                   = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_MOUNT_CONFIG]                                = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_MOUNT_STAGE_CONFIG]                          = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_MOUNT_STAR_CONFIG]                           = ID_SPACE.ID_SPACE_CONFIG;
        // Essence types, unlike the config ones around them, go into the ESSENCE dictionary and
        // take their names from mDataNameEssence.
        mDictDT2Space[DATA_TYPE.DT_EQUIPMENT_ESSENCE]                           = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_SUITE_CONFIG]                                = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_DROPTABLE_CONFIG]                            = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_MONSTER_CONFIG]                              = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_LOTTERY_CONFIG]                              = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_MOUNT_TRANS_CARD_ESSENCE]                    = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_GIFT_BAG_ESSENCE]                            = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_SKILLMATTER_ESSENCE]                         = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_TASKDICE_ESSENCE]                            = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_ENHANCE_ITEM_ESSENCE]                        = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_LUCKY_STONE_ESSENCE]                         = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_COMMON_MATERIAL_ESSENCE]                     = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_GEM_ESSENCE]                                 = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_NPC_CONFIG]                                  = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_MINE_CONFIG]                                 = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SUBOBJ_CONFIG]                               = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SKIN_CONFIG]                                 = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SKILL_RUNE_CONFIG]                           = ID_SPACE.ID_SPACE_CONFIG;
        // DT_TALK_PROC is the only type routed to the talk space, just as DT_PROPERTY_ADDON is the
        // only one routed to the addon space.
        mDictDT2Space[DATA_TYPE.DT_TALK_PROC]                                   = ID_SPACE.ID_SPACE_TALK;
        mDictDT2Space[DATA_TYPE.DT_ENHANCE_LEVEL_LIMIT_CONFIG]                  = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SERVANT_COMMNON_CONFIG]                      = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SERVANT_CONFIG]                              = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SERVANT_LEVELEXP_CONFIG]                     = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SERVANT_SHAPE_CONFIG]                        = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SERVANT_STONE_ESSENCE]                       = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_EQUIP_MATERIAL_ESSENCE]                      = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_MINION_MATERIAL_ESSENCE]                     = ID_SPACE.ID_SPACE_ESSENCE;
        mDictDT2Space[DATA_TYPE.DT_LEVEL_VITAL_MAX_CONFIG]                      = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_EQUIPMENT_COMPOSE_CONFIG]                    = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_EQUIPMENT_DECOMPOSE_CONFIG]                  = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_MIDAS_CONFIG]                                = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_PVP_LADDER_CONFIG]                           = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_WING_CONFIG]                                 = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_WING_UPGRADE_CONFIG]                         = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_EXCHANGE_STORE_CONFIG]                       = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_FATIGUE_CONFIG]                              = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_ARENA_CONFIG]                                = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_FOLLOWING_CONFIG]                            = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_LEAGUE_ACTIVITY_CONFIG]                      = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_DAMAGE_AWARD_CONFIG]                         = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_COMPENSATE_EXP_CONFIG]                       = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_PROMOTION_AWARD_CONFIG]                      = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_SACRIFICE_CONFIG]                            = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_ALTAR_CONFIG]                                = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_CHAOS_WAR_CONFIG]                            = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_CHAOS_ELEMENT_CONFIG]                         = ID_SPACE.ID_SPACE_CONFIG;
        mDictDT2Space[DATA_TYPE.DT_MARRIED_CONFIG]                         = ID_SPACE.ID_SPACE_CONFIG;
        
    }

    /// <summary>
    /// Format version from the first header word; LoadData accepts only 1.
    /// </summary>
    public uint version { get; set; }
    /// <summary>
    /// Second header word, stored as read; nothing here checks it.
    /// </summary>
    public uint dataVersion { get; set; }

    /// <summary>
    /// Each string map is filled from its own file by LoadPathData or LoadTextData and read through
    /// the matching accessors at the end of the class.
    /// </summary>
    private IDStringMap mDataPath = new IDStringMap();
    private IDStringMap mDataText = new IDStringMap();
    private IDStringMap mDataNameEssence = new IDStringMap();
    private IDStringMap mDataNameConfig = new IDStringMap();
    private IDStringMap mDataNameAddon = new IDStringMap();
    private IDStringMap mDataNameTalk = new IDStringMap();
    private IDStringMap mTalkText = new IDStringMap();
    private IDStringMap mSkillText = new IDStringMap();
    /// <summary>
    /// Reads one type's block from br: a record count, the uncompressed size per record, an index
    /// of 6 bytes per record (uint template id, then ushort compressed size), and then a uint blob
    /// length followed by the blob. For example, a count of 3 reads 18 index bytes. Each record
    /// becomes a compressed wrapper in its space's dictionary and is expanded at once only when
    /// decompress is set. Returns false on a bad or unmapped type or on any exception, leaving
    /// records already inserted in place.
    /// </summary>
    public bool LoadCompressedArray(BinaryReader br, DATA_TYPE dt, bool decompress = false)
    {
        // Types outside the open range between zero and DT_MAX are rejected before they can index
        // mLstTypeSize.
        if( dt <= 0 || dt >= DATA_TYPE.DT_MAX ) return false;

        // The type must be routed to a space; the constructor's table decides which one.
        ID_SPACE ids = ID_SPACE.ID_SPACE_INVALID;
        if( !mDictDT2Space.TryGetValue( dt, out ids ))
        {
            return false;
        }

        // Keeps the list index below inside the range the constructor filled.
        if( ids <= ID_SPACE.ID_SPACE_INVALID || ids >= ID_SPACE.ID_SPACE_COUNT ) return false;

        Dictionary< uint, DataWrapper> dwd = mLstID2WapDict[(int)ids];
        if ( dwd == null)
        {
            return false;
        }

        try
        {
            // Block header: record count, then the uncompressed size of one record of this type.
            uint dataTNum = br.ReadUInt32();
            int owneTypeS = br.ReadInt32();
            // The size is saved before the zero-count check, so an empty block still records it.
            mLstTypeSize[(int)dt] = owneTypeS;

            // An empty block consumes only its 8 header bytes, since no index, blob length or blob
            // follows it, and the space's enumerator stays as it was.
            if (dataTNum == 0)
            {
                return true;
            }
            // Index and blob are each read whole into their own stream, which moves br to the next
            // type's block however much of them the loop below uses.
            MemoryStream ms1 = new MemoryStream(br.ReadBytes((int)dataTNum * 6));
            uint dataSZ = br.ReadUInt32();
            MemoryStream ms2 = new MemoryStream(br.ReadBytes((int)dataSZ));
            BinaryReader br1 = new BinaryReader(ms1);

            // Records are taken in index order, and the same ms2 is passed to every load, so each
            // record continues from the stream position the previous one left.
            for (int i = 0; i < dataTNum; ++i)
            {
                DataWrapper dw = new DataWrapper(dt);
                uint tid = br1.ReadUInt32();
                int dtsz1 = br1.ReadUInt16();
                // The ushort size from the index is passed to the container's constructor before
                // load reads from the blob.
                dw.data = new DATA_COMPRESSED(dtsz1);
                dw.data.dataman = this;
                dw.data.load(ms2);

                // Assignment rather than Add, so a duplicate template id overwrites the earlier
                // wrapper instead of throwing.
                dwd[tid] = dw;

                if (decompress)
                {
                    // Eager path, taken only when decompress is true; LoadData calls this method
                    // without it, so its records stay compressed until their first lookup.
                    dw.data = DecompressData( dw.data, dw.type );

                    if (dw.data == null)
                    {
                        UELogMan.LogError("Data " + dt.ToString() + " TID:"+tid+" decompress error!", LoggerFile.LF_DEFAULT);
                    }

                    // Marked even on failure, so GetData and GetNextData later return the null
                    // instead of retrying.
                    dw.decompressed = true;
                }
            }
            // Inserting into a dictionary invalidates any earlier enumerator, whose MoveNext would
            // then throw, so a fresh one is taken after each non-empty block and the walk restarts
            // at the beginning of the space.
            mLstID2WapDictEnum[(int)ids] = dwd.GetEnumerator();
        }
        catch( System.Exception e )
        {
            // Truncated input ends up here, for example as an EndOfStreamException from a header
            // read.
            UELogMan.LogError(e.ToString(), LoggerFile.LF_DEFAULT);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Walks one space's records through the stored enumerator, one record per call, across all
    /// types in that space in the dictionary's enumeration order. Reaching the end returns null,
    /// but so does a wrapper without data, so a null alone does not mean the walk is over. After
    /// the end, calls keep returning null until a later load replaces the enumerator.
    /// </summary>
    public DATA_BASE GetNextData(ID_SPACE space, ref uint id, ref DATA_TYPE dt)
    {
        // id and dt are reset here and not assigned again below; the returned record is the only
        // output.
        id = 0;
        dt = DATA_TYPE.DT_INVALID;
        // The enumerator is a struct, so it is copied out, advanced and stored back.
        Dictionary<uint, DataWrapper>.Enumerator en = mLstID2WapDictEnum[(int)space];
        bool hasNext = en.MoveNext();
        mLstID2WapDictEnum[(int)space] = en;
        if( !hasNext )
        {
            return null;
        }

        // The advanced enumerator is already stored back, so this record counts as consumed even
        // if it is skipped as null below.
        DataWrapper dw = en.Current.Value;
        if( dw == null || dw.data == null )
        {
            return null;
        }

        // The check and the flag change both happen under the lock, so two threads reaching the
        // same wrapper decompress it only once.
        lock (_decompLock)
        {
            if(!dw.decompressed)
            {
                dw.data = DecompressData( dw.data, dw.type );
                dw.decompressed = true;
            }
        }

        return dw.data;
    }

    /// <summary>
    /// Looks up one record by template id in a space and decompresses it on first access, replacing
    /// the compressed payload in the wrapper. dt receives the record's type when the id is found
    /// and DT_INVALID otherwise. The space value indexes a List directly, so a value outside the
    /// constructed range throws ArgumentOutOfRangeException rather than returning null.
    /// </summary>
    public DATA_BASE GetData(uint tid, ID_SPACE space, out DATA_TYPE dt)
    {
        dt = DATA_TYPE.DT_INVALID;
        Dictionary< uint, DataWrapper> dwd = mLstID2WapDict[(int)space];
        if ( dwd == null )
        {
            return null;
        }

        DataWrapper dw = null;
        // A missing id leaves dw null, so the method returns null with dt still DT_INVALID.
        dwd.TryGetValue(tid, out dw);
        if(dw == null)
        {
            return null;
        }

        lock (_decompLock)
        {
            if(!dw.decompressed)
            {
                dw.data = DecompressData( dw.data, dw.type );
                dw.decompressed = true;
            }
        }

        // dt is set even when decompression produced null data, so callers still see the type of a
        // record that failed to expand.
        dt = dw.type;
        return dw.data;
    }

    /// <summary>
    /// Counts every record in the space, across all types that share it, whether decompressed or
    /// not.
    /// </summary>
    public int GetDataNum(ID_SPACE space)
    {
        return mLstID2WapDict[(int)space].Count;
    }

    /// <summary>
    /// Reads the stored type without decompressing the record.
    /// </summary>
    public DATA_TYPE GetDataType(uint tid, ID_SPACE space)
    {
        DataWrapper dw = null;
        if(mLstID2WapDict[(int)space].TryGetValue(tid, out dw) && dw != null )
        {
            return dw.type;
        }

        return DATA_TYPE.DT_INVALID;
    }

    /// <summary>
    /// Returns the per-record uncompressed size saved by LoadCompressedArray: zero for types out of
    /// range and for types whose block has not been read yet.
    /// </summary>
    public int GetDataTypeSize(DATA_TYPE dt)
    {
        if( dt <= 0 || dt >= DATA_TYPE.DT_MAX )
        {
            return 0;
        }

        return mLstTypeSize[(int)dt];
    }

    /// <summary>
    /// Reads the path string table; unlike the text tables, its file name is not passed through the
    /// localized path lookup.
    /// </summary>
    public bool LoadPathData(string folder)
    {
        string fileName = folder + "&data_path";

        if (!mDataPath.LoadData(fileName, IDStringMap.StringFormat.UNICODE))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Loads seven localized text and name tables in a fixed order and stops at the first one that
    /// fails, leaving the tables loaded before it filled. Each file name is the folder plus a fixed
    /// suffix, mapped through the current language's path lookup.
    /// </summary>
    public bool LoadTextData(string folder)
    {
        string fileName = UELanguage.Get().GetLocalizeFilePath(folder + "&data_text");

        if (!mDataText.LoadData(fileName, IDStringMap.StringFormat.UNICODE))
        {
            return false;
        }

        fileName = UELanguage.Get().GetLocalizeFilePath(folder + "&data_talk_text");
        if (!mTalkText.LoadData(fileName, IDStringMap.StringFormat.UNICODE))
        {
            return false;
        }

        fileName = UELanguage.Get().GetLocalizeFilePath(folder + "&data_name_essence");
        if (!mDataNameEssence.LoadData(fileName, IDStringMap.StringFormat.UNICODE))
        {
            return false;
        }

        fileName = UELanguage.Get().GetLocalizeFilePath(folder + "&data_name_config");
        if (!mDataNameConfig.LoadData(fileName, IDStringMap.StringFormat.UNICODE))
        {
            return false;
        }

        fileName = UELanguage.Get().GetLocalizeFilePath(folder + "&data_name_addon");
        if (!mDataNameAddon.LoadData(fileName, IDStringMap.StringFormat.UNICODE))
        {
            return false;
        }

        fileName = UELanguage.Get().GetLocalizeFilePath(folder + "&data_name_talk");
        if (!mDataNameTalk.LoadData(fileName, IDStringMap.StringFormat.UNICODE))
        {
            return false;
        }


        fileName = UELanguage.Get().GetLocalizeFilePath(folder + "&skill_text");
        if (!mSkillText.LoadData(fileName, IDStringMap.StringFormat.UNICODE))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Runs the whole load: string tables first, then the binary base resource. Any failing step
    /// returns false at once. The binary blocks must appear one per type in enum order, because
    /// each LoadCompressedArray call continues reading from where the previous one stopped.
    /// </summary>
    public bool LoadData(string folder)
    {
        if(!LoadPathData(folder))
        {
            return false;
        }

        if(!LoadTextData(folder))
        {
            return false;
        }

        string fileName = folder + "&data_base";
        // The binary data is fetched from the resource manager as a TextAsset and read from its
        // raw bytes.
        TextAsset ta = BelraVexRoot.ResMgr.GetAsset(fileName) as TextAsset;
        if( ta == null )
            return false;

        using (MemoryStream ms = new MemoryStream(ta.bytes))
        {
            using (BinaryReader br = new BinaryReader(ms))
            {
                version = br.ReadUInt32();
                // Only format version 1 is accepted; the data version after it is stored without a
                // check.
                if(version != 1)
                    return false;

                dataVersion = br.ReadUInt32();

                // Every type from DT_PROPERTY_ADDON up to but not including DT_MAX is read. One
                // unmapped or malformed block aborts the rest, so a type added to the enum needs
                // an entry in mDictDT2Space and a block in the file.
                for(DATA_TYPE dt = DATA_TYPE.DT_PROPERTY_ADDON; dt < DATA_TYPE.DT_MAX; dt++)
                {
                    if( !LoadCompressedArray(br, dt) )
                    {
                        UELogMan.LogError("LoadCompressedArray Error : dt = "+ dt, LoggerFile.LF_DEFAULT);
                        return false;
                    }
                }
                
                br.Close();
                ms.Close();
            }
        }

        ta = null;
        // ReadBytes copied each block into new arrays, so the asset is released once all blocks
        // are read.
        BelraVexRoot.ResMgr.ReleaseAsset(fileName, true);
        return true;
    }

    void AddTalkIndex(uint id, TALK_PROC data)
    {
    }

    /// <summary>
    /// Builds an empty object of the concrete class for a type; its load method fills it during
    /// decompression. An unlisted type returns null, which makes DecompressData return null, so a
    /// type added to mDictDT2Space also needs a case here.
    /// </summary>
    private static DATA_BASE CreateTypeData(DATA_TYPE dt)
    {
        DATA_BASE db = null;
        switch(dt)
        {
            case DATA_TYPE.DT_PROPERTY_ADDON:                   db = new PROPERTY_ADDON();                  break;
            case DATA_TYPE.DT_QTE_CONFIG:                       db = new QTE_CONFIG();                      break;
            case DATA_TYPE.DT_QTE_PLAYER_MONSTER_INTERACTION_CONFIG: db = new QTE_PLAYER_MONSTER_INTERACTION_CONFIG();  break;
            case DATA_TYPE.DT_VIP_CONFIG:                       db = new VIP_CONFIG();                      break;
            case DATA_TYPE.DT_DROP_BY_LEVEL_CONFIG:             db = new DROP_BY_LEVEL_CONFIG();            break;
            case DATA_TYPE.DT_GEM_TYPE_CONFIG:                  db = new GEM_TYPE_CONFIG();                 break;
            case DATA_TYPE.DT_BODY_TRANSFORM_CONFIG:            db = new BODY_TRANSFORM_CONFIG();           break;
            case DATA_TYPE.DT_COMMON_MONSTER_CONFIG:            db = new COMMON_MONSTER_CONFIG();           break;
            case DATA_TYPE.DT_TITLE_PROP_CONFIG:                db = new TITLE_PROP_CONFIG();               break;
            case DATA_TYPE.DT_CHARGE_RATIO_CONFIG:              db = new CHARGE_RATIO_CONFIG();             break;
            case DATA_TYPE.DT_ENEMY_FACTION_CONFIG:             db = new ENEMY_FACTION_CONFIG();            break;
            case DATA_TYPE.DT_ADDON_PACKAGE_CONFIG:             db = new ADDON_PACKAGE_CONFIG();            break;
            case DATA_TYPE.DT_ADDON_STORAGE_CONFIG:             db = new ADDON_STORAGE_CONFIG();            break;
            case DATA_TYPE.DT_DYNAMIC_INSTANCE_CONFIG:          db = new DYNAMIC_INSTANCE_CONFIG();         break;
            case DATA_TYPE.DT_DUNGEON_TIMES_PRICE_CONFIG:       db = new DUNGEON_TIMES_PRICE_CONFIG();      break;
            case DATA_TYPE.DT_COPY_WIPEOUT_CONFIG:              db = new COPY_WIPEOUT_CONFIG();             break;
            case DATA_TYPE.DT_SOLO_CHALLENGE_DUNGEON_CONFIG:    db = new SOLO_CHALLENGE_DUNGEON_CONFIG();   break;
            case DATA_TYPE.DT_LEAGUE_CONFIG:                    db = new LEAGUE_CONFIG();                   break;
            case DATA_TYPE.DT_LEAGUE_REPU_CONFIG:               db = new LEAGUE_REPU_CONFIG();              break;
            case DATA_TYPE.DT_LEAGUE_WAR_MAP_CONFIG:            db = new LEAGUE_WAR_MAP_CONFIG();           break;
            case DATA_TYPE.DT_LEAGUE_WAR_COPY_CONFIG:           db = new LEAGUE_WAR_COPY_CONFIG();          break;
            case DATA_TYPE.DT_MONSTER_NPC_PACK_CONFIG:          db = new MONSTER_NPC_PACK_CONFIG();         break;
            case DATA_TYPE.DT_MINE_PACK_CONFIG:                 db = new MINE_PACK_CONFIG();                break;
            case DATA_TYPE.DT_ENHANCE_RATIO_CONFIG:             db = new ENHANCE_RATIO_CONFIG();            break;
            case DATA_TYPE.DT_ENHANCE_ADDON_CONFIG:             db = new ENHANCE_ADDON_CONFIG();            break;
            case DATA_TYPE.DT_ENHANCE_TRANSFER_CONFIG:          db = new ENHANCE_TRANSFER_CONFIG();         break;
            case DATA_TYPE.DT_PATH_MOVE_CONFIG:                 db = new PATH_MOVE_CONFIG();                break;
            case DATA_TYPE.DT_TASK_FIX_CONFIG:                  db = new TASK_FIX_CONFIG();                 break;
            case DATA_TYPE.DT_REPUTATION_CONFIG:                db = new REPUTATION_CONFIG();               break;
            case DATA_TYPE.DT_PARAM_ADJUST_CONFIG:              db = new PARAM_ADJUST_CONFIG();             break;
            case DATA_TYPE.DT_RESURRECT_TIME_CONFIG:            db = new RESURRECT_TIME_CONFIG();           break;
            case DATA_TYPE.DT_SELF_SERVICE_CONFIG:              db = new SELF_SERVICE_CONFIG();             break;
            case DATA_TYPE.DT_SPECIAL_ID_CONFIG:                db = new SPECIAL_ID_CONFIG();               break;
            case DATA_TYPE.DT_VITAL_BUY_CONFIG:                 db = new VITAL_BUY_CONFIG();                break;
            case DATA_TYPE.DT_PLAYER_LEVELEXP_CONFIG:           db = new PLAYER_LEVELEXP_CONFIG();          break;
            case DATA_TYPE.DT_TEXT_PACK_CONFIG:                 db = new TEXT_PACK_CONFIG();                break;
            case DATA_TYPE.DT_ITEM_EXCHANGE_CONFIG:             db = new ITEM_EXCHANGE_CONFIG();            break;
            case DATA_TYPE.DT_REFINE_ADDON_CONFIG:              db = new REFINE_ADDON_CONFIG();             break;
            case DATA_TYPE.DT_REFINE_STORAGE_CONFIG:            db = new REFINE_STORAGE_CONFIG();           break;
            case DATA_TYPE.DT_SYSTEM_MAIL_CONFIG:               db = new SYSTEM_MAIL_CONFIG();              break;
            case DATA_TYPE.DT_BATTLE_FIELD_CONFIG:              db = new BATTLE_FIELD_CONFIG();             break;
            case DATA_TYPE.DT_SUMMON_MONSTER_NPC_PACK_CONFIG:   db = new SUMMON_MONSTER_NPC_PACK_CONFIG();  break;
            case DATA_TYPE.DT_SUMMON_MINE_PACK_CONFIG:          db = new SUMMON_MINE_PACK_CONFIG();         break;
            case DATA_TYPE.DT_SUMMON_CATEGORY_CONFIG:           db = new SUMMON_CATEGORY_CONFIG();          break;
            case DATA_TYPE.DT_CHARRACTER_CLASS_CONFIG:          db = new CHARACTER_CLASS_CONFIG();          break;
            case DATA_TYPE.DT_EQUIPMENT_PROPERTY_RANDOM_CONFIG: db = new EQUIPMENT_PROPERTY_RANDOM_CONFIG();break;
            case DATA_TYPE.DT_LEVEL_ADAPT_WEIGHT_CONFIG:        db = new LEVEL_ADAPT_WEIGHT_CONFIG();       break;
            case DATA_TYPE.DT_MOUNT_CONFIG:                     db = new MOUNT_CONFIG();                    break;
            case DATA_TYPE.DT_MOUNT_STAGE_CONFIG:               db = new MOUNT_STAGE_CONFIG();              break;
            case DATA_TYPE.DT_MOUNT_STAR_CONFIG:                db = new MOUNT_STAR_CONFIG();               break;
            case DATA_TYPE.DT_EQUIPMENT_ESSENCE:                db = new EQUIPMENT_ESSENCE();               break;
            case DATA_TYPE.DT_SUITE_CONFIG:                     db = new SUITE_CONFIG();                    break;
            case DATA_TYPE.DT_DROPTABLE_CONFIG:                 db = new DROPTABLE_CONFIG();                break;
            case DATA_TYPE.DT_MONSTER_CONFIG:                   db = new MONSTER_CONFIG();                  break;
            case DATA_TYPE.DT_LOTTERY_CONFIG:                   db = new LOTTERY_CONFIG();                  break;
            case DATA_TYPE.DT_MOUNT_TRANS_CARD_ESSENCE:         db = new MOUNT_TRANS_CARD_ESSENCE();        break;
            case DATA_TYPE.DT_GIFT_BAG_ESSENCE:                 db = new GIFT_BAG_ESSENCE();                break;
            case DATA_TYPE.DT_SKILLMATTER_ESSENCE:              db = new SKILLMATTER_ESSENCE();             break;
            case DATA_TYPE.DT_TASKDICE_ESSENCE:                 db = new TASKDICE_ESSENCE();                break;
            case DATA_TYPE.DT_ENHANCE_ITEM_ESSENCE:             db = new ENHANCE_ITEM_ESSENCE();            break;
            case DATA_TYPE.DT_LUCKY_STONE_ESSENCE:              db = new LUCKY_STONE_ESSENCE();             break;
            case DATA_TYPE.DT_COMMON_MATERIAL_ESSENCE:          db = new COMMON_MATERIAL_ESSENCE();         break;
            case DATA_TYPE.DT_GEM_ESSENCE:                      db = new GEM_ESSENCE();                     break;
            case DATA_TYPE.DT_NPC_CONFIG:                       db = new NPC_CONFIG();                      break;
            case DATA_TYPE.DT_MINE_CONFIG:                      db = new MINE_CONFIG();                     break;
            case DATA_TYPE.DT_SUBOBJ_CONFIG:                    db = new SUBOBJ_CONFIG();                   break;
            case DATA_TYPE.DT_SKIN_CONFIG:                      db = new SKIN_CONFIG();                     break;
            case DATA_TYPE.DT_SKILL_RUNE_CONFIG:                db = new SKILL_RUNE_CONFIG();               break;
            case DATA_TYPE.DT_TALK_PROC:                        db = new TALK_PROC();                       break;
            case DATA_TYPE.DT_ENHANCE_LEVEL_LIMIT_CONFIG:       db = new ENHANCE_LEVEL_LIMIT_CONFIG();      break;
            case DATA_TYPE.DT_SERVANT_COMMNON_CONFIG:           db = new SERVANT_COMMNON_CONFIG();          break;
            case DATA_TYPE.DT_SERVANT_CONFIG:                   db = new SERVANT_CONFIG();                  break;
            case DATA_TYPE.DT_SERVANT_LEVELEXP_CONFIG:          db = new SERVANT_LEVELEXP_CONFIG();         break;
            case DATA_TYPE.DT_SERVANT_SHAPE_CONFIG:             db = new SERVANT_SHAPE_CONFIG();            break;
            case DATA_TYPE.DT_SERVANT_STONE_ESSENCE:            db = new SERVANT_STONE_ESSENCE();           break;
            case DATA_TYPE.DT_EQUIP_MATERIAL_ESSENCE:           db = new EQUIP_MATERIAL_ESSENCE();          break;
            case DATA_TYPE.DT_MINION_MATERIAL_ESSENCE:          db = new MINION_MATERIAL_ESSENCE();         break;
            case DATA_TYPE.DT_LEVEL_VITAL_MAX_CONFIG:           db = new LEVEL_VITAL_MAX_CONFIG();          break;
            case DATA_TYPE.DT_EQUIPMENT_COMPOSE_CONFIG:         db = new EQUIPMENT_COMPOSE_CONFIG();        break;
            case DATA_TYPE.DT_EQUIPMENT_DECOMPOSE_CONFIG:       db = new EQUIPMENT_DECOMPOSE_CONFIG();      break;
            case DATA_TYPE.DT_MIDAS_CONFIG:                     db = new MIDAS_CONFIG();                    break;
            case DATA_TYPE.DT_PVP_LADDER_CONFIG:                db = new PVPLADDER_CONFIG();                break;
            case DATA_TYPE.DT_WING_CONFIG:                      db = new WING_CONFIG();                     break;
            case DATA_TYPE.DT_WING_UPGRADE_CONFIG:              db = new WING_UPGRADE_CONFIG();             break;
            case DATA_TYPE.DT_EXCHANGE_STORE_CONFIG:            db = new EXCHANGE_STORE_CONFIG();           break;
            case DATA_TYPE.DT_FATIGUE_CONFIG:                   db = new FATIGUE_CONFIG();                  break;
            case DATA_TYPE.DT_ARENA_CONFIG:                     db = new ARENA_CONFIG();                    break;
            case DATA_TYPE.DT_FOLLOWING_CONFIG:                 db = new FOLLOWING_CONFIG();                break;
            case DATA_TYPE.DT_LEAGUE_ACTIVITY_CONFIG:           db = new LEAGUE_ACTIVITY_CONFIG();          break;
            case DATA_TYPE.DT_DAMAGE_AWARD_CONFIG:              db = new DAMAGE_AWARD_CONFIG();             break;
            case DATA_TYPE.DT_COMPENSATE_EXP_CONFIG:            db = new COMPENSATE_EXP_CONFIG();           break;
            case DATA_TYPE.DT_PROMOTION_AWARD_CONFIG:           db = new PROMOTION_AWARD_CONFIG();          break;
            case DATA_TYPE.DT_SACRIFICE_CONFIG:                 db = new SACRIFICE_CONFIG();                break;
            case DATA_TYPE.DT_ALTAR_CONFIG:                     db = new ALTAR_CONFIG();                    break;
            case DATA_TYPE.DT_CHAOS_WAR_CONFIG:                 db = new CHAOS_WAR_CONFIG();                break;
            case DATA_TYPE.DT_CHAOS_ELEMENT_CONFIG:             db = new CHAOS_ELEMENT_CONFIG();            break;
            case DATA_TYPE.DT_MARRIED_CONFIG:                   db = new MARRIED_CONFIG();                  break;
            default: break;
        }

        return db;
    }

    /// <summary>
    /// Turns a compressed payload into its concrete record: it inflates dc.data into a buffer of
    /// the type's stored size, builds an empty object with CreateTypeData and lets that object load
    /// from the buffer. For example, a type whose block header gave 120 gets a 120-byte buffer.
    /// Input that is not DATA_COMPRESSED, including an already decompressed record, yields null,
    /// and so do an inflate error, an unknown type and an exception while loading.
    /// </summary>
    public DATA_BASE DecompressData(DATA_BASE data, DATA_TYPE dt)
    {
        DATA_COMPRESSED dc = (data as DATA_COMPRESSED);
        if (dc == null)
        {
            return null;
        }
        int dts = GetDataTypeSize(dt);

        byte[] udata = new byte[dts];
        UEZLibError err = UEZLibError.UEZLIB_ERR_NONE;
        // The inflate call runs under the shared lock, so only one decompression proceeds at a
        // time.
        lock (_decompLock)
        {
            err = UEZLib.zLibUnCompress(udata, dc.data);
        }
        if (err == UEZLibError.UEZLIB_ERR_NONE )
        {
            DATA_BASE db = DataMan.CreateTypeData(dt);
            if(db != null)
            {
                // The new record gets this manager as its dataman before loading, as the
                // compressed containers do in LoadCompressedArray.
                db.dataman = this;
                try
                {
                    db.load(new MemoryStream(udata));
                }
                catch(System.Exception)
                {
                    // Only load failures are logged here; an inflate error falls through to the
                    // unlogged null at the end.
                    UELogMan.LogError("Data Decompress Error: " + dt.ToString(), LoggerFile.LF_DEFAULT);
                    return null;
                }
                return db;
            }
        }

        return null;
    }

    /// <summary>
    /// This accessor and the ones after it each forward to one string map, so what an unknown id
    /// returns is up to IDStringMap.
    /// </summary>
    public string GetPathByID(uint idpath)
    {
        return mDataPath.GetStringByID(idpath);
    }

    public string GetTextByID(uint idtext)
    {
        return mDataText.GetStringByID(idtext);
    }

    /// <summary>
    /// Picks the name table by space. Essence, addon and config each have one; any other space,
    /// ID_SPACE_TALK included, yields an empty string.
    /// </summary>
    public string GetNameByID(ID_SPACE space, uint idName)
    {
        switch (space)
        {
            case ID_SPACE.ID_SPACE_ESSENCE : return mDataNameEssence.GetStringByID(idName);
            case ID_SPACE.ID_SPACE_ADDON   : return mDataNameAddon.GetStringByID(idName);
            case ID_SPACE.ID_SPACE_CONFIG  : return mDataNameConfig.GetStringByID(idName);
        }

        return string.Empty;
    }

    /// <summary>
    /// Reads the talk text table that LoadTextData fills second.
    /// </summary>
    public string GetTalkTextByID(uint idtext)
    {
        return mTalkText.GetStringByID(idtext);
    }

    /// <summary>
    /// Reads the skill text table, the last one LoadTextData fills.
    /// </summary>
    public string GetSkillTextByID(uint idtext)
    {
        return mSkillText.GetStringByID(idtext);
    }
}
