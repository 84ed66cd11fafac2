/*
 * Plain enumerations with no logic. Members without an explicit value are numbered from 0 in
 * declaration order (each one above the last), so inserting or reordering members changes the
 * number of every later member.
 */
namespace BelraVex
{
	public enum ANIM_STOP_STATE
	{
		ANIM_NONE,
		ANIM_PLAY,
		ANIM_STOPING,
		ANIM_STOPED
	}

	public enum ATTACH_FOLLOW_TYPE
	{
		NONE,
		SURROUND,
		FLOAT
	}

	public enum ATTACK_ACTION_PLAY_STATE
	{
		INIT_ACTION,
		PRECACHE_DATA,
		LOADING_DATA,
		PLAYING,
		FINISHED
	}

	public enum AUDIO_FADE_TYPE
	{
		NONE,
		FADDIN,
		FADEOUT,
		FINISHED
	}

	public enum AUDIO_PLAY_TYPE
	{
		NONE,
		LOADING_CLIP,
		PLAYING,
		FINISHED,
		BEFORE_FADEIN,
		FADEINGOUT
	}

	/// <summary>
	/// The only internal enum here; the others are public, so it cannot appear in a public
	/// signature.
	/// </summary>
	internal enum ActVisibleType
	{
		All,
		Me
	}

	public enum ActionPlayType
	{
		PlayByName,
		Queued
	}

	public enum AnimationType
	{
		Stand,
		Run,
		Birth,
		Hit,
		Attack1,
		Attack2
	}

	public enum AnimatorParamType
	{
		TypeBool,
		TypeInt,
		TypeFloat
	}

	public enum AttackActionTriggerType
	{
		None,
		Wait,
		Action,
		Finish
	}

	public enum BEZIER_LOOP
	{
		LOOP_ONEWAY,
		LOOP_CICLE,
		LOOP_RETURN
	}

	public enum BUNDLE_PRETREATMENT_STATE
	{
		NONE,
		LOADING_DEPDENT_BUNDLE,
		LOADING_BUNDLE,
		LOADING_FAILED,
		FINISHED
	}

	public enum BUNDLE_QUOTE_STATE
	{
		NONE,
		LOADED,
		QUOTE,
		FREE
	}

	public enum BUNDLE_STATE
	{
		NO_DEPENDENT_PACKAGE,
		DEPENDENT_PACKAGE,
		NOT_UNLOAD_DEPENDENT_PACKAGE,
		NOT_UNLOAD_NO_DEPENDENT_PACKAGE,
		UI_ATLAS_NO_DEPENDENT_PACKAGE
	}

	public enum COLLIDE_DATA_FLAG
	{
		LOAD_CHF,
		LOAD_CBD
	}

	public enum COLLIDE_SHAPE
	{
		COLLIDE_WALL,
		COLLIDE_BOX,
		COLLIDE_CLINDER
	}

	public enum CameraShakeType
	{
		UpAndDown,
		LeftAndRight
	}

	/// <summary>
	/// Invalid is set to -1, so Default, Yes and No become 0, 1 and 2.
	/// </summary>
	public enum CastShadows
	{
		Invalid = -1,
		Default,
		Yes,
		No
	}

	/// <summary>
	/// Both members are distinct powers of two, so values combine as bit flags; no member is 0.
	/// </summary>
	public enum DEBUG_FLAG
	{
		HEIGHT_MAP = 1,
		CONVEX_DATA = 2
	}

	public enum DLCFILE_STATE
	{
		BEGIN,
		LOADING,
		COMPARE,
		FINISHED
	}
}
