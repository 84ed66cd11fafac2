namespace GNETSKILL
{
	/// <summary>
	/// Direction of a perform's impulse, parsed from its expression slot 50 (UESkill.GetPerformForceInfo).
	/// </summary>
	public enum PERFORM_FORCE_DIR
	{
	}
}
