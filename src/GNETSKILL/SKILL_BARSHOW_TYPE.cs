namespace GNETSKILL
{
	/// <summary>
	/// How the cast bar of a skill is shown (SKILL_ESSENCE.time_display_type, the numbering of
	/// SkillExpTypes.DISPLAY_TIME_TYPE); BAR_SHOW_CHANNEL, the bar that empties, marks a channelled
	/// skill (UESkill.IsChannelSkill).
	/// </summary>
	public enum SKILL_BARSHOW_TYPE
	{
		BAR_SHOW_CHANNEL = 2
	}
}
