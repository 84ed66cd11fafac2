/*
 * Keeps one player's client-side scene state in step with the gameplay data it is given, and turns
 * that data into asynchronously loaded engine entities: a base body, plus optional transformed,
 * mount, path-move and wing entities. Setters mostly only record pending values, such as a new
 * skin, an equipment set, a mount, a wing, a servant shape, a hug partner or a shape id. Tick
 * applies each pending value once the matching resource-ready flag is set, then clears it. The
 * load callbacks attach the finished entities, recompute visibility and re-apply buff visuals.
 * Actions, skills, stops and buff effects are routed to whichever entity is active: the
 * transformed model first, then the path-move model, then the mount, then the body. The weapon
 * enhancement effect is rebuilt in Tick only after both weapon hands, the material state and the
 * two effect textures are ready.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BelraVex;


/// <summary>
/// Player object built on UEObject. The bit-state helpers, the pending-change fields and Tick
/// cooperate so that every visual change waits for the resources it depends on.
/// </summary>
public class UEPlayer : UEObject
{
	/// <summary>
	/// Bits of States that the special-state and invader messages set and clear: the bits of
	/// UEDefDef.OBJECT_STATE, DART the following bit (1 &lt;&lt; 14, which carries the followed id),
	/// and BF_IN_WAR_SCORE, a bit no file of the tree gives otherwise, to be matched to the
	/// server's.
	/// </summary>
	public enum STATE : ulong
	{
		BF_INVADER = UEDefDef.OBJECT_STATE.OS_INVADER_FLAG,
		DART = 1UL << 14,
		BF_DYING = UEDefDef.OBJECT_STATE.OS_DYING,
		BF_FLOATING = UEDefDef.OBJECT_STATE.OS_FLOATING,
		BF_LEAGUE_WAR = UEDefDef.OBJECT_STATE.OS_INLEAGUEWAR,
		BF_IN_WAR_SCORE = 1UL << 61,
	}

	/// <summary>
	/// Team icon sprites on the head name dialog. After UpdateHeadTeamFlag runs, at most one of the
	/// two is non-null: the leader icon for the team leader, the member icon for other members, and
	/// neither without a team.
	/// </summary>
	protected UISprite mTeamLeaderFlag;
	protected UISprite mTeamMemberFlag;

	protected List<BuffInfo> mLstBuffInfo = null;

	/// <summary>
	/// Transform id recorded by ChangeShape. Tick loads the whole-model or simple transform once
	/// the body entity is ready, then resets this to 0, so 0 means nothing is pending.
	/// </summary>
	protected uint mShapeTidToChange = 0;

	protected uint mEquipCRC = 0;
	/// <summary>
	/// Non-zero means mNewEquips holds an equipment set that Tick should pass to ShowEquipments
	/// once the skin is ready. SimpleChangeShape sets every bit so that the whole set is
	/// re-applied.
	/// </summary>
	protected uint mNewEquipMask = 0;
	/// <summary>
	/// Pending equipment ids, indexed by SLOT_EQUIPMENT like Equips and the same length of 10.
	/// </summary>
	protected uint[] mNewEquips = new uint[10];
	/// <summary>
	/// Pending skin id, applied through ShowSkin in Tick once the body entity is ready and then
	/// reset to 0.
	/// </summary>
	protected uint mNewSkinID = 0;

	/// <summary>
	/// Weapon id currently shown because of a simple (type 0) transform, in place of the real
	/// weapon in Equips. It is 0 when the real weapon is shown, and ShowEquipments uses it to
	/// decide whether the real weapon must be re-attached.
	/// </summary>
	protected uint mSimpleChangeShowWeapon = 0;
	/// <summary>
	/// Skin id currently shown because of a simple transform, in place of SkinID. It is 0 when the
	/// real skin is shown, and ShowSkin compares it with the requested skin before reloading.
	/// </summary>
	protected uint mSimpleChangeShowSkin = 0;

	/// <summary>
	/// Model type and path of the current path-move model. SetPathMoveModel compares a new request
	/// against both and returns early when they match, so repeated calls do not reload.
	/// </summary>
	protected int mPathMoveModelType = 0;
	protected string mPathMoveModelPath = null;
	/// <summary>
	/// True while a path-move PM_CHANGE model is loaded into ChangedEntity.
	/// </summary>
	protected bool mPathMoveChangeShape = false;

	/// <summary>
	/// Last special path-move mode that had its action played. PlaySpecialPathMoveAction skips
	/// replaying while the mode is unchanged, and StartPathMoveActions resets it to force a replay.
	/// </summary>
	protected BelraVex.SPECIAL_MOVE mSpeicalPathMoveFlag = BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;

	protected UECounter mCntPathMoveFlyAct = null;
	/// <summary>
	/// StartPathMoveActions returns at once unless this is ACT_INVALID. SetPathMoveModel resets it
	/// whenever the path-move model changes.
	/// </summary>
	protected UEPlayerDef.PLAYER_ACTION mLastPathMoveAct = UEPlayerDef.PLAYER_ACTION.ACT_INVALID;

	protected uint mCampMask = 0u;
	
	protected UELeague mLeague = null;
	
	/// <summary>
	/// Hug request recorded by StartHug. Tick calls BindBuddy with the buddy id every frame until
	/// it succeeds, then clears both fields.
	/// </summary>
	protected UEPlayerDef.BIND_MODE mCandBindMode = UEPlayerDef.BIND_MODE.BIND_NONE;
	protected long mCandBindBuddyID = 0;

	/// <summary>
	/// Servant shape waiting to be applied. Tick consumes it once the skin is ready.
	/// mServServantShapeID keeps the last id passed to SetServant, so GetServServantShapeID can
	/// still report it after the pending id is cleared.
	/// </summary>
	protected uint mCandServantShapeID = 0;
	protected uint mServServantShapeID = 0;

	/// <summary>
	/// When true, the mount fades in and the ride-up action plays before standing, in
	/// OnMountModelLoaded and PlayMountAction.
	/// </summary>
	public bool mRideOnInSight = false;
	/// <summary>
	/// Mount and wing ids waiting to be loaded. Tick calls LoadMountModel or LoadWingModel with
	/// them once the skin is ready, then zeroes them.
	/// </summary>
	private uint mCandidateMountID = 0;
	public uint mCandidateWingID = 0;

	/// <summary>
	/// Blink cycle timer for wings whose config has a hide time. Its period is set from the wing
	/// config in milliseconds, and WingFadeIn and WingFadeOut stop the same fade from being
	/// restarted on every tick.
	/// </summary>
	public UECounter WingCounter;
	public bool WingFadeIn = false;
	public bool WingFadeOut = false;

	/// <summary>
	/// Asset names of the two enhancement textures last requested. ShowWeaponEffect compares new
	/// names against these to avoid reloading, and Release uses them to unregister callbacks and
	/// release the assets.
	/// </summary>
	protected string weaponEffectTexResName = string.Empty;
	protected string weaponDistortTexResName = string.Empty;
	
	/// <summary>
	/// Enhancement effects for the left and right weapons. They are destroyed when the effect level
	/// changes, rebuilt in Tick, and updated every tick while present.
	/// </summary>
	protected BelraVex.UEEffect weaponEnhanceEffectL = null;
	protected BelraVex.UEEffect weaponEnhanceEffectR = null;
	protected Texture weaponEffectTex;
	protected Texture weaponDistortTex;

	/// <summary>
	/// Set by SetWeaponFinished when a hand attacher finishes loading, and both cleared by
	/// AttachWeapon. IsWeaponLoaded reads them to gate building the enhancement effect.
	/// </summary>
	protected bool LeftWeaponLoaded = false;
	protected bool RightweaponLoaded = false; 

	/// <summary>
	/// Tells whether UpdateHeadTeamFlag has already run for the current head dialog.
	/// TickHeadTeamFlag resets it when the dialog is gone.
	/// </summary>
	private bool mIsUpdateHeadTeam = false;

	/// <summary>
	/// Delay counter for skill effects on other players on low-end devices. It starts paused, the
	/// first PlaySkillAction unpauses it, and CanShowSkillEffect allows effects only after it
	/// fills.
	/// </summary>
	protected UECounter effectCnt;

	public uint Flowers { get; set; }

	public byte HelpSacrificeTime { get; set; }		//当日帮人献祭玩家次数
	
	/// <summary>
	/// Equips is indexed by SLOT_EQUIPMENT and Reputation by UEHostDef.ReputationIndex. A cast
	/// index outside 10 or 64 throws.
	/// </summary>
	public uint[] Equips = new uint[10];
	public int[] Reputation = new int[64];
    public byte[] ReputationFlag = new byte[8];
	/// <summary>
	/// Marks that the enhancement effect must be rebuilt. AttachWeapon and ShowWeaponEffect set it,
	/// and Tick clears it after building the effects.
	/// </summary>
	private bool isLoadingEffect = false;
	/// <summary>
	/// Creates every collection and counter the rest of the class reads without null checks: buff
	/// lists, cure and gather params, the AABB, the path walker and the counters.
	/// </summary>
	public UEPlayer(UEPlayerMan manager)
	{
		ClassID = OBJECT_CLASS.OCID_PLAYER;
		PlayerMan = manager;
		DictBuffVisual = new Dictionary<int, UEObject.BuffVisualGFX>();
		CureParam = new CURE_RELATE_PARAM();
		GatherParam = new GATHER_PARAM();
		mLstBuffInfo = new List<BuffInfo>();
		BuffVisualStates = new List<byte>();

		PlayerAABB = new BelraVex.AABB();
		PlayerAABB.Center = Vector3.zero;
		// The box is treated as half-extents. SetPos puts its center at pos plus 0.9 up, so for a
		// player at y=0 it spans y 0 to 1.8 and ±0.2 horizontally.
		PlayerAABB.Extents = new Vector3((float)0.2, (float)0.9, (float)0.2);
		DieInSight = false;

		PathMoveWalker = new UEBezierWalker();

		mCntPathMoveFlyAct = new UECounter();
		// The fly-action counter gets a 3000 ms period and starts reset.
		mCntPathMoveFlyAct.period = 3000;
		mCntPathMoveFlyAct.Reset(false);
		mLastPathMoveAct = UEPlayerDef.PLAYER_ACTION.ACT_INVALID;

		// The camp mask starts with both the INVADER and DEFENDER bits set, while BattleCamp
		// starts as NONE.
		CampMask = (uint)(UENetDef.BATTLE_CAMP.INVADER | UENetDef.BATTLE_CAMP.DEFENDER);
		BattleCamp = UENetDef.BATTLE_CAMP.NONE;
		isFirstAchievementSyn = true;
		mSpeicalPathMoveFlag = BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;

		WingCounter = new UECounter();

		// The counter period defaults to 5000 ms and is replaced by playerEffectCheckPeriod when
		// the system setting config exists. The counter stays paused until the first skill action.
		UInt32 interval = 5000;//default
		UESystemSettingConfig xmlConfig = UEXmlConfigMan.GetInstance().GetConfig<UESystemSettingConfig>(UEXmlConfigMan.ConfigType.SystemSetting);
		if (xmlConfig != null)
		{
			interval = (uint)xmlConfig.mLowLevelSetting.playerEffectCheckPeriod;
		}
		effectCnt = new UECounter();
		effectCnt.period = interval;
		effectCnt.pause = true;
		effectCnt.Reset(false);

		// Out-of-fighting timer with a 7000 ms period, reset and paused. Its owner unpauses it.
		CntOutOfFighting = new UECounter();
		CntOutOfFighting.period = 7000;
		CntOutOfFighting.Reset(false);
		CntOutOfFighting.pause = true;

		IsPlayerEntitySet = false;

		MarriageState = UEPlayerDef.MARRIAGE_STATE.SINGLE;
		SpouseId = 0;
	}

	public UEPlayerMan PlayerMan { get; set; }

	/// <summary>
	/// Counts a skin as present if either the applied SkinID or a pending skin is non-zero.
	/// </summary>
	public bool TestCheckHaveSkin()
	{
		return SkinID > 0 || mNewSkinID != 0;
	}

	/// <summary>
	/// The weapon slot counts when it is already applied, or when a pending set exists (non-zero
	/// mask) that holds a weapon.
	/// </summary>
	public bool TestCheckHaveWeapon()
	{
		return Equips[(int)UEPlayerDef.SLOT_EQUIPMENT.SE_WEAPON] > 0 || (mNewEquipMask > 0 && mNewEquips[(int)UEPlayerDef.SLOT_EQUIPMENT.SE_WEAPON] != 0);
	}

	/// <summary>
	/// True if a mount is applied or a mount load is still pending.
	/// </summary>
	public bool TestCheckHaveMount()
	{
		return MountID > 0 || mCandidateMountID != 0;
	}

	public long CID { get; set; }

	public string Name { get; set; }

	public int RenameTime { get; set; }

	public int Gender { get; set; }

	public int Profession { get; set; }

	public int Branch { get; set; }

	public uint SkinID { get; protected set; }

	public int CurShownEffectLvl { get; protected set; }

	public int ServerEffectLvl { get; protected set; }

	public BelraVex.UEActorEntity PlayerEntity { get; set; }

	public bool IsPlayerEntitySet { get; set; }

	public BelraVex.UEActorEntity MountEntity { get; set; }

	public BelraVex.UEActorEntity ChangedEntity { get; set; }

	public BelraVex.UEActorEntity PathMoveEntity { get; set; }

	public UEServant Servant { get; protected set; }

	public UEFollowing Following { get; protected set; }

	public BelraVex.UEActorEntity WingEntity { get; set; }

	/// <summary>
	/// Writes go through the virtual SetCampMask, so a subclass override sees every change.
	/// </summary>
	public uint CampMask
	{
		get { return mCampMask; }
		set { SetCampMask(value); }
	}

	public ulong States { get; set; }

	//check if the player is been attack flag
	public bool isInvader()
	{
		return DoHaveState((ulong)UEDefDef.OBJECT_STATE.OS_INVADER_FLAG);
	}

	/// <summary>
	/// Returns true if any bit of objState is set, not all of them. With States = 0b0100, asking
	/// for 0b0110 returns true.
	/// </summary>
	public bool DoHaveState(ulong objState)
	{
		return (States & objState) != 0;
	}

	public UENetDef.BATTLE_CAMP BattleCamp { get; set; }

	public int Level { get; set; }

	public int PKLevel { get; set; }

	public int PKValue { get; set; }

	public int CurHP { get; set; }

	public int CurMP { get; set; }

	public int MaxHP { get; set; }

	public int MaxMP { get; set; }

	public int AtkType { get; set; }

	public int CombatVal { get; set; }		//战斗力

	public int FightPower { get; set; }	//宠物战力，仅玩家主宠使用

	public bool InSanctuary { get; set; }
	
	public bool InFreePVP { get; set; }
	
	public int Achievement { get; set; } // 玩家的achievement分数
	
	public UEPlayerDef.MARRIAGE_STATE MarriageState { get; set; }
	
	public long SpouseId { get; set; }

	public bool Fighting { get; set; }

	public UETeam Team { get; set; }

	public LEAGUE_CASTES LeagueCaste { get; set; }

	public BODY_TRANSFORM_CONFIG ChangedShapeConf { get; private set; }

	public List<byte> BuffVisualStates { get; set; }
	public Dictionary<int, BuffVisualGFX> DictBuffVisual { get; set; }
	public CURE_RELATE_PARAM CureParam { get; set; }
	public GATHER_PARAM GatherParam { get; set; }

	public BelraVex.AABB PlayerAABB { get; set; }

	public uint PathMoveTID { get; set; }
	public int PathMoveIndex { get; set; }
	public float PathMoveLean { get; set; }
	public float PathMovePushPitch { get; set; }
	public int PathMoveType { get; protected set; }
	public List<BuffInfo> LstBuffInfo { get { return mLstBuffInfo; } }
	public UEBezierWalker PathMoveWalker { get; private set; }

	public UEPlayerDef.BIND_MODE BindMode { get; set; }
	public long BindBuddyID { get; set; }
	
	public bool isFirstAchievementSyn  { get; set; }
	
	public UECounter CntOutOfFighting { get; set; }

	public uint MountID { get; private set; }

	public uint CurShowWingID { get; set; }
	
	public uint WingID { get; set; }
	
	public UETitleInfo mTitleInfo { get; set; }

	#region 操作接口
	/// <summary>
	/// Base version reports no movement. Subclasses may override it.
	/// </summary>
	public virtual bool IsMoving()
	{
		return false;
	}

	public virtual bool ShouldPlayFightingAction()
	{
		return Fighting;
	}

	public bool IsPathMoving()
	{
		return DoHaveState((ulong)UEDefDef.OBJECT_STATE.OS_PATH_MOVING);
	}

	public virtual Vector3 GetMoveDir()
	{
		return GetDir();
	}
	#endregion

	#region 外观资源加载接口

	public void SetNewSkin(uint skin)
	{
		mNewSkinID = skin;
	}

	/// <summary>
	/// Loads or reloads the body model chosen by gender and profession, reusing an existing entity
	/// by swapping its PathName. Skin and attach parts are flagged to be skipped here because
	/// SetModelSkin and AttachWeapon set them. ClearResReadyFlag resets readiness, so Tick holds
	/// pending skins and equipment until the new load reports in.
	/// </summary>
	public bool LoadPlayerModel()
	{
		string modelpath = UEPlayerUtil.GetPlayerModelPath(Gender, Profession);
		if (string.IsNullOrEmpty(modelpath))
		{
			return false;
		}

		if (null == PlayerEntity)
		{
			PlayerEntity = BelraVex.BelraVexRoot.Scene.AddActor(modelpath);
		}
		else
		{
			PlayerEntity.PathName = modelpath;
		}
		ClearResReadyFlag();
		LoadTime = Time.realtimeSinceStartup;

		// The host player's body gets HIGHEST load priority and stays loaded for the game's
		// lifetime. Other players get HIGH and scene lifetime.
		if (IsHostPlayer())
		{
			PlayerEntity.Priority = BelraVex.LOADPRIORITY.HIGHEST;
			PlayerEntity.StayType = BelraVex.ASSET_STAY_TYPE.GAME_LIFE;
		}
		else
		{
			PlayerEntity.Priority = BelraVex.LOADPRIORITY.HIGH;
			PlayerEntity.StayType = BelraVex.ASSET_STAY_TYPE.SCENE_LIEF;
		}

		PlayerEntity.OnLoadResource = OnPlayerModelLoaded;
		PlayerEntity.AddModelSkipFlag(BelraVex.UEMODEL_TYPE.SKIN);
		PlayerEntity.AddModelSkipFlag(BelraVex.UEMODEL_TYPE.ATTACH);
		PlayerEntity.UpdateHeadName = true;
		PlayerEntity.Load();

		return true;
	}

	/// <summary>
	/// Always deletes any existing transformed entity and creates a fresh one, even for the same
	/// path. OnChangedModelLoaded finishes the setup when every part has loaded.
	/// </summary>
	public bool LoadChangedModel(string modelpath)
	{
		if (string.IsNullOrEmpty(modelpath))
		{
			return false;
		}

		if (null != ChangedEntity)
		{
			BelraVex.BelraVexRoot.Scene.DelEntity(ChangedEntity);
		}

		ChangedEntity = BelraVex.BelraVexRoot.Scene.AddActor("PlayerChangedEntity");
		ChangedEntity.OnLoadResource = OnChangedModelLoaded;
		ChangedEntity.PathName = modelpath;
		ChangedEntity.StayType = BelraVex.ASSET_STAY_TYPE.SCENE_LIEF;
		if (IsHostPlayer())
		{
			ChangedEntity.Priority = BelraVex.LOADPRIORITY.HIGHEST;
		}
		else
		{
			ChangedEntity.Priority = BelraVex.LOADPRIORITY.HIGH;
		}
		ChangedEntity.Load();

		return true;
	}

	/// <summary>
	/// Returns true only when a new mount entity started loading. An existing entity with the same
	/// file is kept and returns false. A different file detaches the rider and deletes the old
	/// entity first.
	/// </summary>
	public bool LoadMountModel(uint tid)
	{
		MOUNT_CONFIG mountconf = UEDataUtil.GetMountConfig(tid);
		if (null == mountconf)
		{
			return false;
		}

		string file = UEGlobal.GetDataMan().GetPathByID(mountconf.file_model);
		if (string.IsNullOrEmpty(file))
		{
			return false;
		}

		if (null != MountEntity && MountEntity.PathName != file)
		{
			MountEntity.DettachEntityHanger("Rider");
			BelraVex.BelraVexRoot.Scene.DelEntity(MountEntity);
			MountEntity = null;
		}

		if (null == MountEntity)
		{
			MountEntity = BelraVex.BelraVexRoot.Scene.AddActor(file);
			MountEntity.OnLoadResource = OnMountModelLoaded;
			MountEntity.StayType = BelraVex.ASSET_STAY_TYPE.SCENE_LIEF;
			if (IsHostPlayer())
			{
				MountEntity.Priority = BelraVex.LOADPRIORITY.HIGHEST;
			}
			else
			{
				MountEntity.Priority = BelraVex.LOADPRIORITY.HIGH;
			}
			MountEntity.Load();
			return true;
		}

		return false;
	}

	/// <summary>
	/// Needs a body entity because the wing hangs on it. Like the mount, it reuses a same-file
	/// entity (returning false) and replaces a different one. NO_WAITING lets the wing load without
	/// the usual wait.
	/// </summary>
	public bool LoadWingModel( uint tid )
	{
		WING_CONFIG wingconf = UEDataUtil.GetWingConfig(tid);
		
		if (null == PlayerEntity || null == wingconf)
		{
			return false;
		}

		string file = UEGlobal.GetDataMan().GetPathByID(wingconf.file_model);
		if (string.IsNullOrEmpty(file))
		{
			return false;
		}

		if (null != WingEntity && WingEntity.PathName != file)
		{
			PlayerEntity.DettachEntityHanger("Wing");
			BelraVex.BelraVexRoot.Scene.DelEntity(WingEntity);
			WingEntity = null;
		}

		if (null == WingEntity)
		{
			WingEntity = BelraVex.BelraVexRoot.Scene.AddActor(file);
			WingEntity.OnLoadResource = OnWingModelLoaded;
			WingEntity.LoadType = BelraVex.UEENTITY_LOAD_TYPE.NO_WAITING;
			WingEntity.StayType = BelraVex.ASSET_STAY_TYPE.SCENE_LIEF;
			if (IsHostPlayer())
			{
				WingEntity.Priority = BelraVex.LOADPRIORITY.HIGHEST;
			}
			else
			{
				WingEntity.Priority = BelraVex.LOADPRIORITY.HIGH;
			}
			WingEntity.Load();
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows either a simple-transform skin or the real skin and records the real one in SkinID.
	/// With real skin 5 and a type-0 transform using skin 9, skin 9 is shown and remembered. When
	/// the transform ends and ShowSkin(5, null) is called, the remembered 9 differs from 5, so skin
	/// 5 is reloaded and the memory is cleared. Nothing is done until the body is loaded.
	/// </summary>
	public void ShowSkin(uint tidSkin, BODY_TRANSFORM_CONFIG transinfo)
	{
		if (null == PlayerEntity || null == PlayerEntity.Model || !PlayerEntity.IsLoaded())
		{
			return;
		}

		// A type-0 transform with no skin of its own falls back to the real skin. It reloads only
		// if an override was showing or the real skin changed.
		if (null != transinfo && 0 == transinfo.transform_type)
		{
			if (transinfo.skin_id > 0)
			{ // simple change shape
				if (transinfo.skin_id != mSimpleChangeShowSkin)
				{
					mSimpleChangeShowSkin = transinfo.skin_id;
					SetModelSkin(mSimpleChangeShowSkin);
				}
			}
			else
			{
				if ((mSimpleChangeShowSkin > 0 && mSimpleChangeShowSkin != tidSkin) || SkinID != tidSkin)
				{
					SetModelSkin(tidSkin);
				}
				mSimpleChangeShowSkin = 0;
			}
		}
		else
		{
			if (mSimpleChangeShowSkin > 0)
			{
				if (mSimpleChangeShowSkin != tidSkin)
				{
					SetModelSkin(tidSkin);
				}
				mSimpleChangeShowSkin = 0;
			}
			else if (SkinID != tidSkin)
			{
				SetModelSkin(tidSkin);
			}
		}

		// SkinID always tracks the real skin passed in, never the transform skin.
		SkinID = tidSkin;

		if (IsHostPlayer() && null != UEGlobal.GetDemoPlayerMan())
		{
			UEGlobal.GetDemoPlayerMan().HostSkinDirty = true;
		}
	}

	/// <summary>
	/// Clearing both hand flags and setting isLoadingEffect happen before the loaded check, so the
	/// enhancement effect is not rebuilt until the new attachers report in. Without a loaded body,
	/// nothing is attached.
	/// </summary>
	public void AttachWeapon(uint tidweapon)
	{
		// 更换武器，外观效果 一起设置
		SetWeaponFinished(null, true);
		isLoadingEffect = true;

		if (null == PlayerEntity || !PlayerEntity.IsLoaded())
		{
			return;
		}
		
		// Clearing the ATTACH flag makes the attach load callback mark it ready again.
		RemoveResReadyFlag(BelraVex.UEMODEL_TYPE.ATTACH);
		EQUIPMENT_ESSENCE equip = UEDataUtil.GetEquipEssence(tidweapon);

		// An unknown weapon id removes both hands and re-evaluates the effect level, so an
		// empty-handed player keeps no weapon effect.
		if (null == equip)
		{
			PlayerEntity.RemoveAttacher("RightHand");
			PlayerEntity.RemoveAttacher("LeftHand");

			ShowWeaponEffect(ChangedShapeConf);
		}
		else
		{
			// Gender 0 selects the male model ids. A missing path for either hand removes that
			// hand's attacher, so one-handed weapons clear a stale left weapon.
			uint weaponid = (Gender == 0) ? equip.file_model_male : equip.file_model_female;
			string path = UEGlobal.GetDataMan().GetPathByID(weaponid);
			if (string.IsNullOrEmpty(path))
			{
				PlayerEntity.RemoveAttacher("RightHand");
			}
			else
			{
				PlayerEntity.EquipAttacher("RightHand", path, "HH_RightHandWeapon", "CC_Weapon");
			}

			weaponid = (Gender == 0) ? equip.file_model_male_l : equip.file_model_female_l;
			path = UEGlobal.GetDataMan().GetPathByID(weaponid);
			if (string.IsNullOrEmpty(path))
			{
				PlayerEntity.RemoveAttacher("LeftHand");
			}
			else
			{
				PlayerEntity.EquipAttacher("LeftHand", path, "HH_LeftHandWeapon", "CC_Weapon");
			}
		}
	}

	/// <summary>
	/// Clearing the SKIN ready flag makes Tick hold the equipment set, mount, wing and servant
	/// until the new skin reports loaded. Every failed lookup (wrong data type, null config, empty
	/// path) applies a null skin instead of keeping the old one.
	/// </summary>
	public void SetModelSkin(uint tidSkin)
	{
		if (null == PlayerEntity || !PlayerEntity.IsLoaded())
		{
			return;
		}

		RemoveResReadyFlag(BelraVex.UEMODEL_TYPE.SKIN);

		DATA_TYPE recvedType;
		SKIN_CONFIG skinconf = UEGlobal.GetDataMan().GetData(tidSkin, ID_SPACE.ID_SPACE_CONFIG, out recvedType) as SKIN_CONFIG;
		if (recvedType != DATA_TYPE.DT_SKIN_CONFIG)
		{
			PlayerEntity.SetModelSkin(null);
			return;
		}

		if (null == skinconf)
		{
			PlayerEntity.SetModelSkin(null);
			return;
		}

		uint skinid = (0 == Gender) ? skinconf.male_model : skinconf.female_model;
		string path = UEGlobal.GetDataMan().GetPathByID(skinid);
		if (string.IsNullOrEmpty(path))
		{
			PlayerEntity.SetModelSkin(null);
			return;
		}

		PlayerEntity.SetModelSkin(path);
	}

	/// <summary>
	/// The weapon slot follows the same override rules as ShowSkin, using mSimpleChangeShowWeapon.
	/// Every other slot is copied from equips into Equips. Returns false only when the body is not
	/// loaded.
	/// </summary>
	public bool ShowEquipments(uint[] equips, BODY_TRANSFORM_CONFIG transinfo)
	{
		if (null == PlayerEntity || null == PlayerEntity.Model || !PlayerEntity.IsLoaded())
		{
			return false;
		}

		// i starts at the weapon slot and is reused afterwards as the loop index over all slots.
		uint i = (int)UEPlayerDef.SLOT_EQUIPMENT.SE_WEAPON;

		if (null != transinfo && 0 == transinfo.transform_type)
		{
			if (transinfo.skin_id > 0)
			{
				if (transinfo.weapon_id != mSimpleChangeShowWeapon)
				{
					mSimpleChangeShowWeapon = transinfo.weapon_id;
					AttachWeapon(mSimpleChangeShowWeapon);
				}
			}
			else
			{
				if ((mSimpleChangeShowWeapon > 0 && mSimpleChangeShowWeapon != equips[i]) || Equips[i] != equips[i])
				{
					AttachWeapon(equips[i]);
				}
				mSimpleChangeShowWeapon = 0;
			}

			if (null != UEGlobal.GetDemoPlayerMan())
			{
				UEGlobal.GetDemoPlayerMan().HostEquipDirty = true;
			}
		}
		else
		{
			if (mSimpleChangeShowWeapon > 0)
			{
				if (mSimpleChangeShowWeapon != equips[i])
				{
					AttachWeapon(equips[i]);
				}
				mSimpleChangeShowWeapon = 0;
			}
			else if (Equips[i] != equips[i])
			{
				AttachWeapon(equips[i]);
			}
		}

		// Equips keeps the real weapon even while a transform weapon is shown.
		if (Equips[i] != equips[i])
		{
			Equips[i] = equips[i];

			if (IsHostPlayer() && null != UEGlobal.GetDemoPlayerMan())
			{
				UEGlobal.GetDemoPlayerMan().HostEquipDirty = true;
			}
		}

		uint mask = 0;

		// The weapon slot is skipped because it was already handled above.
		for (i = 0; i < (uint)UEPlayerDef.SLOT_EQUIPMENT.SE_COUNT; i++)
		{
			if (i == (uint)UEPlayerDef.SLOT_EQUIPMENT.SE_WEAPON)
			{
				continue;
			}

			if (equips[i] != Equips[i])
			{
				Equips[i] = equips[i];
				mask |= (1u << ((int)i & 0x1f));
			}
		}
		return true;
	}

	/// <summary>
	/// Picks the effect level from a type-0 transform with a positive effect_lvl, otherwise from
	/// the server level. Work happens only when the level changes. Both effects are destroyed, and
	/// a texture is re-requested only if its asset name changed. In that case the old callback is
	/// unregistered and the cached texture is nulled, so IsWeaponEnhanceTexResReady waits for the
	/// new one.
	/// </summary>
	protected void ShowWeaponEffect(BODY_TRANSFORM_CONFIG transinfo)
	{
		int lvl = ServerEffectLvl;
		if (null != transinfo && 0 == transinfo.transform_type && transinfo.effect_lvl > 0)
		{
			lvl = transinfo.effect_lvl;
		}

		if (lvl != CurShownEffectLvl)
		{
			CurShownEffectLvl = lvl;
			isLoadingEffect = true;

			if (weaponEnhanceEffectL != null)
			{
				weaponEnhanceEffectL.Destroy();
				weaponEnhanceEffectL = null;
			}

			if (weaponEnhanceEffectR != null)
			{
				weaponEnhanceEffectR.Destroy();
				weaponEnhanceEffectR = null;
			}

			UEWeaponEnhanceConf.WeaponEnhanceSetting setting = UEGlobal.GetWeaponEnhanceSetting(Profession, CurShownEffectLvl); //武器强化特效配置

			if (setting != null)
			{
				string tempStrEffectTex = "Texture&TexForWeapon&" + setting.effectTex;
				string tempStrDistortTex = "Texture&TexForWeapon&" + setting.distortTex;

				if (!weaponEffectTexResName.Equals(tempStrEffectTex))
				{
					BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(weaponEffectTexResName, GetWeaponEffectTexCallBack);
					weaponEffectTex = null;
					weaponEffectTexResName = tempStrEffectTex;
					BelraVex.BelraVexRoot.ResMgr.GetAsset(weaponEffectTexResName, GetWeaponEffectTexCallBack);
				}
				if (!weaponDistortTexResName.Equals(tempStrDistortTex))
				{
					BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(weaponDistortTexResName, GetWeaponDistortTexCallBack);
					weaponDistortTex = null;
					weaponDistortTexResName = tempStrDistortTex;
					BelraVex.BelraVexRoot.ResMgr.GetAsset(weaponDistortTexResName, GetWeaponDistortTexCallBack);
				}
			}

			if (null != UEGlobal.GetDemoPlayerMan())
			{
				UEGlobal.GetDemoPlayerMan().HostEquipDirty = true;
			}
		}
	}

	/// <summary>
	/// Runs for each load type of the body entity. Every call marks its type ready, and ATTACH
	/// calls also record which hand finished. Only a finished ENTITY load goes further.
	/// </summary>
	protected virtual void OnPlayerModelLoaded(BelraVex.UEEntityMessageParam param)
	{
		SetResReadyFlag(param.LoadType);

		if (param.LoadType == UEMODEL_TYPE.ATTACH)
		{
			SetWeaponFinished(param.HangerName);
		}

		if (param.LoadType != UEMODEL_TYPE.ENTITY || null == PlayerEntity || null == PlayerEntity.GameObject)
		{
			return;
		}

		UEPerformance.GetInstance().AddLoadPlayerTime(Name, Time.realtimeSinceStartup - LoadTime);

		if (param.LoadType == UEMODEL_TYPE.ENTITY)
		{
			// Parents the body to the object transform, anchors head text at the NAME node, and
			// re-applies sneaking if that state arrived before the model.
			PlayerEntity.Parent = ObjTransform;
			Transform ntrans = PlayerEntity.GetModelTransform("NAME");
			CreateTextMan(ntrans);
			IsPlayerEntitySet = true;
			if (DoHaveState((ulong)UEDefDef.OBJECT_STATE.OS_SNEAKING))
			{
				SetSneak(true);
			}
		}
		else if (param.LoadType == UEMODEL_TYPE.ATTACH)
		{
			ShowWeaponEffect(ChangedShapeConf);
		}

		// A wing that finished loading before the body is attached here. The blink period is the
		// show plus hide seconds in milliseconds: show 5 and hide 3 give 8000.
		if (WingEntity != null && CurShowWingID > 0 )
		{
			PlayerEntity.AddEntityAttacher("Wing", WingEntity, "HH_shenti", "CC_Spine");
		 
			WING_CONFIG wingconfig = UEDataUtil.GetWingConfig(CurShowWingID);
			
			WingCounter.period = (wingconfig.show_time + wingconfig.hide_time) * 1000;
			WingCounter.Reset(false);
			if (wingconfig.fadeIn_time > 0)
			{
				WingEntity.NoMaterialFade(wingconfig.fadeIn_time * 1000);
				WingFadeIn = true;
				WingFadeOut = false;
			}

			PlayWingAction();
		}

		// Visibility and buff visuals are recomputed because the active entity may have changed.
		UpdateShowEntity();
		RefreshBuffVisual();
	}

	/// <summary>
	/// Waits for a complete ENTITY load of the transformed model, then places it on the object
	/// transform and moves the head text to its NAME node.
	/// </summary>
	protected virtual void OnChangedModelLoaded(BelraVex.UEEntityMessageParam param)
	{
		if (param.LoadType != UEMODEL_TYPE.ENTITY || null == ChangedEntity || null == ChangedEntity.GameObject)
		{
			return;
		}

		if (!param.IsAllLoaded)
		{
			return;
		}

		ChangedEntity.GameObject.transform.parent = ObjTransform;
		ChangedEntity.GameObject.transform.position = ObjTransform.position;
		ChangedEntity.GameObject.transform.rotation = ObjTransform.rotation;

		Transform ntrans = ChangedEntity.GetModelTransform("NAME");
		CreateTextMan(ntrans);

		UpdateShowEntity();

		// A transformed model loaded for path movement starts the path actions, or cancels the
		// path model if the path was already ended (tid 0 or index -1). An ordinary transform just
		// stands.
		if (mPathMoveModelType == (int)UEPlayerDef.PATH_MOVE_MODEL.PM_CHANGE)
		{
			if (PathMoveTID == 0 || PathMoveIndex == -1)
			{
				SetPathMoveModel(0, null);
			}
			else
			{
				StartPathMoveActions();
			}
		}
		else
		{
			PlayStandAction();
		}

		RefreshBuffVisual();
	}

	/// <summary>
	/// Ride-up is played first and stand is queued normally after it. Neither call restarts an
	/// action that is already playing.
	/// </summary>
	public virtual void PlayMountAction( bool rideinsight)
	{
		if (rideinsight)
		{
			PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_RIDE_UP, false, false, 0f, 1f);
		}

		PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_STAND, false, false, 0f, 1f);
	}
	
	/// <summary>
	/// Loops the wing fly action from the start at normal speed. It does nothing without a wing
	/// entity or action names.
	/// </summary>
	public virtual void PlayWingAction()
	{
		if ( WingEntity != null && UEGlobal.GetActionNames() != null )
		{
			UEActionParam param = new UEActionParam( UEGlobal.GetActionNames().GetWingAct(UEPlayerDef.WING_ACTION.WINGACT_FLY));
			param.playTime = 0;
			param.restart = false;
			param.clipTime = 0;
			param.playSpeed = 1;
			WingEntity.PlayAction(param);
		}
	}

	/// <summary>
	/// Needs a fully loaded mount and a loaded body. Ground normal is used when the mount config's
	/// stand type is NST_FLY. The body is hung on the mount's Rider hanger and the mount is
	/// parented to the object.
	/// </summary>
	protected virtual void OnMountModelLoaded(BelraVex.UEEntityMessageParam param)
	{
		if (param.LoadType != UEMODEL_TYPE.ENTITY || null == MountEntity || null == MountEntity.GameObject 
			|| null == PlayerEntity || !PlayerEntity.IsLoaded())
		{
			return;
		}

		if (!param.IsAllLoaded)
		{
			return;
		}
		MOUNT_CONFIG mountconf = UEDataUtil.GetMountConfig(MountID);
		if (null == mountconf)
		{
			return;
		}
		SetUseGroundNormal( mountconf!=null&&(UENPCDef.NPC_STAND_TYPE)mountconf.stand_type == UENPCDef.NPC_STAND_TYPE.NST_FLY);
		SetDestObjScale(1.0f);

		MountEntity.AddEntityAttacher("Rider", PlayerEntity, "HH_Ride", "CC_Ride");
		MountEntity.Parent = ObjTransform;

		// Only a mount that appears in sight fades in over 1000 ms.
		if (mRideOnInSight)
		{
			MountEntity.Fade(1000);
		}

		UpdateShowEntity();
		PlayMountAction(mRideOnInSight);
		RefreshBuffVisual();
	}

	/// <summary>
	/// Attaches the wing to the body's spine hanger and restarts its blink cycle and fade-in from
	/// the config. OnPlayerModelLoaded covers the opposite load order.
	/// </summary>
	protected virtual void OnWingModelLoaded(BelraVex.UEEntityMessageParam param)
	{
		if (param.LoadType != UEMODEL_TYPE.ENTITY || null == WingEntity || null == WingEntity.GameObject
		   || null == PlayerEntity || !PlayerEntity.IsLoaded())
		{
			return;
		}

		if (WingEntity == null)
		{
			return;
		}
		PlayerEntity.AddEntityAttacher("Wing", WingEntity, "HH_shenti", "CC_Spine");

		WING_CONFIG wingconfig = UEDataUtil.GetWingConfig(CurShowWingID);

		if( null != wingconfig )
		{
			WingCounter.period = (wingconfig.show_time + wingconfig.hide_time) * 1000;
			WingCounter.Reset(false);
			if (wingconfig.fadeIn_time > 0)
			{
				WingEntity.NoMaterialFade(wingconfig.fadeIn_time * 1000);
				WingFadeIn = true;
				WingFadeOut = false;
			}
		}
		UpdateShowEntity();
		PlayWingAction();
	}

	/// <summary>
	/// PathMoveType 1 stands the body on the vehicle's Stander hanger. Any other type seats it on
	/// the Rider hanger.
	/// </summary>
	protected virtual void OnPathMoveModelLoaded(BelraVex.UEEntityMessageParam param)
	{
		if (param.LoadType != UEMODEL_TYPE.ENTITY || null == PathMoveEntity || null == PathMoveEntity.GameObject || null == PlayerEntity || !PlayerEntity.IsLoaded())
		{
			return;
		}

		SetDestObjScale(1.0f);

		if (PathMoveType == 1)
		{
			PathMoveEntity.AddEntityAttacher("Stander", PlayerEntity, "HH_Stand", "CC_Stand");
		}
		else
		{
			PathMoveEntity.AddEntityAttacher("Rider", PlayerEntity, "HH_Ride", "CC_Ride");
		}

		PathMoveEntity.Parent = ObjTransform;

		// A path that ended while the model was loading (tid 0 or index -1) removes the model
		// right away.
		if (PathMoveTID == 0 || PathMoveIndex == -1)
		{
			SetPathMoveModel(0, null);
		}
		else
		{
			StartPathMoveActions();
		}
		UpdateShowEntity();
		RefreshBuffVisual();
	}
	#endregion

	public override bool IsDead()
	{
		return DoHaveState((ulong)UEDefDef.OBJECT_STATE.OS_DEAD);
	}

	/// <summary>
	/// Virtual so that subclasses can react to camp changes.
	/// </summary>
	protected virtual void SetCampMask(uint mask)
	{
		mCampMask = mask;
	}

	/// <summary>
	/// PP_OPTICS needs both hands loaded. Every other profession needs only the right hand.
	/// </summary>
	private bool IsWeaponLoaded()
	{
		if (!(Profession == (int)UEPlayerDef.PlayerProfession.PP_OPTICS))
		{
			return RightweaponLoaded;
		}
		else
		{
			return RightweaponLoaded && LeftWeaponLoaded;
		}
	}

	/// <summary>
	/// reset clears both hands. Otherwise the hanger name sets the matching hand, and an empty name
	/// is logged and ignored.
	/// </summary>
	private void SetWeaponFinished(string weaponHanger, bool reset = false)
	{
		if (reset)
		{
			RightweaponLoaded = false;
			LeftWeaponLoaded = false;
		}
		else
		{
			if (string.IsNullOrEmpty(weaponHanger))
			{
				UELogMan.LogError("weapon hanger is null?");
				return;
			}
			if (weaponHanger.Equals("RightHand"))
			{
				RightweaponLoaded = true;
			}
			if (weaponHanger.Equals("LeftHand"))
			{
				LeftWeaponLoaded = true;               
			}
		}
	}

	/// <summary>
	/// Outputs the hand attachers. Non-optics professions need only a right weapon and leave left
	/// null. Optics needs both. Returns false when the body is not loaded.
	/// </summary>
	public bool GetWeaponAttacher(out GameObject left, out GameObject right)
	{
		left = null;
		right = null;

		if (null == PlayerEntity || !PlayerEntity.IsLoaded())
		{
			return false;
		}

		right = PlayerEntity.GetModelAttacher("RightHand") as GameObject;

		if (Profession != (int)UEPlayerDef.PlayerProfession.PP_OPTICS)
		{
			return (null != right);
		}

		left = PlayerEntity.GetModelAttacher("LeftHand") as GameObject;
		return (null != left && null != right);
	}

	/// <summary>
	/// Per-frame driver. Pending changes are applied in dependency order: skin after the body,
	/// equipment after the skin, then transforms and the weapon effect, binding, mount, wing and
	/// servant. deltime is in milliseconds.
	/// </summary>
	public override void Tick(uint deltime)
    {
		base.Tick(deltime);
		CalculateDist();
		if (effectCnt != null && !effectCnt.IsFull())
			effectCnt.IncCounter(deltime);
		TickBuff(deltime);

		if (null == PlayerEntity)
		{
			return;
		}

        // The pending skin waits while the player is invisible, unless the FUNC_SIMPLIFY_SKEME_1
        // switch is off.
        if (IsResReady(BelraVex.UEMODEL_TYPE.ENTITY) && (Visible  || !UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_SIMPLIFY_SKEME_1))  )
		{
			// base shape changes 
			if (mNewSkinID > 0)
			{
				ShowSkin(mNewSkinID, ChangedShapeConf);
				mNewSkinID = 0;
			}
		}

		//show weapon and wings belongs to skin
		if (IsResReady(BelraVex.UEMODEL_TYPE.SKIN) && mNewEquipMask > 0)
		{
			if (IsHostPlayer() )
			{
				UELogMan.LogMsg(string.Format("Host Show Equipment, weapon {0}", mNewEquips[(int)UEPlayerDef.SLOT_EQUIPMENT.SE_WEAPON]));
			}
			
			ShowEquipments(mNewEquips, ChangedShapeConf);
			// The mask is cleared whatever ShowEquipments returns, so the set is applied at most
			// once.
			mNewEquipMask = 0;
		}

		if (weaponEnhanceEffectR != null)
		{
			weaponEnhanceEffectR.Update();
		}
		if (weaponEnhanceEffectL != null)
		{
			weaponEnhanceEffectL.Update();
		}

		// Type 1 loads a whole replacement model. Type 0 re-applies skin, equipment, effect and
		// wing through SimpleChangeShape. The pending id is cleared either way.
		if (mShapeTidToChange > 0 && null != PlayerEntity && IsResReady(UEMODEL_TYPE.ENTITY))
		{
			if (null != ChangedShapeConf)
			{
				if (1 == ChangedShapeConf.transform_type)
				{
					string ChangedShape = UEGlobal.GetDataMan().GetPathByID(ChangedShapeConf.whole_trans_model);
					LoadChangedModel(ChangedShape);
				}
				else if (0 == ChangedShapeConf.transform_type)
				{
					SimpleChangeShape(ChangedShapeConf);
				}
			}
			mShapeTidToChange = 0;
		}

		// 两个外观都好了
		GameObject lh, rh;
		// Builds the enhancement effect only after isLoadingEffect is set, no material change is
		// active, the profession's weapon hands are loaded, both textures are present and the
		// attachers exist. If any check fails, it retries next tick.
		if (isLoadingEffect && null != PlayerEntity&& !PlayerEntity.MaterialMan.IsInMaterialActive()&& IsWeaponLoaded()&& IsWeaponEnhanceTexResReady()&& GetWeaponAttacher(out lh, out rh))
		{

			UEWeaponEnhanceConf.WeaponEnhanceSetting setting = UEGlobal.GetWeaponEnhanceSetting(Profession, CurShownEffectLvl);

			if (null != setting)
			{
				if (null != lh)
				{
					UEPlayerUtil.HandelWeaponEnhanceData(lh, Profession, weaponEffectTex, weaponDistortTex, setting, CurShownEffectLvl, ref weaponEnhanceEffectL);
				}
				if (null != rh)
				{
					UEPlayerUtil.HandelWeaponEnhanceData(rh, Profession, weaponEffectTex, weaponDistortTex, setting, CurShownEffectLvl, ref weaponEnhanceEffectR);
				}
			}

			isLoadingEffect = false;
			// Rebuilding the effect is followed by a re-applied scale so that it matches the body.
			OnObjScaleChanged();
		}

		// BindBuddy returns false until both bodies are loaded, so the hug request is retried
		// every tick until then.
		if (mCandBindBuddyID > 0 && BindBuddy(mCandBindBuddyID))
		{
			mCandBindBuddyID = 0;
			mCandBindMode = UEPlayerDef.BIND_MODE.BIND_NONE;
		}

		if (mCandidateMountID > 0 && IsResReady(BelraVex.UEMODEL_TYPE.SKIN))
		{
			LoadMountModel(mCandidateMountID);
			mCandidateMountID = 0;
		}

		// Wing blinking runs only on ticks where no wing load is pending.
		if ( mCandidateWingID > 0 && IsResReady(UEMODEL_TYPE.SKIN))
		{
			LoadWingModel( mCandidateWingID );
			mCandidateWingID = 0;
		}
		else if ( WingEntity != null && WingEntity.IsLoaded())
		{
			WING_CONFIG wingconfig = UEDataUtil.GetWingConfig(CurShowWingID);
			if (wingconfig != null && WingCounter != null)
			{// blink, hide_time 0 means always shown
				// Example with show 5 and hide 3: out of combat the period is 8000 ms and fade-out
				// starts after 5000. In combat the period becomes 16000 and fade-out starts after
				// 2500. The counter advances by the global tick time, not deltime.
				if (wingconfig.hide_time > 0)
				{
					uint temp = 0;
					if (Fighting)
					{
						temp = wingconfig.show_time * 1000 / 2;
						WingCounter.period = (wingconfig.show_time + wingconfig.hide_time) * 1000 * 2;
					}
					else
					{
						temp = wingconfig.show_time * 1000;
						WingCounter.period = (wingconfig.show_time + wingconfig.hide_time) * 1000;
					}

					if (!WingCounter.IsFull())
					{
						WingCounter.IncCounter(UEGlobal.GetTickTime());
						if (WingCounter.counter > temp && wingconfig.fadeOut_time > 0 && !WingFadeOut)
						{	//ready to disappear, fade out
							WingEntity.NoMaterialFade(wingconfig.fadeOut_time * 1000, false);
							WingFadeOut = true;
							WingFadeIn = false;
						}
					}
					else
					{ // start another time wing period
						// At the end of a cycle the wing is made visible, fades in if it was not
						// already fading in, and replays its fly action.
						WingCounter.Reset(false);
						WingEntity.Visible = true;
						//fadein
						if (wingconfig.fadeIn_time > 0 && !WingFadeIn)
						{
							WingEntity.NoMaterialFade(wingconfig.fadeIn_time * 1000);
							WingFadeIn = true;
							WingFadeOut = false;
						}
						
						PlayWingAction();
					}
				}
			}
		}

		// The existing servant is kept when its shape id matches. Otherwise it is released and a
		// new one is created, then the shape is applied.
		if (mCandServantShapeID > 0 && IsResReady(BelraVex.UEMODEL_TYPE.SKIN))
		{
			if (null != Servant)
			{
				if (null == Servant.ShapeConf || Servant.ShapeConf.id != mCandServantShapeID)
				{
					Servant.Release();
					Servant = null;
				}
			}
			if (null == Servant)
			{
				Servant = new UEServant();
			}
			Servant.SetServant(mCandServantShapeID, this);
			mCandServantShapeID = 0;
		}

		if (null != Servant)
		{
			Servant.Tick(deltime);
		}
		if (null != Following)
		{
			Following.Tick(deltime);
		}

		// Visible players within 20 units of the host are registered as shadow casters every tick.
		if (DistToHost <= 20 && Visible && null != PlayerMan && null != PlayerMan.masterWorld)
		{
            PlayerMan.masterWorld.AddShadowCaster(this);
		}
    }

	/// <summary>
	/// A transformed entity replaces everything else: it takes the visibility, while the body,
	/// mount, path-move and wing entities are hidden. Without one, they all follow Visible.
	/// </summary>
	protected override void UpdateShowEntity()
	{
		base.UpdateShowEntity();

		bool show = true;
		bool visible = Visible;

		if (null != ChangedEntity)
		{
			ChangedEntity.Visible = visible;
			show = false;
		}

		show = show && visible;
		if (null != PlayerEntity)
		{
			PlayerEntity.Visible = show;
		}

		if (null != MountEntity)
		{
			MountEntity.Visible = show;
		}

		if (null != PathMoveEntity)
		{
			PathMoveEntity.Visible = show;
		}

		if (null != WingEntity)
		{
			// The wing is hidden while in its fade-out phase. This keeps it hidden during the
			// hidden part of the blink cycle.
			WingEntity.Visible = show && !WingFadeOut;
		}
	}

	/// <summary>
	/// A hugging player carries its buddy to the same position. The AABB is then recentred with its
	/// bottom at the feet: pos (0,0,0) gives center (0,0.9,0).
	/// </summary>
	public override void SetPos(Vector3 pos)
	{
		base.SetPos(pos);
		if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUG)
		{
			UEPlayer boy = PlayerMan != null ? PlayerMan.GetPlayer(BindBuddyID) : null;
			if (null != boy)
			{
				boy.SetPos(pos);
			}
		}

		PlayerAABB.Center = pos + PlayerAABB.Extents.y * Vector3.up;
		PlayerAABB.CompleteMinsMaxs();
	}

	/// <summary>
	/// A hugging player turns its buddy with it.
	/// </summary>
	public override void SetDir(Vector3 dir, Vector3 up)
	{
		base.SetDir(dir, up);
		if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUG)
		{
			UEPlayer boy = PlayerMan != null ? PlayerMan.GetPlayer(BindBuddyID) : null;
			if (null != boy)
			{
				boy.SetDir(dir, up);
			}
		}
	}

	/// <summary>
	/// Never reports hits on the host player, or on a body that is not fully loaded. The body is
	/// tested first, and the mount only when the body missed. Each hit replaces the result only if
	/// it is nearer than traceRt.hitDist, and both record this player's CID.
	/// </summary>
	public override bool RayTrace(UERayTrace traceInfo)
	{
		bool ret = false;
		bool havekill = false;
		if (IsHostPlayer())
		{
			return false;
		}

		if (null == PlayerEntity || PlayerEntity.ResStatus != BelraVex.ResStatus.OK)
		{
			return false;
		}

		float temp = 0;
		if (PlayerEntity.IntersectRay(traceInfo, out temp) && temp < traceInfo.traceRt.hitDist)
		{
			traceInfo.traceRt.objectID = CID;
			traceInfo.traceRt.hitEntity = ((int)UEPlayerDef.SCENE_ENTITY_TYPE.PLAYER);
			traceInfo.traceRt.hitDist = temp;
			ret = true;
			havekill = true;
		}
		if (null != MountEntity && !havekill && MountEntity.IntersectRay(traceInfo, out temp) && temp < traceInfo.traceRt.hitDist)
		{
			traceInfo.traceRt.objectID = CID;
			traceInfo.traceRt.hitEntity = ((int)UEPlayerDef.SCENE_ENTITY_TYPE.PLAYER);
			traceInfo.traceRt.hitDist = temp;
			ret = true;
		}
		return ret;
	}

	/// <summary>
	/// Plays an action on the entity that is showing. A loaded transformed model plays the mapped
	/// NPC action and returns, leaving the body untouched. Otherwise a path-move or mount entity
	/// plays the mapped mount action, and the body plays the player action named for the ride state
	/// and bind mode. A hugging player then repeats the action on its buddy.
	/// </summary>
	public void PlayAction(UEPlayerDef.PLAYER_ACTION act, bool queue = false, bool restart = false, float clipsec = 0.0f, float speedratio = 1.0f)
	{
		bool showeffect = true;

		if (null != ChangedEntity && ChangedEntity.IsLoaded())
		{
			UENPCDef.NPC_ACTION npcact = UEGlobal.GetActionNames().GetPlayerToNPCAtcion(act);
			string actname = (npcact != UENPCDef.NPC_ACTION.ACT_INVALID) ? UEGlobal.GetActionNames().GetNPCActionName(npcact) : null;

			if (!string.IsNullOrEmpty(actname))
			{
				// Without restart, an action that is already playing only has its speed changed,
				// so movement can be rescaled without restarting the clip.
				if (false == restart && ChangedEntity.IsActionPlaying(actname))
				{
					ChangedEntity.ResetActionAnimSpeed(actname, speedratio);
				}
				else
				{
					UEActionParam param = new UEActionParam(actname);
					param.playTime = 0;
					param.restart = restart;
					param.clipTime = clipsec;
					param.playSpeed = speedratio;
					param.showeffect = showeffect;
					UEObjectUtil.EntityPlayQueueAction(ChangedEntity, param, queue);
				}
			}
			return;
		}

		if (null == PlayerEntity || !PlayerEntity.IsLoaded())
		{
			return;
		}

		// The path-move vehicle always gets a new action request, with no speed-only shortcut. It
		// takes precedence over the mount.
		if (null != PathMoveEntity && PathMoveEntity.IsLoaded())
		{
			UENPCDef.NPC_ACTION npcact = UEGlobal.GetActionNames().GetPlayerToMountAtcion(act);
			string actname = (npcact != UENPCDef.NPC_ACTION.ACT_INVALID) ? UEGlobal.GetActionNames().GetNPCActionName(npcact) : null;

			if (!string.IsNullOrEmpty(actname))
			{
				UEActionParam param = new UEActionParam(actname);
				param.playTime = 0;
				param.restart = restart;
				param.clipTime = clipsec;
				param.playSpeed = speedratio;
				param.showeffect = showeffect;
				UEObjectUtil.EntityPlayQueueAction(PathMoveEntity, param, queue);
			}
		}
		else if (MountID > 0 && null != MountEntity && MountEntity.IsLoaded())
		{
			UENPCDef.NPC_ACTION npcact = UEGlobal.GetActionNames().GetPlayerToMountAtcion(act);
			string actname = (npcact != UENPCDef.NPC_ACTION.ACT_INVALID) ? UEGlobal.GetActionNames().GetNPCActionName(npcact) : null;

			if (!string.IsNullOrEmpty(actname))
			{
				if (false == restart && MountEntity.IsActionPlaying(actname))
				{
					MountEntity.ResetActionAnimSpeed(actname, speedratio);
				}
				else
				{
					UEActionParam param = new UEActionParam(actname);
					param.playTime = 0;
					param.restart = restart;
					param.clipTime = clipsec;
					param.playSpeed = speedratio;
					param.showeffect = showeffect;
					UEObjectUtil.EntityPlayQueueAction(MountEntity, param, queue);
				}
			}
		}

		// rideon depends only on a loaded mount entity, not on the path-move vehicle.
		bool rideon = (null != MountEntity && MountEntity.IsLoaded());
		string plyactname = UEGlobal.GetActionNames().GetPlayerActionName(act, rideon, BindMode);

		if (!string.IsNullOrEmpty(plyactname))
		{
			if (false == restart && PlayerEntity.IsActionPlaying(plyactname))
			{
				PlayerEntity.ResetActionAnimSpeed(plyactname, speedratio);
			}
			else
			{
				UEActionParam param = new UEActionParam(plyactname);
				param.playTime = 0;
				param.restart = restart;
				param.clipTime = clipsec;
				param.playSpeed = speedratio;
				param.showeffect = showeffect;

				// A hugged player's action hides the role's effects.
				if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
				{
					param.hideroleeffect = true;
				}
				UEObjectUtil.EntityPlayQueueAction(PlayerEntity, param, queue);
				SyncWeaponAction(param, queue);
			}
		}

		if (BindBuddyID != 0 && BindMode == UEPlayerDef.BIND_MODE.BIND_HUG)
		{
			UEPlayer boy = PlayerMan != null ? PlayerMan.GetPlayer(BindBuddyID) : null;
			if (null == boy)
			{
				return;
			}

			// Stand on the buddy first clears its move layer, so a running clip does not override
			// the stand. The buddy is in BIND_HUGGED mode, so the call does not propagate further.
			if (UEPlayerDef.PLAYER_ACTION.ACT_STAND == act)
			{ // stand cover move action
				boy.StopLayerAction(BelraVex.UEACTIONLAYER.MOVE_LAYER);
			}
			boy.PlayAction(act, queue, restart, clipsec, speedratio);
		}
	}

	/// <summary>
	/// Stops the action on the transformed model only when one is loaded. Otherwise it stops the
	/// mapped mount action and then the body action named for the ride state.
	/// </summary>
	public void StopAction(UEPlayerDef.PLAYER_ACTION act)
	{
		if (null != ChangedEntity && ChangedEntity.IsLoaded())
		{
			UENPCDef.NPC_ACTION npcact = UEGlobal.GetActionNames().GetPlayerToNPCAtcion(act);
			string actname = (npcact != UENPCDef.NPC_ACTION.ACT_INVALID) ? UEGlobal.GetActionNames().GetNPCActionName(npcact) : null;

			if (!string.IsNullOrEmpty(actname))
			{
				ChangedEntity.StopActionByName(actname);
			}
			return;
		}

		bool rideon = false;
		if (null != MountEntity && MountEntity.IsLoaded())
		{
			rideon = true;
			UENPCDef.NPC_ACTION npcact = UEGlobal.GetActionNames().GetPlayerToMountAtcion(act);
			string actname = (npcact != UENPCDef.NPC_ACTION.ACT_INVALID) ? UEGlobal.GetActionNames().GetNPCActionName(npcact) : null;

			if (!string.IsNullOrEmpty(actname))
			{
				MountEntity.StopActionByName(actname);
			}
		}

		string plyactname = UEGlobal.GetActionNames().GetPlayerActionName(act, rideon, BindMode);
		if (!string.IsNullOrEmpty(plyactname) && null != PlayerEntity)
		{
			PlayerEntity.StopActionByName(plyactname);
		}
	}

	/// <summary>
	/// Layer stops go to the active entity chosen by GetActiveEntity.
	/// </summary>
	public override void StopLayerAction(BelraVex.UEACTIONLAYER layer)
	{
		UEActorEntity entity = GetActiveEntity();
		if (null == entity)
		{
			return;
		}
		entity.StopChannelAction(layer);
	}

	public override void StopAllLayerAction()
	{
		UEActorEntity entity = GetActiveEntity();
		if (null == entity)
		{
			return;
		}
		entity.StopAllChannelAction();
	}

	public override void StopActionExceptDeath()
	{
		UEActorEntity entity = GetActiveEntity();
		if (null == entity)
		{
			return;
		}
		entity.StopChannelExceptDeath();
	}

	/// <summary>
	/// Only PP_OPTICS weapons animate. Each hand attacher that is an actor entity replays the
	/// body's action parameters. A speed-only change is used only when not restarting, the speed is
	/// positive and the same action is already running.
	/// </summary>
	private void SyncWeaponAction(BelraVex.UEActionParam param, bool queue = false)
	{
		if ((int)UEPlayerDef.PlayerProfession.PP_OPTICS != Profession)
		{
			return;
		}
		if (null == PlayerEntity || !PlayerEntity.IsLoaded())
		{
			return;
		}

		bool playing = param.playSpeed > 0;
		BelraVex.UEActorEntity rh = PlayerEntity.GetModelAttacher("RightHand") as UEActorEntity;
		if (null != rh)
		{
			if (false == param.restart && playing && rh.IsActionPlaying(param.actName))
			{
				rh.ResetActionAnimSpeed(param.actName, param.playSpeed);
			}
			else
			{
				UEObjectUtil.EntityPlayQueueAction(rh, param, queue);
			}
		}

		BelraVex.UEActorEntity lh = PlayerEntity.GetModelAttacher("LeftHand") as UEActorEntity;
		if (null != lh)
		{
			if (false == param.restart && playing && lh.IsActionPlaying(param.actName))
			{
				lh.ResetActionAnimSpeed(param.actName, param.playSpeed);
			}
			else
			{
				UEObjectUtil.EntityPlayQueueAction(lh, param, queue);
			}
		}
	}

	/// <summary>
	/// Returns -1 when the target, the path or the active entity is missing. Otherwise it returns
	/// what the entity's attack playback returns.
	/// </summary>
	public int PlayAtt(string attPath, BelraVex.UEEntity target)
	{
		if (null == target || string.IsNullOrEmpty(attPath))
		{
			return -1;
		}

		UEActorEntity entity = GetActiveEntity();
		if (null == entity)
		{
			return -1;
		}

		UEActionParam param = new UEActionParam(attPath);
		param.playTime = 0;
		param.restart = true;
		param.targetentityid = target.ID;

		param.shakecamera = IsHostPlayer();
		param.effectlv = (BelraVex.EffectLV)GetEffectLvl();
		param.showeffect = CanShowSkillEffect();
		param.hidehiteffect = !CanShowHitEffect();

		return entity.PlayAttackActionByName(param);
	}

	/// <summary>
	/// The first skill action unpauses effectCnt, which starts the low-end delay window in
	/// CanShowSkillEffect.
	/// </summary>
	public override void PlaySkillAction(string actname, bool restart = false, int time = 0, SkillATTParam att = null)
	{
		UEActorEntity entity = GetActiveEntity();
		if (null == entity)
		{
			return;
		}

		if (effectCnt != null && effectCnt.pause)
			effectCnt.pause = false;

		UEActionParam param = new UEActionParam(actname);
		param.playTime = time;
		param.restart = restart;
		// Without an attack parameter, the target id is 0 and the target position is the origin.
		param.targetentityid = (null != att) ? att.GetTargetID() : 0;
		param.targetPos = (null != att) ? att.targetPos : Vector3.zero;

		param.shakecamera = IsHostPlayer();

		param.effectlv = (BelraVex.EffectLV)GetEffectLvl();

		param.showeffect = CanShowSkillEffect();
		param.hidehiteffect = !CanShowHitEffect();

		UEObjectUtil.EntityPlayQueueAction(entity, param);

		SyncWeaponAction(param);
	}

	/// <summary>
	/// Only the host player at ACT_MID or ACT_HIGH gets NORMAL effects. Other players, other
	/// settings and a missing config all give LESS.
	/// </summary>
	private int GetEffectLvl()
	{
		UEConfig cfg = UEGlobal.GetConfig();
		if (null == cfg)
		{
			return (int)BelraVex.EffectLV.LESS;
		}

		if (IsHostPlayer())
		{
			switch (cfg.SysSet.GeneralLevel)
			{
				case (int)GENERAL_EFFECT_LEVEL.ACT_LOW:
					{ // con
						return (int)BelraVex.EffectLV.LESS;
					}
				case (int)GENERAL_EFFECT_LEVEL.ACT_MID:
				case (int)GENERAL_EFFECT_LEVEL.ACT_HIGH:
					{ // fine & high
						return (int)BelraVex.EffectLV.NORMAL;
					}
				default:
					{
						break;
					}
			}
		}
		else
		{
			return (int)BelraVex.EffectLV.LESS;
		}

		return (int)BelraVex.EffectLV.LESS;
	}

	/// <summary>
	/// Hit effects need visibility, a config, fast mode off, and either the host player or the
	/// ACT_HIGH setting or above.
	/// </summary>
	private bool CanShowHitEffect()
	{
		if (!Visible) return false; //不可见不做特效处理
		UEConfig cfg = UEGlobal.GetConfig();
		if (null == cfg)
		{
			return false;
		}

		if (cfg.SysSet.FastMode)
		{ // fast mode
			return false;
		}

		if (!IsHostPlayer() && cfg.SysSet.GeneralLevel < (int)GENERAL_EFFECT_LEVEL.ACT_HIGH)
		{ // unsupport platform or setting low
			return false;
		}

		return true;
	}

	/// <summary>
	/// Only other players on low-end devices are limited. Their effects are hidden while the player
	/// manager or map is missing, while effectCnt is still filling, or when the map holds more
	/// players than the limit. With the default limit of 10, a map of 12 players hides them.
	/// </summary>
	private bool CanShowSkillEffect()
	{
		if (!Visible) return false; //不可见不做特效处理

		bool showEffect = true;

		if (UEGlobal.IsLowLevelDevice()) // low level device
		{
			if (IsElsePlayer())
			{
				UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
				int maxShowNum = 10;     // default value

				UESystemSettingConfig xmlConfig = UEXmlConfigMan.GetInstance().GetConfig<UESystemSettingConfig>(UEXmlConfigMan.ConfigType.SystemSetting);
				if (xmlConfig != null)
				{
					maxShowNum = xmlConfig.mLowLevelSetting.maxShowEffectPlayerNum;
				}
				//现有玩家数量大于maxShowNum 限制一些玩家不播放特效
				if (playerMan == null || playerMan.GetMapPlayer() == null || !effectCnt.IsFull() || playerMan.GetMapPlayer().Count > maxShowNum)
				{
					showEffect = false;
				}
			}
		}

		return showEffect;
	}

	/// <summary>
	/// Preview variant: uses PREVIEW effect level, leaves showeffect and hit flags at their
	/// defaults and does not start effectCnt.
	/// </summary>
	public void PlayPreviewSkillAction(string actname, bool restart = false, int time = 0, SkillATTParam att = null)
	{
		UEActorEntity entity = GetActiveEntity();
		if (null == entity)
		{
			return;
		}

		UEActionParam param = new UEActionParam(actname);
		param.playTime = time;
		param.restart = restart;
		param.targetentityid = (null != att) ? att.GetTargetID() : 0;
		param.targetPos = (null != att) ? att.targetPos : Vector3.zero;
		param.shakecamera = IsHostPlayer();
		param.effectlv = BelraVex.EffectLV.PREVIEW;

		UEObjectUtil.EntityPlayQueueAction(entity, param);

		SyncWeaponAction(param);
	}

	/// <summary>
	/// The dying or fighting stand is chosen only while weapon attachers exist. Otherwise it is
	/// plain stand. On revive, revive restarts and stand is queued after it.
	/// </summary>
	public void PlayStandAction(bool born = false, bool revive = false)
	{
		UEPlayerDef.PLAYER_ACTION stand = UEPlayerDef.PLAYER_ACTION.ACT_STAND;
		// stand when weapon hangout
		GameObject lh, rh;

		if (GetWeaponAttacher(out lh, out rh))
		{
			if (IsDying())
			{
				stand = UEPlayerDef.PLAYER_ACTION.ACT_DYING_STAND;
			}
			else if (ShouldPlayFightingAction())
			{
				stand = (IsFloating() ? UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_STAND : UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_STAND);
			}
		}

		if (revive)
		{
			PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_REVIVE, false, true);
			PlayAction(stand, true);
		}
		else
		{
			PlayAction(stand);
		}
	}

	/// <summary>
	/// Mounted players always use ACT_RUN. Unarmed players use the common run. Dying and fighting
	/// states pick their own run sets.
	/// </summary>
	public void PlayMoveAction(Vector3 moveDir, float playSpeed = 1.0f)
	{

		UEPlayerDef.PLAYER_ACTION move = UEPlayerDef.PLAYER_ACTION.ACT_RUN;

		if (MountID == 0)
		{
			GameObject lh, rh;
			if (!GetWeaponAttacher(out lh, out rh))
			{
				move = UEPlayerDef.PLAYER_ACTION.ACT_COMMON_RUN;
			}
			else if (LockingFace)
			{ // strafe
				// While the face is locked, the angle between facing and move direction picks the
				// strafe clip: under 30° forward, over 150° backward, otherwise right or left by
				// the sign of the dot product with the right vector. A 90° move along the right
				// vector gives the R clip. A locked face that is neither dying nor fighting keeps
				// ACT_RUN.
				float radian = Vector3.Angle(GetDir(), moveDir);
				if (IsDying())
				{
					if (radian < 30.0f)
					{
						move = UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_F;
					}
					else if (radian > 150.0f)
					{
						move = UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_B;
					}
					else if (Vector3.Dot(GetRight(), moveDir) > 0.0f)
					{
						move = UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_R;
					}
					else
					{
						move = UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_L;
					}
				}
				else if (ShouldPlayFightingAction())
				{
					if (IsFloating())
					{
						if (radian < 30.0f)
						{
							move = UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_F;
						}
						else if (radian > 150.0f)
						{
							move = UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_B;
						}
						else if (Vector3.Dot(GetRight(), moveDir) > 0.0f)
						{
							move = UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_R;
						}
						else
						{
							move = UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_L;
						}
					}
					else
					{
						if (radian < 30.0f)
						{
							move = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_F;
						}
						else if (radian > 150.0f)
						{
							move = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_B;
						}
						else if (Vector3.Dot(GetRight(), moveDir) > 0.0f)
						{
							move = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_R;
						}
						else
						{
							move = UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_L;
						}
					}
				}
			}
			else if (IsDying())
			{
				move = (ShouldPlayFightingAction() ? UEPlayerDef.PLAYER_ACTION.ACT_DYING_FIGHT_RUN_F : UEPlayerDef.PLAYER_ACTION.ACT_DYING_RUN);
			}
			else if (ShouldPlayFightingAction())
			{
				move = (IsFloating() ? UEPlayerDef.PLAYER_ACTION.ACT_FLOAT_FIGHT_RUN_F : UEPlayerDef.PLAYER_ACTION.ACT_FIGHT_RUN_F);
			}
		}
		PlayAction(move, false, false, 0f, playSpeed);
	}

	/// <summary>
	/// Plays the special path-move action only when the mode changes, so calling it every tick does
	/// not restart the clip.
	/// </summary>
	public void PlaySpecialPathMoveAction(BelraVex.SPECIAL_MOVE spmove)
	{
		if (mSpeicalPathMoveFlag == spmove)
		{
			return;
		}
		UEPlayerDef.PLAYER_ACTION act = UEGlobal.GetActionNames().GetSpecialPathMoveAction(spmove);
		PlayAction(act, false, false, 0.0f, 1.0f);
		mSpeicalPathMoveFlag = spmove;
	}

	#region virtual
	/// <summary>
	/// Unbinding comes first, while the body still exists, because BindBuddy needs a loaded body.
	/// Then servant and following, the texture callbacks and assets, the effects and all five
	/// entities are released before the base object.
	/// </summary>
	public override void Release()
	{
		if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUG)
		{
			BindBuddy(0); // unbind boy
		}

		if (null != Servant)
		{
			Servant.Release();
			Servant = null;
		}
		if (null != Following)
		{
			Following.Release();
			Following = null;
		}


		// destory weapon effect
		// 特效贴图释放
		weaponEffectTex = null;
		weaponDistortTex = null;

		if (!string.IsNullOrEmpty(weaponEffectTexResName))
		{
			BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(weaponEffectTexResName, GetWeaponEffectTexCallBack);
			BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(weaponEffectTexResName);
			weaponEffectTexResName = string.Empty;
		}

		if (!string.IsNullOrEmpty(weaponDistortTexResName))
		{
			BelraVex.BelraVexRoot.ResMgr.ReleaseAssetCallback(weaponDistortTexResName, GetWeaponDistortTexCallBack);
			BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(weaponDistortTexResName);
			weaponDistortTexResName = string.Empty;
		}

		weaponEffectTexResName = string.Empty;
		weaponDistortTexResName = string.Empty;

		//特效释放
		if (weaponEnhanceEffectL != null)
		{
			weaponEnhanceEffectL.Destroy();
		}
		if (weaponEnhanceEffectR != null)
		{
			weaponEnhanceEffectR.Destroy();
		}

		if (BelraVex.BelraVexRoot.Scene != null)
		{
			BelraVex.BelraVexRoot.Scene.DelEntity(MountEntity);
			BelraVex.BelraVexRoot.Scene.DelEntity(PlayerEntity);
			BelraVex.BelraVexRoot.Scene.DelEntity(ChangedEntity);
			BelraVex.BelraVexRoot.Scene.DelEntity(PathMoveEntity);
			BelraVex.BelraVexRoot.Scene.DelEntity(WingEntity);
		}
		MountEntity = null;
		PlayerEntity = null;
		ChangedEntity = null;
		PathMoveEntity = null;
		WingEntity = null;

		IsPlayerEntitySet = false;

		base.Release();
	}
	#endregion

	#region 增益状态显示
	/// <summary>
	/// Without a loaded body the new list is only stored, and RefreshBuffVisual applies it after a
	/// later load. Otherwise ids that appear only in the new list are added, ids that appear only
	/// in the old list are removed, and material effects follow the new list. Ids without a visual
	/// config are skipped.
	/// </summary>
	public void SetNewBuffVisualStates(List<byte> newState)
	{
		if (newState == null)
			return;
		if (IsResReady(BelraVex.UEMODEL_TYPE.ENTITY))
		{
			for (int i = 0; i < newState.Count; i++)
			{
				if (!BuffVisualStates.Contains(newState[i]))
				{
					UEBuffVisual buffVisual = UEBuffVisualConfig.GetBuffVisualById(newState[i]);
					if (buffVisual == null)
						continue;
					HandleBuffVisualChange(buffVisual, true);
				}
			}
			for (int i = 0; i < BuffVisualStates.Count; i++)
			{
				if (!newState.Contains(BuffVisualStates[i]))
				{
					UEBuffVisual buffVisual = UEBuffVisualConfig.GetBuffVisualById(BuffVisualStates[i]);
					if (buffVisual == null)
						continue;
					HandleBuffVisualChange(buffVisual, false);
				}
			}
			UEObjectUtil.SetMatEffect(newState, this);
		}
		BuffVisualStates = newState;
	}

	/// <summary>
	/// Adding puts the effect on the transformed model or the body, never on a mount. Any earlier
	/// effect or action stored under the same id is removed first, so one entry per id remains.
	/// Action-only visuals are stored with gfxID 0.
	/// </summary>
	private void HandleBuffVisualChange(UEBuffVisual buffVisual, bool isAdd)
	{
		if (buffVisual == null)
			return;
		if (isAdd)
		{
			BelraVex.UEActorEntity entityShow = GetBuffVisualEntity();
			if (entityShow == null)
				return;
			if (!string.IsNullOrEmpty(buffVisual.effectName))
			{
				BelraVex.EffectParam eff = new BelraVex.EffectParam();
				eff.Name = buffVisual.effectName;
				eff.BindPoint = buffVisual.bindPoint;
				eff.FollowBindPoint = buffVisual.isFollow;
				long effID = entityShow.AddEffect(eff);

				BuffVisualGFX buffEff;
				if (DictBuffVisual.TryGetValue(buffVisual.id, out buffEff))
				{
					// 如果之前已经有同id的特效，在这里先抹掉之前的效果
					if (buffEff.entity != null)
					{
						buffEff.entity.RemoveEffect(buffEff.gfxID);
					}
					if (!string.IsNullOrEmpty(buffVisual.actName) && buffEff.entity != null)
					{
						buffEff.entity.StopActionByName(buffVisual.actName);
					}
					DictBuffVisual.Remove(buffVisual.id);
				}
				UEObject.BuffVisualGFX newBuffEff = new UEObject.BuffVisualGFX();
				newBuffEff.entity = entityShow;
				newBuffEff.gfxID = effID;
				DictBuffVisual.Add(buffVisual.id, newBuffEff);
			}
			if (!string.IsNullOrEmpty(buffVisual.actName))
			{
				PlaySkillAction(buffVisual.actName, true, buffVisual.actDuration);
				if (!DictBuffVisual.ContainsKey(buffVisual.id))
				{
					UEObject.BuffVisualGFX newBuffEff = new UEObject.BuffVisualGFX();
					newBuffEff.entity = entityShow;
					newBuffEff.gfxID = 0;
					DictBuffVisual.Add(buffVisual.id, newBuffEff);
				}
			}

			// Buff scaling applies only while the player is unbound, unmounted and not
			// path-moving.
			if (buffVisual.setScale != 1.0f && BindMode == UEPlayerDef.BIND_MODE.BIND_NONE && MountID == 0 && PathMoveTID == 0)
			{
				SetDestObjScale(buffVisual.setScale,500);
			}
		}
		else
		{
			BuffVisualGFX buffEff;
			if (DictBuffVisual.TryGetValue(buffVisual.id, out buffEff))
			{
				if (buffEff.entity != null)
				{
					buffEff.entity.RemoveEffect(buffEff.gfxID);
				}
				if (!string.IsNullOrEmpty(buffVisual.actName) && buffEff.entity != null)
				{
					buffEff.entity.StopActionByName(buffVisual.actName);
				}
				DictBuffVisual.Remove(buffVisual.id);
			}
			// Removal restores scale 1 whenever the visual has a non-1 scale, whatever the bind or
			// mount state.
			if (buffVisual.setScale != 1.0f)
			{
				SetDestObjScale(1f,500);
			}
		}
	}
	#endregion
	#region 伤害飘字（种类）显示
	/// <summary>
	/// The skill type is chosen only when flags equals GP_DAMAGE_SKILL exactly. The other flags are
	/// tested bit by bit, so CRIT|MISS gives the critical and missed bubble bits together.
	/// </summary>
	public virtual void Damaged(long idFrom, int nDamage, UENetDef.GP_DAMAGE_FLAG flags)
	{
		UEBubbleDecalList.BUBBLE_TYPE type = UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_UNKNOWN;
		if (flags == UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_SKILL)
		{
			type |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_SKILL_DAMAGE;
		}
		if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_CRIT) != 0)
		{
			type |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_CRITICAL_STRIKE;
		}
		if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_MISS) != 0)
		{
			type |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HITMISSED;
		}
		if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_IMMUNE) != 0)
		{
			type |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_IMMUNE;
		}
		if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_INVINCIBLE) != 0)
		{
			type |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_INVINCIBLE;
		}
		if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_PIERCE) != 0)
		{
			type |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_PIERCE;
		}
		AddBubbleText(type, nDamage.ToString(), idFrom);
	}

	/// <summary>
	/// Non-positive heals are ignored. Heal text is anchored at the NAME node with debuff 0.
	/// </summary>
	public virtual void Healed(long idFrom, int healLife)
	{
		if (healLife <= 0)
		{
			return;
		}

		AddBubbleText(UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HEAL, healLife.ToString(), -1, 0);
	}

	/// <summary>
	/// A negative idFrom anchors the text on this player: at the footsteps node when it equals
	/// BUBBLE_FROM_FOOT, at the NAME node otherwise. A non-negative id uses the hang point nearest
	/// the source object. Each case falls back to GetPos.
	/// </summary>
	public void AddBubbleText(UEBubbleDecalList.BUBBLE_TYPE bubbleType, string content, long idFrom = -1, int debuff = -1)
	{
		Vector3 popPos = GetPos();
		if (idFrom < 0)
		{
			if (PlayerEntity != null)
			{
				UnityEngine.Transform hangPt;
				if (idFrom == (int)UEPlayerDef.BUBBLE_PARAM.BUBBLE_FROM_FOOT)
				{
					hangPt = PlayerEntity.GetModelTransform("Bip001 Footsteps");
				}
				else
				{
					hangPt = PlayerEntity.GetModelTransform("NAME");
				}
				if (hangPt != null)
				{
					popPos = hangPt.position;
				}
			}
		}
		else
		{
			UEObject obj = UEGlobal.GetObj(idFrom);
			if (null != obj)
			{
				UnityEngine.Transform hangPt = (null != PlayerEntity) ? PlayerEntity.GetNearestBJHangPoint(obj.GetPos()) : null;
				popPos = (null != hangPt) ? hangPt.position : GetPos();
			}
		}

		UEBubbleDecalList.BubbleArg arg = new UEBubbleDecalList.BubbleArg();
		arg._type = bubbleType;
		arg._content = content;
		arg._col = GetBubbleTextColor(bubbleType);
		arg._pos = popPos;
		arg._scale = 0.5f;
		arg._idFrom = idFrom;
		arg.debuff = debuff;
		UEBubbleDecalMan.GetInstance().ShowBubbleDecal(arg);
	}

	protected virtual Color GetBubbleTextColor(UEBubbleDecalList.BUBBLE_TYPE type)
	{
		return Color.red;
	}
	#endregion
	
	public override bool IsDying()
	{
		return DoHaveState((ulong)UEDefDef.OBJECT_STATE.OS_DYING);
	}

	public bool IsFloating()
	{
		return DoHaveState((ulong)UEDefDef.OBJECT_STATE.OS_FLOATING);
	}

	public bool IsInLeagueWarState()
	{
		return DoHaveState((ulong)UEDefDef.OBJECT_STATE.OS_INLEAGUEWAR);
	}
	#region 救助动作控制
	/// <summary>
	/// When the cure counter fills, it is dropped, so later calls do nothing until a new counter is
	/// set.
	/// </summary>
	public void UpdateCureCounter(uint deltime)
	{
		if (null != CureParam && null != CureParam.cureCnt)
		{
			CureParam.cureCnt.IncCounter(deltime);
			if (CureParam.cureCnt.IsFull())
			{
				CureParam.cureCnt = null;
			}
		}
	}
	
	public virtual void SetBeingCured(long idDoctor, uint time = 4000)
	{
		CureParam.isBeingCured = true;
		CureParam.idDoctorPlayer = idDoctor;
	}

	/// <summary>
	/// Faces the dying player for the given time and plays the curing action.
	/// </summary>
	public virtual void SetCuringDying(long idDying, uint time = 4000)
	{
		CureParam.isCuringOther = true;
		CureParam.idDyingPlayer = idDying;
		LockFaceTo(idDying, time);

		PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_CURING);
	}

	/// <summary>
	/// Clears the dying bit locally and resets both cure roles.
	/// </summary>
	public virtual void StopBeingCured()
	{
		States &= ~(ulong)(UEDefDef.OBJECT_STATE.OS_DYING);
		CureParam.Reset();
	}

	public virtual void StopCuringDying()
	{
		LockFaceTo(0, 0);
		CureParam.Reset();
		StopAction(UEPlayerDef.PLAYER_ACTION.ACT_CURING);
	}
	#endregion
	#region OJB操作
	/// <summary>
	/// Priority order is transformed model, then path-move vehicle, then mount, then body. Only
	/// loaded entities count. excluderide skips the vehicle and the mount but not the transformed
	/// model.
	/// </summary>
	public override UEActorEntity GetActiveEntity(bool excluderide = false)
	{
		UEActorEntity entity = PlayerEntity;

		if (null != ChangedEntity && ChangedEntity.IsLoaded())
		{
			entity = ChangedEntity;
		}
		else if (!excluderide)
		{
			if (null != PathMoveEntity && PathMoveEntity.IsLoaded())
			{
				entity = PathMoveEntity;
			}
			else
			{
				if (null != MountEntity && MountEntity.IsLoaded())
				{
					entity = MountEntity;
				}
			}
		}

		return entity;
	}

	/// <summary>
	/// Buff effects go on the transformed model or the body, never on a vehicle or mount.
	/// </summary>
	public UEActorEntity GetBuffVisualEntity()
	{
		UEActorEntity entity = PlayerEntity;

		if (null != ChangedEntity && ChangedEntity.IsLoaded())
		{
			entity = ChangedEntity;
		}
		return entity;
	}
	
	/// <summary>
	/// Ids are -1 when no doctor or dying player is involved. cureCnt is null when no cure timer
	/// runs.
	/// </summary>
	public class CURE_RELATE_PARAM
	{
		public bool isBeingCured;
		public long idDoctorPlayer;
		public bool isCuringOther;
		public long idDyingPlayer;
		public UECounter cureCnt;

		public CURE_RELATE_PARAM()
		{
			Reset();
		}

		public void Reset()
		{
			isBeingCured = false;
			idDoctorPlayer = -1;
			isCuringOther = false;
			idDyingPlayer = -1;
			cureCnt = null;
		}
	}
	#endregion
	#region 采集
	/// <summary>
	/// cntStart is created once with a 1000 ms period. Reset only rewinds it, so the same counter
	/// is reused.
	/// </summary>
	public class GATHER_PARAM
	{
		public bool isGathering;
		public long midGathering;
		public long midToGather;
		public UECounter cntStart;

		public string GatherActionName;
		
		public GATHER_PARAM()
		{
			cntStart = new UECounter();
			cntStart.period = 1000;
			Reset();
		}

		public void Reset()
		{
			GatherActionName = string.Empty;
			isGathering = false;
			midGathering = 0;
			midToGather = 0;
			cntStart.Reset(false);
		}
	}

	/// <summary>
	/// Records the gather target and faces it. The gather animation plays only when unmounted: the
	/// default gather action when no skill name is given, otherwise the named skill.
	/// </summary>
	public virtual void StartGatherOperation(long mid, uint time = 2000, string actionSkill = "")
	{
		GatherParam.GatherActionName = actionSkill;
		GatherParam.isGathering = true;
		GatherParam.midGathering = mid;
		GatherParam.midToGather = 0;
		LockFaceTo(mid, time);

		if (MountID == 0)
		{
			if (GatherParam.GatherActionName == string.Empty || GatherParam.GatherActionName == null)
			{
				PlayAction(UEPlayerDef.PLAYER_ACTION.ACT_GATHER);
			}
			else
			{
				PlaySkillAction(actionSkill);
			}
		}
	}

	/// <summary>
	/// Stops whichever action StartGatherOperation used, by name or as ACT_GATHER, then clears the
	/// gather state. It does nothing without a body.
	/// </summary>
	public virtual void StopGatherOperation()
	{
		if (null == PlayerEntity)
		{
			return;
		}

		if (GatherParam.GatherActionName != string.Empty && GatherParam.GatherActionName != null)
		{
			PlayerEntity.StopActionByName(GatherParam.GatherActionName);
		}
		else
		{
			StopAction(UEPlayerDef.PLAYER_ACTION.ACT_GATHER);
		}
		GatherParam.Reset();
	}

	/// <summary>
	/// 暂时和StopGatherOperation一致
	/// </summary>
	public virtual void EndGatherOperation()
	{
		if (null == PlayerEntity)
		{
			return;
		}

		if (GatherParam.GatherActionName != string.Empty && GatherParam.GatherActionName != null)
		{
			PlayerEntity.StopActionByName(GatherParam.GatherActionName);
		}
		else
		{
			StopAction(UEPlayerDef.PLAYER_ACTION.ACT_GATHER);
		}
		GatherParam.Reset();
	}
	#endregion
	#region buff
	/// <summary>
	/// Only counts buff timers down. Paused or missing counters are skipped, and nothing is removed
	/// here.
	/// </summary>
	private void TickBuff(uint deltime)
	{
		if (null != mLstBuffInfo)
		{
			for (int i = 0; i < mLstBuffInfo.Count; i++)
			{
				BuffInfo buff = mLstBuffInfo[i];
				if (null != buff && null != buff.buffCounter && !buff.buffCounter.pause) // 计数器存在
				{ // counter up, move remove operation to ui
					buff.buffCounter.DecCounter(deltime);
				}
			}
		}
	}

	/// <summary>
	/// A bubble appears only when the buff has both an effect text and a buff definition. The
	/// definition's debuff value is passed on.
	/// </summary>
	public void OnBuffTakeEffect(ushort buffId)
	{
		string bubbleString = UEBuff.GetBuffTakeEffectDesById(buffId);
		SkillExpTypes.SKILL_BUFF skillBuff = UEBuff.GetBuffById(buffId);
		if (!string.IsNullOrEmpty(bubbleString) && null != skillBuff)
		{
			AddBubbleText(UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_BUFF, bubbleString, -1, skillBuff.debuff);
		}
	}

	/// <summary>
	/// Invincible hits also make the active entity flash invincible for 0.3.
	/// </summary>
	public void OnFightBubbleNotify(UENetDef.GP_DAMAGE_FLAG flags)
	{
		UEBubbleDecalList.BUBBLE_TYPE type = UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_UNKNOWN;
		if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_IMMUNE) != 0)
		{
			type |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_IMMUNE;
		}
		if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_INVINCIBLE) != 0)
		{
			type |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_INVINCIBLE;
			BelraVex.UEActorEntity entity = GetActiveEntity();
			if (entity != null)
			{
				entity.Invincible(0.3f);
			}
		}

		if ((flags & UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_MISS) != 0)
		{
			type |= UEBubbleDecalList.BUBBLE_TYPE.BUBBLE_HITMISSED;
		}

		AddBubbleText(type, string.Empty);
	}

	/// <summary>
	/// Linear search. GetBuffInfo returns the first entry with the id, or null when none matches.
	/// </summary>
	public bool DoHaveBuff(uint buffId)
	{
		if (null == mLstBuffInfo)
		{
			return false;
		}
		for (int i = 0; i < mLstBuffInfo.Count; i++)
		{
			if (mLstBuffInfo[i].id == buffId)
			{
				return true;
			}
		}
		return false;
	}

	public BuffInfo GetBuffInfo(uint buffId)
	{
		if (null == mLstBuffInfo)
		{
			return null;
		}
		for (int i = 0; i < mLstBuffInfo.Count; i++)
		{
			if (mLstBuffInfo[i].id == buffId)
			{
				return mLstBuffInfo[i];
			}
		}
		return null;
	}
	#endregion
	/// <summary>
	/// Writes the horizontal vector to the selected target, not normalized. dir is left unchanged
	/// when there is no target.
	/// </summary>
	public override void GetHDirToSelTarget(ref Vector3 dir)
	{
		UEObject tar = UEGlobal.GetObject(GetSelTarget());
		if (null != tar)
		{
			Vector3 diff = tar.GetPos() - GetPos();
			diff.y = 0;
			dir = diff;
		}
	}

	/// <summary>
	/// Body scale follows the object scale only while the body is the active entity.
	/// </summary>
	protected override void OnObjScaleChanged()
	{
		base.OnObjScaleChanged();
		if (null == PlayerEntity || GetActiveEntity() != PlayerEntity)
		{
			return;
		}

		PlayerEntity.Scale = GetObjScale() * Vector3.one;
	}
	#region 变身
	/// <summary>
	/// Requesting the current transform returns after the base call. Leaving a transform first
	/// restores the head text on the body, turns ground normal off, and either deletes the whole
	/// model or re-applies normal looks. The new id is then recorded for Tick to load, and the
	/// transformed bit and config are updated.
	/// </summary>
	public override void ChangeShape(uint tid)
	{

		base.ChangeShape(tid);

		if (null != ChangedShapeConf && ChangedShapeConf.id == tid)
		{
			return; // 目标相同
		}

		if (null != ChangedShapeConf && 0 == tid)
		{ // 从变身恢复时，先处理当前姿态
			Transform ntrans = null;
			if (null != PlayerEntity)
			{
				ntrans = PlayerEntity.GetModelTransform("NAME");
				CreateTextMan(ntrans);
			}

			UseGroundNormal = false;

            if (1 == ChangedShapeConf.transform_type)
			{
				BelraVex.BelraVexRoot.Scene.DelEntity(ChangedEntity);
				ChangedEntity = null;
				PlayStandAction();
			}
			else if (0 == ChangedShapeConf.transform_type)
			{
				SimpleChangeShape(null);
			}
			UpdateShowEntity();
		}

		// A change from one transform to another skips the revert branch. Tick replaces the model
		// when it consumes this id.
		mShapeTidToChange = tid;

		if (tid > 0)
		{
			States |= (ulong)UEDefDef.OBJECT_STATE.OS_TRANSFORMED;

			DATA_TYPE recvedType;
			ChangedShapeConf = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out recvedType) as BODY_TRANSFORM_CONFIG;
		}
		else
		{
			States &= ~(ulong)UEDefDef.OBJECT_STATE.OS_TRANSFORMED;
			ChangedShapeConf = null;
		}

		RefreshBuffVisual();
	}
	#endregion

	/// <summary>
	/// change shape without any other operation
	/// </summary>
	/// <param name="conf"></param>
	public void SimpleChangeShape(BODY_TRANSFORM_CONFIG conf)
	{
		uint skin = SkinID;
		if (!Visible && mNewSkinID > 0)
		{
			skin = mNewSkinID;
		}
		SetNewSkin(skin);

		if (!Visible)
		{
			for (int i = 0; i < Equips.Length; i++)
			{
				mNewEquips[i] = ((mNewEquipMask > 0) ? mNewEquips[i] : Equips[i]);
			}
		}
		mNewEquipMask = UInt32.MaxValue;

		if (IsHostPlayer())
		{
			UELogMan.LogMsg(string.Format("Host Simple Change Shape, mask {0}", mNewEquipMask));
		}

		ShowWeaponEffect(conf);

		SetWing(WingID, conf);
	}
	/// <summary>
	/// The name is shown only when RenameTime is non-zero. The caste text is added only for castes
	/// above 1, and the league name shows only when the league has a non-empty name.
	/// </summary>
	protected override void TickPateText()
	{
		base.TickPateText();
		if ( null != HeadDlgMan )
		{
			HeadDlgMan.SetText( UEHeadDlgMan.HeadDlgType.Name, Name );

			if ( RenameTime == 0 )
			{
				HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Name, false);
			}
			else
			{
				HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Name, true);
			}

			if (UEGlobal.GetConfig().DebugSet.showID)
			{
                HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.ID, "ID:" + CID);
			}
			//增加显示帮派信息
			if (mLeague != null && !string.IsNullOrEmpty(mLeague.GetName()) )
			{
				string tempString = string.Empty;
				if ((int)LeagueCaste > 1)
                {
	                UELeagueUtils.FormatCasteName(out tempString, (int)LeagueCaste);
                }
                string tempFormatString = string.Format(UEGlobal.GetString("LEAGUE_NAME_FORMAT"), mLeague.GetName(), tempString);
	            HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.LeagueName, tempFormatString);
                HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.LeagueName, GetLeagueNameColor());
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.LeagueName, true);
            }
            else
            {
                HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.LeagueName, false);
			}

			//增加显示称号信息
			if( mTitleInfo != null )
			{
				HeadDlgMan.SetTitleID( UEHeadDlgMan.HeadDlgType.PlayerTitle, mTitleInfo.id, CID );
				HeadDlgMan.SetShow( UEHeadDlgMan.HeadDlgType.PlayerTitle, true );
			}
			else
			{
				HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.PlayerTitle, false);
			}
		}

		TickHeadTeamFlag();
	}

	/// <summary>
	/// Uses the attacker color for the occupying league that holds the attacker slot, the defender
	/// color for any other occupying league, and the default color otherwise.
	/// </summary>
	public virtual Color32 GetLeagueNameColor()
	{
		if (mLeague != null && UEGlobal.IsLeagueOccupation(mLeague.m_id) )
		{
			if (UEGlobal.GetOccupationLeagueID(UEGlobal.LEAGUE_OCCU_ATTACKER) == mLeague.m_id)
			{
				return UEUtility.GetLeagueNameColor((int) UEUtility.NAME_COLOR_SCHEME.NAME_COLOR_ATTACKER);
			}
			else
			{
				return UEUtility.GetLeagueNameColor((int) UEUtility.NAME_COLOR_SCHEME.NAME_COLOR_DEFENDER);
			}
		}
		return UEUtility.GetLeagueNameColor((int) UEUtility.NAME_COLOR_SCHEME.NAME_COLOR_OTHER);
	}

	/// <summary>
	/// Tears down the previous path model by its type: deletes the transformed model, or detaches
	/// and deletes the vehicle and re-parents the body. Then it loads the new one. If a PM_CHANGE
	/// model was removed and no new PM_CHANGE model replaces it, an active whole-model transform is
	/// reloaded, so the player returns to that transform.
	/// </summary>
	private void SetPathMoveModel(int type, string path)
	{
		if (type == mPathMoveModelType && path == mPathMoveModelPath)
		{
			return;
		}

		mLastPathMoveAct = UEPlayerDef.PLAYER_ACTION.ACT_INVALID;

		bool changenpcshape = false;
		if (mPathMoveModelType == (int)UEPlayerDef.PATH_MOVE_MODEL.PM_CHANGE)
		{
			if (null != ChangedEntity)
			{
				BelraVex.BelraVexRoot.Scene.DelEntity(ChangedEntity);
				ChangedEntity = null;
				mPathMoveChangeShape = false;
				changenpcshape = true;
			}
		}
		else if (mPathMoveModelType == (int)UEPlayerDef.PATH_MOVE_MODEL.PM_RIDE)
		{
			if (null != PathMoveEntity)
			{
				if (PathMoveEntity.IsLoaded() && null != PlayerEntity)
				{
					if (PathMoveType == 1)
					{
						PathMoveEntity.DettachEntityHanger("Stander");
					}
					else
					{
						PathMoveEntity.DettachEntityHanger("Rider");
					}
					PlayerEntity.Parent = ObjTransform;
				}

				BelraVex.BelraVexRoot.Scene.DelEntity(PathMoveEntity);
				PathMoveEntity = null;
			}
		}

		mPathMoveModelType = type;
		mPathMoveModelPath = path;

		if (mPathMoveModelType != 0 && !string.IsNullOrEmpty(mPathMoveModelPath))
		{
			if (mPathMoveModelType == (int)UEPlayerDef.PATH_MOVE_MODEL.PM_CHANGE)
			{
				LoadChangedModel(mPathMoveModelPath);
				mPathMoveChangeShape = true;
				changenpcshape = false;

			}
			else if ((int)UEPlayerDef.PATH_MOVE_MODEL.PM_RIDE == mPathMoveModelType)
			{
				if (null == PathMoveEntity)
				{
					PathMoveEntity = BelraVex.BelraVexRoot.Scene.AddActor("PathMoveEntity");
				}

				PathMoveEntity.OnLoadResource = OnPathMoveModelLoaded;
				PathMoveEntity.PathName = mPathMoveModelPath;
				PathMoveEntity.Load();
			}
		}

		if (changenpcshape && null != ChangedShapeConf && 1 == ChangedShapeConf.transform_type)
		{
			string ChangedShape = UEGlobal.GetDataMan().GetPathByID(ChangedShapeConf.whole_trans_model);
			LoadChangedModel(ChangedShape);
		}
	}

	/// <summary>
	/// Accepts check-point indexes 0 to 4 with a valid config. Anything else clears the path state
	/// and models. move_env becomes PathMoveType, which picks the Stander or Rider hanger.
	/// </summary>
	public virtual bool SetPathMove(uint tid, int idx)
	{
		PATH_MOVE_CONFIG pmConf = UEDataUtil.GetPathMoveConfig(tid);
		if (null == pmConf || idx < 0 || idx >= 5)
		{
			PathMoveTID = 0;
			mSpeicalPathMoveFlag = BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;
			SetPathMoveModel(0, null);
			return false;
		}

		PathMoveIndex = idx;
		PathMoveTID = tid;

		PathMoveType = pmConf.check_points[idx].move_env;

		string modelPath = UEGlobal.GetDataMan().GetPathByID(pmConf.check_points[idx].path_move_model);
		SetPathMoveModel(pmConf.check_points[idx].model_use_type, modelPath);

		return true;
	}

	/// <summary>
	/// Tid 0 has no config, so SetPathMove takes its reset branch.
	/// </summary>
	public virtual void OnEndPathMove()
	{
		// player should be back in guard... or waiting for next direction...
		SetPathMove(0, -1);
	}

	/// <summary>
	/// After checking that the needed models are loaded, it only clears the special-move flag, so
	/// the next PlaySpecialPathMoveAction plays even an unchanged mode.
	/// </summary>
	private void StartPathMoveActions()
	{
		if (mLastPathMoveAct != UEPlayerDef.PLAYER_ACTION.ACT_INVALID)
		{
			return;
		}

		if (mPathMoveModelType == (int)UEPlayerDef.PATH_MOVE_MODEL.PM_CHANGE)
		{
			if (null == ChangedEntity || !ChangedEntity.IsLoaded())
			{
				return;
			}
		}
		else if (mPathMoveModelType == (int)UEPlayerDef.PATH_MOVE_MODEL.PM_RIDE)
		{
			if (null == PlayerEntity || !PlayerEntity.IsLoaded() || null == PathMoveEntity || !PathMoveEntity.IsLoaded())
			{
				return;
			}
		}
		mSpeicalPathMoveFlag = BelraVex.SPECIAL_MOVE.SPECIAL_PM_NONE;
	}

	/// <summary>
	/// Lean is asin of the vertical component, clamped to ±45°. A move direction with y = 0.5 gives
	/// a lean of 30°. Facing uses only the horizontal part.
	/// </summary>
	public void StartPathMovePose(Vector3 movedir)
	{
		float yaw = UEUtility.Vector3ToYaw(movedir);
		UEUtility.ClampYaw(ref yaw);

		PathMoveLean = Mathf.Asin(movedir.y);
		if (PathMoveLean < BelraVex.UEMathUtil.DegreeToRadian(-45.0f))
		{
			PathMoveLean = BelraVex.UEMathUtil.DegreeToRadian(-45.0f);
		}
		else if (PathMoveLean > BelraVex.UEMathUtil.DegreeToRadian(45.0f))
		{
			PathMoveLean = BelraVex.UEMathUtil.DegreeToRadian(45.0f);
		}

		Vector3 hdir = movedir;
		hdir.y = 0;
		hdir.Normalize();

		SetDir(hdir);

		StartPathMoveActions();
	}

	public void TickPathMoveGround(Vector3 pushdir, BelraVex.SPECIAL_MOVE spmove)
	{
		SetDestDir(pushdir, 100);

		PlaySpecialPathMoveAction(spmove);
	}

	/// <summary>
	/// Banks the body during flight. Lean eases toward asin(y), clamped to ±45° with under 3°
	/// treated as 0, at 0.25 rad per second. A 100 ms tick moves it 0.025 rad. The body direction
	/// and up vector are rotated by the lean around the horizontal side axis.
	/// </summary>
	public void TickPathMoveFlyPose(uint deltime, Vector3 dir, BelraVex.SPECIAL_MOVE spmove)
	{
		float dsec = deltime * 0.001f;
		Vector3 hm = dir;
		hm.Normalize();

		Vector3 hmnor = hm;
		Vector3 hupnor = Vector3.up;

		hmnor.y = 0;
		hmnor.Normalize();

		float yaw = UEUtility.Vector3ToYaw(GetDir());
		UEUtility.ClampYaw(ref yaw);
		float pitch = UEUtility.Vector3ToYaw(hm);
		UEUtility.ClampYaw(ref pitch);

		// yaw
		float yawdiff = yaw - pitch;
		UEUtility.ClampYaw(ref yawdiff);

		float yawdiffAbs = yawdiff;
		if (yawdiff < 0)
		{
			yawdiffAbs = -yawdiff;
		}

		float yawdiffActual = 0;

		float yawspeed = 0.5f; // degree/ms
		yawdiffActual = yawspeed * yawdiffAbs;
		yawdiffActual = (yawdiffActual < 20) ? 20 : ((yawdiffActual > 360) ? 360 : yawdiffActual);

		float lean = Mathf.Asin(hm.y);
		BelraVex.UEMathUtil.Clamp(ref lean, BelraVex.UEMathUtil.DegreeToRadian(-45.0f), BelraVex.UEMathUtil.DegreeToRadian(45.0f));

		if (Mathf.Abs(lean) < BelraVex.UEMathUtil.DegreeToRadian(3.0f))
		{ // omit small degree
			lean = 0;
		}

		if (Mathf.Abs(lean - PathMoveLean) > BelraVex.UEMathUtil.DegreeToRadian(0.5f))
		{
			PathMoveLean += ((lean - PathMoveLean > 0) ? 0.25f : -0.25f) * dsec;
		}
		else
		{
			PathMoveLean = lean;
		}

		if (Mathf.Abs(PathMoveLean) > BelraVex.UEMathUtil.DegreeToRadian(0.1f))
		{
			Vector3 cross = Vector3.Cross(hmnor, Vector3.up);
			Quaternion quat = Quaternion.AngleAxis(BelraVex.UEMathUtil.RadianToDegree(PathMoveLean), cross);

			hmnor = quat * hmnor;
			hupnor = quat * hupnor;
		}
		else
		{
			hupnor = Vector3.up;
		}

		// body to exceed path move direction
		bool pathMoveDirNeedPush = false;    // indicate if we need to push body to path move direction
		bool pathMoveDirPushDown = false;    // indict push time
		// A push is needed when facing and the move direction differ by more than about 1. The
		// sign of the cross product with up sets the push direction.
		if (Vector3.Dot(hm, GetDir()) < 0.99999f && yawdiffAbs > 1.0f)
		{ // move forward
			pathMoveDirNeedPush = true;
			Vector3 cross = Vector3.Cross(hm, GetDir());
			cross.Normalize();
			if (Vector3.Dot(cross, Vector3.up) > 0)
			{ // anticlockwise 
				pathMoveDirPushDown = true;
			}
		}

		// With the yaw difference capped at 20, the push speed is difference/10, floored at 0.15.
		// A difference of 10 with a 100 ms tick gives rs = 80° in radians × 0.1 × 1 ≈ 0.14 rad.
		// With no push, the pitch returns toward 0 by rs and snaps to 0 inside ±rs.
		yawdiffAbs = (yawdiffAbs >= 20) ? 20 : yawdiffAbs;
		yawspeed = (yawdiffAbs / 10.0f);
		BelraVex.UEMathUtil.ClampFloor<float>(ref yawspeed, 0.15f);

		float rs = BelraVex.UEMathUtil.DegreeToRadian(80.0f) * dsec * yawspeed;
		if (pathMoveDirNeedPush)
		{
			if (pathMoveDirPushDown)
			{
				PathMovePushPitch += rs;
			}
			else
			{
				PathMovePushPitch -= rs;
			}
		}
		else if (PathMovePushPitch > rs)
		{
			PathMovePushPitch -= rs;
		}
		else if (PathMovePushPitch < -rs)
		{
			PathMovePushPitch += rs;
		}
		else
		{
			PathMovePushPitch = 0;
		}

		// The push pitch is capped at ±40°. Only values above 1° roll the up vector around the
		// move direction.
		float maxpitch = BelraVex.UEMathUtil.DegreeToRadian(40.0f);
		if (PathMovePushPitch < -maxpitch)
		{
			PathMovePushPitch = -maxpitch;
		}
		else if (PathMovePushPitch > maxpitch)
		{
			PathMovePushPitch = maxpitch;
		}

		if (Mathf.Abs(PathMovePushPitch) > BelraVex.UEMathUtil.DegreeToRadian(1.0f))
		{
			hupnor = Quaternion.AngleAxis(BelraVex.UEMathUtil.RadianToDegree(PathMovePushPitch), hmnor) * hupnor;
		}

		hmnor.Normalize();
		SetDestDir(hmnor, hupnor, 100);

		PlaySpecialPathMoveAction(spmove);
	}

	public void OnPathMoveFailedAction()
	{
	}

	/// <summary>
	/// Picks one displayable CONTROL buff: highest priority wins, and on a tie the longer
	/// persistTime wins. The first found stays on a full tie. The buff cell is hidden when none
	/// qualifies, but still receives the null choice.
	/// </summary>
	public void UpdateShowControlBuff(List<BuffInfo> lstbuff)
	{
		BuffInfo smBuff = null;
		for (int i = 0; i < lstbuff.Count; i++)
		{
			if (null == lstbuff[i] || !lstbuff[i].CanBuffDisplay())
			{
				continue;
			}

			if (lstbuff[i].BuffType != BuffInfo.BUFF_TYPE.CONTROL)
			{
				continue;
			}

			if (null == smBuff)
			{
				smBuff = lstbuff[i];
			}
			else if (lstbuff[i].priority > smBuff.priority ||
				(lstbuff[i].priority == smBuff.priority &&
				lstbuff[i].persistTime > smBuff.persistTime))
			{ // choose one of them
				smBuff = lstbuff[i];
			}
		}

		
		if (null != HeadDlgMan)
		{
			HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Buff, null != smBuff);
			DlgBuffCell cell = HeadDlgMan.GetBuffCell();
			if (null != cell)
			{
				cell.SetInfo(smBuff);
			}
		}
	}

	public override void SetGrayEffect(bool flag)
	{
		if (null != PlayerEntity)
		{
			PlayerEntity.ChangeToGray(flag);
		}
	}

	/// <summary>
	/// tid 0 dismounts: the mount entity is detached and deleted, the body is re-parented, and the
	/// player stands again with its position re-applied through SetPos. Any other tid records a new
	/// mount, replacing a different one. Tick loads it once the skin is ready.
	/// </summary>
	public void MountPet(uint tid, bool insight = false)
	{
		if (0 == tid)
		{ // down
			if (null != MountEntity)
			{
				MountEntity.DettachEntityHanger("Rider");
				BelraVex.BelraVexRoot.Scene.DelEntity(MountEntity);
				MountEntity = null;

				if (null != PlayerEntity)
				{
					PlayerEntity.Parent = ObjTransform;
				}
			}

			if (MountID > 0)
			{
				MountID = 0;
				mCandidateMountID = 0;

				SetUseGroundNormal(false);
				SetPos(GetPos());

				PlayStandAction();
			}

		}
		else
		{ // up

			if (MountID > 0 && MountID == tid)
			{
				return;
			}

			if (null != MountEntity)
			{
				MountEntity.DettachEntityHanger("Rider");
				BelraVex.BelraVexRoot.Scene.DelEntity(MountEntity);
				MountEntity = null;

				if (null != PlayerEntity)
				{
					PlayerEntity.Parent = ObjTransform;
				}
			}

			MountID = tid;
			mCandidateMountID = tid;
			mRideOnInSight = insight;
			SetUseGroundNormal(false);
		}
	}

	/// <summary>
	/// Shape 0 releases the servant at once. Every call records the id, and Tick builds or reuses
	/// the servant when the skin is ready.
	/// </summary>
	public void SetServant(uint shapeid)
	{
		if (0 == shapeid && null != Servant)
		{
			Servant.Release();
			Servant = null;
		}
		mCandServantShapeID = shapeid;
		mServServantShapeID = shapeid;
	}

	public uint GetServServantShapeID()
	{
		return mServServantShapeID;
	}

	/// <summary>
	/// Keeps the current following when its config id matches. Otherwise it replaces it, then
	/// applies the config id in both cases. confid 0 removes it.
	/// </summary>
	public void SetFollowing(uint confid)
	{
		if (0 == confid)
		{
			if (null != Following)
			{
				Following.Release();
				Following = null;
			}
			return;
		}

		if (null != Following)
		{
			if (null == Following.DataConf || Following.DataConf.id != confid)
			{
				Following.Release();
				Following = null;
			}
		}

		if (null == Following)
		{
			Following = new UEFollowing();
		}

		Following.SetFollowing(confid, this);
	}

	/// <summary>
	/// Shows the transform's wing when a type-0 transform has one, otherwise the player's own
	/// WingID. If WingID is 7 and the transform has wing 3, wing 3 is queued. When the transform
	/// ends, SetWing(7, null) queues 7 again. A change deletes the old entity, and Tick loads the
	/// new one.
	/// </summary>
	public void SetWing(  uint wingID, BODY_TRANSFORM_CONFIG transinfo   )
	{
		WingID = wingID;

		uint showwingid = 0;

		if (null != transinfo && 0 == transinfo.transform_type)
		{
			if (transinfo.wing_id > 0)
			{ // simple change shape
				showwingid = transinfo.wing_id;
			}   
			else
			{
				showwingid = WingID;
			}
		}
		else
		{ 
			showwingid = WingID;
		}

		if( 0 == showwingid )
		{
			if( null != WingEntity  &&  null != PlayerEntity  )
			{
				PlayerEntity.DettachEntityHanger("Wing");
				BelraVex.BelraVexRoot.Scene.DelEntity( WingEntity );
				WingEntity = null;
				
			}
			CurShowWingID = 0;
		}
		else
		{
			if( showwingid != CurShowWingID )
			{
				CurShowWingID = showwingid;
				if (null != WingEntity && null != PlayerEntity )
				{
					PlayerEntity.DettachEntityHanger("Wing");
					BelraVex.BelraVexRoot.Scene.DelEntity(WingEntity);
					WingEntity = null;
				}
				mCandidateWingID = CurShowWingID;
			}
		}
	}

	/// <summary>
	/// Null results are ignored, so the cached texture stays null and the effect keeps waiting.
	/// </summary>
	private void GetWeaponEffectTexCallBack(string resName, object res)
	{
		if (res != null)
		{
			weaponEffectTex = res as Texture;
		}
	}

	private void GetWeaponDistortTexCallBack(string resName, object res)
	{
		if (res != null)
		{
			weaponDistortTex = res as Texture;
		}
	}

	/// <summary>
	/// Each texture counts as ready when it is loaded, or when no asset name is set or the name is
	/// only the prefix, which carries no texture name. Both must be ready.
	/// </summary>
	private bool IsWeaponEnhanceTexResReady()
	{
		bool effectLoaded = false;
		bool distortLoad = false;

		if (string.IsNullOrEmpty(weaponEffectTexResName) || weaponEffectTexResName.Equals("Texture&TexForWeapon&"))
		{
			effectLoaded = true;
		}
		else if (weaponEffectTex != null)
		{
			effectLoaded = true;
		}

		if (string.IsNullOrEmpty(weaponDistortTexResName) || weaponDistortTexResName.Equals("Texture&TexForWeapon&"))
		{
			distortLoad = true;
		}
		else if (weaponDistortTex != null)
		{
			distortLoad = true;
		}

		return effectLoaded && distortLoad;
	}

	public override bool CanSelect()
	{
		// 被重击灭击的目标不可以选中
		return !DoHaveState((ulong)UEDefDef.OBJECT_STATE.OS_GANGCRUSHFLINTED);
	}

	/// <summary>
	/// The enum value is used directly as the array index.
	/// </summary>
	public int GetReputaionByIndex(UEHostDef.ReputationIndex index)
	{
		return Reputation[(int)index];
	}

	#region 帮派相关
	public void SetLeague(UELeague league)
	{
		mLeague = league;
	}

	public long GetLeagueID()
	{
		return (null != GetLeague()) ? GetLeague().GetId() : 0;
	}

	public UELeague GetLeague()
	{
		return mLeague;
	}
	#endregion
	//Bind
	public virtual void StartHug( long hug, long hugged )
	{ // if hug is 0, when process, unbind them
		mCandBindMode = (CID == hug) ? UEPlayerDef.BIND_MODE.BIND_HUG : UEPlayerDef.BIND_MODE.BIND_HUGGED;
		mCandBindBuddyID = (CID == hug) ? hugged : hug;
	}

	/// <summary>
	/// The hugger unbinds at once. The hugged side only switches to BIND_HUGGED_DETEACH, which
	/// BindBuddy later handles by re-parenting. Pending requests are dropped in every case.
	/// </summary>
	public virtual void StopHug()
	{
		if ( BindMode == UEPlayerDef.BIND_MODE.BIND_HUG )
		{
			BindBuddy( 0 );
			BindMode = UEPlayerDef.BIND_MODE.BIND_NONE;
		}
		else if ( BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED )
		{
			BindMode = UEPlayerDef.BIND_MODE.BIND_HUGGED_DETEACH;
		}

		BindBuddyID = 0;
		mCandBindBuddyID = 0;
		mCandBindMode = UEPlayerDef.BIND_MODE.BIND_NONE;
	}

	/// <summary>
	/// Returns false while the body, or the buddy's body, is not loaded, so Tick retries next
	/// frame. idbuddy ≤ 0 unbinds: the hugger detaches the Hug hanger and unbinds the buddy, and a
	/// hugged player re-parents and clears its move layer. Only a BIND_HUG request attaches. The
	/// hugged side returns true right away and is bound by its partner.
	/// </summary>
	public bool BindBuddy( long idbuddy )
	{
		if (null == PlayerEntity || !PlayerEntity.IsLoaded())
		{
			return false;
		}
		if ( idbuddy <= 0 )
		{ // no mean to unbind
			if ( BindMode == UEPlayerDef.BIND_MODE.BIND_HUG )
			{
				PlayerEntity.StopAllMaterialChanges();
				PlayerEntity.DettachEntityHanger( "Hug" );
				UEPlayer player = PlayerMan != null ? PlayerMan.GetPlayer( BindBuddyID ) : null;
				if ( null != player )
				{
					player.BindBuddy( 0 );
				}
			}
			else if (BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED || BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED_DETEACH)
			{
				PlayerEntity.Parent = ObjTransform;
				UpdateShowEntity();
				StopLayerAction( BelraVex.UEACTIONLAYER.MOVE_LAYER ); // clear inerpolation
			}
			
			BindMode = UEPlayerDef.BIND_MODE.BIND_NONE;
			BindBuddyID = 0;
			PlayStandAction();

			if ( IsHostPlayer()  && BindMode != UEPlayerDef.BIND_MODE.BIND_NONE )
			{
				UERobot robot = UEGlobal.GetRobot();
				if ( null != robot )
				{
					robot.SetRun(false, UERobot.RobotSourceType.SOURCE_MANNUAL);
				}
			}

			return true;
		}

		if ( mCandBindMode != UEPlayerDef.BIND_MODE.BIND_HUG )
		{ // is not hug mode
			return true;
		}

		UEPlayer playerToHug = PlayerMan != null ? PlayerMan.GetPlayer( idbuddy ) : null;
		if ( null == playerToHug || null == playerToHug.PlayerEntity || !playerToHug.PlayerEntity.IsLoaded() )
		{
			return false;
		}

		// Both players are reset to scale 1, so buff scaling does not distort the hug attachment.
		SetDestObjScale(1.0f);
		
		PlayerEntity.AddEntityAttacher( "Hug", playerToHug.PlayerEntity, "HH_Bind", "CC_Bind" );
		BindMode = UEPlayerDef.BIND_MODE.BIND_HUG;
		BindBuddyID = idbuddy;
		playerToHug.BindMode = UEPlayerDef.BIND_MODE.BIND_HUGGED;
		playerToHug.BindBuddyID = CID;
		playerToHug.SetPos( GetPos() );
		playerToHug.SetDestObjScale(1.0f);
		PlayStandAction();
		return true;
	}

	/// <summary>
	/// Stores the level and re-evaluates the weapon effect. ShowWeaponEffect rebuilds only when the
	/// shown level changes. The flash dialog is refreshed when it exists.
	/// </summary>
	public void SetServerEffectLv(int serverEffectLv)
	{
		this.ServerEffectLvl = serverEffectLv;
		ShowWeaponEffect(ChangedShapeConf);
		DlgFlash flash = UEGlobal.GetUIMan().GetDialog<DlgFlash>();
		if (flash != null)
		{
			flash.UpdateScrollCellState();
            flash.RefreshUI();
		}	
	}

	public override bool IsHide()
	{
		return base.IsHide();
	}

    /// <summary>
    /// Clearing the team also removes the head team icons.
    /// </summary>
    public virtual void ClearTeam()
    {
        Team = null;
        UpdateHeadTeamFlag();
    }

	/// <summary>
	/// Clearing with an empty list removes every buff effect. Re-applying a copy of the old list
	/// puts them back on whichever entity is now active, after a model, mount or transform change.
	/// </summary>
	private void RefreshBuffVisual()
	{
		if (BuffVisualStates.Count > 0)
		{
			List<byte> visualBufftStates = new List<byte>(BuffVisualStates);
			SetNewBuffVisualStates(new List<byte>());
			SetNewBuffVisualStates(visualBufftStates);
		}
		UpdateShowControlBuff(mLstBuffInfo);
	}

    /// <summary>
    /// Adds or removes the icons so that they match Team and whether this player's CID is the
    /// leader id. It does nothing without a head dialog or a name dialog.
    /// </summary>
    public void UpdateHeadTeamFlag()
	{
		if (HeadDlgMan != null)
		{
			UEHeadDlgName nameDlg = HeadDlgMan.Get3DTextInstance(UEHeadDlgMan.HeadDlgType.Name) as UEHeadDlgName;
            if (nameDlg != null)
			{
                if (Team == null)
                {
                    if (mTeamMemberFlag != null)
                    {
                        nameDlg.DeleteHeadSp(mTeamMemberFlag);
                        mTeamMemberFlag = null;
                    }
                    if (mTeamLeaderFlag != null)
                    {
                        nameDlg.DeleteHeadSp(mTeamLeaderFlag);
                        mTeamLeaderFlag = null;
                    }
                }
                else if (Team.GetLeaderId() == CID)
                {
                    if (mTeamMemberFlag != null)
                    {
                        nameDlg.DeleteHeadSp(mTeamMemberFlag);
                        mTeamMemberFlag = null;
                    }
                    if (mTeamLeaderFlag == null)
                    {
                        mTeamLeaderFlag = nameDlg.AddHeadSP("map_teammaster_ico", true, null);
                    }
                }
                else
                {
                    if (mTeamMemberFlag == null)
                    {
                        mTeamMemberFlag = nameDlg.AddHeadSP("map_teamer_ico", true, null);
                    }
                    if (mTeamLeaderFlag != null)
                    {
                        nameDlg.DeleteHeadSp(mTeamLeaderFlag);
                        mTeamLeaderFlag = null;
                    }
                }

            }
        }
	}

    /// <summary>
    /// A new head dialog gets its team icons right away.
    /// </summary>
    protected override void CreateTextMan(Transform nametrans)
	{
        base.CreateTextMan(nametrans);
        UpdateHeadTeamFlag();
	}

	/// <summary>
	/// True as soon as any active buff visual uses the TRANSPARENT shader. Unknown ids are skipped.
	/// </summary>
	public bool IsTransparent()
	{
		if (BuffVisualStates != null )
		{
			for (int i = 0; i < BuffVisualStates.Count; i++)
			{
				UEBuffVisual buffVisual = UEBuffVisualConfig.GetBuffVisualById(BuffVisualStates[i]);
				if (buffVisual == null)
				{
					continue;
				}
				if (buffVisual.shaderType == BuffVisualShaderType.TRANSPARENT)
					return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Each profession is one bit of the mask. For Profession 3, bit 1&lt;&lt;3 = 8 is tested, so a
	/// mask of 8 matches.
	/// </summary>
	public bool IsMeetProfMask(uint prof_mask)
	{
		return !((prof_mask & (1 << Profession)) == 0);
	}

    /// <summary>
    /// Runs UpdateHeadTeamFlag once for each head dialog that appears. The flag resets when the
    /// dialog is gone, so a recreated dialog gets its icons again.
    /// </summary>
    protected void TickHeadTeamFlag()
    {
        if (null == HeadDlgMan)
        {
            mIsUpdateHeadTeam = false;
        }
        else if (!mIsUpdateHeadTeam)
        {
            mIsUpdateHeadTeam = true;
            UpdateHeadTeamFlag();
        }
    }
}
