namespace GNETSKILL
{
	/// <summary>
	/// Class of a perform, cast from SKILL_PROCESS.type. PERFORM_TYPE_INVALID is -1 as in the sibling SKILL_RANGE_TYPE, so a real class is never negative.
	/// </summary>
	public enum PERFORM_CLASS
	{
		PERFORM_TYPE_INVALID = -1,
		PERFORM_TYPE_CHARGE,
		PERFORM_TYPE_CYCLE,
		PERFORM_TYPE_PRAY,
		PERFORM_TYPE_SUBOBJ
	}
}
