/*
 * Defines the record types read from the skill data file and the conversions that turn their
 * expression ids into values. Each record class reads its fields from a BinaryReader in a fixed
 * order. The four record types deriving from SKILL_DATA_BASE call base.ReadData first, so each of
 * their records starts with an id and a name, followed by the class's own fields. Fields prefixed
 * exp_ hold ids of expressions rather than final values, and helper methods resolve them through
 * SkillExpressionMan or UESkill, optionally with pre-reference parameters. Because there are no
 * per-field tags or lengths, the read order and every array length must match the file byte for
 * byte; reordering or resizing anything shifts all later fields.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// 技能系统所用结构体，定义数据格式
/// </summary>
public class SkillExpTypes
{
  public const uint SKILLDATA_VERSION = 26;
  /// <summary>
  /// Kinds of skill data records; members 0 to 4 line up with SKILL_ESSENCE, SKILL_PROCESS,
  /// SKILL_EFFECT, SKILL_BUFF and SKILL_LEARN, and SDT_MAX (5) is the count of kinds rather than a
  /// real kind.
  /// </summary>
  public enum SDATA_TYPE
  {
    SDT_SKILL_ESSENCE = 0,				// 技能基本数据
    SDT_SKILL_PROCESS,					// 技能过程数据
    SDT_SKILL_EFFECT,					// 技能效果数据
    SDT_SKILL_BUFF,						// 技能Buff数据
    SDT_SKILL_LEARN,					// 技能学习数据

    SDT_MAX    
  };

  public enum PRAY_TYPE
  {
      NORMAL = 0,		// 普通吟唱触发过程的条件
      FORWARD_PRAY,	    // 向前吟唱
      REVERSE_PRAY	    // 反向吟唱
  };

  /// <summary>
  /// How the cast time of a skill shows (SKILL_ESSENCE.time_display_type): 0 no bar, 1 a bar that
  /// fills, 2 a bar that empties (a channelled skill).
  /// </summary>
  public enum DISPLAY_TIME_TYPE
  {
      /// <summary>
      /// Value 0 has no named member, so a zero time_display_type matches neither constant and has
      /// to be checked as a plain number.
      /// </summary>
      DTT_BAR_PRO_CREASE = 1,	// 进度条增加
      DTT_BAR_PRO_REDUCE = 2,	// 进度条减少
  };

  #region 表达式所用定义

  /// <summary>
  /// 所有技能表达式所使用参数定义
  /// </summary>
  private class Exp
  {
    // (1) 技能使用时的MP限制
    public const int EXP_SKILL_INTONATE_MP_LIMIT_MAX = 4;
    // (2) Process使用时的限制
    public const int EXP_PRC_FIRE_LIMIT_MAX = 4;

    // Process应用前参数
    public const int EXP_PRC_PRE_REF_PARAMS_NUM = 8;
    /// <summary>
    /// These Exp constants fix array lengths inside SKILL_PROCESS, so they are part of the file
    /// layout. For example, this value makes ReadData read 16 uints (64 bytes) for
    /// exp_target_account_data.
    /// </summary>
    public const int EXP_PRC_TARGET_ACCOUNT_DATA_NUM = 16;
    // Process伤害输出的附加项
    public const int EXP_PRC_EXT_HURT_NUM = 8;
    /// <summary>
    /// Sizes exp_self_account_data: 64 uints, i.e. 256 bytes per process record.
    /// </summary>
    public const int EXP_PRC_SELF_ACCOUNT_DATA_NUM = 64;

    // Process附加子物体属性
    public const int EXP_SKILL_PROCESS_SUBOBJ_NUM = 8;

    // Process中怪物目标参数个数
    public const int EXP_PRC_TARGET_PACK_NUM = 8;
    public const int EXP_PRC_SELF_PACK_NUM = 4;
    // Process对目标附加状态的个数
    public const int EXP_PRC_STATEPACK_NUM = 12;

    // Process修改触发者的生活属性
    public const int EXP_SRC_PRE_LIFEPROF_NUM = 8;
    public const int EXP_LIMIT_LIFEPROF = 8;

    // (5) Buff的属性
    public const int EXP_SKLSTATE_EX_CONDITION_NUM = 3;
    /// <summary>
    /// SKILL_BUFF sizes its arrays with its own constants of the same values (3, 5, 3), so editing
    /// these three does not change how buff records are read.
    /// </summary>
    public const int EXP_SKLSTATE_EFFECT_NUM = 5;
    public const int EXP_SKLSTATE_INURE_EX_CONDITION_NUM = 3;

    // 子过程发生时的限制参数个数
    public const int EXP_SUBPRC_FIRE_LIMIT_NUM = 4;
    /// <summary>
    /// The sub-process and talent counts below follow the same pattern as the process ones above.
    /// </summary>
    public const int EXP_SUBPRC_PRE_REF_PARAMS_NUM = 8;
    public const int EXP_SUBPRC_TARGET_ACCOUNT_DATA_NUM = 16;
    public const int EXP_SUBPRC_EXT_HURT_NUM = 8;
    public const int EXP_SUBPRC_SELF_ACCOUNT_DATA_NUM = 64;
    public const int EXP_SUBPRC_STATEPACK_NUM = 8;

    // 天赋的过程发生时的限制参数个数
    public const int EXP_TALENTPRC_FIRE_LIMIT_NUM = 4;
    public const int EXP_TALENTPRC_PRE_REF_PARAMS_NUM = 8;
    public const int EXP_TALENTPRC_TARGET_ACCOUNT_DATA_NUM = 16;
    public const int EXP_TALENTPRC_EXT_HURT_NUM = 8;
    public const int EXP_TALENTPRC_SELF_ACCOUNT_DATA_NUM = 64;
    public const int EXP_TALENTPRC_STATEPACK_NUM = 8;
    public const int EXP_TALENTPRC_PUT_SUBOBJ_NUM = 8;
    public const int EXP_TALENT_PROC_MAX = 32;
  }
  #endregion

  /// <summary>
  /// An action reference made of two expression ids, eight bytes in the file; SKILL_PROCESS embeds
  /// four of these in a fixed order.
  /// </summary>
  public class SKILL_ACTION
  {
    /// <summary>
    /// Expression id resolved to text by GetName.
    /// </summary>
    public uint exp_name;
    /// <summary>
    /// Expression id resolved to a number by GetActionTime.
    /// </summary>
    public uint exp_action_time;

    public SKILL_ACTION()
    {
    }

    /// <summary>
    /// Reads the name id and then the time id as two little-endian uint32 values; swapping them
    /// would cross the two fields.
    /// </summary>
    public void ReadData(BinaryReader br)
    {
      exp_name = br.ReadUInt32();
      exp_action_time = br.ReadUInt32();
    }

    public override string ToString()
    {
      // Prints the raw ids, not the resolved name or time.
      String outString = "SKILL_ACTION -->";
      outString += "name = " + exp_name + "; ";
      outString += "action_time = " + exp_action_time + "; ";

      return outString;
    }

    /// <summary>
    /// Passes the id and the optional parameter array to SkillExpressionMan, so the text can depend
    /// on the caller's pre-reference values; null means no parameters are supplied.
    /// </summary>
    public string GetName(float[] preRefParams = null)
    {
        return SkillExpressionMan.Instance.GetStringByID(exp_name, preRefParams);
    }

    /// <summary>
    /// Evaluates the time expression and casts the result to int, so any fractional part is dropped
    /// toward zero (1.9 becomes 1).
    /// </summary>
    public int GetActionTime(float[] preRefParams = null)
    {
        return (int)SkillExpressionMan.Instance.GetNumByID(exp_action_time, preRefParams);
    }
  }

  // 技能基础数据
  public class SKILL_ESSENCE : SKILL_DATA_BASE
  {
    /// <summary>
    /// Expression id for the shown name, resolved elsewhere, as opposed to the base class's name
    /// string.
    /// </summary>
    public uint   display_name;					// 显示名字
    public uint   icon_path;					// 技能图标(包含图标地址和图标名称）
    public uint mask_character;					// 技能显示限制，当前主要是视频还是PK模式需要显示 

    public int level_max;						// 当前等级最大
    public uint type;							// 技能类型			

    public int origin;							// 技能来源类型

    public int use_type;						// 使用类型（主动、被动、物品、在线获得）

    public int time_type;						// 释放时间类型
    public int move_type;						// 移动类型
    /// <summary>
    /// Compared against DISPLAY_TIME_TYPE values.
    /// </summary>
    public int time_display_type;				// 冷却时间类型
    public int pray_time;						// 吟唱时间

    public int cooldown_id;						// 冷却Id
    /// <summary>
    /// An expression id, not a time value; it must be evaluated before use.
    /// </summary>
    public uint exp_cooldown_time;				// 冷却时间以及使用限制计数

    /// <summary>
    /// Stored in the file as a four-byte int; see ReadData.
    /// </summary>
    public bool ignore_big_control;				// 是否可以在非常规情况（被控制等）下继续使用	
    public uint exp_mp_value_premise;			// 技能当前使用条件

    public int select_target_type;				// 选择目标的类型

    // 技能发动条件要求
    public int player_state_required;			// 玩家状态要求
    public uint buff_premise;					// 附加状态要求


    public uint exp_pray_pursue_distance;		// 技能发动强制追击距离
    public uint exp_pray_max_distance;			// 技能可发动中断距离

    public uint learn_id;						// 解锁技能id

    /// <summary>
    /// Resolved by GetFightValue through UESkill rather than SkillExpressionMan.
    /// </summary>
    public uint exp_fight_value;
    public uint fight_value_type;

    //Process 的数目
    public uint process_num = 0;
    //Process 的id
    public uint[] process_id = new uint[16];

    /// <summary>
    /// Arrays and counters start at their field initializers; ReadData fills everything else.
    /// </summary>
    public SKILL_ESSENCE()
    {
    }

    /// <summary>
    /// Reads the fields in file order, which differs from neither the declaration order nor the
    /// ToString order here; pray_time, for instance, sits between time_display_type and cooldown_id
    /// and must stay there.
    /// </summary>
    public override void ReadData(BinaryReader br)
    {
      base.ReadData(br);

      display_name = br.ReadUInt32();
      icon_path = br.ReadUInt32();
      mask_character = br.ReadUInt32();

      level_max = br.ReadInt32();
      type = br.ReadUInt32();

      origin = br.ReadInt32();
      use_type = br.ReadInt32();

      time_type = br.ReadInt32();
      move_type = br.ReadInt32();
      time_display_type = br.ReadInt32();
      pray_time = br.ReadInt32();

      cooldown_id = br.ReadInt32();
      exp_cooldown_time = br.ReadUInt32();

      // The flag occupies a full int32; any nonzero value, such as 1 or -1, becomes true.
      ignore_big_control = (br.ReadInt32() == 0 ? false : true);

      exp_mp_value_premise = br.ReadUInt32();

      select_target_type = br.ReadInt32();
      player_state_required = br.ReadInt32();
      buff_premise = br.ReadUInt32();

      exp_pray_pursue_distance = br.ReadUInt32();
      exp_pray_max_distance = br.ReadUInt32();
      learn_id = br.ReadUInt32();

      exp_fight_value = br.ReadUInt32();
      fight_value_type = br.ReadUInt32();

      // All 16 slots are always read, whatever they hold, so the record length does not depend on
      // how many processes are used. process_num counts the nonzero ids wherever they sit: ids {5,
      // 0, 7, 0, ...} give process_num 2, yet the second id is at index 2, so loops over
      // process_id should skip zeros rather than stop at process_num. The count starts from the
      // field's initial 0, so each instance should be read only once.
      for (int i = 0; i < process_id.Length; i++)
      {
          process_id[i] = br.ReadUInt32();
          if (process_id[i] > 0)
          {
              process_num++;
          }
      }
    }

    /// <summary>
    /// Debug dump of the raw fields. Expression ids appear as numbers, and process_id is formatted
    /// by CommonUtility.ConvertListToString.
    /// </summary>
    public override String ToString()
    {
      String outString = "ESSENCE -->";
      outString += "id = " + id + ";\n";
      outString += "name = " + name + ";\n";

      outString += "display_name = " + display_name + ";\n";
      outString += "icon_path = " + icon_path + ";\n";
      outString += "mask_character = " + mask_character + ";\n";

      outString += "level_max = " + level_max + ";\n";
      outString += "type = " + type + ";\n";

      outString += "origin = " + origin + ";\n";
      outString += "use_type = " + use_type + ";\n";

      outString += "time_type = " + time_type + ";\n";
      outString += "move_type = " + move_type + ";\n";
      outString += "time_display_type = " + time_display_type + ";\n";

      outString += "cooldown_id = " + cooldown_id + ";\n";
      outString += "exp_cooldown_time = " + exp_cooldown_time + ";\n";

      outString += "mp_type_premise = " + ignore_big_control + ";\n";
      outString += "exp_mp_value_premise = " + exp_mp_value_premise + ";\n";

      outString += "select_target_type = " + select_target_type + ";\n";
      outString += "player_state_required = " + player_state_required + ";\n";
      outString += "buff_premise = " + buff_premise + ";\n";
      outString += "exp_pray_pursue_distance = " + exp_pray_pursue_distance + ";\n";
      outString += "exp_pray_max_distance = " + exp_pray_max_distance + ";\n";
      outString += "learn_id = " + learn_id + ";\n";

      outString += "fight_value = " + exp_fight_value + ";\n";
      outString += "fight_value_type = " + fight_value_type + ";\n";
      outString += "process_id = " + CommonUtility.ConvertListToString(process_id) + ";\n";

      return outString;
    }

    /// <summary>
    /// Evaluates exp_fight_value with no pre-reference parameters and truncates the result to int.
    /// </summary>
    public int GetFightValue()
    {
        return (int)UESkill.GetExprNumValueByIndex(exp_fight_value);
    }
  }

  // 技能过程数据
  public class SKILL_PROCESS : SKILL_DATA_BASE
  {
    /// <summary>
    /// One status pack applied by a process. In the file each pack is 4 + 5×8 + 4 + 4 = 52 bytes,
    /// so the 12 packs take 624 bytes.
    /// </summary>
    public class State
    {
      public uint      state_id;						// 执行过程
      public uint      exp_state_time;					// 状态持续时间
      public uint      exp_state_probability;			// 状态生效概率

      /// <summary>
      /// Exactly five parameter pairs are read per state, a fixed literal that is not taken from
      /// Exp.
      /// </summary>
      public State_param[] exp_state_param = new State_param[5];				// 状态参数

      /// <summary>
      /// exp_state_param starts with five zeroed State_param values, because State_param is a
      /// struct.
      /// </summary>
      public State()
      {
      }

      public override String ToString()
      {
        String outString = "State -->";
        outString += "state_id = " + state_id + "; ";
        outString += "exp_state_param = " + CommonUtility.ConvertListToString(exp_state_param) + "; ";
        outString += "exp_state_time = " + exp_state_time + "; ";
        outString += "exp_state_probability = " + exp_state_probability + "; ";

        return outString;
      }
    }

    /// <summary>
    /// Being a struct, each array element exists as soon as the array is created, and ReadData can
    /// assign its two fields in place without allocating anything.
    /// </summary>
    public struct State_param
    {
      public uint state_param;					// 参数
      public uint state_data;					// 对应数据
    }

    /// <summary>
    /// Describes one child object spawned by a process: ten expression ids followed by four
    /// reserved words, which is 14 uint32 values or 56 bytes per entry.
    /// </summary>
    public class SubObj
    {
        public uint exp_subobj_id;                     // 生成的子物体ID
        public uint exp_subobj_gen_type;               // 子物体的生成类型
        public uint exp_subobj_gen_angle;              // 子物体的生成角度
        public uint exp_subobj_gen_distance;           // 子物体的生成距离
        public uint exp_subobj_gen_prob;               // 生成的概率
        public uint exp_subobj_replace_perform_id;     // 子物体是否要改变主物体的表演
        public uint exp_subobj_delay;                  // 子物体时间延迟
        public uint exp_subobj_is3ddir;                // 子物体是否是3D方向
        public uint exp_subobj_height;                 // 子物体高度
        public uint exp_subobj_size_ratio;             // 子物体的尺寸比例系数
        public uint[] exp_reserved = new uint[4];

        /// <summary>
        /// Reads the ten fields in declaration order, then the reserved words.
        /// </summary>
        public void ReadData(BinaryReader br)
        {
            exp_subobj_id = br.ReadUInt32();
            exp_subobj_gen_type = br.ReadUInt32();
            exp_subobj_gen_angle = br.ReadUInt32();
            exp_subobj_gen_distance = br.ReadUInt32();
            exp_subobj_gen_prob = br.ReadUInt32();
            exp_subobj_replace_perform_id = br.ReadUInt32();
            exp_subobj_delay = br.ReadUInt32();
            exp_subobj_is3ddir = br.ReadUInt32();
            exp_subobj_height = br.ReadUInt32();
            exp_subobj_size_ratio = br.ReadUInt32();

            // The reserved words carry no meaning here but must still be consumed, or the next
            // SubObj and the summon fields would start four words early.
            for (int j = 0; j < exp_reserved.Length; j++)
            {
                exp_reserved[j] = br.ReadUInt32();
            }
        }
    }

    /// <summary>
    /// Process-level fields follow base.ReadData in the order read below.
    /// </summary>
    public int type;					// 过程类型
    public int damage_type;				// 伤害值类型（物理、魔法、精神）

    public int req_mp_type;

    // 消耗的种类
    public uint exp_req_map_value;		// 消耗MP计算表达式
    public uint exp_duration;			// 技能持续时间

    public int player_dir_adjust;		// 方向调整方式
    public int camera_adjust;			// 相机修正方式

    // 循环中断
    public uint exp_circle_break_condition;

    // 结束条件
    public uint exp_quit_condition;

    // 技能蓄力时间
    public uint exp_max_charge_time;

    // 跳跃终止条件
    public uint exp_skip_condition;

    // 免疫类型
    public int immune_mask;

    /// <summary>
    /// Eight expression ids read in sequence; their positions are fixed indices that other code
    /// refers to.
    /// </summary>
    public uint[] exp_pre_ref_params = new uint[Exp.EXP_PRC_PRE_REF_PARAMS_NUM]; //伤害计算，过程执行前的参数，可能存在PRE或者PRE*SOURCE或者PRE+SOURCE等等多种情况

    /// <summary>
    /// Sixteen expression ids describing effects on targets; see EXP_PRC_TARGET_ACCOUNT_DATA_NUM.
    /// </summary>
    public uint[] exp_target_account_data = new uint[Exp.EXP_PRC_TARGET_ACCOUNT_DATA_NUM];  //受伤害目标的数据设置，很多都在这儿进行表达式配置

    public int move_type;				// 移动的方式类型
    public int move_style;				// 移动的方式
    public uint exp_move_dis_scale;		// 移动距离方向调整
    public int move_param;				// 移动方向调整
    public uint exp_move_dis_min;		// 最小移动距离
    public uint exp_move_dis_max;		// 最大移动距离

    /// <summary>
    /// Sixty-four expression ids applied to the caster, read between the movement fields and the
    /// range fields.
    /// </summary>
    public uint[] exp_self_account_data = new uint[Exp.EXP_PRC_SELF_ACCOUNT_DATA_NUM];

    // 作用范围
    public int range_type;				// 探测范围类型
    public uint exp_range_param1;		// 探测范围参数1
    public uint exp_range_param2;		// 探测范围参数2
    // 作用目标
    public int target_type;				// 探测目标类型
    public uint exp_max_coverage;		// 探测目标最大个数
    // 范围
    public int target_affect_dt;		// 目标作用类型
    public int target_affect_dl;		// 目标作用等级
    public uint exp_target_affect_fs;	// 作用优势

    // 状态
    public State[] states = new State[Exp.EXP_PRC_STATEPACK_NUM];

    /// <summary>
    /// action, servant_action, following_action and victim_action are created up front, so their
    /// ReadData calls can fill them directly. They are read in that order, with the camera fields
    /// between following_action and victim_action.
    /// </summary>
    public SKILL_ACTION action = new SKILL_ACTION();

    public SKILL_ACTION servant_action = new SKILL_ACTION();

    public SKILL_ACTION following_action = new SKILL_ACTION();

    // 镜头修正参数
    public float cam_modify_pitch;            // 摄像机俯视角
    public float cam_modify_yaw;              // 摄像机偏航角
    public float cam_modify_distance;         // 摄像机距离
    public int cam_modify_time;               // 摄像机修正动作持续时间
    // 受害者的特定动作及动作时间
    public SKILL_ACTION victim_action = new SKILL_ACTION();
    public uint cam_animation_path;
    /// <summary>
    /// The array slots are null until ReadData creates a SubObj for each.
    /// </summary>
    public SubObj[] subobj = new SubObj[Exp.EXP_SKILL_PROCESS_SUBOBJ_NUM];

    ///召唤相关的数据
    //伤害输出引用的另外一个表达式
    public struct ExtDamage
    {
        public int ext_damage_type;
        public uint ext_damage_vale;
    }


    //生成物的id
    public int id_summon_monster;
    //生成方式
    public GNETSKILL.GEN_MONSTER_TYPE generate_type;
    //生成范围
    public uint exp_gen_range;
    //生成角度
    public uint exp_gen_angle;
    //生成距离
    public uint exp_gen_distance;
    //生成事件
    public uint exp_gen_time;
    //生成数目
    public uint exp_gen_number;
    //物品属性
    public uint exp_gen_maxhp;
    public uint exp_gen_level;
    public uint exp_gen_attack;
    //阵营种类
    public GNETSKILL.MONSTER_CAMP_TYPE camp_type;
    //阵营掩码
    public GNETSKILL.EXP_CAMP_MASK camp_mask;
    //召唤数目控制组id
    public int count_ctrl_group_id;
    //召唤数目
    public uint exp_count_max;
    //同一时刻存在最大召唤物个数的处理方式
    public GNETSKILL.MAX_PROC_TYPE max_proc_type;
    //召唤物死亡对召唤者影响
    public GNETSKILL.SUMMONER_DIE_PROC_TYPE summoner_die_proc;
    //召唤物的高度判断在某个区间才能召唤
    public float min_judge_height;
    public float max_judge_height;


    /// <summary>
    /// states and subobj hold nulls until ReadData runs, so ToString must not be called on a
    /// freshly constructed instance.
    /// </summary>
    public SKILL_PROCESS()
    {
    }

    /// <summary>
    /// Reads one process record after the base id and name. Fixed-length blocks come in order: 8
    /// pre-ref ids, 16 target ids, the movement fields, 64 self ids, the range fields, 12 states,
    /// four actions split by the camera floats, the animation path id, 8 sub-objects, and finally
    /// the summon block.
    /// </summary>
    public override void ReadData(BinaryReader br)
    {
      base.ReadData(br);

      type = br.ReadInt32();
      damage_type = br.ReadInt32();
      req_mp_type = br.ReadInt32();
      exp_req_map_value = br.ReadUInt32();
      exp_duration = br.ReadUInt32();

      player_dir_adjust = br.ReadInt32();
      camera_adjust = br.ReadInt32();

      exp_circle_break_condition = br.ReadUInt32();
      exp_quit_condition = br.ReadUInt32();
      exp_max_charge_time = br.ReadUInt32();
      exp_skip_condition = br.ReadUInt32();
      immune_mask = br.ReadInt32();

      // Every slot is read even if unused; these three loops together consume (8 + 16 + 64) × 4 =
      // 352 bytes.
      for (int i = 0; i < exp_pre_ref_params.Length; i++)
      {
        exp_pre_ref_params[i] = br.ReadUInt32();
      }

      for (int i = 0; i < exp_target_account_data.Length; i++)
      {
        exp_target_account_data[i] = br.ReadUInt32();
      }
  
      move_type = br.ReadInt32();
      move_style = br.ReadInt32();
      exp_move_dis_scale = br.ReadUInt32();
      move_param = br.ReadInt32();
      exp_move_dis_min = br.ReadUInt32();
      exp_move_dis_max = br.ReadUInt32();

      for (int i = 0; i < exp_self_account_data.Length; i++)
      {
        exp_self_account_data[i] = br.ReadUInt32();
      }

      range_type = br.ReadInt32();
      exp_range_param1 = br.ReadUInt32();
      exp_range_param2 = br.ReadUInt32();
      target_type = br.ReadInt32();
      exp_max_coverage = br.ReadUInt32();
      target_affect_dt = br.ReadInt32();
      target_affect_dl = br.ReadInt32();
      exp_target_affect_fs = br.ReadUInt32();

      // A new State is created for each slot on every read; within a state the order is id, then
      // five param/data pairs, then time and probability.
      for (int i = 0; i < states.Length; ++i)
      {
        states[i] = new State();
        states[i].state_id = br.ReadUInt32();

        for (int j = 0; j < states[i].exp_state_param.Length; j++)
        {
          // Assigns straight into the struct element held in the array; copying the element to a
          // local first would leave the array unchanged.
          states[i].exp_state_param[j].state_param = br.ReadUInt32();
          states[i].exp_state_param[j].state_data = br.ReadUInt32();
        }
        states[i].exp_state_time = br.ReadUInt32();
        states[i].exp_state_probability = br.ReadUInt32();
      }

      action.ReadData(br);

      servant_action.ReadData(br);

      following_action.ReadData(br);

      // Camera corrections are stored as IEEE single floats, not expression ids, unlike most
      // neighbouring fields.
      cam_modify_pitch = br.ReadSingle();
      cam_modify_yaw = br.ReadSingle();
      cam_modify_distance = br.ReadSingle();
      cam_modify_time = br.ReadInt32();

      victim_action.ReadData(br);
      cam_animation_path = br.ReadUInt32();

      for (int i = 0; i < subobj.Length; i++)
      {
        // Each sub-object is allocated here, then reads its own 56 bytes.
        subobj[i] = new SubObj();
        subobj[i].ReadData(br);
      }

      //召唤相关的数据
      id_summon_monster = br.ReadInt32();
      // The int is cast to the enum without range checking, so a value with no named member is
      // kept as a plain number; the same holds for the other GNETSKILL casts below.
      generate_type = (GNETSKILL.GEN_MONSTER_TYPE)br.ReadInt32();
      exp_gen_range = br.ReadUInt32();
      exp_gen_angle = br.ReadUInt32();
      exp_gen_distance = br.ReadUInt32();
      exp_gen_time = br.ReadUInt32();
      exp_gen_number = br.ReadUInt32();
      exp_gen_maxhp = br.ReadUInt32();
      exp_gen_level = br.ReadUInt32();
      exp_gen_attack = br.ReadUInt32();
      camp_type = (GNETSKILL.MONSTER_CAMP_TYPE)br.ReadInt32();
      camp_mask = (GNETSKILL.EXP_CAMP_MASK)br.ReadInt32();
      count_ctrl_group_id = br.ReadInt32();
      exp_count_max = br.ReadUInt32();
      max_proc_type = (GNETSKILL.MAX_PROC_TYPE)br.ReadInt32();
      summoner_die_proc = (GNETSKILL.SUMMONER_DIE_PROC_TYPE)br.ReadInt32();
      // The height window is read as two floats and is the last data in the record.
      min_judge_height = br.ReadSingle();
      max_judge_height = br.ReadSingle();    
    }

    /// <summary>
    /// Debug dump. It walks every states entry and calls ToString on each, so it requires a prior
    /// ReadData; the summon block is printed only in part.
    /// </summary>
    public override String ToString()
    {
      String outString = "PROCESS -->";
      outString += "id = " + id + ";\n";
      outString += "name = " + name + ";\n";

      outString += "type = " + type + ";\n";
      outString += "damage_type = " + damage_type + ";\n";
      outString += "req_mp_type = " + req_mp_type + ";\n";
      outString += "exp_req_map_value = " + exp_req_map_value + ";\n";
      outString += "exp_duration = " + exp_duration + ";\n";

      outString += "player_dir_adjust = " + player_dir_adjust + ";\n";
      outString += "camera_adjust = " + camera_adjust + ";\n";

      outString += "exp_circle_break_condition = " + exp_circle_break_condition + ";\n";
      outString += "exp_quit_condition = " + exp_quit_condition + ";\n";
      outString += "exp_max_charge_time = " + exp_max_charge_time + ";\n";
      outString += "exp_skip_condition = " + exp_skip_condition + ";\n";

      outString += "immune_mask = " + immune_mask + ";\n";

      outString += "camera_adjust = " + camera_adjust + ";\n";
      outString += "exp_pre_ref_params = " + CommonUtility.ConvertListToString(exp_pre_ref_params) + ";\n";
      outString += "exp_target_account_data = " + CommonUtility.ConvertListToString(exp_target_account_data) + ";\n";

      outString += "move_type = " + move_type + ";\n";
      outString += "move_style = " + move_style + ";\n";
      outString += "exp_move_dis_scale = " + exp_move_dis_scale + ";\n";
      outString += "move_dir_angle = " + move_param + ";\n";
      outString += "exp_move_dis_min = " + exp_move_dis_min + ";\n";
      outString += "move_dis_max = " + exp_move_dis_max + ";\n";
      outString += "exp_self_account_data = " + CommonUtility.ConvertListToString(exp_self_account_data) + ";\n";

      outString += "range_type = " + range_type + ";\n";
      outString += "exp_range_param1 = " + exp_range_param1 + ";\n";
      outString += "exp_range_param2 = " + exp_range_param2 + ";\n";

      outString += "target_type = " + target_type + ";\n";
      outString += "exp_max_coverage = " + exp_max_coverage + ";\n";
      outString += "target_affect_dt = " + target_affect_dt + ";\n";
      outString += "target_affect_dl = " + target_affect_dl + ";\n";
      outString += "exp_target_affect_fs = " + exp_target_affect_fs + ";\n";

      outString += "states = \n";
      int index = 0;
      // index runs in step with i, so each line is prefixed with the state's slot number.
      for (int i = 0; i < states.Length; ++i)
      {
        outString += "" + (index++) + " " + states[i].ToString() + "\n";
      }

      outString += "action = " + action.ToString() + ";\n";

      outString += "action = " + servant_action.ToString() + ";\n";
      outString += "action = " + following_action.ToString() + ";\n";

      outString += "action = " + victim_action.ToString() + ";\n";

      outString += "id_summon_monster = " + id_summon_monster + ";\n";
      outString += "count_max = " + exp_count_max + ";\n";

      return outString;
    }

    /// <summary>
    /// Resolves cam_animation_path, not the base name or any display name, through
    /// SkillExpressionMan with the given parameters.
    /// </summary>
    public String GetName(float[] preRefParams = null)
    {
        return SkillExpressionMan.Instance.GetStringByID(cam_animation_path, preRefParams);
    }
  }

  // 技能效果数据
  public class SKILL_EFFECT : SKILL_DATA_BASE
  {
    /// <summary>
    /// Read as a fixed-length Unicode string just after the base name; mask follows in the same
    /// format.
    /// </summary>
    public String execute_way;
    public String mask;

    public SKILL_EFFECT()
    {
    }

    /// <summary>
    /// An effect record is just the base id and name followed by two more strings, each read with
    /// the same length argument, 32, as the base name.
    /// </summary>
    public override void ReadData(BinaryReader br)
    {
      base.ReadData(br);

      execute_way = CommonUtility.ReadUnicodeString(br, 32);
      mask = CommonUtility.ReadUnicodeString(br, 32);
    }

    public override String ToString()
    {
      String outString = "Effect -->";
      outString += "id = " + id + ";\n";
      outString += "name = " + name + ";\n";
      outString += "execute_way = " + execute_way + ";\n";
      outString += "mask = " + mask + ";\n";

      return outString;
    }
  }
  
  // Buff数据
  public class SKILL_BUFF : SKILL_DATA_BASE
  {
    /// <summary>
    /// These three counts size workConditon, effect and quitCondition, so they are part of the buff
    /// record layout.
    /// </summary>
    public const int EXP_SKLSTATE_WORK_CONDITION_NUM = 3;
    public const int EXP_SKLSTATE_EFFECT_NUM = 5;
    public const int EXP_SKLSTATE_QUIT_CONDITION_NUM = 3;

    public uint icon;				        //状态图标

    public int priority;			        // 状态优先级
    public int attach_visual_id;		        // 附加表现标识, replace by static visual_table
    public int activate_visual_id;	            // 触发表现标识, replace by static visual_table

    public uint takeEffectDes;					// 获得此状态时显示的效果描述
    public int buffdes;							// 状态效果描述
    public int reserved;
    public int attNameID;						// 状态Tip内容

    public uint shaderid;
    public float shape_change;		//形体变化
    /// <summary>
    /// Per the field note, values run from -1 to 1; the sign selects the tint.
    /// </summary>
    public float color_change;		//颜色变化(范围为(-1，1)，正数变红，负数变蓝)

    public uint type;
    public int level_lower_limit;
    public int level_upper_limit;
    public uint character_limit;
    public int time_type;
    public int duration;
    public int debuff;			//状态叠加	
    public int attrib_state_anti;		//正负面状态抵抗标记
    public int condition;			//判定条件	
    public int initial;			//状态赋初值	

    public int pile_up;			//状态是否允许叠加
    public int pile_num_max;		//状态可叠加数量

    public uint props;				//附加属性

    //镜头修正
    public bool doModifyCam;
    public float camPitchMax;
    public float camPitchMin;
    public float camDistance;

    /// <summary>
    /// The three arrays hold structs, so every slot exists from construction and ReadData fills
    /// them in place.
    /// </summary>
    public WorkCondition[] workConditon = new WorkCondition[EXP_SKLSTATE_WORK_CONDITION_NUM];
    public Effect[] effect = new Effect[EXP_SKLSTATE_EFFECT_NUM];
    public QuitCondition[] quitCondition = new QuitCondition[EXP_SKLSTATE_QUIT_CONDITION_NUM];

    /// <summary>
    /// Twelve bytes per entry in the file: three int32 values.
    /// </summary>
    public struct WorkCondition
    {
      public int condition_ex;
      public int condition_ex_param;
      public int condition_ex_max;

      public void ReadData(BinaryReader br)
      {
        condition_ex = br.ReadInt32();
        condition_ex_param = br.ReadInt32();
        condition_ex_max = br.ReadInt32();
      }
    }

    /// <summary>
    /// Twelve bytes per entry: an id, a float amount and an int parameter.
    /// </summary>
    public struct Effect
    {
      public uint effect;
      public float effect_data;
      public int effect_param;

      public void ReadData(BinaryReader br)
      {
        effect = br.ReadUInt32();
        effect_data = br.ReadSingle();
        effect_param = br.ReadInt32();
      }
    }

    /// <summary>
    /// Eight bytes per entry: two int32 values.
    /// </summary>
    public struct QuitCondition
    {
      public int condition_ex;
      public int condition_ex_param;

      public void ReadData(BinaryReader br)
      {
        condition_ex = br.ReadInt32();
        condition_ex_param = br.ReadInt32();
      }
    }

    /// <summary>
    /// The read order differs from the declaration order: the three condition and effect arrays (36
    /// + 60 + 24 = 120 bytes) come straight after initial, and pile_up, pile_num_max, props and the
    /// camera block come after them.
    /// </summary>
    public override void ReadData(BinaryReader br)
    {
      base.ReadData(br);

      icon = br.ReadUInt32();
      priority = br.ReadInt32();
      attach_visual_id = br.ReadInt32();
      activate_visual_id = br.ReadInt32();
      takeEffectDes = br.ReadUInt32();
      buffdes = br.ReadInt32();
      reserved = br.ReadInt32();
      attNameID = br.ReadInt32();
      shaderid = br.ReadUInt32();

      shape_change = br.ReadSingle();
      color_change = br.ReadSingle();
      type = br.ReadUInt32();
      level_lower_limit = br.ReadInt32();
      level_upper_limit = br.ReadInt32();
      character_limit = br.ReadUInt32();
      time_type = br.ReadInt32();
      duration = br.ReadInt32();
      debuff = br.ReadInt32();
      attrib_state_anti = br.ReadInt32();
      condition = br.ReadInt32();
      initial = br.ReadInt32();

      for (int i = 0; i < workConditon.Length; i++)
      {
        // Calling ReadData through the array element mutates the stored struct itself; a foreach
        // loop or a local copy would discard what was read.
        workConditon[i].ReadData(br);
      }

      for (int i = 0; i < effect.Length; i++)
      {
        effect[i].ReadData(br);
      }

      for (int i = 0; i < quitCondition.Length; i++)
      {
        quitCondition[i].ReadData(br);
      }

      pile_up = br.ReadInt32();
      pile_num_max = br.ReadInt32();

      props = br.ReadUInt32();

      // Stored as an int32; any nonzero value enables the camera change.
      doModifyCam = (br.ReadInt32() == 0) ? false : true;
      camPitchMax = br.ReadSingle();
      camPitchMin = br.ReadSingle();
      camDistance = br.ReadSingle();
    }

    /// <summary>
    /// attNameID is signed in the file but cast to uint for lookup, so a negative id such as -1
    /// becomes 4294967295. No pre-reference parameters are passed.
    /// </summary>
    public String GetAttName()
    {
      return SkillExpressionMan.Instance.GetStringByID((uint)attNameID, null);
    }
  }

  // 技能数据基类
  public class SKILL_DATA_BASE
  {
    /// <summary>
    /// Every record type's ReadData calls this class's ReadData first, so each of those records
    /// begins with this id followed by the name.
    /// </summary>
    public uint id;
    public String name;

    public SKILL_DATA_BASE()
    {
    }

    /// <summary>
    /// Reads a uint32 id, then the name through CommonUtility.ReadUnicodeString with a length
    /// argument of 32; derived readers continue right after it.
    /// </summary>
    public virtual void ReadData(BinaryReader br)
    {
      id = br.ReadUInt32();
      name = CommonUtility.ReadUnicodeString(br, 32);
    }
  }

  // 技能学习数据
  public class SKILL_LEARN : SKILL_DATA_BASE
  {
    public SKILL_LEARN()
    {
    }

    /// <summary>
    /// These are plain values, not expression ids, unlike most fields in the other records.
    /// </summary>
    public int skill_id;                // 技能模板ID
    public int init_unlock_level;		// 技能初始解锁等级
    public int init_unlock_money;		// 技能初始解锁金钱
    public int init_unlock_tool_id;		// 技能初始化解锁道具ID
    public int init_unlock_tool_num;	// 技能初始化解锁道具数量
    public int upgrade_tool_id;			// 技能升级所需道具ID

    //技能每级提升价格
    public int[] upgradeMoney;
    /// <summary>
    /// upgradeMoney, upgradetool_num and upgradeContribute are null until ReadData allocates them.
    /// </summary>
    public int[] upgradetool_num;
    public int[] upgradeContribute;

    /// <summary>
    /// After six int32 header fields, reads three blocks of 120 int32 values (480 bytes each), in
    /// the order money, tool count, contribution.
    /// </summary>
    public override void ReadData(BinaryReader br)
    {
      base.ReadData(br);

      skill_id = br.ReadInt32();
      init_unlock_level = br.ReadInt32();
      init_unlock_money = br.ReadInt32();
      init_unlock_tool_id = br.ReadInt32();
      init_unlock_tool_num = br.ReadInt32();
      upgrade_tool_id = br.ReadInt32();
      // The length 120 is fixed here and must match the file, or the tool and contribution tables
      // will be read from the wrong offsets.
      upgradeMoney = new int[120];
      for (int i = 0; i < upgradeMoney.Length; i++)
      {
          upgradeMoney[i] = br.ReadInt32();
      }

      upgradetool_num = new int[120];
      for (int i = 0; i < upgradetool_num.Length; i++)
      {
          upgradetool_num[i] = br.ReadInt32();
      }
      upgradeContribute = new int[120];
      for (int i = 0; i < upgradeContribute.Length; i++)
      {
          upgradeContribute[i] = br.ReadInt32();
      }
    }
  }
}
