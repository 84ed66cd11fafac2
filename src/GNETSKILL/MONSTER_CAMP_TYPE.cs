namespace GNETSKILL
{
	/// <summary>
	/// Camp of a summoned monster, read as an int from the skill data (SkillExpTypes).
	/// </summary>
	public enum MONSTER_CAMP_TYPE
	{
	}
}
