/*
 * Defines three item classes: equipment shards, gems, and the per-instance state of a piece of
 * equipment. The gem constructor reads its static settings from the gem essence for its template
 * id and falls back to zeros when none is found. UEIvtrEquipDynaData fills its fields from a
 * binary blob in SetItemInfo. The blob holds a UInt16 record count and a UInt16 size, then records
 * that each have a four-byte header (id, version, align, length) and a payload of that length.
 * Each record's payload is either parsed through one of the nested layout classes or skipped, so
 * the stream stays lined up for the next record.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Shard items carry no data of their own; the constructor only sets the class id that the sorting
/// comparisons use.
/// </summary>
public class UEIvtrEquipShard : UEIvtrItem
{
    public UEIvtrEquipShard(uint tid, uint expire)
       : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_EQUIPSHARD;
    }
}
public class UEIvtrGem : UEIvtrItem
{
    public int GemType;

    public int GemLevel;

    public int ComposedId;

    public int ComposeNeedId;

    public int ComposeNeedCount;

    public int ComposeMoney;

    public uint GemPos;

    public int InlayLvLimit;

    public int InlayEquipLvUp;

    public int InlayEquipLvDown;

    public int InlayMoney;

    public int UnInlayMoney;

    public GEM_ESSENCE DBEssence
    {
        get;
        set;
    }

    /// <summary>
    /// ClassID is set before the essence lookup, so the item is tagged as a gem even when no
    /// essence exists for tid.
    /// </summary>
    public UEIvtrGem(uint tid, uint expire)
        : base(tid, expire)
    {
        ClassID = IVTR_ITEMCLASS.ICID_GEM;
        // When the lookup gives null, the else branch zeroes every gem field and
        // InitItemCommonData is skipped, so Name stays null and PileLimit stays 0, which makes the
        // gem non-stackable.
        DBEssence = UEDataUtil.GetGemEssence(tid);
        if (DBEssence != null)
        {
            // Fills Quality, PileLimit, SellPrice and the other common properties from the
            // essence's item_prop; the assignments after it are the gem-specific copies.
            InitItemCommonData(DBEssence.item_prop);
            this.Name = DBEssence.name;
            this.GemType = DBEssence.gem_type;
            this.GemLevel = DBEssence.gem_lvl;
            ComposedId = DBEssence.composed_id;
            ComposeNeedId = DBEssence.compose_need_id;
            ComposeNeedCount = DBEssence.compose_need_count;
            ComposeMoney = DBEssence.compose_need_money;
            GemPos = DBEssence.equip_mask;
            InlayLvLimit = DBEssence.inlay_lvl_lmt;
            InlayEquipLvUp = DBEssence.equip_lvl_up;
            InlayEquipLvDown = DBEssence.equip_lvl_down;
            InlayMoney = DBEssence.inlay_lvl_money;
            UnInlayMoney = DBEssence.uninlay_lvl_money;            
        }
        else
        {
            GemType = 0;
            GemLevel = 0;
            ComposedId = 0;
            ComposeNeedId = 0;
            ComposeNeedCount = 0;
            ComposeMoney = 0;
            GemPos = 0;
            InlayLvLimit = 0;
            InlayEquipLvUp = 0;
            InlayEquipLvDown = 0;
            InlayMoney = 0;
            UnInlayMoney = 0;
        }
    }

    /// <summary>
    /// Returns the essence's level_icon id, or 0 when no essence was found for this gem.
    /// </summary>
    public override uint GetLevelPathId() 
    {
        if (DBEssence != null)
        {
            return DBEssence.level_icon;
        }

        return 0;
    }
}
public class UEIvtrEquipDynaData
{
    public sbyte enhance_level;
    public equip_base_prop_ratio prop_ratio;
    public uint flags;

    /// <summary>
    /// Six refine slots whose entries start out null; an EQUIP record replaces the whole array with
    /// the one it parsed.
    /// </summary>
    public RefineAddOn[] refine_addon = new RefineAddOn[6];
    public short spec_addon_group;
    public uint id_combo_suit;

    public string name;
    /// <summary>
    /// Created once in the constructor and never null afterwards; DefaultInfo clears it but keeps
    /// the same list instance.
    /// </summary>
    public List<short> enhance_value;

    public UInt16 merge_enhance_type;
    public Int32 merge_enhance_value;
    public UInt16[] merge_enhance_addon_group = new UInt16[4];

    public UInt16 process_addon_group;
    public UInt32 process_addon_expire_time;

    public byte inlay_num;
    /// <summary>
    /// Four gem slots; an INLAY record replaces this array, together with inlay_num, with the
    /// values it parsed.
    /// </summary>
    public UInt32[] inlay_id = new UInt32[4];

    public Int32 magic_weapon_level;
    public Int32 magic_weapon_exp;

    /// <summary>
    /// enhance_value has to exist before DefaultInfo runs, because DefaultInfo calls Clear on it.
    /// </summary>
    public UEIvtrEquipDynaData()
    {
        enhance_value = new List<short>();

        DefaultInfo();
    }

    /// <summary>
    /// The new instance's constructor already allocates its own arrays and list. Array elements are
    /// then copied one by one, and enhance_value goes into a new List, so changing a slot in the
    /// copy leaves the source alone. RefineAddOn is a class, so both instances still point at the
    /// same refine entry objects.
    /// </summary>
    public UEIvtrEquipDynaData Clone()
    {
        UEIvtrEquipDynaData data = new UEIvtrEquipDynaData();
        data.enhance_level = this.enhance_level;
        // prop_ratio is non-null after construction, after DefaultInfo and after an EQUIP record,
        // so Clone can call it directly.
        data.prop_ratio = this.prop_ratio.Clone();
        data.flags = this.flags;
        for (int i = 0; i < this.refine_addon.Length; ++i)
        {
            data.refine_addon[i] = this.refine_addon[i];
        }

        data.spec_addon_group = this.spec_addon_group;
        data.id_combo_suit = this.id_combo_suit;
        data.name = this.name;
        data.enhance_value = new List<short>(this.enhance_value);
        data.merge_enhance_type = this.merge_enhance_type;
        data.merge_enhance_value = this.merge_enhance_value;
        for (int i = 0; i < this.merge_enhance_addon_group.Length; ++i)
        {
            data.merge_enhance_addon_group[i] = this.merge_enhance_addon_group[i];
        }

        data.process_addon_group = this.process_addon_group;
        data.process_addon_expire_time = this.process_addon_expire_time;
        data.inlay_num = this.inlay_num;
        for (int i = 0; i < this.inlay_id.Length; ++i)
        {
            data.inlay_id[i] = this.inlay_id[i];
        }

        data.magic_weapon_level = this.magic_weapon_level;
        data.magic_weapon_exp = this.magic_weapon_exp;
        return data;
    }

    /// <summary>
    /// Resets the level, suit, inlay count, addon group, name, enhance values, merge, process and
    /// magic-weapon fields. prop_ratio gets a fresh zeroed object instead of being cleared, so a
    /// copy that still holds the old object is not affected.
    /// </summary>
    public void DefaultInfo()
    {
        enhance_level = 0;
        id_combo_suit = 0;
        inlay_num = 0;
        spec_addon_group = 0;
        name = string.Empty;
        enhance_value.Clear();

        merge_enhance_type = 0;
        merge_enhance_value = 0;

        process_addon_group = 0;
        process_addon_expire_time = 0;

        magic_weapon_level = 0;
        magic_weapon_exp = 0;

        prop_ratio = new equip_base_prop_ratio();
    }

    /// <summary>
    /// Returns false for a null or empty buffer, leaving the instance at its defaults, and true
    /// after all count records have been read. Any field that the blob carries no record for keeps
    /// its DefaultInfo value.
    /// </summary>
    public bool SetItemInfo(byte[] infoData)
    {
        // The reset comes first so that values from an earlier call cannot survive when the new
        // blob lacks that record.
        DefaultInfo();
        if (infoData == null)
        {
            return false;
        }

        if (infoData.Length <= 0)
        {
            return false;
        }

        using (System.IO.MemoryStream mstream = new System.IO.MemoryStream(infoData))
        {
            using (BinaryReader binReader = new BinaryReader(mstream))
            {
                // Both header values are little-endian UInt16, as BinaryReader reads them; for
                // example, leading bytes 02 00 mean two records follow.
                UInt16 count = binReader.ReadUInt16();
                UInt16 size = binReader.ReadUInt16();

                for (ushort i = 0; i < count; ++i)
                {
                    // Each record header is four signed bytes. For example, 01 00 00 50 is an
                    // EQUIP record with an 80-byte payload, and an id of 3 maps to INLAY. Because
                    // data_len is signed, payloads can be 0 to 127 bytes long; a length byte of
                    // 0x80 or more reads as negative, and ReadBytes then throws
                    // ArgumentOutOfRangeException.
                    sbyte id = binReader.ReadSByte();
                    sbyte ver = binReader.ReadSByte();
                    sbyte align = binReader.ReadSByte();
                    sbyte data_len = binReader.ReadSByte();

                    switch ((ESSENCE_ID)id)
                    {
                        case ESSENCE_ID.EQUIP:
                            {
                                // Only six of the parsed fields are copied into this instance;
                                // name_len and unused0 stay behind in equipData.
                                equip_essence equipData = new equip_essence();
                                // The fourth header byte (data_len) gives the number of bytes
                                // ReadData consumes.
                                equipData.ReadData(binReader, data_len);

                                this.enhance_level = equipData.enhance_level;
                                this.prop_ratio = equipData.prop_ratio;
                                this.flags = equipData.flags;
                                // The parsed array is taken by reference and replaces this
                                // instance's array; equipData goes out of scope after this block,
                                // so nothing else holds it.
                                this.refine_addon = equipData.refine_addon;
                                this.spec_addon_group = equipData.spec_addon_group;
                                this.id_combo_suit = equipData.id_combo_suit;

                            }
                            break;
                        // Records of these kinds are not parsed; their payload bytes are skipped so
                        // any record after them is read from the right offset.
                        case ESSENCE_ID.NAME:
                            {
                                binReader.ReadBytes(data_len);
                            }
                            break;
                        case ESSENCE_ID.MERGE:
                            {
                                binReader.ReadBytes(data_len);
                            }
                            break;
                        case ESSENCE_ID.PROCESS:
                            {
                                binReader.ReadBytes(data_len);
                            }
                            break;
                        case ESSENCE_ID.INLAY:
                            {
                                inlay_essence inlayData = new inlay_essence();

                                inlayData.ReadData(binReader, data_len);

                                this.inlay_num = inlayData.num;
                                // As with refine_addon, the parsed gem id array replaces this
                                // instance's array by reference.
                                this.inlay_id = inlayData.gem_id;

                            }
                            break;
                        case ESSENCE_ID.MAGIC_WEAPON:
                            {
                                // The payload is cut out to data_len bytes first, so reading two
                                // Int32 values (8 bytes) never reaches into the next record; a
                                // payload shorter than 8 bytes makes the inner reader throw
                                // EndOfStreamException.
                                byte[] mwBuff = binReader.ReadBytes(data_len);
                                using (System.IO.MemoryStream mwStream = new MemoryStream(mwBuff))
                                {
                                    using (System.IO.BinaryReader mwReader = new BinaryReader(mwStream))
                                    {
                                        this.magic_weapon_level = mwReader.ReadInt32();
                                        this.magic_weapon_exp = mwReader.ReadInt32();
                                    }
                                }
                            }
                            break;
                    }
                }

                mstream.Close();
                binReader.Close();
            }
        }

        return true;
    }

    /// <summary>
    /// The values count on from EQUIP = 1, giving NAME = 2, INLAY = 3, MERGE = 4 and PROCESS = 5;
    /// there is no member for 6, and MAGIC_WEAPON is fixed at 7.
    /// </summary>
    public enum ESSENCE_ID
    {
        EQUIP = 1,
        NAME,
        INLAY,
        MERGE,
        PROCESS,

        MAGIC_WEAPON = 7,
    }

    public class equip_base_prop_ratio
    {
        public float max_hp;
        public float max_mp;

        public float attack;
        public float armor;

        public float dmg;
        public float dmg_var;
        public float def;

        public equip_base_prop_ratio()
        {
            max_hp = 0;
            max_mp = 0;

            attack = 0;
            armor = 0;

            max_hp = 0;
            dmg = 0;
            dmg_var = 0;
            def = 0;
        }

        /// <summary>
        /// Copies the seven floats field by field into a new instance, so changes to the copy do
        /// not reach the source.
        /// </summary>
        public equip_base_prop_ratio Clone()
        {
            equip_base_prop_ratio data = new equip_base_prop_ratio();
            data.max_hp = this.max_hp;
            data.max_mp = this.max_mp;
            data.attack = this.attack;
            data.armor = this.armor;

            data.dmg = this.dmg;
            data.dmg_var = this.dmg_var;
            data.def = this.def;
            return data;
        }

        /// <summary>
        /// Reads seven floats in declaration order, 28 bytes in all; the order must match the
        /// payload layout.
        /// </summary>
        public void ReadData(System.IO.BinaryReader br)
        {
            max_hp = br.ReadSingle();
            max_mp = br.ReadSingle();

            attack = br.ReadSingle();
            armor = br.ReadSingle();

            dmg = br.ReadSingle();
            dmg_var = br.ReadSingle();
            def = br.ReadSingle();
        }
    }
    public class RefineAddOn
    {

        public Int16 id;
        public float ratio;

        /// <summary>
        /// Each refine entry is an Int16 id followed by a float ratio, 6 bytes per entry.
        /// </summary>
        public void ReadData(System.IO.BinaryReader br)
        {
            id = br.ReadInt16();
            ratio = br.ReadSingle();
        }
    }
    public class equip_essence
    {
        public sbyte name_len;  // Length of txt name
        public sbyte enhance_level;

        public equip_base_prop_ratio prop_ratio;
        public UInt32 flags;

        public RefineAddOn[] refine_addon = new RefineAddOn[6];
        public Int16 spec_addon_group;
        public UInt32 id_combo_suit;
        public Int32 unused0;

        /// <summary>
        /// All data_len bytes are taken from the outer reader before parsing, so the outer stream
        /// moves exactly data_len bytes whatever this layout consumes. The layout is 80 bytes: 2
        /// sbytes, 7 floats (28), the flags (4), 6 refine entries (36), an Int16, a UInt32 and an
        /// Int32. A longer payload has its tail ignored, and a shorter one throws
        /// EndOfStreamException from the inner reader.
        /// </summary>
        public void ReadData(System.IO.BinaryReader br, sbyte data_len)
        {
            byte[] dataBuff = br.ReadBytes(data_len);

            using (System.IO.MemoryStream msStream = new MemoryStream(dataBuff))
            {
                using (System.IO.BinaryReader readerMem = new BinaryReader(msStream))
                {
                    name_len = readerMem.ReadSByte();
                    enhance_level = readerMem.ReadSByte();

                    // A new ratio object is created on each call, so the object handed to
                    // UEIvtrEquipDynaData is never shared with an earlier parse.
                    this.prop_ratio = new equip_base_prop_ratio();
                    this.prop_ratio.ReadData(readerMem);

                    this.flags = readerMem.ReadUInt32();

                    // Each slot gets a new RefineAddOn before it is read, because the array starts
                    // out with null entries.
                    for (int i = 0; i < this.refine_addon.Length; ++i)
                    {
                        this.refine_addon[i] = new RefineAddOn();
                        this.refine_addon[i].ReadData(readerMem);
                    }

                    this.spec_addon_group = readerMem.ReadInt16();
                    this.id_combo_suit = readerMem.ReadUInt32();
                    this.unused0 = readerMem.ReadInt32();

                }
            }
        }
    };

    /// <summary>
    /// Layout classes for MERGE and PROCESS records; SetItemInfo skips those payloads and never
    /// builds these classes.
    /// </summary>
    public class merge_essence
    {
        public UInt16 merge_enhance_type;
        public Int32 merge_enhance_value;
        public UInt16[] merge_enhance_addon_group = new UInt16[4];
    }

    public class process_essence
    {
        public UInt16 process_addon_group;
        public UInt32 process_addon_expire_time;
    }

    public class inlay_essence
    {
        public byte num;

        public UInt32[] gem_id = new UInt32[4];

        /// <summary>
        /// Reads a one-byte count and then four UInt32 gem ids, 17 bytes in all, from its own copy
        /// of the data_len bytes, as equip_essence does.
        /// </summary>
        public void ReadData(System.IO.BinaryReader br, sbyte data_len)
        {
            byte[] dataBuff = br.ReadBytes(data_len);

            using (System.IO.MemoryStream msStream = new MemoryStream(dataBuff))
            {
                using (System.IO.BinaryReader readerMem = new BinaryReader(msStream))
                {
                    this.num = readerMem.ReadByte();
                    for (int i = 0; i < this.gem_id.Length; ++i)
                    {
                        this.gem_id[i] = readerMem.ReadUInt32();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Describes a 16-byte layout; SetItemInfo reads only the first two Int32 values of a
    /// MAGIC_WEAPON payload directly and does not build this class.
    /// </summary>
    public class magic_weapon_essence
    {
        public Int32 level;
        public Int32 exp;
        public Int32 unused0;
        public Int32 unused1;
    };
}
