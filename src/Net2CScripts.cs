/*
 * Holds the incoming network message classes, each of which turns a stream into public fields.
 * Every message class derives from UEGSCmd, passes its own integer to the base constructor and
 * overrides UnMarshal. UnMarshal lets the base read first, then pulls the class's own fields from
 * the same OctetsStreamLE in a fixed order that must match the sender's layout. Helper types such
 * as PlayerInfoState, Request, SkinIfo and EquipIteam are read inline from that same stream by
 * their parent, so one stream position runs through the whole call chain. Variable parts are sized
 * by a count or length read just before them, or are skipped when a flag bit or id marks them
 * absent.
 */
using System;
using UnityEngine;
using BelraVex;

    /// <summary>
    /// Snapshot of the player's own character. Fixed-size fields are read in declaration order,
    /// then comes a PlayerInfoState whose length depends on its own flag word.
    /// </summary>
    public class UEGSS2CSelfInfo : UEGSCmd
    {
        public Int64 exp;                //角色经验值
        public Int64 cid;				//角色id
        public Vector3 pos;			    //角色位置
        public UInt16 crcE;			    //角色装备的CRC校验码，e=equip
        public byte dir;				//角色方向
        public byte prof;			    //角色职业
        public byte branch;			    //角色分支
        public byte level;			    //角色等级
        public byte pkLevel;			//角色PK级别
        public byte equipHideMask;		//装备遮挡位
        public UInt32 faction;			//角色阵营
        public UInt16 skinId;                                               //当前时装ID     
        public UInt32 flowers;                                              //鲜花数
        public byte help_sacrifice_time;        //帮扶指引献礼次数
        public Int64 spouseId;
        public byte marry_status;
        public PlayerInfoState infoState;		//角色状态信息

        /// <summary>
        /// Every message class in this file passes a different integer to the UEGSCmd constructor;
        /// no two here share a value.
        /// </summary>
        public UEGSS2CSelfInfo()
            :
            base(3)
        {
        }

        /// <summary>
        /// Reads strictly in this order after the base fields. Inserting, removing or resizing any
        /// read shifts every later field, including the whole infoState block, and corrupts them
        /// without throwing. pos is filled one component at a time as three floats, x then y then
        /// z.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            exp = os.unmarshal_long();
            cid = os.unmarshal_long();
            pos.x = os.unmarshal_float();
            pos.y = os.unmarshal_float();
            pos.z = os.unmarshal_float();
            crcE = os.unmarshal_ushort();
            dir = os.unmarshal_byte();
            prof = os.unmarshal_byte();
            branch = os.unmarshal_byte();
            level = os.unmarshal_byte();
            pkLevel = os.unmarshal_byte();
            equipHideMask = os.unmarshal_byte();
            faction = os.unmarshal_uint();
            skinId = os.unmarshal_ushort();
            flowers = os.unmarshal_uint();
            help_sacrifice_time = os.unmarshal_byte();
            spouseId = os.unmarshal_long();
            marry_status = os.unmarshal_byte();
            // A fresh PlayerInfoState is created on every call. Fields whose flag bits are clear
            // therefore read as zero, not as values left over from an earlier message.
            infoState = new PlayerInfoState();
            infoState.UnMarshal(os);
        }
    }

    // 玩家状态信息 + 动态变长数据
    public class PlayerInfoState
    {
        /// <summary>
        /// Each set bit means its group of fields follows in the stream. A clear bit means that
        /// group is absent and nothing is read for it.
        /// </summary>
        public UInt64 state;              //状态位

        public UInt16 idChanged;         //id变化历史, for everyone
        public SByte emote;               //动作
        public Int64 idLeague;           //主league序号
        public SByte caste;               //主league地位
        public SByte effectNum;           //特效数量
        public Int32 aerocraft;           //飞行器
        public SByte ridingLvl;           //坐骑等级
        public Int32 idRiding;            //坐骑序号
        public SByte ridingType;           //坐骑类型
        public SByte bindType;             //结伴类型
        public Int64 idBuddy;            //队员ID
        public SByte buddyPos;             //队伍位置
        public Int32 show_title;          //称号显示
        public UInt32 followingId;         //跟随者id
        public Int64 idSpouse;            //配偶id
        public Int64 idDoctorPlayer;      //医生id
        public UInt32 tidPathMove;         //时装等ID
        public SByte pathMoveSeg;          //时装等段ID
        public Int32 wingId;              //翅膀的物品ID
        public Int32 homeServerId;        //玩家主服务器的ID
        public Int32 idHook;              //挂点ID
        public Byte vipLv;               //玩家VIP等级
        public Int32 shield;              //护盾值
        public UInt32 servantId;           //当前带出来的仆从ID

        /// <summary>
        /// Reads the flag word, then tests the bits in a fixed order and reads only the groups
        /// whose bits are set. The order of the if blocks is the order in the stream, so
        /// rearranging them misreads everything after the first moved group. Example: with only
        /// ST_EMOTE and ST_RIDING set, the reads are state, emote, ridingLvl, idRiding and
        /// ridingType, and nothing else. Because state is unsigned, the test passes whenever the
        /// masked bit is present.
        /// </summary>
        public void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            state = os.unmarshal_ulong();
            if ((state & (ulong)StateBits.ST_ID_CHANGED) > 0)
            {
                idChanged = os.unmarshal_ushort();
            }
            if ((state & (ulong)StateBits.ST_EMOTE) > 0)
            {
                emote = os.unmarshal_sbyte();
            }
            // League id and caste share one bit and are always read together, the id first.
            if ((state & (ulong)StateBits.ST_LEAGUE) > 0)
            {
                idLeague = os.unmarshal_long();
                caste = os.unmarshal_sbyte();
            }

            // effectNum counts ushort entries that follow. Each entry is read and dropped to move
            // the stream past it, so only the count is kept. With effectNum 3, three ushorts are
            // consumed. effectNum is signed, so a negative count reads no entries.
            if ((state & (ulong)StateBits.ST_EFFECT) > 0)
            {
                effectNum = os.unmarshal_sbyte();
                for (int i = 0; i < effectNum; i++)
                    os.unmarshal_ushort();
            }
            if ((state & (ulong)StateBits.ST_AEROCRAFT) > 0)
            {
                aerocraft = os.unmarshal_int();
            }
            // The riding group is three fields under one bit: a signed level byte, an Int32 id and
            // a signed type byte.
            if ((state & (ulong)StateBits.ST_RIDING) > 0)
            {
                ridingLvl = os.unmarshal_sbyte();
                idRiding = os.unmarshal_int();
                ridingType = os.unmarshal_sbyte();
            }
            // The bind group reads a type byte, the Int64 buddy id and a position byte. All three
            // come or go together.
            if ((state & (ulong)StateBits.ST_BIND) > 0)
            {
                bindType = os.unmarshal_sbyte();
                idBuddy = os.unmarshal_long();
                buddyPos = os.unmarshal_sbyte();
            }
            if ((state & (ulong)StateBits.ST_SHOW_TITLE) > 0)
            {
                show_title = os.unmarshal_int();
            }
            if ((state & (ulong)StateBits.ST_FOLLOW_EXTEND_ID) > 0)
            {
                followingId = os.unmarshal_uint();
            }
            if ((state & (ulong)StateBits.ST_SPOUSE_ID) > 0)
            {
                idSpouse = os.unmarshal_long();
            }
            if ((state & (ulong)StateBits.ST_DOCTOR_PLAYER_ID) > 0)
            {
                idDoctorPlayer = os.unmarshal_long();
            }
            // The path-move group reads two fields: a UInt32 id, then a signed segment byte.
            if ((state & (ulong)StateBits.ST_PATH_MOVE_ID) > 0)
            {
                tidPathMove = os.unmarshal_uint();
                pathMoveSeg = os.unmarshal_sbyte();
            }
            if ((state & (ulong)StateBits.ST_WINGID) > 0)
            {
                wingId = os.unmarshal_int();
            }
            if ((state & (ulong)StateBits.ST_HOME_SERVER_ID) > 0)
            {
                homeServerId = os.unmarshal_int();
            }
            if ((state & (ulong)StateBits.ST_HOOK_ID) > 0)
            {
                idHook = os.unmarshal_int();
            }
            // vipLv is read as an unsigned byte, while most other single-byte fields in this block
            // are signed.
            if ((state & (ulong)StateBits.ST_VIP_LEVEL) > 0)
            {
                vipLv = os.unmarshal_byte();
            }
            if ((state & (ulong)StateBits.ST_SHIELD) > 0)
            {
                shield = os.unmarshal_int();
            }
            if ((state & (ulong)StateBits.ST_SERVANT_ID) > 0)
            {
                servantId = os.unmarshal_uint();
            }
        }
    }

    // 批量生物信息
    public class UEGSS2CNPCInfoList : UEGSCmd
    {
        /// <summary>
        /// Number of InfoNPC records that follow back to back. Each record reads its own share of
        /// the stream.
        /// </summary>
        public UInt32 count;               //生物个数
        public InfoNPC[] infoList;         //生物info数组

        public UEGSS2CNPCInfoList()
            :
            base(4)
        {
        }

        /// <summary>
        /// Reads count, then that many InfoNPC records in stream order; a count of 2 gives a
        /// two-element array. When count is 0, infoList is not assigned, so on a new instance it
        /// stays null rather than empty, and code reading it must allow for null.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            count = os.unmarshal_uint();
            if (count > 0)
            {
                infoList = new InfoNPC[count];
                for (UInt32 i = 0; i < count; i++)
                {
                    infoList[i] = new InfoNPC();
                    infoList[i].UnMarshal(os);
                }
            }
        }
    }

    // 批量物件信息
    public class UEGSS2CMatterInfoList : UEGSCmd
    {
        public UInt32 count;               //物件个数
        public InfoMatter[] infoList;       //物件info数组

        public UEGSS2CMatterInfoList()
            :
            base(5)
        {
        }

        /// <summary>
        /// Same pattern as the NPC list but with InfoMatter records. A count of 0 also leaves
        /// infoList unassigned, so it is null on a new instance.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            count = os.unmarshal_uint();
            if (count > 0)
            {
                infoList = new InfoMatter[count];
                for (UInt32 i = 0; i < count; i++)
                {
                    infoList[i] = new InfoMatter();
                    infoList[i].UnMarshal(os);
                }
            }
        }
    }

    // 生物进入屏幕视野
    public class UEGSS2CNPCEnterSlice : UEGSCmd
    {
        public InfoNPC npcInfo;

        public UEGSS2CNPCEnterSlice()
            :
            base(6)
        {
        }

        /// <summary>
        /// The whole record after the base fields is read by InfoNPC itself, so this message's
        /// layout is whatever InfoNPC reads.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            npcInfo = new InfoNPC();
            npcInfo.UnMarshal(os);
        }
    }

    // 玩家进入屏幕视野
    public class UEGSS2CPlayerEnterSlice : UEGSCmd
    {
        public InfoPlayer info;

        public UEGSS2CPlayerEnterSlice()
            :
            base(7)
        {
        }

        /// <summary>
        /// The body is one InfoPlayer read after the base fields. Any change to InfoPlayer's reads
        /// changes this message's layout too.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            info = new InfoPlayer();
            info.UnMarshal(os);
        }
    }

    // 物体离开屏幕视野
    public class UEGSS2CLeaveSlice : UEGSCmd
    {
        public Int64 id;  //离开视野物体的id

        public UEGSS2CLeaveSlice()
            :
            base(8)
        {
        }

        /// <summary>
        /// The body is a single Int64 id after the base fields.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            id = os.unmarshal_long();
        }
    }

    // 通知角色从服务器发来的坐标，可能是角色信息初始化时；传送后；网络延迟拖拽修正时
    public class UEGSS2CNotifyHostPos : UEGSCmd
    {
        public Vector3 pos;   //角色位置
        public byte dir;      //角色方向
        public int inst_id;   //参考实例id
        /// <summary>
        /// Compared against the NotifyReason constants. Only 0, 1 and 2 are named, and any other
        /// byte is stored unchanged.
        /// </summary>
        public byte reason;   //通知原因

        public UEGSS2CNotifyHostPos()
            :
            base(9)
        {
        }

        /// <summary>
        /// Reads the position as three floats, then the direction byte, the Int32 instance id and
        /// the reason byte, in that order.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            pos.x = os.unmarshal_float();
            pos.y = os.unmarshal_float();
            pos.z = os.unmarshal_float();
            dir = os.unmarshal_byte();
            inst_id = os.unmarshal_int();
            reason = os.unmarshal_byte();
        }
        //通知原因
        public class NotifyReason
        {
            /// <summary>
            /// These are byte constants rather than an enum, so they compare with the reason field
            /// with no cast.
            /// </summary>
            public const byte ENTER_WORLD = 0;    //进入世界
            public const byte TELEPORT = 1;	      //传送
            public const byte CORRECT_POS = 2;    //网络修正
        }
    }

    //物体移动坐标
    public class UEGSS2CObjectMove : UEGSCmd
    {
        public Int64 id;          //id
        public Vector3 pos;        //位置
        public UInt16 flags;       //标志
        public UInt16 use_time;    //时间
        /// <summary>
        /// Stored as the raw Int16 from the stream. ToString shows the conversion through
        /// UEMathUtil that turns it into a float.
        /// </summary>
        public Int16 speed;        //速度
        public byte face_dir;      //方向

        public UEGSS2CObjectMove()
            :
            base(10)
        {
        }

        /// <summary>
        /// Every field keeps its raw wire form here. speed and face_dir stay as packed integers,
        /// and pos is filled component by component from three floats.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            id = os.unmarshal_long();
            pos.x = os.unmarshal_float();
            pos.y = os.unmarshal_float();
            pos.z = os.unmarshal_float();
            flags = os.unmarshal_ushort();
            use_time = os.unmarshal_ushort();
            speed = os.unmarshal_short();
            face_dir = os.unmarshal_byte();
        }

        /// <summary>
        /// Builds a one-line debug text from the base string plus each field. speed goes through
        /// UEMathUtil.Fix8ToFloat and face_dir through UEMathUtil.DecompressDirH, so the printed
        /// values differ from the stored ones.
        /// </summary>
        public override string ToString()
        {
            return base.ToString() + ", id:" + id + ", pos:" + pos + ", flags:" + flags +
                ", time:" + use_time + ", speed:" + UEMathUtil.Fix8ToFloat(speed) + ", face:" + UEMathUtil.DecompressDirH(face_dir);
        }
    }

    // NPC生物出现在屏幕
    public class UEGSS2CNPCEnterWorld : UEGSCmd
    {
        public InfoNPC npcInfo;

        public UEGSS2CNPCEnterWorld()
            :
            base(11)
        {
        }

        /// <summary>
        /// Same body as the enter-slice NPC message, a single InfoNPC, but under a different base
        /// value.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            npcInfo = new InfoNPC();
            npcInfo.UnMarshal(os);
        }
    }

    // 玩家出现在屏幕
    public class UEGSS2CPlayerEnterWorld : UEGSCmd
    {
        public InfoPlayer playerInfo;

        public UEGSS2CPlayerEnterWorld()
            :
            base(12)
        {
        }

        /// <summary>
        /// The body is one InfoPlayer, read the same way as in the enter-slice player message.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            playerInfo = new InfoPlayer();
            playerInfo.UnMarshal(os);
        }
    }

    // 物件出现在屏幕
    public class UEGSS2CMatterEnterWorld : UEGSCmd
    {
        public InfoMatter matterInfo;

        public UEGSS2CMatterEnterWorld()
            :
            base(13)
        {
        }

        /// <summary>
        /// The body is a single InfoMatter read after the base fields.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            matterInfo = new InfoMatter();
            matterInfo.UnMarshal(os);
        }
    }

    // 物件离开屏幕视野
    public class UEGSS2CObjectLeaveWorld : UEGSCmd
    {
        public Int64 id;

        public UEGSS2CObjectLeaveWorld()
            :
            base(14)
        {
        }

        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            id = os.unmarshal_long();
        }
    }

    // 生物死亡状态
    public class UEGSS2CNPCDied : UEGSCmd
    {
        public Int64 idNPC;

        public Int64 idKiller;

        public bool knockBack;

        public bool corpse_delay;

        public byte damage_type;

        public UEGSS2CNPCDied()
            :
            base(15)
        {
        }

        /// <summary>
        /// Reads the two Int64 ids with the NPC first, then two booleans through unmarshal_boolean,
        /// then the damage type byte. Swapping the id reads would silently exchange victim and
        /// killer.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            idNPC = os.unmarshal_long();
            idKiller = os.unmarshal_long();
            knockBack = os.unmarshal_boolean();
            corpse_delay = os.unmarshal_boolean();
            damage_type = os.unmarshal_byte();
        }
    }

    // 物件消失
    public class UEGSS2CObjectDisappear : UEGSCmd
    {
        public Int64 idObj;/*物体id*/

        public UEGSS2CObjectDisappear()
            :
            base(16)
        {
        }

        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            idObj = os.unmarshal_long();
        }
    }

    // 其他玩家和生物开始攻击
    public class UEGSS2CObjectStartAttack : UEGSCmd
    {
        public Int64 idAttacker;

        public Int64 idTarget;

        public int skillId;

        public int skillLv;

        //0：非普通攻击
        //1：普通攻击
        public byte attackStamp;

        public UEGSS2CObjectStartAttack()
            :
            base(17)
        {
        }

        /// <summary>
        /// Reads the attacker, target, skill id, skill level and the stamp byte. The two ids and
        /// the two ints have equal widths, so reordering them would not fail, only mislabel them.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            idAttacker = os.unmarshal_long();
            idTarget = os.unmarshal_long();
            skillId = os.unmarshal_int();
            skillLv = os.unmarshal_int();
            attackStamp = os.unmarshal_byte();
        }
    }

    // 角色停止攻击
    public class UEGSS2CHostStopAttack : UEGSCmd
    {
        public int iReason;

        public UEGSS2CHostStopAttack()
            :
            base(18)
        {
        }

        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            // The reason is read as a full Int32 and stored without checks.
            iReason = os.unmarshal_int();
        }
    }

    //??NPC状态变更
    public class UEGSS2CAggressiveNotify : UEGSCmd
    {
        public Int64 id;   //怪物id
        public bool isAggressive; //是否攻击性

        public UEGSS2CAggressiveNotify()
            :
            base(19)
        {
        }

        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            id = os.unmarshal_long();
            // Any nonzero byte counts as true, not only 1. This message reads a byte here where
            // others call unmarshal_boolean.
            isAggressive = os.unmarshal_byte() > 0 ? true : false;
        }
    }

    //??服务器发给客户端的通用错误信息。
    public class UEGSS2CErrorMessage : UEGSCmd
    {
        public int message; //消息类型
        public byte paramCount; //变长参数个数
        public int[] arrParam;//变长参数

        public UEGSS2CErrorMessage()
            :
            base(20)
        {
        }

        /// <summary>
        /// paramCount is a byte, so at most 255 ints follow. With 0, no ints are read and arrParam
        /// is not assigned, which leaves it null on a new instance. With paramCount 2, the stream
        /// carries message, the count 2 and then two ints stored in order.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            message = os.unmarshal_int();
            paramCount = os.unmarshal_byte();
            if (paramCount > 0)
            {
                arrParam = new int[paramCount];
                for (int i = 0; i < paramCount; i++)
                {
                    arrParam[i] = os.unmarshal_int();
                }
            }
        }
    }

    //??玩家改变遮挡装备信息
    public class UEGSS2CPlayerEquipmentHide : UEGSCmd
    {
        public Int64 player;//id
        public byte hideMask;//装备遮挡位

        public UEGSS2CPlayerEquipmentHide()
            :
            base(21)
        {
        }

        /// <summary>
        /// Reads the player id and then the hide mask byte.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            player = os.unmarshal_long();
            hideMask = os.unmarshal_byte();
        }
    }

    //??角色死亡
    public class UEGSS2CPlayerDied : UEGSCmd
    {
        //角色是一般死亡过程。如果是传送过程玩家死亡。什么信息也不会返回。传送过程中
        public Int64 idKiller;       //杀手id
        public Int64 idPlayer;       //死亡玩家id

        public UEGSS2CPlayerDied()
            :
            base(22)
        {
        }

        /// <summary>
        /// The killer id comes before the dying player's id. Both are Int64, so swapping the reads
        /// would silently exchange them rather than fail.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            idKiller = os.unmarshal_long();
            idPlayer = os.unmarshal_long();
        }
    }

    //??通知他人是自己角色死亡
    public class UEGSS2CHostDied : UEGSCmd
    {
        public Int64 idKiller;      //杀手的ID
        public Vector3 pos;	         //其他死亡后位置
        public bool autoRevive;      //自动复活方式

        public UEGSS2CHostDied()
            :
            base(23)
        {
        }

        /// <summary>
        /// Reads the killer id, the position as three floats, then one boolean for the revive mode.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            idKiller = os.unmarshal_long();
            pos.x = os.unmarshal_float();
            pos.y = os.unmarshal_float();
            pos.z = os.unmarshal_float();
            autoRevive = os.unmarshal_boolean();
        }
    }

    //??通知角色复活
    public class UEGSS2CPlayerRevive : UEGSCmd
    {
        /// <summary>
        /// Names the two values that sReviveType can be checked against. The field itself stays an
        /// Int32, so comparing needs a cast.
        /// </summary>
        public enum REVIVETYPE
        {
            NORMAL = 0,//正常 无代价复活
            CASH = 1,  //付费复活
        }

        public Int64 idPlayer;      //角色id
        public Int32 sReviveType;    //角色复活类型, 0 -  in world revive
        public Vector3 pos;	         //角色复活后位置

        public UEGSS2CPlayerRevive()
            :
            base(24)
        {
        }

        /// <summary>
        /// Reads the player id, the Int32 revive type, then the position as three floats.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            idPlayer = os.unmarshal_long();
            sReviveType = os.unmarshal_int();
            pos.x = os.unmarshal_float();
            pos.y = os.unmarshal_float();
            pos.z = os.unmarshal_float();
        }
    }

    //??物件被拾取
    public class UEGSS2CMatterPickup : UEGSCmd
    {
        public Int64 idMatter;      //物件id
        public Int64 idPlayer;      //玩家id

        public UEGSS2CMatterPickup()
            :
            base(25)
        {
        }

        /// <summary>
        /// Both ids are Int64, with the matter id first and the player id second.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            idMatter = os.unmarshal_long();
            idPlayer = os.unmarshal_long();
        }
    }

    //??玩家潜行状态改变
    public class UEGSS2CObjectSneak : UEGSCmd
    {
        public Int64 idObject;//id
        public bool sneak;//是否潜行

        public UEGSS2CObjectSneak()
            :
            base(26)
        {
        }

        /// <summary>
        /// Reads the object id, then a boolean sneak flag via unmarshal_boolean.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            idObject = os.unmarshal_long();
            sneak = os.unmarshal_boolean();
        }
    }

    // 通知捡钱
    public class UEGSS2CPickupMoney : UEGSCmd
    {
        public Int32 amount;

        public UEGSS2CPickupMoney()
            :
            base(78)
        {
        }

        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            // The amount is a signed Int32 stored as read.
            amount = os.unmarshal_int();
        }
    }

    // 通知捡到物品
    public class UEGSS2CPickupItem : UEGSCmd
    {
        public UInt32 tid;          //物品的id，
        public UInt32 expire_date;   //过期日期，秒
        public UInt16 amount;
        public UInt16 slot_amount;   //如果是消耗品，则是该Item的总数量
        public byte where;
        /// <summary>
        /// Signed here, while UEGSS2CObtainItem reads its index as an unsigned UInt16.
        /// </summary>
        public Int16 index;			//物品在背包中的位置
        public bool bind;			//是否绑定

        public UEGSS2CPickupItem()
            :
            base(79)
        {
        }

        /// <summary>
        /// Reads the item id and expiry as UInt32, the two amounts as UInt16, the location byte and
        /// a signed Int16 index. It then turns the last byte into bind, where any nonzero value
        /// gives true.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            tid = os.unmarshal_uint();
            expire_date = os.unmarshal_uint();
            amount = os.unmarshal_ushort();
            slot_amount = os.unmarshal_ushort();
            where = os.unmarshal_byte();
            index = os.unmarshal_short();
            bind = os.unmarshal_byte() > 0 ? true : false;
        }
    }

    public class UEGSS2CPlayerChangeInventorySize : UEGSCmd
    {
        public byte location;       //背包
        public Int32 new_size;      //新的大小

        public UEGSS2CPlayerChangeInventorySize()
            :
            base(90)
        {
        }

        /// <summary>
        /// Reads a location byte, then the new size as a signed Int32.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            location = os.unmarshal_byte();
            new_size = os.unmarshal_int();
        }
    }

    //通知服务器器客户端为自己的角色加载某个位置的背包内容。
    public class UEGSS2CSelfInventoryData : UEGSCmd
    {
        public byte location;			//背包
        /// <summary>
        /// A single byte, so this message can report at most 255 slots. The detail variant widens
        /// it to UInt16.
        /// </summary>
        public byte inv_size;			//背包大小
        public byte effectLvl;          //特效等级
        public byte max_active_effectLvl;//最大激活特效等级
        public byte max_effectLvl;
        public Int32 content_length;	//内容长度
        public byte[] content;			//背包数据

        public UEGSS2CSelfInventoryData()
            :
            base(75)
        {
        }

        /// <summary>
        /// Reads five single-byte header fields, then a signed Int32 length, then that many payload
        /// bytes one at a time. A length of 0 gives an empty array rather than null. The payload is
        /// kept as raw bytes without interpretation.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            location = os.unmarshal_byte();
            inv_size = os.unmarshal_byte();
            effectLvl = os.unmarshal_byte();
            max_active_effectLvl = os.unmarshal_byte();
            max_effectLvl = os.unmarshal_byte();

            content_length = os.unmarshal_int();
            content = new byte[content_length];
            for (int i = 0; i < content.Length; ++i)
            {
                content[i] = os.unmarshal_byte();
            }
        }
    }

    //??通知服务器客户端为自己的角色加载某个位置的背包内容（详细）。
    public class UEGSS2CSelfInventoryDetailData : UEGSCmd
    {
        public byte location;			//背包
        public UInt16 inv_size;			//背包大小
        public byte effectLvl;          //特效等级
        public byte max_active_effectLvl;
        public byte max_effectLvl;      //最大的特效等级，客户端保存
        public UInt32 content_length;	//内容长度
        public byte[] content;		    //背包数据

        public UEGSS2CSelfInventoryDetailData()
            :
            base(76)
        {
        }

        /// <summary>
        /// Same layout as UEGSS2CSelfInventoryData, except inv_size is a UInt16 and the payload
        /// length is an unsigned UInt32. The sender must use the matching widths for each message.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            location = os.unmarshal_byte();
            inv_size = os.unmarshal_ushort();
            effectLvl = os.unmarshal_byte();
            max_active_effectLvl = os.unmarshal_byte();
            max_effectLvl = os.unmarshal_byte();

            content_length = os.unmarshal_uint();
            content = new byte[content_length];
            for (int i = 0; i < content.Length; ++i)
            {
                content[i] = os.unmarshal_byte();
            }
        }
    }

    //??交换背包中的物品
    public class UEGSS2CSwapItem : UEGSCmd
    {
        public byte location1;
        public byte location2;
        public UInt16 index1;
        public UInt16 index2;
        /// <summary>
        /// Read last, after both locations and both indexes.
        /// </summary>
        public byte effectLvl;      //交换前 location1 对应背包的特效等级

        public UEGSS2CSwapItem()
            :
            base(71)
        {
        }

        /// <summary>
        /// Both location bytes come before both indexes, so the wire order is location1, location2,
        /// index1, index2, not pairs.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            location1 = os.unmarshal_byte();
            location2 = os.unmarshal_byte();
            index1 = os.unmarshal_ushort();
            index2 = os.unmarshal_ushort();
            effectLvl = os.unmarshal_byte();
        }
    }

    //??移动背包中的物品
    public class UEGSS2CMoveItem : UEGSCmd
    {
        public byte location;
        public UInt16 src;
        public UInt16 dest;
        public UInt16 count;

        public UEGSS2CMoveItem()
            :
            base(70)
        {
        }

        /// <summary>
        /// Reads a location byte, then three UInt16 values: source, destination and count.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            location = os.unmarshal_byte();
            src = os.unmarshal_ushort();
            dest = os.unmarshal_ushort();
            count = os.unmarshal_ushort();
        }
    }

    // 解锁背包格子消息
    public class UEGSS2CUnlockInventorySlot : UEGSCmd
    {
        public byte where;   //背包位置
        public UInt16 index; //锁开的格子位置

        public UEGSS2CUnlockInventorySlot()
            :
            base(86)
        {
        }

        /// <summary>
        /// Reads a location byte, then the UInt16 slot index.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            where = os.unmarshal_byte();
            index = os.unmarshal_ushort();
        }
    }

    //??批量移动
    public class UEGSS2CMoveMultiItem : UEGSCmd
    {
        public byte where;
        public UInt16 req_total_count;      //请求数量
        public UInt16 req_ok_count;		    //实际数量
        /// <summary>
        /// Holds one Request per accepted move, so its length equals req_ok_count, not
        /// req_total_count.
        /// </summary>
        public Request[] req;		  //数组

        public UEGSS2CMoveMultiItem()
            :
            base(72)
        {
        }

        /// <summary>
        /// The array is sized by req_ok_count, and req_total_count is only stored. Example: total 5
        /// with ok 3 reads exactly three Request records. req is always assigned and is an empty
        /// array when the ok count is 0.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            where = os.unmarshal_byte();
            req_total_count = os.unmarshal_ushort();
            req_ok_count = os.unmarshal_ushort();
            req = new Request[req_ok_count];
            for (int i = 0; i < req.Length; i++)
            {
                req[i] = new Request();
                req[i].UnMarshal(os);
            }
        }

        public class Request
        {
            public UInt16 src_index;
            public UInt16 dst_index;
            public UInt16 amount;

            /// <summary>
            /// Reads three UInt16 values in this order. Request has no base call, so it reads
            /// nothing else.
            /// </summary>
            public void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
            {
                src_index = os.unmarshal_ushort();
                dst_index = os.unmarshal_ushort();
                amount = os.unmarshal_ushort();
            }
        }
    }

    // 整理背包包裹
    public class UEGSS2CSortInventory : UEGSCmd
    {
        public byte where;              //背包
        public UInt16 req_total_count;      //请求数量
        public Request[] req;	        //数组

        public UEGSS2CSortInventory()
            :
            base(74)
        {
        }

        /// <summary>
        /// Unlike the multi-move message, the array here is sized by req_total_count. A count of 0
        /// yields an empty array, not null.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            where = os.unmarshal_byte();
            req_total_count = os.unmarshal_ushort();
            req = new Request[req_total_count];
            for (int i = 0; i < req_total_count; i++)
            {
                req[i] = new Request();
                req[i].UnMarshal(os);
            }
        }

        public class Request
        {
            public UInt16 srcIndex;
            public UInt16 dstIndex;

            /// <summary>
            /// Reads two UInt16 values, source then destination, with no header.
            /// </summary>
            public void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
            {
                srcIndex = os.unmarshal_ushort();
                dstIndex = os.unmarshal_ushort();
            }
        }
    }

    // //??通知服务器器客户端为自己的角色加载某个位置Item更新。
    public class UEGSS2CSelfItemInfo : UEGSCmd
    {
        public byte where;
        public UInt16 index;

        public int tid;		 //物品tid
        public byte effectLvl;   //特效等级

        //以下的只有Item的tid大于0时才有
        public int expire_date;	  //过期日期
        public int state;
        public uint count;         //数量
        public UInt16 crc;        //校验码
        /// <summary>
        /// Being UInt16, the payload length is at most 65535, which also keeps the UInt16 loop
        /// counter below it in range.
        /// </summary>
        public UInt16 content_length;  //内容长度
        public byte[] content;        //内容

        public UEGSS2CSelfItemInfo()
            :
            base(73)
        {
        }

        /// <summary>
        /// The header fields where, index, tid and effectLvl are always read. The rest is read only
        /// when tid is positive, so a tid of 0 or below ends the message after effectLvl, and the
        /// later fields keep their previous values. With tid above 0 and content_length 4, exactly
        /// four bytes follow crc.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            where = os.unmarshal_byte();
            index = os.unmarshal_ushort();
            tid = os.unmarshal_int();
            effectLvl = os.unmarshal_byte();
            if (tid > 0)
            {
                expire_date = os.unmarshal_int();
                state = os.unmarshal_int();
                count = os.unmarshal_uint();
                crc = os.unmarshal_ushort();
                content_length = os.unmarshal_ushort();
                content = new byte[content_length];
                for (UInt16 i = 0; i < content.Length; ++i)
                {
                    content[i] = os.unmarshal_byte();
                }
            }
        }
    }

    //??消费金币数量x
    public class UEGSS2CSpendMoney : UEGSCmd
    {
        public Int64 cost;		//消费量
        public byte reason;		//消费原因

        public UEGSS2CSpendMoney()
            :
            base(84)
        {
        }

        /// <summary>
        /// Reads the Int64 cost, then the reason byte.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            cost = os.unmarshal_long();
            reason = os.unmarshal_byte();
        }
    }

    //??背包丢弃物品
    public class UEGSS2CPlayerDropItem : UEGSCmd
    {
        /// <summary>
        /// Members without an explicit value continue from the previous one. DROP_TYPE_GM is 0,
        /// counting up to DROP_TYPE_COMPOSE_GEM at 14. DROP_TYPE_SERVANT_UPGRADE and
        /// DROP_TYPE_SERVANT_FEED are 26 and 27, following SERVANT_ACTIVE at 25. Values 15 to 24
        /// and 33 to 49 have no name here.
        /// </summary>
        public enum DROP_TYPE
        {
            DROP_TYPE_GM = 0,		//GM扔掉
            DROP_TYPE_TAKEOUT,		//从背包里扔掉，包括向客户端请求的丢掉和强制的丢掉
            DROP_TYPE_TASK,			//任务所得物品完成任务后扔掉
            DROP_TYPE_DESTROY,		//玩家摧毁
            DROP_TYPE_DEATH,		//死亡扣除
            DROP_TYPE_RESURRECT,	//复活
            DROP_TYPE_USE,			//使用消失
            DROP_TYPE_EXPIRE,		//过期
            DROP_TYPE_AUTO_DEL,		//自动删除
            DROP_TYPE_COMPOSE,		//合成宝石消耗宝石
            DROP_TYPE_REINFORCE,	//打孔消耗打孔器
            DROP_TYPE_DECOMPOSE,	//宝石拆分消耗
            DROP_TYPE_REFINE,       //精练扣除耐久度
            DROP_TYPE_INLAY,        //宝石镶嵌减少背包宝石
            DROP_TYPE_COMPOSE_GEM,  //宝石合成减少宝石

            DROP_TYPE_SERVANT_ACTIVE = 25,	//激活随从消耗指定物品
            DROP_TYPE_SERVANT_UPGRADE,	    //进阶随从消耗指定物品
            DROP_TYPE_SERVANT_FEED,	 	    //喂养随从消耗指定物品

            DROP_TYPE_PAY_VITAL = 28,       //补充生活状态值
            DROP_TYPE_EXCHANGE = 29,        //兑换
            DROP_TYPE_PAY_ARENA_TICKET = 30,//购买竞技场挑战次数
            DROP_TYPE_SET_INV_SIZE = 31,    //扩充包裹
            DROP_TYPE_QUICK_GOTO = 32,      //一键寻路
            DROP_TYPE_PRODUCE = 50,         //生产系统（教育）
            DROP_TYPE_RUNE = 51,            //镶嵌符文消耗
            DROP_TYPE_MERGE = 52,           //符文合成
            DROP_TYPE_BE_EATEN = 53,        //被吞噬
        }

        public byte where;		//背包
        public UInt16 index;		//位置
        public UInt16 count;	//总数
        public int tid;          //物品的ID
        /// <summary>
        /// Kept as a raw byte. Cast it to DROP_TYPE to compare, and expect it may hold a value the
        /// enum does not name.
        /// </summary>
        public byte drop_type;    //丢弃类型
        public Int64 drop_param;  //参数

        public UEGSS2CPlayerDropItem()
            :
            base(85)
        {
        }

        /// <summary>
        /// Reads where, index and count, then the Int32 tid, the drop type byte and the Int64
        /// parameter. The parameter comes last, and its meaning is not decoded here.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            where = os.unmarshal_byte();
            index = os.unmarshal_ushort();
            count = os.unmarshal_ushort();
            tid = os.unmarshal_int();
            drop_type = os.unmarshal_byte();
            drop_param = os.unmarshal_long();
        }
    }

    //通知玩家的皮肤数据
    public class UEGSS2CPlayerSkinData : UEGSCmd
    {
        public UInt16 count;		//总数
        public SkinIfo[] skinInfo;	//数组

        public UEGSS2CPlayerSkinData()
            :
            base(207)
        {
        }

        /// <summary>
        /// Reads a UInt16 count, then that many SkinIfo records. skinInfo is always assigned and is
        /// an empty array for a count of 0.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            count = os.unmarshal_ushort();
            skinInfo = new SkinIfo[count];
            for (int i = 0; i < count; i++)
            {
                skinInfo[i] = new SkinIfo();
                skinInfo[i].UnMarshal(os);
            }
        }

        public class SkinIfo
        {
            public UInt16 unlock_skin_id;  //获取的新皮肤ID
            public Int64 end_time;         //皮肤的过期时间

            /// <summary>
            /// Each record is a UInt16 skin id followed by an Int64 end time, with nothing between
            /// them.
            /// </summary>
            public void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
            {
                unlock_skin_id = os.unmarshal_ushort();
                end_time = os.unmarshal_long();
            }
        }
    }

    // 解锁皮肤
    public class UEGSS2CPlayerUnlockSkin : UEGSCmd
    {
        public UInt16 skin_id;		//解锁的皮肤ID
        public Int64 end_time;	    //皮肤的过期时间

        public UEGSS2CPlayerUnlockSkin()
            :
            base(208)
        {
        }

        /// <summary>
        /// Reads the same two fields as one SkinIfo record: a UInt16 skin id, then an Int64 end
        /// time.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            skin_id = os.unmarshal_ushort();
            end_time = os.unmarshal_long();
        }
    }

    //??转换时装回应,服务器广播给附近玩家
    public class UEGSS2CPlayerSwitchSkinRe : UEGSCmd
    {
        public Int64 player_id;     //客户端玩家ID
        public UInt16 skin_id;       //切换的时装ID
        public byte ret;             //切换结果：0-成功，1-失败

        public UEGSS2CPlayerSwitchSkinRe()
            :
            base(209)
        {
        }

        /// <summary>
        /// Reads the Int64 player id, the UInt16 skin id, then the result byte.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            player_id = os.unmarshal_long();
            skin_id = os.unmarshal_ushort();
            ret = os.unmarshal_byte();
        }
    }

    // 获得物品
    public class UEGSS2CObtainItem : UEGSCmd
    {
        public UInt32 tid;          //物品的id，
        public UInt32 expire_date;   //过期日期，秒
        public UInt16 amount;
        public UInt16 slot_amount;   //如果是消耗品，则是该Item的总数量
        public byte where;
        public UInt16 index;			//物品在背包中的位置
        /// <summary>
        /// Kept as the raw byte, unlike UEGSS2CPickupItem, which turns it into a bool.
        /// </summary>
        public byte bind;			//是否绑定

        public UEGSS2CObtainItem()
            :
            base(77)
        {
        }

        /// <summary>
        /// Same field order as UEGSS2CPickupItem, but index is read as UInt16 and bind is stored as
        /// a raw byte. Each message must keep its own widths.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            tid = os.unmarshal_uint();
            expire_date = os.unmarshal_uint();
            amount = os.unmarshal_ushort();
            slot_amount = os.unmarshal_ushort();
            where = os.unmarshal_byte();
            index = os.unmarshal_ushort();
            bind = os.unmarshal_byte();
        }
    }

    // 查看玩家全身扮相
    public class UEGSS2CPlayerEquipDetail : UEGSCmd
    {
        public class EquipIteam
        {
            public UInt32 tid;
            public Int32 expire_date;
            public Int32 ProctypeState;
            public byte[] content;

            /// <summary>
            /// A leading Int32 of -1 marks an absent item. The method returns after that one read,
            /// leaving tid, expire_date and ProctypeState at 0 and content null. Otherwise it reads
            /// tid, expire_date, ProctypeState, a UInt32 and a UInt16, then a signed Int16 length.
            /// content is allocated only when that length is positive, so 0 or a negative length
            /// leaves it null.
            /// </summary>
            public void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
            {
                Int32 equipId = os.unmarshal_int();
                if (equipId == -1)
                    return;
                tid = os.unmarshal_uint();
                expire_date = os.unmarshal_int();
                ProctypeState = os.unmarshal_int();
                UInt32 countMax = os.unmarshal_uint();
                UInt16 count = os.unmarshal_ushort();
                Int16 content_length = os.unmarshal_short();
                if (content_length > 0)
                {
                    content = new byte[content_length];
                    for (UInt16 i = 0; i < content.Length; ++i)
                    {
                        content[i] = os.unmarshal_byte();
                    }
                }
            }
        }

        public Int64 id;
        public UInt32 equip_length;
        public EquipIteam[] equipIteams;

        public UEGSS2CPlayerEquipDetail()
            :
            base(87)
        {
        }

        /// <summary>
        /// Reads the player id and two UInt32 values, then sizes equipIteams by the second one,
        /// equip_length. Each entry is then read in turn. An entry that starts with -1 still takes
        /// an array slot, holding only default values.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            id = os.unmarshal_long();
            UInt32 equip_count = os.unmarshal_uint();
            equip_length = os.unmarshal_uint();
            equipIteams = new EquipIteam[equip_length];
            for (int i = 0; i < equipIteams.Length; i++)
            {
                equipIteams[i] = new EquipIteam();
                equipIteams[i].UnMarshal(os);
            }
        }
    }

    // //??通知服务器客户端某个玩家的装备crc改变。
    public class UEGSS2CEquipData : UEGSCmd
    {
        public UInt16 crc;
        public Int64 idPlayer;
        public byte effectLvl;
        public UInt32 weaponID;

        public UEGSS2CEquipData()
            :
            base(88)
        {
        }

        /// <summary>
        /// Same wire layout as UEGSS2CEquipInfoChanged: a UInt16 crc, an Int64 player id, an effect
        /// byte and a UInt32 weapon id.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            crc = os.unmarshal_ushort();
            idPlayer = os.unmarshal_long();
            effectLvl = os.unmarshal_byte();
            weaponID = os.unmarshal_uint();
        }
    }

    // 通知玩家装备信息更改
    public class UEGSS2CEquipInfoChanged : UEGSCmd
    {
        public UInt16 crc;
        public Int64 idPlayer;
        public byte effectLvl;
        public UInt32 weaponID;

        public UEGSS2CEquipInfoChanged()
            :
            base(89)
        {
        }

        /// <summary>
        /// Reads exactly as UEGSS2CEquipData does; only the base value separates the two messages.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            crc = os.unmarshal_ushort();
            idPlayer = os.unmarshal_long();
            effectLvl = os.unmarshal_byte();
            weaponID = os.unmarshal_uint();
        }
    }

    // //??通知服务器客户端某个的hp，mp，max_hp，max_mp发生变化。
    public class UEGSS2CPlayerInfo0 : UEGSCmd
    {
        public Int64 idPlayer;
        public Int16 sLevel;

        public Int32 hp;
        public Int32 maxHp;
        public Int32 mp;
        public Int32 maxMp;

        public Int64 target;

        public UEGSS2CPlayerInfo0()
            :
            base(27)
        {
        }

        /// <summary>
        /// Reads the Int64 id, an Int16 level, four Int32 values in the order hp, maxHp, mp, maxMp,
        /// then the Int64 target.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            idPlayer = os.unmarshal_long();
            sLevel = os.unmarshal_short();
            hp = os.unmarshal_int();
            maxHp = os.unmarshal_int();
            mp = os.unmarshal_int();
            maxMp = os.unmarshal_int();
            target = os.unmarshal_long();
        }
    }

    // //??通知服务器客户端某个怪物的hp，mp，max_hp，max_mp发生变化。
    public class UEGSS2CNPCInfo0 : UEGSCmd
    {
        public Int64 idNPC;

        public Int32 hp;
        public Int32 maxHp;
        public Int32 mp;
        public Int32 maxMp;
        public Int32 bp;
        public Int32 maxBp;

        public Int64 target;

        public UEGSS2CNPCInfo0()
            :
            base(28)
        {
        }

        /// <summary>
        /// Like the player variant but without a level. The bp pair comes after the mp pair and
        /// before the target, so the body is an Int64, six Int32 values and an Int64.
        /// </summary>
        public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
        {
            base.UnMarshal(os);
            idNPC = os.unmarshal_long();
            hp = os.unmarshal_int();
            maxHp = os.unmarshal_int();
            mp = os.unmarshal_int();
            maxMp = os.unmarshal_int();
            bp = os.unmarshal_int();
            maxBp = os.unmarshal_int();
            target = os.unmarshal_long();
        }
    }
