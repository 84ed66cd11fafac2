namespace GNETSKILL
{
	/// <summary>
	/// How the cast bar of a skill is shown; BAR_SHOW_CHANNEL marks a channelled skill (UESkill.IsChannelSkill).
	/// </summary>
	public enum SKILL_BARSHOW_TYPE
	{
		BAR_SHOW_CHANNEL
	}
}
