/*
 * Data carriers and constant sets for skill performance. EventParamPerform and PERFORM_PARAM hold
 * the perform index, cycle count, charge times, target and skill. The constant classes name client
 * simulation modes, perform flags and interrupt reasons. The SkillEffectGfx classes describe
 * round, line, fan and parabolic shapes as positions, directions and paired string and float
 * fields.
 */
using UnityEngine;

#region 技能表现

public class EventParamPerform
{
	public long idTarget;
	public byte nPerform;
	public byte nPerfCycleCount;
	public uint dwDuration;
	public ushort wChargeTime;
	public ushort wChargeMax;
	public Vector3 castPos;
	public Vector3 movePos;
	public int iSkillLvl;
	public UESkill skill;

	public EventParamPerform()
	{
	}

	/// <summary>
	/// Copies each argument into the same-named field. The argument order differs from the field
	/// order: the cast position comes second and the skill level third, ahead of the perform index
	/// and charge times.
	/// </summary>
	public void SetParam(long _idTarget, Vector3 _vCastPos, int _iSkillLvl,
		byte _nPerform, uint _dwDuration, ushort _wChargeTime, ushort _wChargeMax,
		byte _nPerfCycleCount, Vector3 _movePos, UESkill _skill)
	{
		this.idTarget = _idTarget;
		this.castPos = _vCastPos;
		this.iSkillLvl = _iSkillLvl;
		this.dwDuration = _dwDuration;
		this.wChargeTime = _wChargeTime;
		this.wChargeMax = _wChargeMax;
		this.nPerform = _nPerform;
		this.nPerfCycleCount = _nPerfCycleCount;
		this.movePos = _movePos;
		this.skill = _skill;
	}
}

#endregion

#region ClientSimuskl 客户端模拟技能

/// <summary>
/// Four distinct values, 0 to 3, used as a mode code rather than as bit flags.
/// </summary>
public class ClientSimuskl
{
	public const int CLIENTSIMUSKL_BYSERVER = 0;
	public const int CLIENTSIMUSKL_BYSERV_BUFFSKL = 2;
	public const int CLIENTSIMUSKL_CLIENTFORECAST = 1;
	public const int CLIENTSIMUSKL_RAWCLIENT = 3;
}

#endregion

#region 需要Buff前置技能

public class SkillBuffRequire
{
	public int idBuffReq;
	public int idReplaceSkillWhenNoBuff;
}
#endregion

#region 技能特效表现

namespace SkillEffectGfx
{
	public class _RoundArea
	{
		public Vector3 vStartPos;
		public Vector3 vDir;
		public Vector3 vDestPos;
		public string strRangeExpr;
		public float fDefRange;
		public string strRadiusExpr;
		public float fDefRadius;

		public _RoundArea()
		{
			this.Reset();
		}

		public void Reset()
		{
		}
	}

	public class _LineArrow
	{
		public Vector3 vStartPos;
		public Vector3 vDir;
		public string strRangeExpr;
		public float fDefRange;
		public string strHalfLenExpr;
		public float fDefHalfLen;

		public _LineArrow()
		{
			this.Reset();
		}

		public void Reset()
		{
		}
	}

	public class _FanArea
	{
		public Vector3 vDir;
		public string strRadiusExpr;
		public float fDefRadius;
		public string strHalfAngleExpr;
		public float fDefHalfAngle;

		public _FanArea()
		{
			this.Reset();
		}

		public void Reset()
		{
		}
	}

	public class _Parabolic
	{
		public Vector3 vDestPos;

		public _Parabolic()
		{
			this.Reset();
		}

		public void Reset()
		{
		}
	}
}
#endregion

#region PERFORM_PARAM,技能表现参数
/// <summary>
/// Uses narrower types than EventParamPerform: time is a ushort and the level a byte, so durations
/// above 65535 or levels above 255 do not fit.
/// </summary>
public class PERFORM_PARAM
{
	public byte nPerform;
	public byte nPerfCycleCount;
	public UESkill skill;
	public ushort iPerfTime;
	public ushort wChargeTime;
	public ushort wChargeMax;
	public long target;
	public byte iSklLvl;

	public PERFORM_PARAM()
	{
		this.Reset();
	}

	private void Reset()
	{
	}
}
#endregion

#region PERFORM_SKILL_FLAG,技能表现的标志
/// <summary>
/// Each value is a distinct power of two, so several flags can be combined with bitwise OR and
/// tested with AND.
/// </summary>
public class PERFORM_SKILL_FLAG
{
	public const int PERFSKL_CHARGE = 0x10;
	public const int PERFSKL_CYCLE = 8;
	public const int PERFSKL_FACEDIR = 4;
	public const int PERFSKL_PERFORMPOS = 0x20;
	public const int PERFSKL_SELFPOS = 2;
	public const int PERFSKL_SKILLSEQ = 0x80;
	public const int PERFSKL_TARGETS = 1;
}
#endregion

#region InterruptSkillFlag,技能被打断标志
/// <summary>
/// Interrupt reasons as byte codes 0 to 3; the codes are not combined.
/// </summary>
public class InterruptSkillFlag
{
	public const byte BE_INTERRUPT = 0;
	public const byte SELF_INTERRUPT_MOVE = 1;
	public const byte SELF_INTERRUPT_SKILL = 2;
	public const byte TARGET_NOT_EXIST_OR_TOO_FARAWAY = 3;
}
#endregion
