/*
 * Holds the client's tunable constants and three live settings blocks: device-local system
 * settings kept in PlayerPrefs, per-character game settings sent to the server as a versioned
 * binary blob, and debug flags. Init fills game and debug defaults, loads the local settings, then
 * applies quality, music and sound without saving. A quality level is expanded through the
 * system-setting XML table into view radii, display counts and load flags, with built-in defaults
 * when the table or row is missing. Tick accumulates time during a session and pushes the
 * marshalled game config every three minutes while connected.
 */
using UnityEngine;
using LANRAREL.Common;
using System.Text;

public class UEConfig {
	/// <summary>
	/// Written first in every game config blob, and UnMarshalGameSetting reads fields up to this
	/// version. Adding a field means raising this number, appending its marshal call and adding a
	/// matching version-gated read at the end.
	/// </summary>
	public const int GAME_CONFIG_VERSION = 15;
	public const float SCREEN_WIDTH_STANDARD = 1024;
	public const float SCREEN_HEIGHT_STANDARD = 768;

	// 限制速度 
	public const float MAX_FALL_SPEED = 20;

	public const float INVALID_POS_Y = 99999;
	public const float MAX_DISTERR_THRESH = 0.1f;
	public const float BACK_TOWN_PROGRESS_SEC = 5;


	public const float TAB_SELECT_DIST = 50;
	public const float NPC_INTERACT_DIST = 5;
	public const float NPC_UNMARK_ENEMY_DIST = 20;
	public const float NPC_MOVE_DRAG_DIST = 15;
	// 视野范围
	public const float NPC_MAX_VIS_RADIUS = 500;
	// 玩家碰撞半径
	public const float PLAYER_TOUCH_RADIUS = 0.3f;
	public const float SHOW_SHADOW_RADIUS = 20; // host半径为20米内的对象可显示阴影
	public const float CAM_HIDE_HOST_DIST = 1;
	public const float CAM_HIDE_HOST_PITCH = -60;

    // 采集物视野范围
	public const float MATTER_MAX_VIS_RADIUS = 500;

	// 隐藏角色头像
	public const float MAX_SHOW_NAME_DIS = 50;        

	// 消失动画 2000ms 
	public const uint NPC_DISSOVE_CNT = 2000;
	public const uint NPC_FADE_IN_OUT_CNT = 2000;
	public const uint PLAYER_FADE_IN_OUT_CNT = 2000;
	// 准备战斗 10s 
	public const uint HOST_PREPARE_FIGHTING_CNT = 10000;
	// 脱离战斗 10s 
	public const uint HOST_OUTOFFIGHTING_CNT = 10000;   
	// 自动攻击时玩家脱离战斗时间 7s
	public const uint PLAYER_OUTOFFIGHTING_CNT = 7000;
	// 上下坐骑淡入淡出时间 1000ms
	public const uint PlAYER_MOUNT_FADE_IN_OUT_CNT = 1000;
	// 采集等待
	public const uint GATHER_HINT_CNT = 10000;
	public const uint TEAM_DUNGEON_NOTIFY_CNT = 10000;
	public const uint BUTTONA_LONGPRESS_GAP = 355; // 按钮长按最小间隔 0.355s
	public const uint SKILLBUTTONS_AVOIDE_REPEATCLICK = 350;

	public const int SKILLRUNES_COUNT = 19;


	// 二级界面中采集，做任务，换装等操作 8s 隐藏玩家操作
	public const uint HIDE_COUNTER_PERIOD = 8000;      
	// 角色沉默冒泡时间
	public const uint PATE_TEXT_COUNTER_PERIOD = 2000;        

	public const int PLAYER_PK_LEVEL_REQ = 30;		
	public const int PLAYER_HUG_MAX_DIST = 5;
	public const int PLAYER_HUG_MIN_LEVEL = 28;  
	public const int PLAYER_MOUNT_MULTI_MIN_LEVEL = 28;
	public const int PLAYER_MOUNT_MULTI_MAX_DIST = 8;

	/// <summary>
	/// Device-local settings. The audio, quality level, fast mode, 3D touch and targeting fields
	/// are saved to PlayerPrefs. The radii, counts and load flags are not saved by
	/// SaveSystemSetting; SetGeneralSettingLvl recomputes them from the quality level.
	/// </summary>
	public struct SystemSetting {
		public bool MusicOpen;
		public float MusicVolume;
		public bool SoundOpen;
		public float SoundVolume;

		public int GeneralLevel; 
		public bool FastMode;
		// 是否开启3D Touch
		public bool Set3DTouch;
		public TargetSelectStrategy   targetStrategy;

		public int 	EffectLevel; 		// 0:Off 1:light 2:Heavy 
		public int 	ShadowLevel;		// 0:Off 
		public int 	PlayerMaxShowNum;   
		public int 	NPCMaxShowNum;     	
		public float MonsterViewRadius; 	// 输入 MonsterViewRadius 计算
		public float SevNPCViewRadius;  	// 输入 SevNPCViewRadius 计算
		public float MatterViewRadius;   // 采集物视野范围
		public float GrassViewRadius;   
		public float NameShowRadius;   
		public int NpcNameMaxNum;   
		/// <summary>
		/// Assigned by reference from the table's DetailSetting, so this array is the same instance
		/// as that row's.
		/// </summary>
		public int[] ChatMsgMaxNums;

		public bool IsLoadUITexture;              // 是否加载UITexture特效
		public bool[] IsLoadUIModels;             // 是否加载UIModel
		public bool IsCacheDemoPlayer;
		public bool[] IsLoadEffects;			 // 是否加载特效

		/// <summary>
		/// Quality-level permissions; when either is false, ApplyLevelSoundSetting turns the
		/// matching user toggle off.
		/// </summary>
		public bool IsMusicOn;
		public bool IsSoundOn;

		public float HomeLandObjViewRadius; // 家园对象视野范围
	}

	/// <summary>
	/// COUNT is 16, one past WING, and so equals the number of UI model kinds listed.
	/// </summary>
	public enum UIModelID {
		MISC_NORMAL_DIALOG,
		MISC_FULL_SCREEN,
		PLAYER_SWITCH_PROF ,
		PLAYER_HELP_HINT,
		PLAYER_OBSERVE,
		PLAYER_SKILL_PREVIEW,
		PLAYER_SKILL_DEMO,
		NPC_SKILL_TARGET,
		PLAYER_EQUIP_DEMO,
		PLAYER_SKIN,
		NPC_SERVANT_INFO,
		NPC_SERVANT_SHAPE,
		NPC_SERVANT_LOTTERY,
		WEPON_FLASH,
		MOUNT,
		WING,
		COUNT
	}

	/// <summary>
	/// Per-character options that travel to and from the server through MarshalGameSetting and
	/// UnMarshalGameSetting. The wire order there, not the declaration order here, is what must be
	/// preserved.
	/// </summary>
	public struct GameSetting {
		public sbyte PVPMask;
		public bool isGameCam2DMode;
		public uint traceTask;
		public uint traceBranchTask;
		public bool autoReborn;
		public bool autoFatigueClear;   // 是否自动收取疲劳经验
		public bool autoMatchOk;		// 战场匹配才成功后自动进入战场
		public bool useAOESkill;
		public bool useBreakSkill;
		public bool useDefenseSkill;
		public bool useBurstSkill;
		public bool teamInvited;
		public bool autoPlayTeamVoice;
		public bool friendInvited;
		public bool modifyCamWhenCastSkill;
		public bool joyStickFollow;
		public bool autoPlayLeagueVoice;
		public bool autoPlayWorldVoice;
		public bool isReceivePush; //收到通用推送开关
		public bool KakaoRewardFinished; //是否已经取走KakaoStory的奖励了
		public bool autoAgreeLeaderInvite;
		public bool useServantSkill;     //是否自动释放管家的技能
		public bool autoQuickGotoWithItem; //使用物品自动追踪到目的地
		public bool hasClickOpenServerBtn; // 是否已经点击了开服活动按钮
		public bool isPopWelfarePackage;   // 是否弹出福利礼包
		public int lastSetPopWelfarePackageTime; //上次设置弹出福利礼包的时间
		public bool CanShowPageNotice; //是否可以显示窗口公告
		public int LastShowPageNoticeTime; // 上次显示窗口公告的时间
		public int LastSendProfileTime; //上次发送用户信息的时间
	} // for config by logic 

	/// <summary>
	/// Only hostSpeed is set by DefaultDebugSetting; the show flags keep the C# default of false.
	/// </summary>
	public struct DebugSetting {
		public float hostSpeed;
		public bool showStatistic;
		public bool showBound;
		public bool showID;
		public bool showPos;
		public bool showState;
		public bool showCollide;
		public bool showLocalChat;
        public bool showHP;
	}

	public const string EASY_TOUCH_RES = "EasyTouchRes&EasyTouch";
	public const string TARGET_MARK = "Effect&Program&Prefabs&ZhiXiangBiao"; // prefab for target mark
	public const string TARGET_MARK_EFFECT = "Effect&Program&Prefabs&ZhiXiangBiao_enter";
	public const string ERROR_MODEL_PATH = "Model&Error&Error.mod";
	public const string SUBOBJ_MODEL_PATH = "Model&NPC&monster&TouMingGuai&ZiWuTi.mod";

	public const string QTE_CLICK_EFFECT = "Effect&UI&Prefabs&UI_ZS_QTE_AnNiu";
	public const string QTE_INIT_EFFECT = "Effect&UI&Prefabs&UI_DianJin_Lan_XunHuan";
	public const string LEVEL_UP_EFFECT = "Effect&CommonEffect&BUFF&Prefabs&PLAY_ShengJi";
	public const string MEET_WALL_EFFECT = "Effect&Program&Prefabs&PengQiang";
	public const string PLAYER_IN_WORLD_EFFECT = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_DaoDa01";
	public const string PLAYER_OUT_WORLD_EFFECT = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_LiKai00";
	public const string NAV_MARK = "";
	public const string SKILL_PREVIEW_TARGET = "Model&NPC&monster&XunLianJiaRen&XunLianJiaRen.mod";
	public const string REVIVE_EFFECT = "Effect&Program&Prefabs&CHUANSONG00&CHUANSONG_LiKai00";

	public static readonly Vector3 LOGIN_INIT_POS = new Vector3 (0, 3, 0);

	public const int NAME_HIDE_DIST_BOSS = 50;
	public const int NAME_HIDE_DIST_NPC = 12;
	// 系统设置本地存储 配置值Key
	public const string MUSIC_OPEN_KEY = "SysSetMusicOpen";
	public const string MUSIC_VOLUME_KEY = "SysSetMusicVolume";
	public const string SOUND_OPEN_KEY = "SysSetSoundOpen";
	public const string SOUND_VOLUME_KEY = "SysSetSoundVolume";
	public const string GENERAL_SETTING_KEY = "SysSetGeneralLevel";
	public const string FAST_MODE_KEY = "SysSetFastMode";
	public const string TOUCH_3D_OPEN = "SysSet3Dtouch";
	/// <summary>
	/// Stored with SetInt, unlike the keys above, which are stored as strings.
	/// </summary>
	public const string TARGET_SELECT_STRATEGY = "TargetSelectStrategy";

	public const int PACK_INIT_NUM = 48;
	public const int LOW_COLOR_LEVEL = 20;
	public const int LOGIN_INSTANCE_ID = 0;
	public const int CAPITAL_CITY_ID = 4;

	public const string TASK_DATA = "Data";

	public const string ShaderForShadowReceiverMesh = "UE/Shadow_Receiver";

	#region Weapof
	public const string weaponTexRoot = "Texture&TexForWeapon&";
	public const string weaponEffectRoot = "Effect&weapon_shengji&Prefabs&";
	public const string weaponShader = "UE/Weapon/Weapon";
	public const string weaponShaderCullOff = "UE/Weapon/Weapon_cull_off";
	#endregion

	#region Mount
	// 坐骑最大星级
	public const int MOUNT_STAGE_MAX = 20;
	public const int MOUNT_STAR_MAX = 10;
	// 玩家自动骑乘延时
	public const float MOUNT_AUTO_RIDE = 2f;
	#endregion

	#region NPC

	public const string NPC_HEAD_TASK_ICON = "head3d_taskmonster_ico";

	public const string HOST_ROBOT_ICON = "map_autofight_ico";

	#endregion
	public const string DUNGEON_SPRITE_ROOT = "Interface&Atlas&Textures&Source_Dungeon&";
	public const int MAX_USERNAME_LENGTH = 24;

    public enum ScreenShotType {
        SST_FULL,
        SST_MAINCAMERA,
        SST_WATERMARK
    }


	public SystemSetting SysSet;
	public GameSetting GameSet;
	public DebugSetting DebugSet;
	/// <summary>
	/// Save timer for the game config. It is created in the constructor and advanced only by Tick.
	/// It is reset after each send and on relogin.
	/// </summary>
	UECounter mCntSaveConf = null;

	public UEConfig () {
		mCntSaveConf = new UECounter ();
		// 3 * 60 * 1000 = 180000, so unless a save is forced the config is pushed at most once per
		// period while connected.
		mCntSaveConf.period = 3 * 60 * 1000; // 3分钟保存一次 
		mCntSaveConf.Reset (false);
	}

	/// <summary>
	/// Fallback when the quality table or its row is missing: low level, 5 players, 10 NPCs, no
	/// effects or shadows, and every view radius at 15. Fields not set here, such as
	/// NameShowRadius, NpcNameMaxNum and the load flags, keep whatever they held.
	/// </summary>
	void DefaultGeneralSetting(ref SystemSetting ss) {
		ss.GeneralLevel = (int)GENERAL_EFFECT_LEVEL.ACT_LOW;
		ss.PlayerMaxShowNum = 5;
		ss.NPCMaxShowNum = UEConfig.MOUNT_STAR_MAX;   

		ss.EffectLevel = 0;     
		ss.GrassViewRadius = UEConfig.NPC_MOVE_DRAG_DIST;   
		ss.MonsterViewRadius = UEConfig.NPC_MOVE_DRAG_DIST;
		ss.SevNPCViewRadius = UEConfig.NPC_MOVE_DRAG_DIST;
		ss.MatterViewRadius = UEConfig.NPC_MOVE_DRAG_DIST;
		ss.ShadowLevel = 0;    
		ss.HomeLandObjViewRadius = UEConfig.NPC_MOVE_DRAG_DIST;
	}

	/// <summary>
	/// Used for any negative level: high quality, 50 players and 50 NPCs, effect level 1, shadow
	/// level 2 and radii of 50. GeneralLevel becomes ACT_HIGH rather than the negative input. No
	/// memory cleanup or camera change follows.
	/// </summary>
	void TestGeneralSetting(ref SystemSetting ss) {
		ss.GeneralLevel = (int)GENERAL_EFFECT_LEVEL.ACT_HIGH;
		ss.PlayerMaxShowNum = UEConfig.NAME_HIDE_DIST_BOSS;
		ss.NPCMaxShowNum = UEConfig.NAME_HIDE_DIST_BOSS;

		ss.EffectLevel = 1;      
		ss.GrassViewRadius = 50;   
		ss.MonsterViewRadius = 50;
		ss.SevNPCViewRadius = 50;
		ss.MatterViewRadius = 50;
		ss.ShadowLevel = 2;
		ss.HomeLandObjViewRadius = 50f;
	}

	// for options apply 
	public void ApplySystemSetting(bool save = true) 
	{
		SetGeneralSettingLvl(SysSet.GeneralLevel);
		ApplyMusicSoundSetting();
		if(save) {
			SaveSystemSetting();
		}

    }

	/// <summary>
	/// A closed channel is sent as volume 0 while SysSet keeps the chosen volume, so reopening
	/// restores it.
	/// </summary>
	private void ApplyMusicSoundSetting() {
		BelraVex.BelraVexRoot.SoundMan.SetMusicVolume(SysSet.MusicOpen ? SysSet.MusicVolume : 0);
		BelraVex.BelraVexRoot.SoundMan.SetSoundVolume(SysSet.SoundOpen ? SysSet.SoundVolume : 0);
	}

	public bool Init () {
		// Game and debug settings start from defaults here, and UnMarshalGameConfig overwrites
		// game settings from the server blob.
		DefaultGameSetting (ref GameSet);
		DefaultDebugSetting (ref DebugSet);

		// 系统设置本地存储 设备相关：画质等级，是否省电模式 账号： 整体设置，音乐音量
		LoadSystemSetting ();

		// This second expansion runs with FastMode already loaded, then sets the volumes. It does
		// not save, because the values just came from PlayerPrefs.
		ApplySystemSetting (false);
		
		return true;
	}
	
	// 0: 极致画质 1:高画质 2:中画质 3:低画质
	public void SetGeneralSettingLvl(int lvl) {
		if(lvl < 0) {
			TestGeneralSetting(ref SysSet);
			return;
		}

		UESystemSettingConfig tab = UEXmlConfigMan.GetInstance().GetConfig<UESystemSettingConfig> (UEXmlConfigMan.ConfigType.SystemSetting);
		if (tab == null) {
			DefaultGeneralSetting (ref SysSet);
			return;
		}

		// Fast mode always reads row 3, while GeneralLevel still records the requested level. For
		// example, lvl 0 with FastMode on stores GeneralLevel 0 with row 3's radii and flags, and
		// still triggers the 2D camera switch below.
		int mode = 3; 
		DetailSetting detailSetting = tab.GetDetailSetting (SysSet.FastMode ? mode : lvl);
		if (detailSetting == null) {
			DefaultGeneralSetting (ref SysSet);
			return;
		}

		// 基础质量等级
		SysSet.GeneralLevel 	    = lvl;
		SysSet.EffectLevel 		    = detailSetting.EffectLevel;
		SysSet.ShadowLevel          = detailSetting.ShadowLevel;
		SysSet.PlayerMaxShowNum 	= detailSetting.PlayerMaxShowNum;
		SysSet.NPCMaxShowNum        = detailSetting.NPCMaxShowNum;
		SysSet.MatterViewRadius     = detailSetting.MatterViewRadius;
		SysSet.GrassViewRadius 	    = detailSetting.GrassViewRadius;
		SysSet.NameShowRadius = detailSetting.NameShowRadius;
		SysSet.NpcNameMaxNum = detailSetting.NpcNameMaxNum;
		SysSet.ChatMsgMaxNums = detailSetting.ChatMsgMaxNums;

		// IsLoadUITexture是为提升性能，省电模式下不加载部分UI的发光粒子效果
		// IsLoadUIModels是为了提示性能和省电模式，预加载的UI消息框不加载UIModels，如拥有的外形等
		// IsLoadUIEffects是为了提示性能，预加载的UI消息框不加载特效
		// IsCacheDemoPlayer是为了节约内存
		SysSet.IsLoadUITexture      = detailSetting.IsLoadUITexture;
		SysSet.IsCacheDemoPlayer    = detailSetting.IsCacheDemoPlayer;
		SysSet.IsLoadUIModels 		= detailSetting.IsLoadUIModels;
		SysSet.IsLoadEffects		= detailSetting.IsLoadEffects;
		SysSet.IsMusicOn			= detailSetting.IsMusicOn;
		SysSet.IsSoundOn			= detailSetting.IsSoundOn;
		SysSet.HomeLandObjViewRadius = detailSetting.HomeLandObjViewRadius;

		// Runs only on the table path, after the new flags are in place, because it reads
		// IsCacheDemoPlayer.
		OnGeneralSettingLvlSet ();

		// Only ever switches to 2D here; any other level leaves the current camera mode as it is.
		if (!GameSet.isGameCam2DMode && 0 == lvl) {
			Set2DCamera(true);
		}
	}
	
	void OnGeneralSettingLvlSet ()
	{
		// When the new level disallows caching, the cached demo player is released before the
		// general memory cleanup runs.
		if (!SysSet.IsCacheDemoPlayer) {
			if(UEGlobal.GetDemoPlayerMan() != null) {
				UEGlobal.GetDemoPlayerMan ().Release ();
			}			
		}
		BelraVex.BelraVexRoot.Root.CleaningUpMemory (true);
	}
		
	// for SysSet.IsMusicOn changed
	public void ApplyLevelSoundSetting()
	{
		// Acts only when the quality level forbids music or sound. It then clears the user's
		// matching toggle, applies and saves the volumes, and refreshes the settings dialog if one
		// exists.
		if (!SysSet.IsSoundOn || !SysSet.IsMusicOn) {
			if(!SysSet.IsSoundOn) {
				UEGlobal.GetConfig().SysSet.SoundOpen = false;
			}
			if(!SysSet.IsMusicOn) {
				UEGlobal.GetConfig().SysSet.MusicOpen = false;
			}

			ApplyMusicSoundSetting();
			SaveSystemSetting();

			//取消复选框的check状态
			DlgGameSetting gameSetDlg = UEGlobal.GetUIMan ().GetDialog<DlgGameSetting> ();
			if(gameSetDlg != null) {
				gameSetDlg.UpdateSoundSetting();
			}
		}
	}

	/// <summary>
	/// The save timer advances only in the session game state. SaveGameConfigs(false) sends nothing
	/// until that timer is full and a session is connected.
	/// </summary>
	public void Tick(uint deltime) {
		if (UEGlobal.IsSessionGameState ()) {
			mCntSaveConf.IncCounter (deltime);
			SaveGameConfigs (false);
		}
	}
	
	/// <summary>
	/// Used at Init and on relogin. A field added to GameSetting needs a default here, because
	/// blobs older than its version leave it untouched.
	/// </summary>
	public void DefaultGameSetting(ref GameSetting gs) {
		gs.PVPMask = UENetDef.PVP_ATTACK_MODEL.PVPMODEL_JUSTICE;
		gs.isGameCam2DMode = false;
		gs.traceTask = 0;
		gs.traceBranchTask = 0;
		gs.autoReborn = true;
		gs.autoFatigueClear = false;
		gs.autoMatchOk = true;

		gs.useAOESkill = true;
		gs.useBreakSkill = true;
		gs.useDefenseSkill = true;
		gs.useBurstSkill = true;

		gs.teamInvited = false;
		gs.autoPlayTeamVoice = true;
		gs.friendInvited = false;
		gs.modifyCamWhenCastSkill = true;
		gs.joyStickFollow = true;
		gs.autoPlayLeagueVoice = true;
		gs.autoPlayWorldVoice = false;
		gs.isReceivePush = true;
		gs.KakaoRewardFinished = false;
		gs.autoAgreeLeaderInvite = true;
	    gs.useServantSkill = true;
		gs.autoQuickGotoWithItem = true;
		gs.hasClickOpenServerBtn = false;
		gs.isPopWelfarePackage = true;
		gs.lastSetPopWelfarePackageTime = 0;
		gs.CanShowPageNotice = true;
		gs.LastShowPageNoticeTime = 0;
		gs.LastSendProfileTime = 0;
	}
	
	public void DefaultDebugSetting(ref DebugSetting ds) {
		ds.hostSpeed = 0.0f;
	}

	// only called when UESession relogin 
	public void DefaultGameConfigs() 
	{ 
		if (mCntSaveConf != null) {
			mCntSaveConf.Reset (false);
		}

		UEWorldEvent.EventRecord.ResetWorldOnceEventRecords ();

		if (UEGlobal.GetHelpMan() != null) {
			UEGlobal.GetHelpMan().ResetData();
		}

		DefaultGameSetting (ref GameSet);
	}

	/// <summary>
	/// Blob layout: version int, then world event records, then help manager data when that manager
	/// exists, then the game settings.
	/// </summary>
	public OctetsStreamLE MarshalGameConfig() {
		OctetsStreamLE os = new OctetsStreamLE ();
		os.marshal (GAME_CONFIG_VERSION);

		// UEWorldEvent.EventRecord 
		os = UEWorldEvent.EventRecord.Marshal (os);

		// UEHelpMan 
		if (UEGlobal.GetHelpMan () != null) {
			os = UEGlobal.GetHelpMan ().Marshal (os);
		}

		MarshalGameSetting (os);

		return os;
	}

	/// <summary>
	/// Reads in the order MarshalGameConfig writes, passing the stored version so each section can
	/// skip fields newer than the blob. A null stream leaves everything unchanged.
	/// </summary>
	public void UnMarshalGameConfig(OctetsStreamLE os) {
		if (os == null)
			return;

		int ver = os.unmarshal_int ();

		// UEWorldEvent.EventRecord
		UEWorldEvent.EventRecord.UnMarshal (os, ver);

		// UEHelpMan 
		if (UEGlobal.GetHelpMan () != null) {
			UEGlobal.GetHelpMan ().UnMarshal (os, ver);
		}
		UnMarshalGameSetting (os, ver);
	}

	// save if it's necessary 
	public void SaveGameConfigs(bool force = false) {
		// Sends when forced or when the timer is full, and only with a connected session. While
		// disconnected the timer stays full, so the next call tries again at once.
		if ((force || mCntSaveConf.IsFull()) && UEGlobal.GetSession() != null && UEGlobal.GetSession().Connected) {
			OctetsStreamLE buf = MarshalGameConfig ();
			if(buf != null) {
				UEC2SDlv.SetGameConfig (buf);
			}
			mCntSaveConf.Reset(false);
		}
	}

	/// <summary>
	/// This field order is the wire format and must match UnMarshalGameSetting. Fields are grouped
	/// by the version that introduced them, not by declaration order.
	/// </summary>
	public OctetsStreamLE MarshalGameSetting(OctetsStreamLE os) {
		os.marshal(GameSet.PVPMask);
		os.marshal(GameSet.traceTask);
		os.marshal (GameSet.isGameCam2DMode);
		os.marshal (GameSet.traceBranchTask);
		os.marshal (GameSet.autoReborn);
		os.marshal (GameSet.useAOESkill);
		os.marshal (GameSet.useBreakSkill);
		os.marshal (GameSet.useDefenseSkill);
		os.marshal (GameSet.useBurstSkill);
		os.marshal (GameSet.teamInvited);
		os.marshal (GameSet.autoPlayTeamVoice);
		os.marshal (GameSet.friendInvited);
		os.marshal (GameSet.modifyCamWhenCastSkill);
		os.marshal (GameSet.joyStickFollow);
		os.marshal (GameSet.autoPlayLeagueVoice);
		os.marshal (GameSet.autoPlayWorldVoice);
		os.marshal (GameSet.autoFatigueClear);
		os.marshal (GameSet.isReceivePush);
		os.marshal (GameSet.autoMatchOk);
		os.marshal(GameSet.KakaoRewardFinished);
		os.marshal(GameSet.autoAgreeLeaderInvite);
		os.marshal (GameSet.useServantSkill);
		os.marshal (GameSet.autoQuickGotoWithItem);
		os.marshal (GameSet.hasClickOpenServerBtn);
		os.marshal (GameSet.isPopWelfarePackage);
		os.marshal (GameSet.lastSetPopWelfarePackageTime);
		os.marshal (GameSet.CanShowPageNotice);
		os.marshal (GameSet.LastShowPageNoticeTime);
		os.marshal (GameSet.LastSendProfileTime);
		return os;
	}

	// 反序列化 
	public bool UnMarshalGameSetting(OctetsStreamLE os, int confver) {
		if (confver < 2)
			return false;

		GameSet.PVPMask = os.unmarshal_sbyte ();

		if (confver < 3)	// PVP set 
			return false;
		
		GameSet.traceTask = os.unmarshal_uint ();
		// Each manager that exists is updated as soon as its field is read, so a blob that stops
		// early still applies what it contained.
		UEHostTask taskMan = UEGlobal.GetHostTaskMan ();
		if (taskMan != null) {
			taskMan.SetTraceBountyTask(GameSet.traceTask);
		}
		if (confver < 4)
			return false;

		GameSet.isGameCam2DMode = os.unmarshal_boolean ();
		UEGameCamCtrl gamecam = UEGlobal.GetCamCtrlMan () != null ? UEGlobal.GetCamCtrlMan ().GetGameCamCtrl () : null;
		if (gamecam != null) {
			gamecam.Set2DMode(GameSet.isGameCam2DMode);
		}
		if (confver < 5)
			return false;

		GameSet.traceBranchTask = os.unmarshal_uint ();
		if (taskMan != null) {
			taskMan.SetTraceBranchTask (GameSet.traceBranchTask);
		}

		if (confver < 6)
			return false;

		GameSet.autoReborn = os. unmarshal_boolean ();
		GameSet.useAOESkill = os.unmarshal_boolean ();
		GameSet.useBreakSkill = os.unmarshal_boolean ();
		GameSet.useDefenseSkill = os.unmarshal_boolean ();
		GameSet.useBurstSkill = os.unmarshal_boolean ();
		GameSet.teamInvited = os.unmarshal_boolean ();
		GameSet.autoPlayTeamVoice = os.unmarshal_boolean ();
		GameSet.friendInvited = os.unmarshal_boolean ();
	
		if (confver < 7)
			return false;

		GameSet.modifyCamWhenCastSkill = os.unmarshal_boolean ();
		GameSet.joyStickFollow = os.unmarshal_boolean ();
		DlgJoystick joyStick = UEGlobal.GetUIMan().GetDialog<DlgJoystick> ();
		if(joyStick!= null) {
			joyStick.SetDynamicJoystic(GameSet.joyStickFollow);
		}

		GameSet.autoPlayLeagueVoice = os.unmarshal_boolean ();
		GameSet.autoPlayWorldVoice = os.unmarshal_boolean ();
	
		if (confver < 8) 
			return false;

		GameSet.autoFatigueClear = os.unmarshal_boolean ();

		// A blob older than version 9 has no push flag. The not-receiving push setting is applied,
		// while GameSet.isReceivePush keeps its value.
		if (confver < 9){
			ApplyPushSetting(false);
			return false;
		}

		GameSet.isReceivePush = os.unmarshal_boolean ();
		ApplyPushSetting(GameSet.isReceivePush);

		if (confver < 10)
			return false;

		GameSet.autoMatchOk = os.unmarshal_boolean ();

		if (confver < 11)
			return false;

		GameSet.KakaoRewardFinished = os.unmarshal_boolean();

		if (confver < 12)
			return false;

		GameSet.autoAgreeLeaderInvite = os.unmarshal_boolean();
		GameSet.useServantSkill = os.unmarshal_boolean();
		GameSet.autoQuickGotoWithItem = os.unmarshal_boolean();

		if (confver < 13)
			return false;
		GameSet.hasClickOpenServerBtn = os.unmarshal_boolean ();

		if (confver < 14)
			return false;
		GameSet.isPopWelfarePackage = os.unmarshal_boolean ();
		GameSet.lastSetPopWelfarePackageTime = os.unmarshal_int ();

		if (confver < 15)
			return false;
		GameSet.CanShowPageNotice = os.unmarshal_boolean();
		GameSet.LastShowPageNoticeTime = os.unmarshal_int();
		GameSet.LastSendProfileTime = os.unmarshal_int();
		return true;

	}

	/// <summary>
	/// Does nothing unless local notifications are enabled and a channel SDK is in use. Otherwise
	/// it passes the platform call the negated flag, so receiving push maps to false.
	/// </summary>
	public void ApplyPushSetting(bool doReceivePush)
	{
		if (UEDistrictConf.IsEnableLocalNotify() && UEGlobal.IsUseChannelSDK()) {
			UEPlatform.UEPlatformUtil.Get().StopOrResumeJPush(!doReceivePush);
		}
	}

	/// <summary>
	/// Booleans and floats are written with ToString and read back by LoadSystemSetting with
	/// bool.Parse and float.Parse.
	/// </summary>
	public void SaveSystemSetting()
	{
		PlayerPrefs.SetString(MUSIC_OPEN_KEY, SysSet.MusicOpen.ToString());
		PlayerPrefs.SetString(MUSIC_VOLUME_KEY, SysSet.MusicVolume.ToString());
		PlayerPrefs.SetString(SOUND_OPEN_KEY, SysSet.SoundOpen.ToString());
		PlayerPrefs.SetString(SOUND_VOLUME_KEY, SysSet.SoundVolume.ToString());
		PlayerPrefs.SetString(GENERAL_SETTING_KEY, SysSet.GeneralLevel.ToString());
		PlayerPrefs.SetString(FAST_MODE_KEY, SysSet.FastMode.ToString());
		PlayerPrefs.SetString(TOUCH_3D_OPEN, SysSet.Set3DTouch.ToString());
		PlayerPrefs.SetInt(TARGET_SELECT_STRATEGY, (int)SysSet.targetStrategy);
	}

	/// <summary>
	/// A missing key takes the default given to GetString or GetInt. A stored string that cannot be
	/// parsed makes the Parse call throw.
	/// </summary>
	public void LoadSystemSetting()
	{
		string strValue = PlayerPrefs.GetString(MUSIC_OPEN_KEY, true.ToString());
		SysSet.MusicOpen = bool.Parse(strValue);

		strValue = PlayerPrefs.GetString(MUSIC_VOLUME_KEY, "0.7");
		SysSet.MusicVolume = float.Parse(strValue);

		strValue = PlayerPrefs.GetString(SOUND_OPEN_KEY, true.ToString());
		SysSet.SoundOpen = bool.Parse(strValue);

		strValue = PlayerPrefs.GetString(SOUND_VOLUME_KEY, "0.7");
		SysSet.SoundVolume = float.Parse(strValue);
		
		// With no stored level, the platform's computed level is used, so a first launch picks
		// quality per device.
		strValue = PlayerPrefs.GetString(GENERAL_SETTING_KEY, UEPlatform.Platform.CalcGeneralSettingLevel().ToString());
		SysSet.GeneralLevel = int.Parse(strValue);
		
		// Runs before FastMode is loaded, so this pass uses whatever FastMode already held; Init
		// applies the level again afterwards.
		SetGeneralSettingLvl(SysSet.GeneralLevel);

		strValue = PlayerPrefs.GetString(FAST_MODE_KEY, false.ToString());
		SysSet.FastMode = bool.Parse (strValue);

		strValue = PlayerPrefs.GetString(TOUCH_3D_OPEN, false.ToString());
		SysSet.Set3DTouch = bool.Parse (strValue);

		SysSet.targetStrategy = (TargetSelectStrategy) PlayerPrefs.GetInt(TARGET_SELECT_STRATEGY, (int)TargetSelectStrategy.NORMAL);
	}

	/// <summary>
	/// Rereads only the 3D touch flag, falling back to the caller's default when the key was never
	/// saved.
	/// </summary>
	public void Load3Dtouch(bool default3DTouch)
	{
		string strValue = PlayerPrefs.GetString(TOUCH_3D_OPEN, default3DTouch.ToString());
		SysSet.Set3DTouch = bool.Parse (strValue);
	}

	/// <summary>
	/// Nothing changes without a game camera controller. The settings dialog animates only when
	/// GameSet.isGameCam2DMode differs after Set2DMode from before it, and only while that dialog
	/// is showing.
	/// </summary>
	public void Set2DCamera(bool is2dcam)
	{
		UEGameCamCtrl gamecam = UEGlobal.GetCamCtrlMan () != null ? UEGlobal.GetCamCtrlMan ().GetGameCamCtrl () : null;
		if (gamecam != null) {
			bool isPre = GameSet.isGameCam2DMode;
			gamecam.Set2DMode(is2dcam);

			if(GameSet.isGameCam2DMode != isPre)
			{
				DlgGameSetting dlgGameSettingDlg = UEGlobal.GetUIMan() != null ? UEGlobal.GetUIMan().GetDialog<DlgGameSetting>() : null;
				if(dlgGameSettingDlg != null && dlgGameSettingDlg.IsShow()){
					dlgGameSettingDlg.TweenOn3DViewChange(GameSet.isGameCam2DMode);
				}
			}
		}
	}

	/// <summary>
	/// Persisted by integer value under TARGET_SELECT_STRATEGY, so reordering the members changes
	/// what saved values mean.
	/// </summary>
	public enum TargetSelectStrategy{
		NORMAL,
		NEAREST,
		COUNTER_ATTACK
	}
}
