/// <summary>
/// Options for one skill cast attempt: shortcut slot, evade perform index, 3D distance, turning
/// before casting, buff and vehicle checks. The default constructor and SetDefault give the same
/// baseline, and SetDefault can reset a reused instance.
/// </summary>
public class SkillCastParam
{
	public bool bBczMoveBlocked;
	public bool bCanBuffSkill;
	public bool bCheckVehicleLimit;
	public bool bDist3D;
	public bool bItemSkillCanUseWhenTransformed;
	public bool bUpdateDirBeforeCast;
	public sbyte idxEvadeSkillPerform;
	public int iShortcutSlot;

	public SkillCastParam()
	{
		this.SetDefault();
	}

	/// <summary>
	/// bBczMoveBlocked is not set here, so it keeps the field default false; the optional arguments
	/// -1, -1 and false match SetDefault.
	/// </summary>
	public SkillCastParam(bool _bDist3D, bool _bUpdateDirBeforeCast, bool _bCanBuffSkill, bool _bCheckVehicleLimit, sbyte _idxEvadeSkillPerform = -1, int _iShortcutSlot = -1, bool _bItemSkillCanUseWhenTransformed = false)
	{
		this.bDist3D = _bDist3D;
		this.bUpdateDirBeforeCast = _bUpdateDirBeforeCast;
		this.bCanBuffSkill = _bCanBuffSkill;
		this.bCheckVehicleLimit = _bCheckVehicleLimit;
		this.idxEvadeSkillPerform = _idxEvadeSkillPerform;
		this.iShortcutSlot = _iShortcutSlot;
		this.bItemSkillCanUseWhenTransformed = _bItemSkillCanUseWhenTransformed;
	}

	/// <summary>
	/// Sentinels -1 mean no shortcut slot and no evade perform; direction update, buff skills and
	/// vehicle checks default to on.
	/// </summary>
	public void SetDefault()
	{
		this.iShortcutSlot = -1;
		this.idxEvadeSkillPerform = -1;
		this.bDist3D = false;
		this.bUpdateDirBeforeCast = true;
		this.bCanBuffSkill = true;
		this.bCheckVehicleLimit = true;
		this.bItemSkillCanUseWhenTransformed = false;
		this.bBczMoveBlocked = false;
	}
}
