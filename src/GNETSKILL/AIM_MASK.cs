namespace GNETSKILL
{
	/// <summary>
	/// Aim mask of a perform, parsed from its expression slot 11 (UESkill.GetPerformAimMask); AIMMASK_COMMON is the answer when a skill gives none.
	/// </summary>
	public enum AIM_MASK
	{
		AIMMASK_COMMON
	}
}
