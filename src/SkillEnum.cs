/// <summary>
/// Gathers the skill system's named constants as enums nested in one class, so callers write names
/// such as SkillEnum.TYPE.TYPE_ATTACK. Some enums use power-of-two values, so several members can
/// be combined with | and tested with &amp;. Others are plain sequences. Some of those start at 1,
/// and some reserve -1 for an invalid or failed result.
/// </summary>
public class SkillEnum
{

    public enum ADD
    {
        ADD_NORMAL,
        ADD_PRAY,
        ADD_COMBAT,
        ADD_CRIT,
        ADD_NOT_COMBAT,
        ADD_HAVE_STATEBAG,
        ADD_HAVE_CHAR_PROP_STATE_BIT,
    }

    public enum ADD_BUFF_RET
    {
        INSERT_NEW_SKILL,
        NOT_INSERT_NEW_SKILL,
    }

    public enum AFFECT_TYPE
    {
        /// <summary>
        /// Each value is a distinct power of two (1 through 512), so a target set such as AT_SELF |
        /// AT_TEAM is 3 and each kind is tested with &amp;.
        /// </summary>
        AT_SELF = 1,
        AT_TEAM = 2,
        AT_FRIEND_PLAYER = 4,
        AT_ENEMY_PLAYER = 8,
        AT_FRIEND_NPC = 16,
        AT_ENEMY_NPC = 32,
        AT_SPECIFIC_NPC = 64,
        AT_FRIEND_PET = 128,
        AT_ENEMY_PET = 256,
        AT_MASTER = 512,
    }

    public enum ATTACK_RANGE
    {
        /// <summary>
        /// Values skip 2 and 7. RANGE_NUM (14) is one above the largest listed value (13), not a
        /// count of the members.
        /// </summary>
        RANGE_INVALID = -1,
        RANGE_TARGET_POINT = 0,
        RANGE_TARGET_LINE = 1,
        RANGE_TARGET_BALL = 3,
        RANGE_TARGET_SECTOR = 4,
        RANGE_POINT = 5,
        RANGE_LINE = 6,
        RANGE_SELFBALL = 8,
        RANGE_AREA = 9,
        RANGE_MASTER = 10,
        RANGE_TARGET_CUR_LINE = 11,
        RANGE_TARGET_CUR_BALL = 12,
        RANGE_TARGET_CUR_SECTOR = 13,
        RANGE_NUM = 14,
    }

    public enum AUTOATTACK
    {
        AUTOATTACK_ACTIVATE,
        AUTOATTACK_STOP,
        AUTOATTACK_NO_BEAFFECT,
    }

    public enum BUFF_TIME
    {
        BUFF_TIME_INSTANT,
        BUFF_TIME_FINITE,
        BUFF_TIME_INFINITE,
    }

    public enum COMBO
    {
        COMBO_CAST_SUCCESS,
        COMBO_CAST_FAILURE,
        COMBO_CAST_TIMEOUT,
    }

    public enum COMPARE_PRIORITY_RET
    {
        /// <summary>
        /// -1 signals that no comparison could be made. The three results 0, 1 and 2 are ordinary
        /// sequential values, not bit flags.
        /// </summary>
        CPR_FAIL = -1,
        CPR_GT = 0,
        CPR_EQ = 1,
        CPR_LT = 2,
    }

    public enum CONDITION
    {
        CONDITION_NORMAL,
        CONDITION_GROUND,
        CONDITION_MOUNT,
        CONDITION_ABS_GROUND,
    }

    public enum CONTEXT
    {
        CONTEXT_IDLE,
        CONTEXT_ATTACK,
        CONTEXT_PRAY,
        CONTEXT_PERFORM,
        CONTEXT_INSTANT,
        CONTEXT_VICTIM,
        CONTEXT_PASSIVE,
    }

    public enum CTRL
    {
        CTRL_MODIFY,
        CTRL_GETBUFFLEVEL,
    }

    public enum DELAY
    {
        DELAY_NORMAL = 1,
        DELAY_FLY = 2,
    }

    public enum DEL_BUFF_RET
    {
        ERASE_SKILL,
        NOT_ERASE_SKILL,
        SKILL_NOT_FOUND,
    }

    public enum EFFECT
    {
        /// <summary>
        /// Bits 0 through 17, one per member, so an event mask can hold any combination; the top
        /// value 131072 is 1 &lt;&lt; 17.
        /// </summary>
        EFFECT_BEGIN = 1,
        EFFECT_DELAY = 2,
        EFFECT_HIT = 4,
        EFFECT_DODGE = 8,
        EFFECT_BEHIT = 16,
        EFFECT_BEINJURE = 32,
        EFFECT_KILL = 64,
        EFFECT_VALID_KILL = 128,
        EFFECT_INVALID_KILL = 256,
        EFFECT_BELOW_HP = 512,
        EFFECT_ABOVE_HP = 1024,
        EFFECT_BELOW_MP = 2048,
        EFFECT_ABOVE_MP = 4096,
        EFFECT_BELOW_VP = 8192,
        EFFECT_ABOVE_VP = 16384,
        EFFECT_BEFORE_DEATH = 32768,
        EFFECT_STATE = 65536,
        EFFECT_INJURE = 131072,
    }

    public enum EVENT
    {
        /// <summary>
        /// Powers of two, so EVENT_RESET | EVENT_CHANGE is 3.
        /// </summary>
        EVENT_RESET = 1,
        EVENT_CHANGE = 2,
    }

    public enum EXTRA
    {
        /// <summary>
        /// Numbered explicitly 0 through 6, so the values do not shift if members are reordered.
        /// </summary>
        EXTRA_NONE = 0,
        EXTRA_XP = 1,
        EXTRA_PETAUTO = 2,
        EXTRA_MONSTER_BAR = 3,
        EXTRA_HUG = 4,
        EXTRA_CAST = 5,
        EXTRA_BEAT_FLY = 6,
    }

    public enum FEEDBACK
    {
        /// <summary>
        /// HIT, DAMAGE, KILL, MISS and NOSTATE are single bits. FEEDBACK_NODAMAGE is 112 (0x70),
        /// which sets bits 4, 5 and 6 together, so testing it with &amp; matches when any of those
        /// three bits is present.
        /// </summary>
        FEEDBACK_HIT = 1,
        FEEDBACK_DAMAGE = 2,
        FEEDBACK_KILL = 4,
        FEEDBACK_MISS = 8,
        FEEDBACK_NODAMAGE = 112,
        FEEDBACK_NOSTATE = 128,
    }

    public enum FLAG
    {
        /// <summary>
        /// Bits 8, 9, 10 and 13. They lie above every FEEDBACK value (at most 128), so flags from
        /// both enums can share one integer without colliding.
        /// </summary>
        FLAG_IMMUNE = 256,
        FLAG_MISS = 512,
        FLAG_CRIT = 1024,
        FLAG_DIRECT = 8192,
    }

    public enum HPMP
    {
        /// <summary>
        /// Only the first member is set explicitly; the rest follow as 2, 3 and 4.
        /// </summary>
        HP_BLOW = 1,
        HP_ABOVE,
        MP_BLOW,
        MP_ABOVE,
    }

    public enum MOVE_MODE
    {
        MOVE_NONE,
        MOVE_2_TARGET,
        MOVE_2_BACK,
        MOVE_NOTARGET_AHEAD,
        MOVE_NOTARGET_BACK,
        MOVE_NOTARGET_LEFT,
        MOVE_NOTARGET_RIGHT,
        MOVE_DIRECTION,
        MOVE_NO_TARGET,
    }

    public enum MOVE_STYLE
    {
        MOVE_STYLE_INVALID = -1,
        /// <summary>
        /// Starts at 0 after the explicit -1, so MOVE_STYLE_COMMON is 0 and MOVE_STYLE_FLASH is 1.
        /// </summary>
        MOVE_STYLE_COMMON,
        MOVE_STYLE_FLASH,
    }

    public enum ORIGIN_TYPE
    {
        /// <summary>
        /// Runs 1 through 5; 0 is not a member.
        /// </summary>
        ORIGIN_LEARN = 1,
        ORIGIN_TALENT,
        ORIGIN_INNATE,
        ORIGIN_SUBJOIN,
        ORIGIN_SOCIETY,
    }

    public enum OVER
    {
        /// <summary>
        /// Bits 20 through 26 (1 MB up to 64 MB as multiples of 1024 * 1024). These lie above every
        /// EFFECT and FLAG value listed here, so all three can be combined in one mask.
        /// </summary>
        OVER_HIT = 1 * 1024 * 1024,
        OVER_COMBAT = 2 * 1024 * 1024,
        OVER_CHANGE = 4 * 1024 * 1024,
        OVER_DEATH = 8 * 1024 * 1024,
        OVER_OFFLINE = 16 * 1024 * 1024,
        OVER_STOPCHANNEL = 32 * 1024 * 1024,
        OVER_SWITCH_PROFESSION = 64 * 1024 * 1024,
    }

    public enum PASSIVE
    {
        PASSIVE_SKILL_EFFECT,
        PASSIVE_SKILL_UNDOEFFECT,
        PASSIVE_SKILL_RESET,
    }

    public enum PERFORM_MODE
    {
        PERFORM_EMPTY,
        PERFORM_NORMAL,
        PERFORM_NOSTATE,
        PERFORM_NODAMAGE,
    }

    public enum PROCESS_COST_TYPE
    {
        RP,
        MP,
        HP,
        SP,
        FP,
        BP,
    }

    public enum PROCESS_SKILL_RET
    {
        /// <summary>
        /// -1 marks an invalid result; 0 and 1 are the two ordinary outcomes.
        /// </summary>
        PSR_INVALID = -1,
        PSR_CONTINUE = 0,
        PSR_OVER = 1,
    }

    public enum RULE
    {
        /// <summary>
        /// Runs 1 through 8 by implicit increment.
        /// </summary>
        RULE_WEAK = 1,
        RULE_UNIQUE,
        RULE_TIMEPRIOR,
        RULE_DATAPRIOR,
        RULE_ISOLATE,
        RULE_ATTACH,
        RULE_TIMERESET,
        RULE_SUM_TIMEPRIOR,
    }

    public enum SC
    {
        SC_BOTH,
        SCRTH,
        SC_MOUNT,
        SC_ABSRTH,
    }

    public enum SHOW
    {
        SHOW_NORMAL,
        SHOW_HIDE,
    }

    public enum SHOW_TYPE
    {
        ST_HIDE,
        ST_PROFESSION,
        ST_TALENT,
        ST_BASIC,
        ST_BURST,
        ST_PET,
        ST_ORIGINAL,
        ST_SOUL,
        ST_ARMY,
    }

    public enum SKILL_EXTRA_FLAG
    {
        SKILL_EXTRA_FLAG_NONE = 0,
        SKILL_EXTRA_FLAG_MICROCOSM = 1,
        SKILL_EXTRA_FLAG_PETAUTO = 2,
        SKILL_EXTRA_FLAG_NPC_PRAY = 3,
        SKILL_EXTRA_FLAG_HUG = 4,
        SKILL_EXTRA_FLAG_CAST = 5,
    }

    public enum SKILL_MASK
    {
        /// <summary>
        /// Being 0, MASK_COMMON_SKILL has no bit, so it describes the absence of the other flags
        /// rather than something &amp; can detect. The remaining members are single bits 1, 2, 4
        /// and 8.
        /// </summary>
        MASK_COMMON_SKILL = 0,
        MASK_DEFAULT_SKILL = 1,
        MASK_ADDON_SKILL = 2,
        MASK_SHAPE_SKILL = 4,
        MASK_FAMILY_SKILL = 8,
    }

    public enum SNOTIFY
    {
        SNOTIFY_IMMUNEMASK = 0,
        SNOTIFY_UPDATEMASK = 1,
        SNOTIFY_SWITCHON = 2,
        SNOTIFY_SWITCHOFF = 3,
    }

    public enum SWITCH_COOL
    {
        SWITCHON_COOL,
        SWITCHOFF_COOL,
    }

    public enum TARGET_TYPE
    {
        TARGET_NORMAL,
        TARGET_BODY,
    }

    public enum TIME_DISPLAY_TYPE
    {
        /// <summary>
        /// Runs 1 through 3; 0 is not a member.
        /// </summary>
        NONE = 1,
        PRAY_FORWARD,
        PRAY_REVERSE,
    }

    public enum TIME_TYPE
    {
        TIME_NORMAL,
        TIME_INSTANT,
    }

    public enum TYPE
    {
        /// <summary>
        /// Runs 1 through 6; 0 is not a member.
        /// </summary>
        TYPE_ATTACK = 1,
        TYPE_BLESS,
        TYPE_CURSE,
        TYPE_PASSIVE,
        TYPE_ASSIST,
        TYPE_SYNTHESIS,
    }

    public enum USE_TYPE
    {
        PRESS,//按下
        PRESS_HODE_RELEASE,//按下持续释放
        PRESS_CONTINUOUSLY,//持续按
        AURA,//光环
        ARMS_ADDITION,//武器附魔
        PROPS,//道具释放
    }

}
