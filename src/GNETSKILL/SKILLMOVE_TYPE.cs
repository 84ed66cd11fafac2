namespace GNETSKILL
{
	/// <summary>
	/// How a perform moves its caster, cast from SKILL_PROCESS.move_type. MOVE_NONE is 0, the value the data leaves for a perform that does not move.
	/// </summary>
	public enum SKILLMOVE_TYPE
	{
		MOVE_NONE,
		MOVE_TO_TARGET_POS,
		MOVE_TO_TARGET_DIR,
		MOVE_TO_JOYSTICK_DIR
	}
}
