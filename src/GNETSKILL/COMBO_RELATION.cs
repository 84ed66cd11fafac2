namespace GNETSKILL
{
	/// <summary>
	/// How a skill relates to the running combo (UESkill.GetComboRelation).
	/// </summary>
	public enum COMBO_RELATION
	{
		COMBOREL_NOTCARE
	}
}
