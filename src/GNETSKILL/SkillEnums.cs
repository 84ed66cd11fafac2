/*
 * Declares the enumerations that classify skills by effect range, target selection, kind, use
 * mode, wound direction and handling on a summoner's death.
 */
namespace GNETSKILL
{
	public enum SKILL_RANGE_TYPE
	{
		/// <summary>
		/// At -1, this puts RANGE_TARGET_POINT at 0 and RANGE_GRABBED at 12.
		/// </summary>
		RANGE_INVALID = -1,
		RANGE_TARGET_POINT,
		RANGE_TARGET_BALL,
		RANGE_SELF_POINT,
		RANGE_SELF_LINE,
		RANGE_SELF_SECTOR,
		RANGE_SELF_BALL,
		RANGE_OWNER,
		RANGE_OWNER_BALL,
		RANGE_OWNER_LINE,
		RANGE_SELF_BALL_RANDOM,
		RANGE_SELF_RECT,
		RANGE_TO_TARGET_LINE,
		RANGE_GRABBED
	}

	public enum SKILL_SELECT_TYPE
	{
		SELECT_TARGET,
		SELECT_TARGET_BEGIN,
		SELECT_STICK,
		SELECT_SUBOBJECT,
		SELECT_NONE,
		/// <summary>
		/// Equals 5, the count of the members above it.
		/// </summary>
		SELECT_TYPE_COUNT
	}

	public enum SKILL_TYPE
	{
		TYPE_ATTACK,
		TYPE_BLESS,
		TYPE_CURSE,
		TYPE_PASSIVE,
		/// <summary>
		/// Equals 4, the number of skill types before it.
		/// </summary>
		TYPE_COUNT
	}

	public enum SKILL_USEMODE
	{
		MODE_AUTO,
		MODE_HAND,
		MODE_WEAPON,
		MODE_TOOL,
		MODE_AURA,
		MODE_PASSIVE,
		MODE_SWITCH
	}

	public enum SKILL_WOUND_ENUM
	{
		SKILL_WOUND_NONE,
		SKILL_WOUND_LEFT,
		SKILL_WOUND_RIGHT,
		SKILL_WOUND_FORWARD,
		SKILL_WOUND_BACK,
		SKILL_WOUND_RANDOM,
		/// <summary>
		/// Equals 6, counting the members above it.
		/// </summary>
		SKILL_WOUND_COUNT
	}

	public enum SUMMONER_DIE_PROC_TYPE
	{
		SUMMONER_DIE_PROC_TYPE_DIE,
		SUMMONER_DIE_PROC_TYPE_NO_MATTER,
		/// <summary>
		/// Equals 2, the member count before it.
		/// </summary>
		SUMMONER_DIE_PROC_NUM
	}
}
