namespace GNETSKILL
{
	/// <summary>
	/// Extra display effect of a skill (UESkill.GetDislayEffect).
	/// </summary>
	public enum SKILL_DISPLAY_EFFECT
	{
		SKILL_DISPLAY_EFFECT_NONE
	}
}
