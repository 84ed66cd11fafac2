/*
 * Declares constant groups and plain field containers for trace and movement collision data. Apart
 * from field defaults, the only behaviour is HostMoveCD.ResetCDInfo, which clears result fields
 * and keeps the inputs.
 */
using UnityEngine;

public class TRACE_PURPOSE	
{
	public const uint PURPOSE_PICK		= 0;
	public const uint PURPOSE_MOVE		= 1;
}

/// <summary>
/// HIT_NULL is 0, the same as the default of EnvTraceInfo.HitEnv, so a new EnvTraceInfo reads as
/// HIT_NULL until something sets HitEnv.
/// </summary>
public class HIT_ENVTYPE	
{
	public const uint HIT_NULL		= 0;
	public const uint HIT_HMAP		= 1;
	public const uint HIT_BRUSH		= 2;
}

public class CKTRACE
{
	/// <summary>
	/// TERRAIN, SCENEOBJ, NPC, PLAYER and CHARACTEROBJECT each use a separate bit (1, 2, 4, 8, 16).
	/// CKTRACE_SCENE is 3, which is TERRAIN | SCENEOBJ, so a bitwise AND of a flag word with SCENE
	/// is non-zero when either of those bits is set.
	/// </summary>
	public const uint CKTRACE_TERRAIN = 1U;
	public const uint CKTRACE_SCENEOBJ = 2U;
	public const uint CKTRACE_SCENE = 3U;
	public const uint CKTRACE_NPC = 4U;
	public const uint CKTRACE_PLAYER = 8U;
	public const uint CKTRACE_CHARACTEROBJECT = 16U;
}

public class HostMoveCD
{
	public Vector3 Center = Vector3.zero;
	public Vector3 Extents = Vector3.zero;
	public Vector3 VelDirH = Vector3.zero;
	public Vector3 ClipVel = Vector3.zero;
	public Vector3 ActualVel = Vector3.zero;
	public Vector3 TPNormal = Vector3.zero;
	public float MoveDist = 0f;
	public float Speed = 0f;
	public float TimeSec = 0f;
	public float Gravity = 9.81f;
	public float SlopeThresh = 0.707f;
	public float StepHeight = 0.5f;
	public bool Blocked = false;
	public bool OnSurface = false;
	public bool CanStay = false;

	public HostMoveCD()
	{
	}

	/// <summary>
	/// Clears only TPNormal and the three flags. Center, Extents, velocities, MoveDist, Speed,
	/// TimeSec and the Gravity, SlopeThresh and StepHeight settings keep their values, so the same
	/// instance can be checked again without setting its inputs again.
	/// </summary>
	public void ResetCDInfo()
	{
		TPNormal = Vector3.zero;
		Blocked = false;
		OnSurface = false;
		CanStay = false;
	}
}

public class ObjectMoveCD
{
	public Vector3 Pos = Vector3.zero;
	public Vector3 Dir = Vector3.zero;
	public float Velocity = 0f;
	public float TimeSec = 0f;
	public bool TraceGnd = false;
	public Vector3 Normal = Vector3.zero;

	public ObjectMoveCD()
	{
	}
}

public class EnvTraceInfo
{
	public Vector3 Start = Vector3.zero;
	public Vector3 Extent = Vector3.zero;
	public Vector3 Delta = Vector3.zero;
	public Vector3 TerStart = Vector3.zero;
	/// <summary>
	/// The default 0 has no CKTRACE bit set.
	/// </summary>
	public uint CheckFlag = 0u;
	public float Fraction = 0f;
	public Vector3 HitNormal = Vector3.zero;
	public bool StartSolid = false;
	public uint ClsFlag = 0u;
	public uint HitEnv = 0u;

	public EnvTraceInfo()
	{
	}
}

public class MoveTraceInfo
{
	public Vector3 Start = Vector3.zero;
	public Vector3 Extent = Vector3.zero;
	public Vector3 Velocity = Vector3.zero;
	public float TimeSec = 0f;
	public float Slope = 0f;
	public Vector3 TPNormal = Vector3.zero;
	public Vector3 WishDir = Vector3.zero;
	public float WishSpd = 0f;
	public Vector3 AbsVelocity = Vector3.zero;
	public float MaxFallSpd = 0f;
	public float Accel = 0f;
	public Vector3 End = Vector3.zero;
	public float Gravity = 0f;
	public float StepHeight = 0f;

	public MoveTraceInfo()
	{
	}
}

public class GroundTraceInfo
{
	public Vector3 Start = Vector3.zero;
	public Vector3 Extent = Vector3.zero;
	public float DeltaY = 0f;
	public Vector3 End = Vector3.zero;
	public Vector3 HitNormal = Vector3.zero;
	public bool Support = false;

	public GroundTraceInfo()
	{
	}
}
