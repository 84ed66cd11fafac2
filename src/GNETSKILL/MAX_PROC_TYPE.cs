namespace GNETSKILL
{
	/// <summary>
	/// What a summon expression does once its maximum count is reached, read as an int from the skill data (SkillExpTypes).
	/// </summary>
	public enum MAX_PROC_TYPE
	{
	}
}
