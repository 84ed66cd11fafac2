namespace GNETSKILL
{
	/// <summary>
	/// Camp mask of a summon expression, read as an int from the skill data (SkillExpTypes).
	/// </summary>
	public enum EXP_CAMP_MASK
	{
	}
}
