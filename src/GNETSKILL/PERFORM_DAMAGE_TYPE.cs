namespace GNETSKILL
{
	/// <summary>
	/// Damage type of a perform, cast from SKILL_PROCESS.damage_type.
	/// </summary>
	public enum PERFORM_DAMAGE_TYPE
	{
		DAMAGE_NONE
	}
}
