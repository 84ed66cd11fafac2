/*
 * Decodes server-to-client game messages (titles, fatigue, league wars and dinners, gems,
 * refining, healing, battles, chaos wars, altars, cruises, random stores and arena kills) from an
 * OctetsStreamLE into public fields. Each class derives from UEGSCmd and passes its protocol type
 * value to the base constructor. Its UnMarshal override first calls base.UnMarshal and then reads
 * its own fields strictly in declaration order, so the read order is the wire layout. Lists arrive
 * as a count followed by that many records. Nested record types either have their own UnMarshal or
 * are filled inline by the outer loop. A caller constructs the message, calls UnMarshal once on a
 * stream positioned at the message, and then reads the fields.
 */
using System;
using System.Collections.Generic;
using LANRAREL.Common;
using System.Text;

using UnityEngine;
using BelraVex;

// client <--> s2c_server <--> client
// client <--> s2c_server <--> s2c_server <--> client

public class UEGSS2CTitleList : UEGSCmd
{
    #region 请自动生成的代码勿改
    /// <summary>
    /// Tags the instance with its protocol type by handing the enum value to the UEGSCmd base
    /// constructor.
    /// </summary>
    public UEGSS2CTitleList()
        : base((byte)UEGSProtocolType.UEG_S2C_TITLE_LIST)
    {

    }
    public Int32 cur_title_id;

    /// <summary>
    /// One owned title; its UnMarshal reads title, timeout and viewed in that order, and the outer
    /// loop calls it once per entry.
    /// </summary>
    public class PlayerTitle
    {
        public Int32 title;
        public Int64 timeout;
        public bool viewed;

        public PlayerTitle()
        {
        }

        public void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            this.title = os.unmarshal_int();
            this.timeout = os.unmarshal_long();
            this.viewed = os.unmarshal_boolean();
        }
    }
    public PlayerTitle[] titles;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        // The base reads its own portion of the stream before this message's fields; moving this
        // call after the field reads would shift every later value.
        base.UnMarshal(os);

        cur_title_id = os.unmarshal_int();
        // The list length is an unsigned 32-bit count. A length of 0 still allocates an empty,
        // non-null array, so titles can be iterated without a null check; a length of 2 reads two
        // PlayerTitle records back to back.
        System.UInt32 titles_len = os.unmarshal_uint();
        titles = new PlayerTitle[titles_len];
	    for(int i=0; i<titles_len; ++i)
	    {
            titles[i] = new PlayerTitle();
            titles[i].UnMarshal(os);
	    }
    }
    #endregion
}

public class UEGSS2CPlayerAddTitle : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CPlayerAddTitle()
        : base((byte)UEGSProtocolType.UEG_S2C_PLAYER_ADD_TITLE)
    {
    }
    public Int32 title;
    public Int64 timeout;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);

        // Only the title id and its timeout follow the base fields, in this order.
        title = os.unmarshal_int();
        timeout = os.unmarshal_long();
    }
    #endregion
}

public class UEGSS2CPlayerDelTitle : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CPlayerDelTitle()
        : base((byte)UEGSProtocolType.UEG_S2C_PLAYER_DEL_TITLE)
    {
    }
    public Int32 title;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);

        // A removal carries just the title id after the base fields.
        title = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CPlayerChangeTitle : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CPlayerChangeTitle()
        : base((byte)UEGSProtocolType.UEG_S2C_PLAYER_CHANGE_TITLE)
    {
    }
    public Int64 who;
    public Byte category;
    public Int32 title;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);

        // who is read as a 64-bit value before the one-byte category and the 32-bit title, so
        // these three reads must keep this order.
        who = os.unmarshal_long();
        category = os.unmarshal_byte();
        title = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CFatigueInfo : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CFatigueInfo()
        : base((byte)UEGSProtocolType.UEG_S2C_FATIGUE_INFO)
    {
    }
    public int fatigue;
    public short clear_times;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // fatigue is a 32-bit value and is followed directly by the 16-bit clear_times.
        fatigue = os.unmarshal_int();
        clear_times = os.unmarshal_short();
    }
    #endregion
}

public class UEGSS2CLeagueFreeWarInfo : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CLeagueFreeWarInfo()
        : base((byte)UEGSProtocolType.UEG_S2C_LEAGUE_FREE_WAR_INFO)
    {
    }

    /// <summary>
    /// One league's entry in the list, read as the 64-bit league id followed by its 32-bit score.
    /// </summary>
    public class WarInfo
    {
        public long league_id;
        public int score;

        public WarInfo()
        {
        }

        public void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            this.league_id = os.unmarshal_long();
            this.score = os.unmarshal_int();
        }
    }
    public short count;
    public WarInfo[] infos;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // The entry count is a signed 16-bit value.
        count = os.unmarshal_short();
        // When the count is zero or negative, infos is left untouched: it stays null on a fresh
        // instance and keeps any earlier array on a reused one. Callers must therefore check for
        // null rather than rely on an empty array.
        if (count > 0)
        {
            infos = new WarInfo[count];
            for (int i = 0; i < infos.Length; ++i)
            {
                infos[i] = new WarInfo();
                infos[i].UnMarshal(os);
            }
        }
    }
    #endregion
}

public class UEGSS2CLeagueDinnerInfo : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CLeagueDinnerInfo()
        : base((byte)UEGSProtocolType.UEG_S2C_LEAGUE_DINNER_INFO)
    {
    }
    public int dinner_cash;

    public class DonationInfo
    {
        public long player_id;
        public int donation;

        public DonationInfo()
        {
        }

        public void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            this.player_id = os.unmarshal_long();
            this.donation = os.unmarshal_int();
        }
    }
    public short count;
    public DonationInfo[] infos;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // dinner_cash comes before the count here, whereas the war-info message starts with its
        // count.
        dinner_cash = os.unmarshal_int();
        count = os.unmarshal_short();
        // As with the war list, a count of zero or less allocates nothing and leaves infos null on
        // a fresh instance.
        if (count > 0)
        {
            infos = new DonationInfo[count];
            for (int i = 0; i < infos.Length; ++i)
            {
                infos[i] = new DonationInfo();
                infos[i].UnMarshal(os);
            }
        }
    }
    #endregion
}

public class UEGSS2CLeagueFreeWarResult : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CLeagueFreeWarResult()
        : base((byte)UEGSProtocolType.UEG_S2C_LEAGUE_FREE_WAR_RESULT)
    {
    }
    public long winner;
    public long exp;
    public uint score;
    public uint kp;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // The reads are two 64-bit values (winner, exp) followed by two unsigned 32-bit values
        // (score, kp).
        winner = os.unmarshal_long();
        exp = os.unmarshal_long();
        score = os.unmarshal_uint();
        kp = os.unmarshal_uint();
    }
    #endregion
}

public class UEGSS2CLEAGUE_ACTIVITY_EXP : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CLEAGUE_ACTIVITY_EXP()
        : base((byte)UEGSProtocolType.UEG_S2C_LEAGUE_ACTIVITY_EXP)
    {
    }
    public byte type;
    public long exp;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // A one-byte type comes before the 64-bit exp amount.
        type = os.unmarshal_byte();
        exp = os.unmarshal_long();
    }
    #endregion
}

public class UEGSS2CLEAGUE_FREEWAR_SELF : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CLEAGUE_FREEWAR_SELF()
        : base((byte)UEGSProtocolType.UEG_S2C_LEAGUE_FREEWAR_SELF)
    {
    }
    public long league_id;
    public int score;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // The same pair of fields as one WarInfo entry, sent as a standalone message with no
        // count.
        league_id = os.unmarshal_long();
        score = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CScenePKMask : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CScenePKMask()
        : base((byte)UEGSProtocolType.UEG_S2C_SCENE_PK_IS_MASKED)
    {
    }
    public byte pk_mask;/* 1 is masked */
    public uint owner_league_id;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
		pk_mask = os.unmarshal_byte();
		// The owner league id is read as an unsigned 32-bit value; its width must match the
		// sender's layout or the stream misaligns.
		owner_league_id = os.unmarshal_uint();
    }
    #endregion
}

public class UEGSS2CInstanceBattleInfo : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CInstanceBattleInfo()
        : base((byte)UEGSProtocolType.UEG_S2C_INSTANCE_BATTLEINFO)
    {
    }
    public Int32 used_time;
    public Int16 count;

    /// <summary>
    /// One participant's record, read as role id, profession byte, gender byte and 32-bit damage.
    /// </summary>
    public class BattleInfo
    {
        public Int64 roleid;
        public Byte prof;
        public Byte gender;
        public Int32 damage;

        public BattleInfo()
        {
        }

        public void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            this.roleid = os.unmarshal_long();
            this.prof = os.unmarshal_byte();
            this.gender = os.unmarshal_byte();
            this.damage = os.unmarshal_int();
        }
    }

    public BattleInfo[] battleInfos;


    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        used_time = os.unmarshal_int();
        count = os.unmarshal_short();
        // The array is allocated unconditionally, so a count of 0 yields an empty array rather
        // than null, unlike the league list messages above.
        battleInfos = new BattleInfo[count];
        for (int i = 0; i < count; ++i)
        {
            battleInfos[i] = new BattleInfo();
            battleInfos[i].UnMarshal(os);
        }
    }
    #endregion
}

public class UEGSS2CGemInlayResult : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CGemInlayResult()
        : base((byte)UEGSProtocolType.UEG_S2C_GEM_INLAY_RESULT)
    {
    }

    public Byte where;
    public UInt32 index;
    public UInt32 gem_Index;
    public Byte slot;
    public Int32 result;

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);

        where = os.unmarshal_byte();
        // After the one-byte where, index and gem_Index are read as unsigned 32-bit values,
        // followed by the slot byte and the signed result code.
        index = os.unmarshal_uint();
        gem_Index = os.unmarshal_uint();
        slot = os.unmarshal_byte();
        result = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CGemRemoveResult : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CGemRemoveResult()
        : base((ushort)UEGSProtocolType.UEG_S2C_GEM_REMOVE_RESULT)
    {
    }

    public Byte where;
    public UInt32 index;
    public Byte slot;
    public Int32 packSlot;
    public Int32 result;

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);

        where = os.unmarshal_byte();
        index = os.unmarshal_uint();
        slot = os.unmarshal_byte();
        // packSlot is a signed 32-bit value placed between the slot byte and the result code.
        packSlot = os.unmarshal_int();
        result = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CGemComposeResult : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CGemComposeResult()
        : base((ushort)UEGSProtocolType.UEG_S2C_GEM_COMPOSE_RESULT)
    {
    }

    public Int32 gem_id;
    public Int32 dest_gem_id;
    public Int32 result;

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);

		// Carries the source and destination gem ids, then the result code.
		gem_id = os.unmarshal_int();
		dest_gem_id = os.unmarshal_int();
        result = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CPlayerBeHealed : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CPlayerBeHealed()
        : base((byte)UEGSProtocolType.UEG_S2C_YOU_HAVE_BEEN_HEALED)
    {
    }
    public long healer;
    public int heal_life;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // The healer's 64-bit id is followed by the amount of life restored.
        healer = os.unmarshal_long();
        heal_life = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CNotifyHealer : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CNotifyHealer()
        : base((byte)UEGSProtocolType.UEG_S2C_YOU_HAVE_HEALED)
    {
    }
    public long who;
    public int heal_life;
    

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // The layout is identical to the healed-player message (64-bit id, then heal amount); only
        // the protocol type passed to the base tells the two apart.
        who = os.unmarshal_long();
        heal_life = os.unmarshal_int();
    }
    #endregion
}


public class UEGSS2CObjectIsInvalid : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CObjectIsInvalid()
        : base((byte)UEGSProtocolType.UEG_S2C_OBJECT_IS_INVALID)
    {
    }
    public long target;
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // The only payload after the base is the 64-bit id of the target.
        target = os.unmarshal_long();
    }
    #endregion
}

public class UEGSS2CRefineResult : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CRefineResult()
        : base((ushort)UEGSProtocolType.UEG_S2C_REFINE_RESULT)
    {
    }

    public Byte packType;
    public UInt32 index;
    public Byte refineIndex;
    public SByte result;
    public Int32 srcCount;
    public Int32 dstCount;

    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);

        packType = os.unmarshal_byte();
        index = os.unmarshal_uint();
        refineIndex = os.unmarshal_byte();
        // result is read as a signed byte, so a wire value of 0xFF appears here as -1.
        result = os.unmarshal_sbyte();
        srcCount = os.unmarshal_int();
        dstCount = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CSceneVarUpdate : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CSceneVarUpdate()
        : base((byte)UEGSProtocolType.UEG_C2S_SCENE_VAR_UPDATE)
    {
    }
    public int num;
    /// <summary>
    /// data is created once with the instance and is not cleared by UnMarshal, so a reused instance
    /// keeps keys from earlier calls.
    /// </summary>
    public Dictionary<int, int> data = new Dictionary<int, int>();
    
    public override void UnMarshal(OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // The pair count is a signed 32-bit value; zero or a negative number skips the loop and
        // adds nothing.
        num = os.unmarshal_int();
        for (int i = 0; i < num; ++i)
        {
            // Both the key and the value are read before the duplicate check, so a skipped pair
            // still consumes its bytes and the following pairs stay aligned.
            int key = os.unmarshal_int();
            int val = os.unmarshal_int();
            // The first value for a key wins. For example, pairs (3,10) then (3,20) leave data[3]
            // equal to 10 and log one error.
            if (data.ContainsKey(key))
            {
                UELogMan.LogError("two param with same key?!", LoggerFile.LF_DEFAULT);
                continue;
            }
            data.Add(key, val);
        }
    }
    #endregion
}

public class UEGSS2CReceiveFlowers : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CReceiveFlowers()
        : base((ushort)UEGSProtocolType.UEG_S2C_RECEIVE_FLOWERS)
    {
    }
    public long sender_roleid;
    public string sender_name;
    public int recv_flowers;
    public int total_flowers;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);

        sender_roleid = os.unmarshal_long();
        // The sender name is decoded by the stream's own string reader with a "Unicode" argument,
        // instead of the manual byte loop that the battle messages use.
        sender_name = os.unmarshal_String("Unicode");
        recv_flowers = os.unmarshal_int();
        total_flowers = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CCompensateExpInfo : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CCompensateExpInfo()
        : base((ushort)UEGSProtocolType.UEG_S2C_COMPENSATE_EXP_INFO)
    {
    }
    public int comsume_items_level1;
    public long comp_exp_level1;
    public int comsume_items_level2;
    public long comp_exp_level2;
    public int comsume_items_level3;
    public long comp_exp_level3;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // The three tiers are read interleaved, each as an item count followed by its 64-bit exp,
        // for tiers 1, 2 and 3 in turn.
        comsume_items_level1 = os.unmarshal_int();
        comp_exp_level1 = os.unmarshal_long();
        comsume_items_level2 = os.unmarshal_int();
        comp_exp_level2 = os.unmarshal_long();
        comsume_items_level3 = os.unmarshal_int();
        comp_exp_level3 = os.unmarshal_long();
    }
    #endregion
}

public class UEGSS2CBattleBriefInfo : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CBattleBriefInfo()
        : base((byte)UEGSProtocolType.UEG_S2C_BATTLE_BRIFFINFO)
    {
    }
    public byte myFaction;
    public int score;
    public byte mine_num;
    public byte kill_player_num;
    public byte kill_npc_num;
    public byte death_num;
    public byte info_count;
    
    /// <summary>
    /// A per-faction summary filled inline by the loop below, with no UnMarshal of its own.
    /// </summary>
    public struct Brief_info
    {
        public byte battle_faction;
        public int kill_player_num;
        public int scores;
    }

    public Brief_info[] info;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        myFaction = os.unmarshal_byte();
        score = os.unmarshal_int();
        mine_num = os.unmarshal_byte();
        kill_player_num = os.unmarshal_byte();
        kill_npc_num = os.unmarshal_byte();
        death_num = os.unmarshal_byte();
        // The summary count is a single byte, so at most 255 entries.
        info_count = os.unmarshal_byte();
        info = new Brief_info[info_count];
        for (int i = 0; i < info.Length; ++i)
        {
            // info[i].field writes straight into the array element, because indexing a struct
            // array yields the element itself. Copying the element to a local and filling that
            // copy would leave the array unchanged.
            info[i].battle_faction = os.unmarshal_byte();
            info[i].kill_player_num = os.unmarshal_int();
            info[i].scores = os.unmarshal_int();
        }
    }
    #endregion
}

public class UEGSS2CBattleStart : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CBattleStart()
        : base((byte)UEGSProtocolType.UEG_S2C_BATTLE_START)
    {
    }
    public Int32 count_down;
    public sbyte player_count;
    public struct battle_info
    {
        public Int64 roleId;
        public uint name_len;
        public string name;
        public byte battle_faction;
        public byte level;
        public byte prof;
        public byte gender;
        public Int32 src_serverId;
    }
    public battle_info[] info;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        count_down = os.unmarshal_int();
        // The player count is a signed byte and doubles as the array size and the loop bound.
        player_count = os.unmarshal_sbyte();
        info = new battle_info[player_count];
        for (int i = 0; i < player_count; ++i)
        {
            info[i].roleId = os.unmarshal_long();
            // name_len counts bytes, not characters: a two-character UTF-16 name needs 4 bytes.
            info[i].name_len = os.unmarshal_uint();
            // The name bytes are pulled one at a time so that exactly name_len bytes are consumed
            // before the next field.
            byte[] t = new byte[info[i].name_len];
            for (int j = 0; j < t.Length; ++j)
            {
                t[j] = os.unmarshal_byte();
            }
            // The bytes are decoded as UTF-16 little-endian and trailing NUL characters are
            // trimmed. For example, the 6 bytes 41 00 42 00 00 00 decode to "AB" plus a NUL, which
            // trims to "AB".
            info[i].name = Encoding.Unicode.GetString(t).TrimEnd('\0');
            info[i].battle_faction = os.unmarshal_byte();
            info[i].level = os.unmarshal_byte();
            info[i].prof = os.unmarshal_byte();
            info[i].gender = os.unmarshal_byte();
            info[i].src_serverId = os.unmarshal_int();
        }
    }
    #endregion
}

public class UEGSS2CBattleResult : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CBattleResult()
        : base((byte)UEGSProtocolType.UEG_S2C_BATTLE_RESULT)
    {
    }
    public sbyte win_faction;
    public byte player_count;

    public struct battle_info
    {
        public Int64 roleId;
        public uint name_len;
        public string name;
        public byte battle_faction;
        public byte level;
        public byte prof;
        public byte gender;
        public Int32 src_serverId;
        public byte rank;
        public Int32 score;
        public byte mine_num;
        public byte kill_player_num;
        public byte kill_npc_num;
        public byte death_num;
        public Int64 damage;
        public Int64 exp;
        public Int32 item_num;
    }
    public battle_info[] info;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        win_faction = os.unmarshal_sbyte();
        // Here the player count is an unsigned byte, whereas the battle-start message reads it as
        // a signed byte.
        player_count = os.unmarshal_byte();
        info = new battle_info[player_count];
        for (int i = 0; i < player_count; ++i)
        {
            info[i].roleId = os.unmarshal_long();
            info[i].name_len = os.unmarshal_uint();
            byte[] t = new byte[info[i].name_len];
            for (int j = 0; j < t.Length; ++j)
            {
                t[j] = os.unmarshal_byte();
            }
            info[i].name = Encoding.Unicode.GetString(t).TrimEnd('\0');
            info[i].battle_faction = os.unmarshal_byte();
            info[i].level = os.unmarshal_byte();
            info[i].prof = os.unmarshal_byte();
            info[i].gender = os.unmarshal_byte();
            info[i].src_serverId = os.unmarshal_int();
            // After the identity fields shared with the battle-start layout, each player's rank,
            // score, per-type counts, 64-bit damage and exp, and item count follow in this order.
            info[i].rank = os.unmarshal_byte();
            info[i].score = os.unmarshal_int();
            info[i].mine_num = os.unmarshal_byte();
            info[i].kill_player_num = os.unmarshal_byte();
            info[i].kill_npc_num = os.unmarshal_byte();
            info[i].death_num = os.unmarshal_byte();
            info[i].damage = os.unmarshal_long();
            info[i].exp = os.unmarshal_long();
            info[i].item_num = os.unmarshal_int();
        }
    }
    #endregion
}

public class UEGSS2CLeagueKillerTopList : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CLeagueKillerTopList()
        : base((byte)UEGSProtocolType.UEG_S2C_LEAGUE_KILLER_TOPLIST)
    {
    }
    public long leagueId;
    public uint num;
    public struct KillerInfo
    {
        public Int64 roleId;
        public uint name_len;
        public string name;
        public byte prof;
        public byte gender;
        public uint kills;
        public uint score;
    }
    public KillerInfo[] killerInfos;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        leagueId = os.unmarshal_long();
        // The entry count is an unsigned 32-bit value; 0 yields an empty array.
        num = os.unmarshal_uint();
        killerInfos = new KillerInfo[num];
        for (int i = 0; i < killerInfos.Length; ++i)
        {
            killerInfos[i].roleId = os.unmarshal_long();
            killerInfos[i].name_len = os.unmarshal_uint();
            byte[] t = new byte[killerInfos[i].name_len];
            for (int j = 0; j < t.Length; ++j)
            {
                t[j] = os.unmarshal_byte();
            }
            // Names are decoded the same way as in the battle messages: name_len raw bytes, UTF-16
            // little-endian, trailing NULs trimmed.
            killerInfos[i].name = Encoding.Unicode.GetString(t).TrimEnd('\0');
            killerInfos[i].prof = os.unmarshal_byte();
            killerInfos[i].gender = os.unmarshal_byte();
            killerInfos[i].kills = os.unmarshal_uint();
            killerInfos[i].score = os.unmarshal_uint();
        }
    }
    #endregion
}

public class UEGSS2CLeagueBossActivityInfo : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CLeagueBossActivityInfo()
        : base((byte)UEGSProtocolType.UEG_S2C_LEAGUECHALLENGEBOSS_ACTIVITY_INFO)
    {
    }
    public uint boss_id;
    public uint left_time;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        boss_id = os.unmarshal_uint();
        // Two unsigned 32-bit values are read, the boss id first and then the remaining time.
        left_time = os.unmarshal_uint();
    }
    #endregion
}

public class UEGSS2CLeagueBossActivityResult : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CLeagueBossActivityResult()
        : base((byte)UEGSProtocolType.UEG_S2C_LEAGUECHALLENGEBOSS_ACTIVITY_RESULT)
    {
    }

    /// <summary>
    /// This message has no fields beyond what the base reads.
    /// </summary>
    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
    }
    #endregion
}

public class UEGSS2CChaosWarStart : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CChaosWarStart()
        : base((byte)UEGSProtocolType.UEG_S2C_CHAOS_WAR_START)
    {
    }
    public Int32 count_down;
    public sbyte player_count;
    public struct player_battle_info
    {
        public Int64 roleId;
        public uint name_len;
        public string name;
        public byte level;
        public byte prof;
        public byte gender;
        public Int32 src_serverId;
    }
    public player_battle_info[] info;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        count_down = os.unmarshal_int();
        // The layout matches the battle-start message except that no faction byte follows the
        // name.
        player_count = os.unmarshal_sbyte();
        info = new player_battle_info[player_count];
        for (int i = 0; i < player_count; ++i)
        {
            info[i].roleId = os.unmarshal_long();
            info[i].name_len = os.unmarshal_uint();
            byte[] t = new byte[info[i].name_len];
            for (int j = 0; j < t.Length; ++j)
            {
                t[j] = os.unmarshal_byte();
            }
            info[i].name = Encoding.Unicode.GetString(t).TrimEnd('\0');
            info[i].level = os.unmarshal_byte();
            info[i].prof = os.unmarshal_byte();
            info[i].gender = os.unmarshal_byte();
            info[i].src_serverId = os.unmarshal_int();
        }
    }
    #endregion
}

public class UEGSS2CChaosWarResult : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CChaosWarResult()
        : base((byte)UEGSProtocolType.UEG_S2C_CHAOS_WAR_RESULT)
    {
    }
    public Int64 roleid;
    public sbyte rank;
    public Int32 item_tid1;
    public Int32 item_num1;
    public Int32 item_remain_num1;
    public Int32 item_tid2;
    public Int32 item_num2;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        roleid = os.unmarshal_long();
        // rank is a signed byte placed between the role id and the item fields.
        rank = os.unmarshal_sbyte();
        item_tid1 = os.unmarshal_int();
        item_num1 = os.unmarshal_int();
        item_remain_num1 = os.unmarshal_int();
        item_tid2 = os.unmarshal_int();
        item_num2 = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CChaosWarInfo : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CChaosWarInfo()
        : base((byte)UEGSProtocolType.UEG_S2C_CHAOS_WAR_INFO)
    {
    }
    public class victim_info
    {
        public Int64 roleId;
        public uint name_len;
        public string name;
        public byte level;
        public byte prof;
        public byte gender;
        public Int32 src_serverId;
        public sbyte rank;
    }
    /// <summary>
    /// Both the victim and killer records are created once with the instance and are overwritten in
    /// place by each UnMarshal.
    /// </summary>
    public victim_info victimInfo = new victim_info();
    public class killer_info
    {
        public Int64 roleId;
        public uint name_len;
        public string name;
        public byte level;
        public byte prof;
        public byte gender;
        public Int32 src_serverId;
    }
    public killer_info killerInfo = new killer_info();

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);

        victimInfo.roleId = os.unmarshal_long();
        victimInfo.name_len = os.unmarshal_uint();
        // The victim's name is read as name_len raw bytes and decoded like the other names in this
        // file.
        byte[] t = new byte[victimInfo.name_len];
        for (int j = 0; j < t.Length; ++j)
        {
            t[j] = os.unmarshal_byte();
        }
        victimInfo.name = Encoding.Unicode.GetString(t).TrimEnd('\0');
        victimInfo.level = os.unmarshal_byte();
        victimInfo.prof = os.unmarshal_byte();
        victimInfo.gender = os.unmarshal_byte();
        victimInfo.src_serverId = os.unmarshal_int();
        victimInfo.rank = os.unmarshal_sbyte();

        killerInfo.roleId = os.unmarshal_long();
        // A killer id of 0 stops decoding right after the id. The remaining killer fields are then
        // left at their defaults on a fresh instance, or at the previous message's values on a
        // reused one.
        if (killerInfo.roleId == 0)
            return;
        killerInfo.name_len = os.unmarshal_uint();
        byte[] t1 = new byte[killerInfo.name_len];
        for (int j = 0; j < t1.Length; ++j)
        {
            t1[j] = os.unmarshal_byte();
        }
        killerInfo.name = Encoding.Unicode.GetString(t1).TrimEnd('\0');
        killerInfo.level = os.unmarshal_byte();
        killerInfo.prof = os.unmarshal_byte();
        killerInfo.gender = os.unmarshal_byte();
        killerInfo.src_serverId = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CSacrifiteData : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CSacrifiteData()
        : base((byte)UEGSProtocolType.UEG_S2C_SACRIFITE_DATA)
    {
    }
    public struct AltarData
    {
        public Int32 sacrificeCfgId;
        public Byte status;
        public Int64 helper;
    }
    /// <summary>
    /// Exactly five altar slots are preallocated; the stream carries no count for them.
    /// </summary>
    public AltarData[] Infos = new AltarData[5];
    public Byte HelpTime;
    public Int64 Refresh_timestamp;
    public struct ChaosWarData
    {
        public Int32 ChaosWarTid;
        public Int32 CommonItemNum;
    }
    public Byte chaos_war_data_size;
    public ChaosWarData[] ChaosWarInfo;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);

        // The loop always reads five records because its bound is Infos.Length, so the stream must
        // hold exactly five altar entries before HelpTime.
        for (int i = 0; i < Infos.Length; i++)
        {
            // Each field is assigned directly into the struct array element, as with the battle
            // summary list.
            Infos[i].sacrificeCfgId = os.unmarshal_int();
            Infos[i].status = os.unmarshal_byte();
            Infos[i].helper = os.unmarshal_long();
        }

        HelpTime = os.unmarshal_byte();
        Refresh_timestamp = os.unmarshal_long();
        //chaos
        chaos_war_data_size = os.unmarshal_byte();
        // The chaos-war entry count was read just above as a single byte, so this array holds at
        // most 255 entries and is empty rather than null when the count is 0.
        ChaosWarInfo = new ChaosWarData[chaos_war_data_size];
        for (int i = 0; i < ChaosWarInfo.Length; i++)
        {
            ChaosWarInfo[i].ChaosWarTid = os.unmarshal_int();
            ChaosWarInfo[i].CommonItemNum = os.unmarshal_int();
        }
    }
    #endregion
}

public class UEGSS2CSacrifiteRe : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CSacrifiteRe()
        : base((byte)UEGSProtocolType.UEG_S2C_SACRIFITE_RE)
    {
    }
    public int altar_id;
    public Int64 helper_id;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);

        // The altar id is followed by the 64-bit id of the helper.
        altar_id = os.unmarshal_int();
        helper_id = os.unmarshal_long();
    }
    #endregion
}


public class UEGSS2CSpareBloodSkills : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CSpareBloodSkills()
        : base((ushort)UEGSProtocolType.UEG_S2C_SPARE_BLOOD_SKILLS)
    {
    }
    public Int32 size;
    public struct SkillData
    {
        public Int32 id;
        public Int32 level;
    }
    public SkillData[] data;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        // size is a signed 32-bit count that also sizes the array; 0 yields an empty array.
        size = os.unmarshal_int();
        data = new SkillData[size];
        for (int i = 0; i < data.Length; ++i)
        {
            data[i].id = os.unmarshal_int();
            data[i].level = os.unmarshal_int();
        }
    }
    #endregion
}

public class UEGSS2CPlayerCruiseStart : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CPlayerCruiseStart()
        : base((byte)UEGSProtocolType.UEG_S2C_PlAYER_CRUISE_START)
    {
    }
    public long GroomId;
    public long BrideId;
    public long StartTime;
    public Vector3 Pos;
    public int WeddingIndex;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);

        GroomId = os.unmarshal_long();
        BrideId = os.unmarshal_long();
        StartTime = os.unmarshal_long();
        // Pos is a Vector3 struct field, so assigning Pos.x writes into the field itself; the
        // coordinates are read as three floats in x, y, z order.
        Pos.x = os.unmarshal_float();
        Pos.y = os.unmarshal_float();
        Pos.z = os.unmarshal_float();
        WeddingIndex = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CPlayerCruisePos : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CPlayerCruisePos()
        : base((byte)UEGSProtocolType.UEG_S2C_PlAYER_CRUISE_POS)
    {
    }
    public long GroomId;
    public long BrideId;
    public bool FormGroom;
    public long StartTime;
    public byte stop_move;
    public Vector3 Pos;
    public int WeddingIndex;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);

        GroomId = os.unmarshal_long();
        BrideId = os.unmarshal_long();
        // A boolean sits between the two ids and StartTime, and a stop_move byte follows StartTime
        // before the position.
        FormGroom = os.unmarshal_boolean();
        StartTime = os.unmarshal_long();
        stop_move = os.unmarshal_byte();
        Pos.x = os.unmarshal_float();
        Pos.y = os.unmarshal_float();
        Pos.z = os.unmarshal_float();
        WeddingIndex = os.unmarshal_int();
    }
    #endregion
}

public class UEGSS2CPlayerCruiseEnd : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CPlayerCruiseEnd()
        : base((byte)UEGSProtocolType.UEG_S2C_PlAYER_CRUISE_END)
    {
    }
    public long GroomId;
    public long BrideId;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);

        // Only the two 64-bit ids follow the base fields.
        GroomId = os.unmarshal_long();
        BrideId = os.unmarshal_long();
    }
    #endregion
}



public class UEGSS2CRandomStoreData : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CRandomStoreData()
        : base((byte)UEGSProtocolType.UEG_S2C_RANDOM_STORE_DATA)
    {
    }
    public byte isTimeUpRefresh;
    /// <summary>
    /// One store, read as its id and then a length-prefixed list of unsigned 32-bit item values.
    /// </summary>
    public class RandomStore
    {
        public uint store_id;
        public uint[] store_items;
        public RandomStore()
        {
        }
        public void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            this.store_id = os.unmarshal_uint();
            uint store_items_len = os.unmarshal_uint();
            // An item count of 0 leaves store_items null, so callers must check it before
            // iterating.
            if (store_items_len > 0)
            {
                this.store_items = new uint[store_items_len];
                for (int j = 0; j < store_items.Length; j++)
                {
                    this.store_items[j] = os.unmarshal_uint();
                }
            }
        }
    }
    public RandomStore[] stores;

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        isTimeUpRefresh = os.unmarshal_byte();
        uint stores_len = os.unmarshal_uint();
        // A store count of 0 leaves stores null; otherwise each RandomStore consumes its own id
        // and item list in sequence.
        if (stores_len > 0)
        {
            stores = new RandomStore[stores_len];
            for (int i = 0; i < stores.Length; i++)
            {
                stores[i] = new RandomStore();
                stores[i].UnMarshal(os);
            }
        }
    }
    #endregion
}

public class UEGSS2CArenaKillInfo : UEGSCmd
{
    #region 请自动生成的代码勿改
    public UEGSS2CArenaKillInfo()
        : base((byte)UEGSProtocolType.UEG_S2C_ARENA_KILL_INFO)
    {
    }

    public struct victim_info
    {
        public Int64 roleId;
        public Int32 faction;
        public uint name_len;
        public string name;
        public byte level;
        public byte prof;
        public byte gender;
        public Int32 src_cluster_id;
    }
    /// <summary>
    /// These are structs, so the initializers produce zeroed values and UnMarshal overwrites them
    /// field by field.
    /// </summary>
    public victim_info victimInfo = new victim_info();
    public struct killer_info
    {
        public Int64 roleId;
        public Int32 faction;
        public uint name_len;
        public string name;
        public byte level;
        public byte prof;
        public byte gender;
        public Int32 src_cluster_id;
    }
    public killer_info killerInfo = new killer_info();

    public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
    {
        base.UnMarshal(os);
        victimInfo.roleId = os.unmarshal_long();
        // Unlike the chaos-war kill message, the faction is read right after the role id, before
        // the name.
        victimInfo.faction = os.unmarshal_int();
        victimInfo.name_len = os.unmarshal_uint();
        byte[] t = new byte[victimInfo.name_len];
        for (int j = 0; j < t.Length; ++j)
        {
            t[j] = os.unmarshal_byte();
        }
        victimInfo.name = Encoding.Unicode.GetString(t).TrimEnd('\0');
        victimInfo.level = os.unmarshal_byte();
        victimInfo.prof = os.unmarshal_byte();
        victimInfo.gender = os.unmarshal_byte();
        victimInfo.src_cluster_id = os.unmarshal_int();

        killerInfo.roleId = os.unmarshal_long();
        // A killer id of 0 ends decoding here, so the killer's faction, name and other fields are
        // not read and keep their prior values.
        if (killerInfo.roleId == 0)
            return;
        // The faction is read only after the zero-id check, which keeps it inside the part of the
        // record that is skipped when there is no killer.
        killerInfo.faction = os.unmarshal_int();
        killerInfo.name_len = os.unmarshal_uint();
        byte[] t1 = new byte[killerInfo.name_len];
        for (int j = 0; j < t1.Length; ++j)
        {
            t1[j] = os.unmarshal_byte();
        }
        killerInfo.name = Encoding.Unicode.GetString(t1).TrimEnd('\0');
        killerInfo.level = os.unmarshal_byte();
        killerInfo.prof = os.unmarshal_byte();
        killerInfo.gender = os.unmarshal_byte();
        killerInfo.src_cluster_id = os.unmarshal_int();
    }
    #endregion
}
