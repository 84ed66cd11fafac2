namespace GNETSKILL
{
	/// <summary>
	/// How a summon expression generates its monster, read as an int from the skill data (SkillExpTypes).
	/// </summary>
	public enum GEN_MONSTER_TYPE
	{
	}
}
