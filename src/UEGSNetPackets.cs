/// <summary>
/// Decodes server-to-client game packets: player and object state, skills, cooldowns, buffs,
/// gathering, dynamic regions, instances and more. Each class passes its own command number to the
/// UEGSCmd constructor. Its UnMarshal override calls base.UnMarshal(os) first and then reads its
/// fields from the same stream, in the exact order the sender wrote them, so one wrong read shifts
/// every later field. Some layouts depend on earlier values: a count sets how many entries follow,
/// and flag bits or a reason code decide whether optional blocks are present. A few classes hand
/// the stream to nested info types, which go on reading from where the packet left off.
/// </summary>
public class UEGSS2COutofSightList : UEGSCmd
{
	public uint count;
	public long [] idList;
	public UEGSS2COutofSightList():base(29)
	{

	}
	/// <summary>
	/// Reads a uint count and then that many longs. The array is sized straight from the stream
	/// value, so a count of 0 gives an empty array rather than null.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count = os.unmarshal_uint();
		idList = new long[count];
		for(int i=0;i<count;i++)
		{
			idList[i] = os.unmarshal_long();
		}
	}
}
public class UEGSS2CObjectStopMove : UEGSCmd
{
	/// <summary>
	/// Object identifiers in these packets are read as longs with unmarshal_long.
	/// </summary>
	public long idObj;     //移动物体的ID
	public UnityEngine.Vector3 dest;         //目标地点
	public short speed;     //移动速度，单位：米/秒
	public byte dir;    //物体朝向，0~255 映射到 -pi~+pi
	public byte moveMode;      //移动模式

	public UEGSS2CObjectStopMove():base(30)
	{

	}
	/// <summary>
	/// Reads the id, then the destination as three floats in x, y, z order, then a short speed and
	/// two single bytes for dir and moveMode.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		idObj = os.unmarshal_long();

		// dest is a Vector3 struct field, so its components are written in place with no
		// allocation.
		dest.x = os.unmarshal_float();
		dest.y = os.unmarshal_float();
		dest.z = os.unmarshal_float();
		
		speed = os.unmarshal_short();

		dir = os.unmarshal_byte();
		moveMode = os.unmarshal_byte();
	}
}
public class UEGSS2CReceiveExp : UEGSCmd
{
	/// <summary>
	/// These constants are compared against reason after it is read; only KILL_MONSTER changes how
	/// many bytes the packet holds.
	/// </summary>
	public class ReasonType
	{
		public const int KILL_MONSTER = 2;
		public const int TASK = 4;
		public const int COMPENSATE_EXP = 24;	// 补偿经验
	};
	
	public int exp;
	/// <summary>
	/// Declared as int, but UnMarshal fills it from a single byte, so its values stay between 0 and
	/// 255.
	/// </summary>
	public int reason;
	public int param;
	public UnityEngine.Vector3 pos;
	public UEGSS2CReceiveExp():base(31)
	{

	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		exp = os.unmarshal_int();
		// Only one byte is read here, so the sender's reason field is one byte wide even though it
		// lands in an int.
		reason = os.unmarshal_byte();
		param = os.unmarshal_int();

		// Only a kill-monster reason carries a position block of two floats, x then z. For any
		// other reason nothing more is read and pos is left untouched.
		if(reason == UEGSS2CReceiveExp.ReasonType.KILL_MONSTER)
		{
			pos.x = os.unmarshal_float();
			pos.z = os.unmarshal_float();
			// The height is not sent; it is looked up from the current world's ground at (x, z)
			// and raised by 2. For example, a ground height of 10.5 gives y = 12.5. A current
			// world must exist while this packet is decoded.
			pos.y = UEGlobal.GetCurWorld().GetGroundHeight(pos)+2.0f;
		}
	}
}

public class UEGSS2CLevelUp : UEGSCmd
{
	public long idPlayer;
	/// <summary>
	/// Read as an unsigned 16-bit value, so the level ranges from 0 to 65535.
	/// </summary>
	public ushort LV;
	public UEGSS2CLevelUp():base(33)
	{

	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		idPlayer = os.unmarshal_long();
		LV = os.unmarshal_ushort();
	}
}


public class UEGSS2CSelfInfo0 : UEGSCmd
{
	public short level;
	public byte fight;
	public int hp;
	public int maxHp;
	public int mp;
	public int maxMp;

	public int xp;
	public int maxXp;

	
	public UEGSS2CSelfInfo0():base(34)
	{
		
	}
	/// <summary>
	/// Reads a short level and a one-byte fight value, then three current/maximum int pairs in this
	/// order: hp/maxHp, mp/maxMp, xp/maxXp.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);

		level= os.unmarshal_short();
		fight = os.unmarshal_byte();
		hp = os.unmarshal_int();
		maxHp = os.unmarshal_int();
		mp = os.unmarshal_int();
		maxMp = os.unmarshal_int();

		xp= os.unmarshal_int();
		maxXp= os.unmarshal_int();
	}
}
public class UEGSS2CUnselect : UEGSCmd
{
	public UEGSS2CUnselect():base(35)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
	}
}
public class UEGSS2CSelectTarget : UEGSCmd
{
	public long idTarget;
	public UEGSS2CSelectTarget():base(36)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		idTarget = os.unmarshal_long();
	}
}

public class UEGSS2COwnExtProp : UEGSCmd
{
	public byte diffTip;
	public int maxHp;
	/// <summary>
	/// These maxima are read right after maxHp, in declaration order, before the regeneration
	/// arrays.
	/// </summary>
	public int maxMp,maxXp;

	//	生命值、精力自动恢复速度   0-初始值，1-恢复值
	public int [] hpGen = new int[2];		
	public int [] mpGen = new int[2];		
	public int [] xpGen = new int[2];		

	//	伤害值补差
	public int [] propDmg = new int[5];

	//	防御值补差
	public int [] propDef = new int[5];

	//	自动恢复生命值机率      单位：千分之 %
	public int luckHealRate;				
	
	//	增加
	public int [] master = new int[15];
	//	减少
	public int [] resist = new int[15];

	//	引起玩家奔跑速度变化的参数
	public float runSpeed;					
	
	//	引起玩家飞行速度变化的参数
	public float flySpeed;					
	
	//	增加玩家坐骑的移动速度
	public float mountSpeed;				
	
	//	攻击力  命中能力  
	public int attack;						

	//	防御力  闪躲能力（回避）
	public int armor;						

	//	伤害下限
	public int dmgLow;						

	//	伤害上限
	public int dmgHigh;						

	//	总防御       
	public int def;							

	//	破法（降低目标的法防修正值） 
	public int specDamage;					

	//	法防修正值    
	public int specDefense;					

	//	对玩家伤害减免比例 范围为0-100
	public float dmgRatio;					

	//	会心一击率(致命一击率)    最小单位万分点
	public int critRate;					

	//	会心一击额外伤害率(致命伤害) 最小单位万分点
	public float critDmgRatio;				

	//	降低目标的会心一击率
	public int impairCritRate;				

	//	降低目标的会心一击伤害率
	public float impairCritDmgRatio;		

	//	对非玩家触发幸运会心一击的几率  单位：千分之
	public int luckDmgRate;					

	//	增加对玩家左手伤害  几率单位：千分之
	public int directDmgRate;				

	//	增加玩家获得的经验值
	public int expAddon;					

	//	增加玩家获得的药品效果
	public int healAddon;
	public UEGSS2COwnExtProp():base(37)
	{
		
	}
	/// <summary>
	/// Every array below is filled by looping over its Length. That reads 2+2+2+5+5+15+15 = 46 ints
	/// for the arrays, in the order hpGen, mpGen, xpGen, propDmg, propDef, then master and resist
	/// with luckHealRate between them.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		diffTip = os.unmarshal_byte();
		
		maxHp = os.unmarshal_int();
		maxMp = os.unmarshal_int();
		maxXp = os.unmarshal_int();

		for (int i=0;i<hpGen.Length;++i)
			hpGen[i] = os.unmarshal_int();
		for (int i=0;i<mpGen.Length;++i)
			mpGen[i] = os.unmarshal_int();
		for (int i=0;i<xpGen.Length;++i)
			xpGen[i] = os.unmarshal_int();

		for (int i=0;i<propDmg.Length;++i)
			propDmg[i] = os.unmarshal_int();
		for (int i=0;i<propDef.Length;++i)
			propDef[i] = os.unmarshal_int();

		// This single int sits between the defence array and the master array in the stream.
		luckHealRate = os.unmarshal_int();

		for (int i=0;i<master.Length;++i)
			master[i] = os.unmarshal_int();
		for (int i=0;i<resist.Length;++i)
			resist[i] = os.unmarshal_int();

		// The wire order is run, mount, fly, which differs from the order the fields are declared
		// in; the reads must keep the wire order.
		runSpeed = os.unmarshal_float();
		mountSpeed = os.unmarshal_float();
		flySpeed = os.unmarshal_float();
		
		attack = os.unmarshal_int();
		armor= os.unmarshal_int();
		dmgLow= os.unmarshal_int();
		dmgHigh= os.unmarshal_int();
		def= os.unmarshal_int();
		specDamage= os.unmarshal_int();
		specDefense= os.unmarshal_int();

		// From here on, floats and ints alternate: ratio, rate, ratio, rate, ratio. Each read must
		// keep its own type or every later value is misread.
		dmgRatio = os.unmarshal_float();
		critRate = os.unmarshal_int();
		critDmgRatio= os.unmarshal_float();
		impairCritRate = os.unmarshal_int();
		impairCritDmgRatio= os.unmarshal_float();

		luckDmgRate= os.unmarshal_int();
		directDmgRate= os.unmarshal_int();

		expAddon= os.unmarshal_int();
		// This is the last value in the packet. Any field added to the layout must be read in its
		// exact position.
		healAddon= os.unmarshal_int();
	}
}
public class UEGSS2CObjectChangeShape : UEGSCmd
{
	public long object_id;
	public uint shape_tid;
	public UEGSS2CObjectChangeShape():base(38)
	{

	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		object_id = os.unmarshal_long();
		shape_tid = os.unmarshal_uint();
	}
}
public class UEGSS2CObjPerformSkill : UEGSCmd
{
	public long who;       
	public ushort skill;      
	public byte level;      
	public byte stage;      
	public ushort perform_time;      
	public bool castByServer;
	public byte extra_flag;       
	/// <summary>
	/// Read unconditionally, whatever the extra_flag bits say.
	/// </summary>
	public long target;		//for target ready skill

	public UnityEngine.Vector3 self_pos;
	/// <summary>
	/// Marker flags like this one are set to 1 only when the matching block is read; UnMarshal
	/// never sets them to 0.
	/// </summary>
	public byte self_pos_change;
	public ushort face_dir;
	public byte has_facedir;
	public byte cycle_count;
	public byte has_cycle;
	public ushort charge_time;
	public ushort charge_time_max;
	public UnityEngine.Vector3 perform_pos;
	public byte has_performpos;
	/// <summary>
	/// Eight floats are always read after the optional blocks; the array length sets that count.
	/// </summary>
	public float[] actParam = new float[8];

	public UEGSS2CObjPerformSkill():base(42)
	{

	}
	/// <summary>
	/// Reads a fixed header of who, skill, level, stage, perform_time, the caster byte, extra_flag
	/// and target. The optional blocks that follow depend on bits of extra_flag.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		who = os.unmarshal_long();
		skill = os.unmarshal_ushort();
		level = os.unmarshal_byte();
		stage = os.unmarshal_byte();
		perform_time = os.unmarshal_ushort();
		// Any nonzero byte becomes true.
		castByServer = os.unmarshal_byte() != 0;
		extra_flag = os.unmarshal_byte();
		target = os.unmarshal_long();

		// The bits are tested in the order 2, 4, 8, 16, 32 and each block is read only when its
		// bit is set. For example, extra_flag = 36 (bits 4 and 32) reads one ushort face_dir and
		// then three floats for perform_pos, skipping the self-position, cycle and charge blocks.
		// Bit 1 is not tested here.
		if(( extra_flag & 2 ) != 0)
		{
			self_pos.x = os.unmarshal_float();
			self_pos.y = os.unmarshal_float();
			self_pos.z = os.unmarshal_float();

			self_pos_change = 1;
		}

		if(( extra_flag & 4 ) != 0)
		{
			face_dir = os.unmarshal_ushort();
			has_facedir = 1;
		}

		if(( extra_flag & 8 ) != 0)
		{
			cycle_count = os.unmarshal_byte();
			has_cycle = 1;
		}

		// This block has no has_ marker, so code using charge_time has to check bit 16 of
		// extra_flag itself.
		if(( extra_flag & 16 ) != 0)
		{
			charge_time = os.unmarshal_ushort();
			charge_time_max = os.unmarshal_ushort();
		}

		if(( extra_flag & 32 ) != 0)
		{
			perform_pos.x = os.unmarshal_float();
			perform_pos.y = os.unmarshal_float();
			perform_pos.z = os.unmarshal_float();
			has_performpos = 1;
		}

		// These eight floats always follow the last optional block, so a wrong flag test above
		// shifts all of them.
		for(int i=0; i<actParam.Length; i++)
		{
			actParam[i] = os.unmarshal_float();
		}
	}
}

public class UEGSS2CObjBeAttacked : UEGSCmd
{
	public long attacker;       
	public long victim;        
	public int damage;      
	public ushort skill;       
	public byte level;
	/// <summary>
	/// Filled by casting an int read from the stream. The value is not checked against the defined
	/// enum members, so combined or unknown bits pass through as they are.
	/// </summary>
	public UENetDef.GP_DAMAGE_FLAG flags;
	public byte attack_stage;	//	出现在伤害的第几个阶段
	public float [] actAni = new float[8];// 	是用的哪个动作，发送给客户端播放粒子动画效果

	public UEGSS2CObjBeAttacked()
		:base(45)
	{
		
	}
	/// <summary>
	/// Reads the fixed fields attacker, victim, damage, skill, level, flags and stage, then exactly
	/// eight floats into actAni.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		attacker = os.unmarshal_long();
		victim = os.unmarshal_long();
		damage = os.unmarshal_int();
		skill = os.unmarshal_ushort();
		level = os.unmarshal_byte();
		flags = (UENetDef.GP_DAMAGE_FLAG)os.unmarshal_int();
		attack_stage = os.unmarshal_byte();
		
		// actAni.Length, set to 8 at construction, decides how many floats are read.
		for(int i=0;i<actAni.Length;i++)
		{
			actAni[i] = os.unmarshal_float();
		}
	}
}

public class UEGSS2CServerTimeStamp : UEGSCmd
{
	/// <summary>
	/// These four values are read as plain ints with no conversion or check.
	/// </summary>
	public int time;  //服务器时间
	public int timezone_bias;  //时区偏差
	public int shutdown_time;  //服务器关闭时间
	public int open_timestamp;  //区服开启时间
	public UEGSS2CServerTimeStamp():base(39)
	{

	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		time = os.unmarshal_int();
		timezone_bias = os.unmarshal_int();
		shutdown_time = os.unmarshal_int();
		open_timestamp = os.unmarshal_int();
	}
}

public class UEGSS2CHostSkillData : UEGSCmd
{
	/// <summary>
	/// SkillData is a struct, so the array elements exist as soon as it is allocated and their
	/// fields can be assigned in place.
	/// </summary>
	public struct SkillData
	{
		public short idSkill;
		public byte level;
	};
	
	public short size;
	public SkillData [] skillData;
	public UEGSS2CHostSkillData():base(40)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		// size is a signed short. Zero gives an empty array; a negative value makes the array
		// allocation throw.
		size = os.unmarshal_short();
		skillData = new SkillData[size];
		for (int i=0;i<size;i++)
		{
			// Each entry on the wire is a short id followed by one byte of level.
			skillData[i].idSkill = os.unmarshal_short();
			skillData[i].level = os.unmarshal_byte();
		}		
	}
}

public class UEGSS2CHostLearnSkill : UEGSCmd
{
	/// <summary>
	/// Signed byte, so ret can carry negative result codes.
	/// </summary>
	public sbyte ret;
	public ushort skill_id;
	public byte base_level;
	public byte real_level;
	public UEGSS2CHostLearnSkill():base(41)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		ret = os.unmarshal_sbyte();
		skill_id = os.unmarshal_ushort();
		base_level = os.unmarshal_byte();
		real_level = os.unmarshal_byte();
	}
}


/// <summary>
/// The layout is identical to UEGSS2CInterruptSkill (who, idSkill, reason); only the command number
/// tells the two apart.
/// </summary>
public class UEGSS2CStopSkill : UEGSCmd
{
	public long who;
	public ushort idSkill;
	public byte reason;
	
	public UEGSS2CStopSkill():base(44)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		who = os.unmarshal_long();
		idSkill = os.unmarshal_ushort();
		reason = os.unmarshal_byte();
	}
}
public class UEGSS2CInterruptSkill : UEGSCmd
{
	public long who;
	public ushort idSkill;
	public byte reason;
	public UEGSS2CInterruptSkill():base(43)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		who = os.unmarshal_long();
		idSkill = os.unmarshal_ushort();
		reason = os.unmarshal_byte();
	}
}

public class UEGSS2CSkillMoveNotify : UEGSCmd
{
	public long who;
	/// <summary>
	/// Read as a signed short, before the one-byte type and the position floats.
	/// </summary>
	public short duration;
	public byte type;
	public UnityEngine.Vector3 pos;
	public float height;
	
	public UEGSS2CSkillMoveNotify():base(47)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		who = os.unmarshal_long();
		duration = os.unmarshal_short();
		type = os.unmarshal_byte();
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		// height is read as a separate float after the three position components.
		height = os.unmarshal_float();
	}
}

public class UEGSS2CCoolDownData : UEGSCmd
{
	/// <summary>
	/// item is a class, so each array slot starts as null and must be allocated before its fields
	/// are set.
	/// </summary>
	public class item
	{
		public short idx;
		public int cdTime;
		public int maxCDTime;
	};
	
	public short count;   //物品的数量
	public item[] itemList;
	
	public UEGSS2CCoolDownData():base(53)
	{

	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		// A zero count gives an empty itemList; a negative count makes the array allocation throw.
		count = os.unmarshal_short();
		
		itemList = new item[count];
		
		for(int i=0;i<count;i++)
		{
			// Without this allocation the next line would hit a null slot.
			itemList[i] = new item();
			// Each entry on the wire is a short index followed by two ints, the current and
			// maximum cooldown.
			itemList[i].idx = os.unmarshal_short();
			itemList[i].cdTime = os.unmarshal_int();
			itemList[i].maxCDTime = os.unmarshal_int();
		}
	}
}


public class UEGSS2CSetCoolDown : UEGSCmd
{
	public short idx;
	public int cdTime;
	
	public UEGSS2CSetCoolDown():base(54)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		idx = os.unmarshal_short();
		cdTime = os.unmarshal_int();
	}
}

public class UEGSS2CSubObjInfoList : UEGSCmd
{
	public uint count;     //subObj的数量
	public InfoSubObj[] infoList;
	public UEGSS2CSubObjInfoList():base(55)
	{

	}
	/// <summary>
	/// Entries are decoded by InfoSubObj.UnMarshal on the same stream, so that type's layout
	/// decides where each next entry begins.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		count = os.unmarshal_uint();
		// When count is 0, infoList is not assigned, so it stays null on a fresh instance. This
		// differs from the out-of-sight list, which builds an empty array.
		if( count > 0 )
		{
			this.infoList = new InfoSubObj[count];
			
			for(uint i=0; i<count; i++)
			{
				infoList[i] = new InfoSubObj();
				infoList[i].UnMarshal(os);
			}
		}
	}
}
public class UEGSS2CSubObjEnterWorld : UEGSCmd
{
	public InfoSubObj info;
	public UEGSS2CSubObjEnterWorld():base(57)
	{
		
	}
	/// <summary>
	/// The nested InfoSubObj reads the rest of the packet after the base header.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		info = new InfoSubObj();
		info.UnMarshal(os);
	}
}
public class UEGSS2CSubObjEnterSlice : UEGSCmd
{
	public InfoSubObj info;
	public UEGSS2CSubObjEnterSlice():base(56)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		info = new InfoSubObj();
		info.UnMarshal(os);
	}
}



public class UEGSS2CHostNotifySeal : UEGSCmd
{
	public UnityEngine.Vector3 pos;
	public ulong hostStateFlag;
	public UEGSS2CHostNotifySeal():base(58)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		// pos is reset to zero before its components are read from the stream.
		pos = new UnityEngine.Vector3();
		
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		// Read as an unsigned 64-bit value after the position.
		hostStateFlag = os.unmarshal_ulong();
	}
}
public class UEGSS2CHostDispelSeal : UEGSCmd
{
	public ulong hostStateFlag;
	public UEGSS2CHostDispelSeal():base(59)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		hostStateFlag = os.unmarshal_ulong();
	}
}

public class UEGSS2CSkillCastError : UEGSCmd
{
	public short idSkill;
	public byte level;
	public byte reason;
	
	public UEGSS2CSkillCastError():base(48)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		idSkill = os.unmarshal_short();
		level = os.unmarshal_byte();
		reason = os.unmarshal_byte();
	}
}



public class UEGSS2CObjetSealChange : UEGSCmd
{
	public long who;
	public UnityEngine.Vector3 pos;
	public ulong objectState;
	public byte isOn;
	public UEGSS2CObjetSealChange():base(60)
	{
		
	}
	/// <summary>
	/// Reads who, then three position floats, then a 64-bit unsigned state and one isOn byte.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		who = os.unmarshal_long();
		pos = new UnityEngine.Vector3();
		
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		objectState = os.unmarshal_ulong();
		isOn = os.unmarshal_byte();
	}
}

public class UEGSS2CUpdateBuffVisualState : UEGSCmd
{
	public long who;
	public byte num;
	public System.Collections.Generic.List<byte> buffVisualState;

	public UEGSS2CUpdateBuffVisualState():base(61)
	{

	}
	/// <summary>
	/// A fresh list is built on every decode, so no values carry over from an earlier one.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		who = os.unmarshal_long();
		num = os.unmarshal_byte();
		buffVisualState = new System.Collections.Generic.List<byte>();
		// All num bytes are consumed even when a value repeats, which keeps the stream aligned for
		// anything after them. A duplicate is logged and dropped; for example, the bytes 3, 5, 3
		// give the list [3, 5] and one error log.
		for (int i = 0; i < num; ++i )
		{
			byte visualState = os.unmarshal_byte();
			if (!buffVisualState.Contains(visualState))
			{
				buffVisualState.Add(visualState);
			}
			else
			{
				BelraVex.UELogMan.LogError("the same buff visual?!", BelraVex.LoggerFile.LF_DEFAULT);
			}
		}
	}
}

public class UEGSS2CNpcInfoChange : UEGSCmd
{
	public InfoNPC npcInfo;

	public UEGSS2CNpcInfoChange():base(63)
	{
		
	}
	/// <summary>
	/// Decoding of the NPC data is left entirely to InfoNPC.UnMarshal, which continues from the
	/// current stream position.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		npcInfo = new InfoNPC();

		npcInfo.UnMarshal(os);
	}
}

public class UEGSS2CNpcInfoChange2 : UEGSCmd
{
	public NPCInfoChange2 npcInfo;

	public UEGSS2CNpcInfoChange2():base(64)
	{
		
	}
	/// <summary>
	/// Works the same way as the packet above, but decodes with NPCInfoChange2 instead of InfoNPC.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		npcInfo = new NPCInfoChange2();

		npcInfo.UnMarshal(os);
	}
}

public class UEGSS2CNpcStrongFactorChange : UEGSCmd
{
	public long nid;
	public float strong_factor;
	public uint time_cnt;

	public UEGSS2CNpcStrongFactorChange():base(65)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		// Reads a long id, a float factor and an unsigned count, in that order.
		nid = os.unmarshal_long();
		strong_factor = os.unmarshal_float();
		time_cnt = os.unmarshal_uint();
	}
}
public class UEGSS2CHostEnterSanctuary : UEGSCmd
{
	public int instancesId;  // 所有副本的id ， 传送树用

	public UEGSS2CHostEnterSanctuary():base(143)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		instancesId = os.unmarshal_int();
	}
};

public class UEGSS2CHostLeaveSanctuary : UEGSCmd
{
	public UEGSS2CHostLeaveSanctuary():base(144)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		// Only the base header is read, so this packet's command number is its whole content.
		base.UnMarshal(os);
	}
};

public class UEGSS2CPlayerCureStart : UEGSCmd
{
	public long idDoctor;
	public long idDyingPlayer;
	/// <summary>
	/// Read as a signed short.
	/// </summary>
	public short use_time_in_sec;
		
	public UEGSS2CPlayerCureStart():base(200)
	{
		
	}
	
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		idDoctor = os.unmarshal_long();
		idDyingPlayer = os.unmarshal_long();
		use_time_in_sec = os.unmarshal_short();			
	}
};


public class UEGSS2CPlayerCureStop : UEGSCmd
{
	public long idDoctor;
	public long idDyingPlayer;
	public byte reason;
		
	public UEGSS2CPlayerCureStop():base(201)
	{
		
	}
	
	/// <summary>
	/// Reads the same two ids as the start packet, then a one-byte reason instead of a duration.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		idDoctor = os.unmarshal_long();
		idDyingPlayer = os.unmarshal_long();
		reason = os.unmarshal_byte();
	}
};


public class UEGSS2CPlayerEnterSpecState : UEGSCmd
{
	public long playerId;
	public byte state;
	public int param;
	
	public UEGSS2CPlayerEnterSpecState():base(205)
	{
		
	}
	
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		playerId = os.unmarshal_long();
		state = os.unmarshal_byte();
		// param is read as a full int after the one-byte state.
		param = os.unmarshal_int();		
	}
};

public class UEGSS2CPlayerLeaveSpecState : UEGSCmd
{
	public long playerId;
	public byte state;	
		
	public UEGSS2CPlayerLeaveSpecState():base(206)
	{
		
	}
	
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		playerId = os.unmarshal_long();
		state = os.unmarshal_byte();	
	}
};

public class UEGSS2CUpdateSelfSpeed : UEGSCmd
{
	public float speed;
	public float mount_speed;
	public float fly_speed;
		
	public UEGSS2CUpdateSelfSpeed():base(67)
	{
		
	}
	
	/// <summary>
	/// Reads three floats in the order ground, mount, fly.
	/// </summary>
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);			
		speed = os.unmarshal_float();
		mount_speed = os.unmarshal_float();
		fly_speed = os.unmarshal_float();		
	}
}

public class UEGSS2CSubObjTakeEffect : UEGSCmd
{
	public long idSubObj;
	public ushort idPerform;
	/// <summary>
	/// Both the perform id and the time field are unsigned 16-bit values, so each is at most 65535.
	/// </summary>
	public ushort performTimeMS;
	public UnityEngine.Vector3 pos;
	public long idTarget;
	
	public UEGSS2CSubObjTakeEffect():base(49)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		idSubObj = os.unmarshal_long();
		idPerform = os.unmarshal_ushort();
		performTimeMS = os.unmarshal_ushort();
		pos.x = os.unmarshal_float();
		pos.y = os.unmarshal_float();
		pos.z = os.unmarshal_float();
		// The target id comes after the three position floats.
		idTarget = os.unmarshal_long();
	}
}
public class UEGSS2CPlayerGatherOpStart : UEGSCmd
{
	public long pid;
	public long mid;
	/// <summary>
	/// Read as one byte, so its values run from 0 to 255. The cure packet above reads its matching
	/// field as a short.
	/// </summary>
	public byte use_time_in_sec;

	public UEGSS2CPlayerGatherOpStart():base(91)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		pid = os.unmarshal_long();
		mid = os.unmarshal_long();			
		use_time_in_sec = os.unmarshal_byte();
	}
}
public class UEGSS2CPlayerGatherOpStop : UEGSCmd
{
	public long pid;

	public UEGSS2CPlayerGatherOpStop():base(92)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		pid = os.unmarshal_long();		
	}
}
public class UEGSS2CPlayerGatherEnd : UEGSCmd
{
	public long pid;
	public long mid;

	public UEGSS2CPlayerGatherEnd():base(93)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		pid = os.unmarshal_long();
		mid = os.unmarshal_long();		
	}
}
public class UEGSS2CMineStatusNotify : UEGSCmd
{
	public long mid;
	public byte status;
	public long pid;

	public UEGSS2CMineStatusNotify():base(94)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		mid = os.unmarshal_long();		
		status = os.unmarshal_byte();
		// The byte status sits between the two long ids.
		pid = os.unmarshal_long();	
	}
}
public class UEGSS2CDynRegionInfo : UEGSCmd
{
	public int mapid;
	public short valid_count;
	public uint [] valid_regions;

	public UEGSS2CDynRegionInfo():base(95)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		mapid = os.unmarshal_int();
		// A signed short count. When it is 0 or negative, nothing more is read and valid_regions
		// is not assigned.
		valid_count = os.unmarshal_short();
		if(valid_count > 0)
		{
			valid_regions = new uint[valid_count];
			for(int i=0;i<valid_regions.Length;i++)
			{
				valid_regions[i] = os.unmarshal_uint();
			}
		}
	}
}
public class UEGSS2CDynRegionChgInfo : UEGSCmd
{
	public int mapid;
	public bool valid;
	public short count;
	public uint [] regions;

	public UEGSS2CDynRegionChgInfo():base(96)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		mapid = os.unmarshal_int();
		// Any nonzero byte means true.
		valid = (os.unmarshal_byte() != 0);
		count = os.unmarshal_short();
		// As in the packet above, the region array is built only for a positive count; otherwise
		// regions stays unassigned.
		if(count > 0)
		{
			regions = new uint[count];
			for(int i=0;i<regions.Length;i++)
			{
				regions[i] = os.unmarshal_uint();
			}
		}
	}
}
public class UEGSS2CPlayerPathmoveStart : UEGSCmd
{
	public long pid;
	public uint path_tid;
	public int path_segment;

	public UEGSS2CPlayerPathmoveStart():base(97)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		pid = os.unmarshal_long();
		path_tid = os.unmarshal_uint();
		path_segment = os.unmarshal_int();
	}
}	
public class UEGSS2CPlayerPathmoveSegmentEnd : UEGSCmd
{
	public long pid;
	public uint path_tid;
	public int path_segment;

	public UEGSS2CPlayerPathmoveSegmentEnd():base(98)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		pid = os.unmarshal_long();
		path_tid = os.unmarshal_uint();
		path_segment = os.unmarshal_int();
	}
}	
public class UEGSS2CPlayerPathmoveCorrect : UEGSCmd
{
	public long pid;
	public uint path_tid;
	public int path_segment;
	/// <summary>
	/// Only this correction packet adds time_acc; the two pathmove packets before it share the same
	/// first three fields.
	/// </summary>
	public int time_acc;

	public UEGSS2CPlayerPathmoveCorrect():base(99)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		pid = os.unmarshal_long();
		path_tid = os.unmarshal_uint();
		path_segment = os.unmarshal_int();
		time_acc = os.unmarshal_int();
	}
}	

public class UEGSS2CInstanceCreateResult : UEGSCmd
{
	public int result;
	public uint tid;
	public long who;
	public UEGSS2CInstanceCreateResult():base(100)
	{

	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		// Reads an int result, a uint tid and a long id, in that order.
		result = os.unmarshal_int();
		tid = os.unmarshal_uint();
		who = os.unmarshal_long();
	}
}
public class UEGSS2CInstanceCreateAsk : UEGSCmd
{
	public uint tid;
	public UEGSS2CInstanceCreateAsk():base(101)
	{

	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		tid = os.unmarshal_uint();
	}
}
public class UEGSS2CInstanceCreateNotify : UEGSCmd
{
	public long creator_id;
	public uint tid;
	public UEGSS2CInstanceCreateNotify():base(102)
	{

	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		creator_id = os.unmarshal_long();
		tid = os.unmarshal_uint();
	}
}

public class UEGSS2CInstanceEnterResult : UEGSCmd
{
	public int result;
	public uint tid;
	
	public UEGSS2CInstanceEnterResult():base(103)
	{
		
	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		result = os.unmarshal_int();
		tid = os.unmarshal_uint();
	}
}
public class UEGSS2CInstanceLeaveTimeNotify : UEGSCmd
{
	/// <summary>
	/// These values give meaning to the int in reason; UnMarshal stores that int without converting
	/// or checking it.
	/// </summary>
	public enum LEAVE_TYPE
	{
		KICKOUT_INVALID = -1,
		KICKOUT_LEAVE = 0,
		KICKOUT_NOTEAM = 1,
		KICKOUT_WIN = 2,
		KICKOUT_LOSE = 3,
		KICKOUT_CLOSE = 4,
		KICKOUT_DISCONNECT = 5
	};
	public int countdown_time;
	/// <summary>
	/// Kept as a raw int, so values outside LEAVE_TYPE are still stored.
	/// </summary>
	public int /*LEAVE_TYPE*/ reason;
	public UEGSS2CInstanceLeaveTimeNotify():base(104)
	{

	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		countdown_time = os.unmarshal_int();
		reason = os.unmarshal_int();
	}
}
public class UEGSS2CInstanceAward : UEGSCmd
{
	public uint item_id;
	public int item_cound;
	public UEGSS2CInstanceAward():base(105)
	{

	}
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		item_id = os.unmarshal_uint();
		// Read as a signed int after the unsigned item id.
		item_cound = os.unmarshal_int();
	}
}

public class UEGSS2CInstanceEnterFirstTime : UEGSCmd
{
	public uint inst_id;
	public byte first_time;

	public UEGSS2CInstanceEnterFirstTime():base(106)
	{
		
	}
	
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		inst_id = os.unmarshal_uint();
		// Stored as a raw byte, not converted to bool.
		first_time = os.unmarshal_byte();
	}
}

public class UEGSS2CPlayerInstanceInfo : UEGSCmd
{
	//副本的id
	public uint inst_id;	
	public byte is_new_player;	//是否是新手，0代表非新手，1代表新手

	public UEGSS2CPlayerInstanceInfo():base(107)
	{
		
	}
	
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		inst_id = os.unmarshal_uint();
		is_new_player = os.unmarshal_byte();
	}
}



public class UEGSS2CInstanceGrade : UEGSCmd
{
	//副本的id
	public uint inst_id;	
	public byte grade;		// 0 未通过 1 一星 2 二星 3 三星  255 放弃
	public byte is_first_3star; // 首次三星
	public long exp;				// 经验值
	public long money;				// 金钱
	public int used_time;
	public int first_bind_cash;
	public long first_money;

	/// <summary>
	/// A struct, so the three array slots can be filled in place without allocation.
	/// </summary>
	public struct BIND_ITEM {
		public uint item_tid;
		public int item_count;
	};

	public BIND_ITEM [] items;

	public UEGSS2CInstanceGrade():base(108)
	{
		
	}
	
	public override void UnMarshal(LANRAREL.Common.OctetsStreamLE os)
	{
		base.UnMarshal(os);
		
		inst_id = os.unmarshal_uint();
		grade = os.unmarshal_byte();
		is_first_3star = os.unmarshal_byte();
		exp = os.unmarshal_long();	
		money = os.unmarshal_long();	
		used_time = os.unmarshal_int();
		// The bonus block is present only when is_first_3star is exactly 1. It holds an int, a
		// long and three item entries, each a uint tid and an int count. For any other value
		// nothing more is read and items stays unassigned.
		if(is_first_3star == 1)
		{
			first_bind_cash = os.unmarshal_int();
			first_money = os.unmarshal_long();
			// The entry count is fixed at 3 and is not read from the stream.
			items = new BIND_ITEM[3];
			for(int i=0;i<items.Length;i++)
			{
				items[i].item_tid = os.unmarshal_uint();
				items[i].item_count = os.unmarshal_int();
			}
		}
	}
}
