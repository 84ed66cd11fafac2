
/*
 * Shared definitions for the engine layer: enums for entity, model, effect and scene loading
 * states, animation and action layers, movement, regions, logging and profiling slots, Unity
 * render layer indices, and a few small contracts and parameter types. Most enums let the compiler
 * number members from zero, so inserting a member shifts every later value. Those ending in a
 * count member (SOT_NUMBER, TDT_NUMBER, enumMoveModeNum, ACT_MAX, NUM_PERFORMANCE) get a value one
 * past the member before it. Several enums give two names to one value, and UEActionType and
 * SceneLoadFlag are bit-flag sets.
 */
namespace BelraVex
{
    public enum UEMODEL_TYPE
    {
        NONE,
        SKELETON,
        SKIN,
        ATTACH,
        ANIMATION,
        ENTITY,
        SKIN_LOAD,
    }

    /// <summary>
    /// Explicit values: STANDBY_LAYER is 1 and the rest step by ten from MOVE_LAYER 10 to
    /// SPECIAL_THREE_LAYER 110, so numeric comparison follows declaration order and a new value
    /// fits between any two.
    /// </summary>
    public enum UEACTIONLAYER
    {
        NONE = 0,
        STANDBY_LAYER = 1,
        MOVE_LAYER = 10,
        STRIKE_LAYER = 20,
        SKILL_LAYER = 30,
        INSTANT_SKILL_LAYER = 40,
        BUFF_LAYER = 50,
        NO_DISPLACE_CONTROL_LAYER = 60,
        DISPLACE_CONTROL_LAYER = 70,
        DEATH_LAYER = 80,
        SPECIAL_ONE_LAYER = 90,
        SPECIAL_TWO_LAYER = 100,
        SPECIAL_THREE_LAYER = 110,
    }

    /// <summary>
    /// Its numbers overlap UEACTIONLAYER with other meanings: 30 is AttackLayer here but
    /// SKILL_LAYER there, and 60 is SkillLayer here but NO_DISPLACE_CONTROL_LAYER there, so a cast
    /// between the two keeps the number, not the meaning.
    /// </summary>
    public enum UEAnimationLayer
    {
        None = 0,
        StandbyLayer = 1,
        RunLayer = 10,
        SmallHitLayer = 20,
        AttackLayer = 30,
        DownMoveLayer = 40,
        BigHitLayer = 50,
        SkillLayer = 60,
        ControlLayer = 70,
        /// <summary>
        /// 75 sits between ControlLayer 70 and DieLayer 80, so numeric ordering places it after
        /// control and before death.
        /// </summary>
        DisplaceControlLayer = 75,
        DieLayer = 80,
    }

    /// <summary>
    /// Bit flags: SceneEffect to AttachHoming are bits 0 to 10 (1 to 1024) and AttackAction is bit
    /// 20 (1048576). A combined value such as SceneEffect | ActionSound is 1 | 4 = 5, and a single
    /// flag is tested with (value &amp; flag) != 0.
    /// </summary>
    public enum UEActionType
    {
        None                 = 0,           //无
        SceneEffect          = 1 << 0,      //场景特效
        ActorEffect          = 1 << 1,      //演员身上的特效
        ActionSound          = 1 << 2,      //声音
        AnimationQueue       = 1 << 3,      //动作队列
        StartOpration        = 1 << 4,      //写作开始
        CameraShake          = 1 << 5,      //相机摇晃
        CameraCurve          = 1 << 6,      //相机曲线
        Material             = 1 << 7,      //材质编辑
        AttachVisible        = 1 << 8,      //挂接模型显隐
        AttachSurround       = 1 << 9,      //挂接物回旋飞行
        AttachHoming         = 1 << 10,     //挂接物导弹式飞行
        [UEDisplayName("Att文件")]
        AttackAction         = 1 << 20,     //Att文件设置
        /// <summary>
        /// Max takes the value after AttackAction, 1048577, which as bits reads as AttackAction
        /// plus SceneEffect rather than a new flag.
        /// </summary>
        Max,
    }

    public enum UEActionMixType
    {
        [UEDisplayName("不融合")]
        None,
        [UEDisplayName("上半身融合")]
        UpMix,
        [UEDisplayName("下半身融合")]
        DownMix,
    }

    public enum UEPropertyShowType
    {
        ReadOnly,
        ReadWrite,
        AnimClipSlider,
        AnimClipWeightSlider,
        ModelSkinBoneName,
        ActionTimeSlider,
        ShowHelpBoxDesc,
    }

    public enum UEAttackFlyType
    {
        StraightLine,
    }

    public enum UEAttackFlyTargetType
    {
        EmitterToTarget,
        TargetToEmitter,
    }

    public enum UEAttackFlyUseType
    {
        Self,
        Scene,
        UEAttackFlyUseType_Bind,
    }

    public enum UEAttackActionType
    {
        [UEDisplayName("无")]
        None,
        [UEDisplayName("飞行效果")]
        FlyEffect,
        [UEDisplayName("击中效果")]
        HitEffect,
        FlyBackEffect,
        IronChainEffect,
    }

    /// <summary>
    /// All is the plain value 3, not a union of bits: Body | Hair is 0 | 1 = 1, which is Hair, so
    /// these values cannot be combined as a mask.
    /// </summary>
    public enum SkinModelType
    {
        [UEDisplayName("身体")]
        Body,
        [UEDisplayName("头发")]
        Hair,
        [UEDisplayName("脸")]
        Head,
        All,
    }

    public enum DissolveType
    {
        Diffuse,
        Specular,
    }

    public enum EmitShape
    {
        /// <summary>
        /// enumShapeNum evaluates to 4, one past enumRect, and counts the four shapes.
        /// </summary>
        enumBox = 0,
        enumSphere,
        enumCylinder,
        enumRect,
        enumShapeNum,
    }

    /// <summary>
    /// Every member has an explicit number matching its position, 0 for WAITING to 8 for DESTRORY,
    /// so stored numbers stay the same even if members are reordered in the source.
    /// </summary>
    public enum UEENTITY_LOAD_TYPE
    {
        WAITING = 0,        //等待分配资源ID
        NO_WAITING = 1,     //不等待分配资源ID
        LOADING = 2,        //正在加载
        LOADING_FAILED = 3, //加载失败
        LOADED = 4,         //加载成功
        WAITING_DELETE = 5, //等待删除
        DELETE = 6,         //删除
        DELAY = 7,          //延后加载: 首次Load只转入LOADING
        DESTRORY = 8,       //已销毁, 不再加载
    }

    /// <summary>
    /// UEZLIB_ERR_NONE and GZ_OK share 0. The members named as errors are the negatives -1 to -6,
    /// while 1 and 2 are separate non-negative outcomes.
    /// </summary>
    public enum UEZLibError
    {
        UEZLIB_ERR_NONE = 0,
        GZ_OK           = 0,
        GZ_STREAM_END   = 1,
        GZ_NEED_DICT    = 2,
        GZ_ERRNO        = (-1),
        GZ_STREAM_ERROR = (-2),
        GZ_DATA_ERROR   = (-3),
        GZ_MEM_ERROR    = (-4),
        GZ_BUF_ERROR    = (-5),
        GZ_VERSION_ERROR= (-6),
    }

    /// <summary>
    /// Only 0, 1, 9 and -1 have names; values 2 to 8 have no member but still cast from int, as any
    /// int does.
    /// </summary>
    public enum UEZLibCompressionLevel
    {
        GZ_NO_COMPRESSION      = 0,
        GZ_BEST_SPEED          = 1,
        GZ_BEST_COMPRESSION    = 9,
        GZ_DEFAULT_COMPRESSION = (-1),
    }

    public delegate void ScnSkillAffectedEvent(UEScnSkillAffectedObjParam eventParam);

    /// <summary>
    /// Indices into Unity's 32 layers, all within 0 to 31. A layer mask is 1 shifted by the index:
    /// 1 &lt;&lt; RL_PLAYER is 8192, and (1 &lt;&lt; RL_TERRAIN) | (1 &lt;&lt; RL_BUILDINGS) is
    /// 0x24000000.
    /// </summary>
    public static class UERenderLayerDef
    {
        public const int RL_BUILDINGS = 26;
        public const int RL_GRASS = 27;
        public const int RL_COLLIDER = 28;
        public const int RL_TERRAIN = 29;
        public const int RL_PHYSICS_OBJECTS = 30;

        public const int RL_UI = 16;
        public const int RL_UI_3D = 17;
        public const int RL_UI_3D_VIEWPORT = 18;
        public const int RL_UI_2D_TOP = 19;
        public const int RL_UI_3D_TOP = 20;
        public const int RL_UI_FREE = 21;

        public const int RL_OUTLINE = 7;
        public const int RL_SCN_EFFECT = 8;
        public const int RL_EFFECT = 9;
        public const int RL_RTSHADOW = 10;
        public const int RL_3DTEXT = 11;
        public const int RL_RIDE_PLAYER = 12;
        public const int RL_PLAYER = 13;
        public const int RL_WING = 14;
        public const int RL_WATERMARK_FLEX = 15;
        /// <summary>
        /// 22 follows RL_UI_FREE numerically, not RL_WATERMARK_FLEX at 15.
        /// </summary>
        public const int RL_WATERMARK_FIXED = 22;

        public const int RL_NORENDER = 31;

        /// <summary>
        /// Layer 0 is Unity's built-in Default layer.
        /// </summary>
        public const int DEFAULT = 0;
    }

    public enum LoadState
    {
        None = 0,
        Wait,
        Loading,
        Done,    //完成
        Delete,
        Dead,
    }

    public enum PRE_CACHE_STATE
    {
        INIT_DATA = 0,
        LOADING = 1,
        FAILED = 2,
        LOADED = 3
    }

    public enum RES_LOAD_TYPE
    {
        /// <summary>
        /// INVALID is -1, not 0, so default(RES_LOAD_TYPE) is RESLOAD_NONE rather than the unset
        /// marker.
        /// </summary>
        RESLOAD_INVALID = -1,               //未设置
        RESLOAD_NONE = 0,                   //什么都不做
        RESLOAD_FROM_BUNDLE = 1,             //只从Bundle查找资源
        RESLOAD_FROM_RESOURCES = 2,       //只从Resources查找资源
        /// <summary>
        /// Numerically, 3 equals RESLOAD_FROM_BUNDLE | RESLOAD_FROM_RESOURCES (1 | 2).
        /// </summary>
        RESLOAD_FROM_RESOURCES_AND_BUNDLE = 3     //先从Resources查找，找不到再从Bundle查找
    }

    public enum UE_SOUND_TYPE
    {
        SOUND_BACKGROUND = 0,
        SOUND_UI,
        SOUND_ACTION,
        SOUND_QUEST,
    }

    /// <summary>
    /// SPECIAL_PM_* members parallel NPC_ACTION's ACT_PM_* ones but not by value.
    /// SPECIAL_PM_GROUND_START is 1 while ACT_PM_GROUND_START is 22, and the gap of 21 holds
    /// through SPECIAL_PM_SITFLY_END (13 against 34). SPECIAL_PARADE_BEGIN is 14 while
    /// ACT_PARADE_START is 39, so no fixed offset converts the whole set.
    /// </summary>
    public enum SPECIAL_MOVE
    {
        SPECIAL_PM_NONE = 0,
        SPECIAL_PM_GROUND_START,
        SPECIAL_PM_GROUND_LOOP,
        SPECIAL_PM_GROUND_END,
        SPECIAL_PM_FLY_START,
        SPECIAL_PM_FLY_LOOP,
        SPECIAL_PM_FLY_ACCELERATE,
        SPECIAL_PM_FLY_GLIDE,
        SPECIAL_PM_FLY_END,
        SPECIAL_PM_SITFLY_START,
        SPECIAL_PM_SITFLY_LOOP,
        SPECIAL_PM_SITFLY_ACCELERATE,
        SPECIAL_PM_SITFLY_GLIDE,
        SPECIAL_PM_SITFLY_END,
        SPECIAL_PARADE_BEGIN,
        SPECIAL_PARADE_END,
    }

    public enum EffectLV
    {
        PREVIEW = -1,   //预览特效
        NORMAL = 0,
        LESS = 1,       //相似特效较少
        /// <summary>
        /// LV_0 and LV_1 share values with NORMAL and LESS, so a switch may list only one name per
        /// value, and Enum.ToString on 0 or 1 may return either name.
        /// </summary>
        LV_0 = 0,       //同NORMAL
        LV_1 = 1,       //同LESS
        CORPS_EFFECT_LV_MAIN = 2,   //跟随体特效: 主角
        CORPS_EFFECT_LV_OTHER = 3,  //跟随体特效: 其他玩家
    }

    public enum PRECACHETYPE
    {
        BLOCK = 0,   //阻塞加载
        UNBLOCK = 1,   //异步加载 
    }

    public enum NpcGenAreaType
    {
        Terrain,
        Box
    }

    public enum REGION_SHAPE
    {
        SHAPE_CIRCLE = 0,
        SHAPE_RECT = 1,
        SHAPE_POLYGON = 2		//不规则多边形
    }

    public enum REGION_PKTYPE
    {
        CAN_PK = 0,
        FREE_PK,
        SANCTUARY,
        TRADE_UNIONS,
        TRADE_DINNER
    }

    public enum RELATION_LOGIC
    {
        LOGIC_AND = 0,
        LOGIC_OR,
    }

    public enum REGION_EVENT_TRIGGER_TYPE
    {
        NO_LIMIT=0,	// Default
        WORLD_ONCE,		// 开服内区域触发限一次
        LIFE_ONCE		// 永久性条件触发区域触发限一次
    };

    public enum REGION_EVENT_TYPE
    {
        EVENT_NULL = 0,
        EVENT_CHANGE_ENVIRONMENT,
        EVENT_CAMERA_LOOKAT,
        EVENT_CAMERA_ANIMATION,
        EVENT_DYNBUILDING_ELEMENT,
        EVENT_TRIGGER_BUFF,
        EVENT_ACTIVE_CONTROLLER,
        EVENT_PLAY_BACKMUSIC,
        EVENT_TASK,
        EVENT_EXCLUSIVE_NPC,

    };

    public enum SURROUNDSTATE
    {
        IDLE = 0,
        CHASE,
        TRICK1,
        TRICK2,
        TRICK3,
        TRICK4,
        TRICK5,
        TRICK6

    }

    public enum TASK_STATUS
    {
        /// <summary>
        /// STATUS_FINISHED is 0, so an unset TASK_STATUS field reads as finished.
        /// </summary>
        STATUS_FINISHED = 0,
        STATUS_UNDERWAY,
        STATUS_OTHER		// 不已完成，又未进行
    }

    public enum TERRAINCOLLIDE_TYPE
    {
        TERRAINCOLLIDE_IDI = 0,
    }

    /// <summary>
    /// These are sequential values, not bit flags: Gray | HighLight is 1 | 2 = 3, which is Fade, so
    /// a value holds one material type.
    /// </summary>
    public enum UEMaterialType
    {
        None,
        Gray,
        HighLight,
        Fade,
        GoldSilverRank,
        Shield,
        CHILL,
        ReflectDamage,
        Blink,
        Immune,
        NoMaterialFade,
        Invincible,
        Transparent,
        Dissolve,
    }

    public enum ResStatus
    {
        /// <summary>
        /// NONE is 0, the value of an unset field.
        /// </summary>
        NONE = 0,
        OK,
        ERROR,
        WAIT,
    }
    
    public enum FILE_TYPE
    {
        BINARY,
        TEXT,
    }

    public enum OPEN_MODE
    {
        OPEN_READ,
        OPEN_WRITE,
        OPEN_WRITE_CREATE,
    }

    public enum PoolObjStatus
    {
        NONE = 0,
        IDLE,
        BUSY,
        DEL
    }

    /// <summary>
    /// SOT_NUMBER is the count of the types before it, so new types must go before it; SOT_MAX
    /// is another name for it.
    /// </summary>
    public enum ScnObjType
    {
        SOT_TERRAIN = 0,
        SOT_BUILDING,
        SOT_DYNBUILDING,
        SOT_GRASS,
        SOT_ORNAMENT,
        SOT_EFFECT,
        SOT_COLLIDE,
        /// <summary>
        /// SOT_NUMBER evaluates to 7, one past SOT_COLLIDE at 6, so an array of length SOT_NUMBER
        /// has one slot per type index.
        /// </summary>
        SOT_NUMBER,
        SOT_MAX = SOT_NUMBER
    };

    /// <summary>
    /// SDT_NUMBER counts the entries before it and stays last; SDT_MAX is another name for it.
    /// </summary>
    public enum ScnDataType
    {
        SDT_CONTROL = 0,
        SDT_BEZIER,
        SDT_REGION,
        SDT_MONSTER,
        SDT_SERVNPC,
        SDT_MINE,
        SDT_DYNOBJ,
        SDT_ROUTING,
        /// <summary>
        /// SDT_NUMBER evaluates to 8, one past SDT_ROUTING at 7.
        /// </summary>
        SDT_NUMBER,
        SDT_MAX = SDT_NUMBER
    }

    public enum NpcCreateType
    {
        MonsterGroup,
        Monster,
        Npc
    }

    public enum UEMoveMode
    {
        enumLinearMove = 0,		//直线飞行
        enumParabolicMove,		//抛物线飞行
        enumMissileMove,		//导弹式飞行
        enumMeteoricMove,		//流星式飞行
        enumHelixMove,			//螺旋式飞行
        enumCurvedMove,			//弯曲式飞行
        enumAccMove,			//加速飞行
        enumOnTarget,			//目标点0s时间到达
        enumLink,				//链接点 
        enumRandMove,			//随机飞行	
        enumCustomParabolicMove,//抛物线飞行n中类型
        enumCustomMissileMove,	//导弹式飞行n中类型
        enumCustomMeteoricMove, //流星式飞行n中类型
        enumOnTargetFix,		//目标点0s时间到达，并且不跟随目标
        /// <summary>
        /// Evaluates to 14, one past enumOnTargetFix at 13, so the valid modes are 0 to 13.
        /// </summary>
        enumMoveModeNum,
    };

    public enum SceneLoadFlag
    {
        TLF_SCENE = 1 << 0,
        TLF_HEIGHTMAP = 1 << 1,
        TLF_CONVEX = 1 << 2,
        TLF_NAVMESH = 1 << 3,
        TLF_BEZIER = 1 << 4,
        TLF_REGION = 1 << 5,
        TLF_DYNOBJ = 1 << 6,
        TLF_PRECACHE = 1 << 7,
        TLF_CACHE = TLF_PRECACHE,   //预缓存, 同SCENE_LOAD_FLAG.CACHE
        /// <summary>
        /// TLF_MAX is 8, the count of bits 0 to 7, and is numerically equal to TLF_NAVMESH (1
        /// &lt;&lt; 3). All eight flags together give 255.
        /// </summary>
        TLF_MAX = 8,
    }

    public enum RESOURCE_LOADING_LEVEL
    {
        FASTEST = 0,      //最快
        COMMONLY = 1,     //普通
        SLOW = 2,        //慢速
        LOW = 3,         //低速
        LOWEST = 4,      //最低速
        LOAD_NOLIFE = 5, //初始只加载常驻(GAME_LIFE/SCENE_LIEF)包
        AFTER_ALL = 6    //最后
    }

    public enum TERRAINDATA_TYPE
    {
        CONVEX_HULL = 0,  //其实是地形碰撞数据包裹点
        COLLIDES = CONVEX_HULL,  //地形碰撞数据(UECollide), 即CONVEX_HULL
        COLLIDE_WALL = 1,  //碰撞墙数据
        DYN_CONVEX_DATA = 2,  //动态物件包裹点数据
        /// <summary>
        /// TDT_NUMBER is a count and stays last; MAX is another name for it.
        /// </summary>
        TDT_NUMBER,
        /// <summary>
        /// Both evaluate to 3, one past DYN_CONVEX_DATA. The COLLIDES alias adds a name but no
        /// value, so the data kinds index 0 to 2.
        /// </summary>
        MAX = TDT_NUMBER
    };

    /// <summary>
    /// Members after the two 0 aliases count on from 0, from LOADING_TRANSITION at 1 to
    /// LOADING_FINISHED at 6. Since both aliases are 0, a state of 0 cannot tell "not started" from
    /// "just begun".
    /// </summary>
    public enum SCENE_LOAD_STATE
    {
        LOADING_NONE = 0,	// 尚未加载(首次), 与LOADING_BEGIN同值
        LOADING_BEGIN = 0,	// 开始加载
        LOADING_TRANSITION,	// 加载转场
        LOADING_TRANSITION_LOADED, // 加载转场完成
        LOADING_SCENE,		// 加载场景
        LOADING_SCENE_LOADED, 	// 加载场景完成
        LOADING_SCENE_WAITINGFORGC, // 等待gc
        LOADING_FINISHED	// 加载完成
    };

    /// <summary>
    /// Explicit values put the changed-bundle steps, 2 and 3, before SCENE_BUNDLE_LOADED at 4, so
    /// numeric order is the order written here.
    /// </summary>
    public enum SCENE_LOADING_STATE
    {
        NONE = 0,  //无加载
        SCENE_BUNDLE_LOADING = 1,  //加载场景bundle
        SCENE_BUNDLE_CHANGED_LOADING = 2,  //加载场景变化的bundle
        SCENE_BUNDLE_CHANGE_LOADED = 3,  //加载场景变化的bundle完毕
        SCENE_BUNDLE_LOADED = 4,  //加载场景bundle完毕
        SCENE_LOADING = 5,  //加载场景资源
        SCENE_LOADED = 6,  //场景资源加载完毕
    }

    public enum DYNAMIC_BUILDING_EVENT_TYPE
    {
        DYN_PLAYANIMATION = 0,
        DYN_DISSOLVE = 1,
        DYN_ANTISOLVENT = 2,
        DYN_FADEIN = 3,
        DYN_FADEOUT = 4,
    }

    public interface IDetourSender
    {
        int GetMotionAilityFlags();
    }

    public enum UEEditorFieldTypes
    {
        /// <summary>
        /// Null is 0, the value of any unset field of this type.
        /// </summary>
        Null,
        UnEditable,
        NameOfObject,
        BindPoint,
        AttachHanger,
        AttachHHBind,
        AttachCCBind,
        ActionAnimation,
        ActionLayer,
        ActionBranch,
        ActionPriority,
        ActEvent,
        ActionCameraShake,
        HasChildren,
        HasOneChild,
        PackBuildOption,
        PackType,
        PackBuildTarget,
        PreProcess,
        PostProcess,
        ValidFuncs,
        PackPriority,
        ModelSkinType,
        ModelSkinAnim,
        ModelSkinAnimClipLayer,
        ModelSkinAnimMixType,
        AttackEmitterBindPoint,
        AttackTargetBindPoint,
        AttackFlyType,
        AttackFlyTargetType,
        AttackFlyUseType,
        NpcAreaType,
        NpcCreateType,
        RegionShapeType,
        RegionPkType,
        RegionBezier,
        BezierLoopType,
        TaskStatus,
        RelLogicType,
        RegionEventType,
        CollideShapeType,
        RegionDynEventType,
        RegionDynDissolveType,
        MaterialType,
        RegionEventTriggerType,
        PathMoveActFlag,
        PACK_STAY_TYPE,
        PACK_BUNDLE_STATE,
    };

    /// <summary>
    /// The failure states 4 and 5 sit between LOADING_ASSET 3 and LOADED 6, so a check such as
    /// state &gt; LOADING_ASSET also matches failures; test for LOADED by equality.
    /// </summary>
    public enum EFFECT_RES_LOADING_STATE
    {
        NONE = 0,               //只Stage赋值用
        WAITING = 1,            //等待中
        LOADING_BUNDLE = 2,     //加载Bundle
        LOADING_ASSET = 3,      //加载Asset
        LOADING_BUNDLE_ERROR = 4,   //加载AB失败
        LOADING_ASSET_ERROR = 5,    //从AB中加载Aseet失败
        LOADED = 6,
    }

    /// <summary>
    /// Each loading step is followed by its own error state: model data is 1 and 2, skeleton 3 and
    /// 4, skin/attach/anim 5 and 6, and LOADING_SUCCED is 7. A range check like state &gt;=
    /// LOADING_SKELETON therefore also includes errors.
    /// </summary>
    public enum MODEL_LOAD_STATE
    {
        INIT,
        LOADING_MODEL_DATA,
        LOADING_MODEL_DATA_ERROR,
        LOADING_SKELETON,
        LOADING_SKELETON_ERROR,
        LOADING_SKIN_ATTACH_ANIM,
        LOADING_SKIN_ATTACH_ANIM_ERROR,
        LOADING_SUCCED,
    };

    /// <summary>
    /// Values run from INIT 0 to LOADING_SUCCED 6, with the two failure states at 4 and 5, after
    /// LOADING_COMPONENT 3; LOADING_DATA_SUCCED at 2 is below both.
    /// </summary>
    public enum MODEL_PART_LOAD_STATE
    {
        INIT,
        LOADING_DATA,
        LOADING_DATA_SUCCED,
        LOADING_COMPONENT,
        LOADING_DATA_FAILED,
        LOADING_FAILED,
        LOADING_SUCCED,
    }

    //加载优先级 - 用于控制队列中资源加载的优先顺序
    public enum LOADPRIORITY
    {
        /// <summary>
        /// Larger numbers rank higher, so a descending sort by value puts HIGHEST 3 first and LOW 0
        /// last.
        /// </summary>
        LOW = 0,		//最低优先级
        NORMAL = 1,		//低优先级
        HIGH = 2,		//中优先级
        HIGHEST = 3,		//高优先级
    };

    //unbundle优先级
    public enum UNBUNDLE_PRIORITY
    {
        /// <summary>
        /// These are the same numbers as LOADPRIORITY but a distinct type; moving a value between
        /// the two needs an explicit cast, which keeps the number.
        /// </summary>
        LOW = 0,		//最低优先级
        NORMAL = 1,		//低优先级
        HIGH = 2,		//中优先级
        HIGHEST = 3,		//高优先级
    };

    public enum RES_POOL_PRIORITY
    {
        RESIDENT = 0,   // 常驻池
        HIGH,           // 高级池
        MIDDLE,         // 中级池
        LOW,            // 低级池
        TEMPORARY      //  临时对象池
    };

    /// <summary>
    /// Numbering starts at 1, so default(LoggerType), which is 0, has no name, and Enum.IsDefined
    /// returns false for it.
    /// </summary>
    public enum LoggerType
    {
        LT_WARNING = 1,
        LT_ERROR = 2,
        LT_EXCEPTION = 3,
        LT_MSG = 4
    };

    public enum LoggerFile
    {
        LF_DEFAULT,
        LF_GUI,
        LF_ANIMATION,
        LF_ENTITY,
        LF_EFFECT,
        LF_RES,
        /// <summary>
        /// Evaluates to 6, one past LF_RES at 5.
        /// </summary>
        LF_Count
    };

    /// <summary>
    /// Numbered from 0 without gaps. Each group ends with a PERF_SEPARATE_n entry and then an *_ALL
    /// entry, and both take slots: PERF_RD_GFXCASTER is 11, PERF_SEPARATE_0 12, PERF_RD_ALL 13 and
    /// PERF_TICK_PROCPROT 14.
    /// </summary>
    public enum PERF_TYPE
    {
        PERF_RD_LORDINGUI,	// 加载界面
        PERF_RD_REGLIGHT,	// 全局光源
        PERF_RD_REGSKY,		// 天空
        PERF_RD_ESWORLD,	// WorldEntities
        PERF_RD_PLAYER,		// 本机玩家实体
        PERF_RD_NPC,		// NPC实体
        PERF_RD_DECAL,		// 玩家脚下贴花
        PERF_RD_DEMOPLAYER,	// DemoPlayer
        PERF_RD_MATTER,		// 素材实体
        PERF_RD_HOMEOBJ,	// 家园物品实体
        PERF_RD_UI,			// UI
        PERF_RD_GFXCASTER,	// 特效施法器
        PERF_SEPARATE_0,
        PERF_RD_ALL,

        PERF_TICK_PROCPROT,		// 协议处理
        PERF_TICK_INPUTCTRL,	// 输入控制
        PERF_TICK_GESTUREQUEUE,	// 手势队列处理
        PERF_TICK_MSGMAN,		// 消息触发处理
        PERF_TICK_GAMEWORLD,	// World
        PERF_TICK_HOMEWORLD,	// HomesteadWorld
        PERF_TICK_COOLDOWNMAN,	// 冷却系统
        PERF_TICK_CAMCTRLMAN,	// 摄像机控制系统
        PERF_TICK_SMARTCAMCTRL,	// 智能摄像控制（如果开启）
        PERF_TICK_CAMERAPATH,	// 摄像机路径动画
        PERF_TICK_HELPHINT,		// 点击帮助
        PERF_TICK_UIMAN,		// UI 显示逻辑Tick
        PERF_TICK_GFXCASTER,	// 特效施法器Tick
        PERF_TICK_GFXEXMAN,		// 特效模拟器Tick
        PERF_TICK_LUASTATE,		// Lua Tick
        PERF_TICK_AUDIOSYS,		// 音效
        PERF_TICK_DUNGEON,		// 副本（若在） 
        PERF_TICK_ARENA,		// 竞技场（若在）
        PERF_SEPARATE_1,
        PERF_TICK_ALL,

        PERF_WDT_HOSTPLAY,
        PERF_WDT_WORLD,
        PERF_WDT_AUTOMOVE,
        PERF_SEPARATE_2,
        PERF_WDT_ALL,

        PERF_WORLD_LOADCENTER,	// 场景加载中心
        PERF_WORLD_ESTICK,
        PERF_WORLD_ES_SKY,
        PERF_WORLD_ES_LOADER,
        PERF_WORLD_ES_TERRAIN,
        PERF_WORLD_ES_WATER,
        PERF_WORLD_ES_SKMODEL,
        PERF_WORLD_ES_EFFECT,
        PERF_WORLD_ES_2DCOLLIDE,
        PERF_WORLD_ES_GRASS,
        PERF_WORLD_ES_BRUSHMAN,

        PERF_WORLD_PLAYER,
        PERF_WORLD_NPC,
        PERF_WORLD_MATTER,
        PERF_WORLD_SKILLGFX,
        PERF_WORLD_DECAL,
        PERF_WORLD_DEMOPLAYER,
        PERF_WORLD_CAMREGINE,	// 摄影区域
        PERF_WORLD_PRECINCT,	// 预加载区域
        PERF_WORLD_ADJUSTENV,	// 调整环境系统

        PERF_SEPARATE_3,
        PERF_WORLD_ALL,

        PERF_HOSTT_PLAYER,
        PERF_HOSTT_MOVECTRL,
        PERF_HOSTT_MOVEENV,
        PERF_HOSTT_FSM,
        PERF_HOSTT_TASKSTATUS,
        PERF_HOSTT_TIMERS,
        PERF_HOSTT_SHORTCUTS,
        PERF_HOSTT_BUILDINGTRANS,
        PERF_HOSTT_MODEL,
        PERF_HOSTT_GFX,
        PERF_HOSTT_TEAM,
        PERF_HOSTT_SKILL,
        PERF_HOSTT_FRIEND,
        PERF_HOSTT_SKILLMACRO,
        PERF_HOSTT_NORMALPACK,	// 私有包
        PERF_HOSTT_SERVICE,		// 从服务器同步的统计信息
        PERF_HOSTT_INNERROBOT,	// 内挂机
        PERF_HOSTT_AUTOSELECT,	// 自动选取
        PERF_SEPARATE_4,
        PERF_HOSTT_ALL,

        PERF_ELSET_PLAYER,
        PERF_ELSET_FSM,
        PERF_ELSET_MODEL,
        PERF_ELSET_CALCDIST,
        PERF_SEPARATE_5,
        PERF_ELSET_ALL,

        PERF_NPCT_OBJ,
        PERF_NPCT_BUFF,
        PERF_NPCT_FACTOR,
        PERF_NPCT_PLAYERMODEL,
        PERF_NPCT_CHATBUBBLE,
        PERF_NPCT_FSM,
        PERF_NPCT_WING,
        PERF_NPCT_MODEL,
        PERF_NPCT_CALCDIST,
        PERF_NPCT_TRAN,
        PERF_NPCT_BUBTEXT,
        PERF_NPCT_CHANGE,
        PERF_NPCT_NAMEHEIGHT,
        PERF_SEPARATE_6,
        PERF_NPCT_ALL,

        PERF_SP_BRUSHTRACE,
        PERF_SP_NPCMOVESTEP,
        PERF_SP_HSTENVTRACE1,
        PERF_SP_HSTENVTRACE2,
        PERF_SEPARATE_7,
        PERF_SP_ALL,

        /// <summary>
        /// Evaluates to 108, counting every member above, including the separator and ALL entries,
        /// so an array of length NUM_PERFORMANCE has a slot for each.
        /// </summary>
        NUM_PERFORMANCE,
    };
}

namespace UENPCDef
{
    public enum NPC_ACTION
    {
        /// <summary>
        /// ACT_INVALID is -1, so ACT_STAND takes 0. The valid actions run from 0 to 40, and
        /// ACT_MAX, at 41, equals their count.
        /// </summary>
        ACT_INVALID = -1,

        // ====================
        ACT_STAND,              // 站立
        ACT_FIGHT_STAND,        // 战斗待机
        ACT_RUN,                // 跑步
        ACT_JUMP_START,         // 跳跃起
        ACT_JUMP_LOOP,          // 跳跃空中
        ACT_JUMP_LAND,          // 跳跃着陆
        ACT_IDLE1,              // 休闲动作1
        ACT_IDLE2,              // 休闲动作2
        ACT_WOUNDED,            // 受击
        ACT_BORN,               // 出生
        ACT_DIE,                // 死亡
        ACT_FIGHT_RUN_F,        // 前方战斗跑
        ACT_FIGHT_RUN_B,        // 后方战斗跑
        ACT_FIGHT_RUN_L,        // 左侧战斗跑
        ACT_FIGHT_RUN_R,        // 右侧战斗跑
        ACT_BEAT_BACK,          // 被撞飞地面后退
        ACT_NORMAL_ATK,         // 普通攻击前摇
        ACT_SKILL_ATK,          // 专属技能
        ACT_BEAT_FLY,           // 被击飞地面滚出
        ACT_LIE_TO_STAND,       // 倒地到站立
        ACT_BEGIN_FIGHT,        // 开始战斗
        ACT_RETURN_STAND,       // 返回站立
        ACT_PM_GROUND_START,	// 特殊移动地表起始
        ACT_PM_GROUND_LOOP,		// 特殊移动地表循环
        ACT_PM_GROUND_END,		// 特殊移动地表结尾
        ACT_PM_FLY_START,		// 特殊移动2(飞天)起始
        ACT_PM_FLY_LOOP,		// 特殊移动2(飞天)循环
        ACT_PM_FLY_ACCELERATE,	// 特殊移动2(飞天)加速
        ACT_PM_FLY_GLIDE,		// 特殊移动2(飞天)滑行
        ACT_PM_FLY_END,			// 特殊移动2(飞天)结束
        ACT_PM_SITFLY_START,	// 特殊移动3(坐骑)起始
        ACT_PM_SITFLY_LOOP,		// 特殊移动3(坐骑)循环
        ACT_PM_SITFLY_ACCELERATE, // 特殊移动3(坐骑)加速
        ACT_PM_SITFLY_GLIDE,	// 特殊移动3(坐骑)滑行
        ACT_PM_SITFLY_END,		// 特殊移动3(坐骑)结束

        ACT_SPINNING_LEFT,       // 左转
        ACT_SPINNING_RIGHT,       // 右转

        ACT_EXIT_RUN,            // 结束跑步

        ACT_RIDE_UP,            // 升坐骑动作
        ACT_PARADE_START,         // 巡游骑行动作开始
        ACT_PARADE_END,         // 巡游骑行动作结束

        ACT_MAX,
    };
}//namespace UENPCDef

namespace UEPlatform
{
    public enum PLATFORM_TYPE
    {
        PLATFORM_PC = 0,
        PLATFORM_IOS_OFFICIAL,
        PLATFORM_IOS_BREAKJAIL,
        PLATFORM_ANDROID
    };

    /// <summary>
    /// No member is 0, so default(CHANNEL_ID) has no name.
    /// </summary>
    public enum CHANNEL_ID
    {
        LESHI = 2094,
        YINGYONGBAO = 2112,
        //验证后IOS渠道 不动
        XXLIANMENG = 3000,
    };

    public enum GAME_ID
    {
        QA_PC_NEI = 1,
        QA_ANDROID_NEI = 2,
        IOS_NEI = 3,
        QA_PC_WAI = 4,
        QA_ANDROID_WAI = 5,
        QA_IOS_WAI = 6,
        IOSBREAK = 7,
        SPECIAL = 8,
        TAIWAN_PC_WAI = 9,
        HANGUO_PC_WAI = 10,
        RUSSIA_PC_EXTERNAL_RELEASE = 11,
        SOUTHEAST_PC_EXTERNAL_RELEASE = 12,
        VIETNAM_PC = 13,
        INSIDE = 100,
        //海外号段
        RUSSIA_IOS = 10000,
        RUSSIA_ANDROID = 10001,
        SOUTHEAST_IOS_TH = 20001,
        SOUTHEAST_ANDROID_TH = 21001,
        VIETNAM_IOS = 30000,
        VIETNAM_ANDROID = 31000,
        //验证后IOS渠道，号码不能变
        APP_IOS = 510038,
        //备用IOS渠道，号码不能变
        SPARE_APP_IOS = 511038,
        GAME_FROM_SIMULATE = 520016,
        RALRORO = 520038,
        YINGYONGBAO = 550038,
        YINGHELIANMENG = 590038,
        HANGUO_IOS = 1010005,
        HANGUO_GOOGL = 1020005,
        HANGUO_TSTORE = 1021005,
        TAIWAN_APK = 1321009,
        TAIWAN_GOOGL = 1320009,
        TAIWAN_IOS = 1310009,

        /// <summary>
        /// Count takes the value after TAIWAN_IOS, 1310010. It is neither a member count nor an
        /// upper bound, since TAIWAN_APK at 1321009 is larger.
        /// </summary>
        Count
    };

    public enum SETTING_LEVEL
    {
        LEVEL_LOW = 0,	//最低
        LEVEL_MIDDLE,	//中等
        LEVEL_HIGH		//最高
    };

    public enum LOG_TYPE
    {
        /// <summary>
        /// LOG_INVALID at -1 is separate from LOG_NO at 0, which is the default; LOG_FILE is 1 and
        /// LOG_FILE_AND_CONSOLE is 2.
        /// </summary>
        LOG_INVALID = -1,           //关闭全部日志
        LOG_NO = 0,					//无日志
        LOG_FILE,					//文件日志
        LOG_FILE_AND_CONSOLE,		//文件日志和控制台日志
    };
}//namespace UEPlatform

namespace UEMatterDef
{
    public enum MATTER_ACTION
    {
        ACT_BORN = 0,
        /// <summary>
        /// ACT_MAX is 1, since ACT_BORN at 0 is the only action.
        /// </summary>
        ACT_MAX,
    };
}//namespace UEMatterDef

namespace UEPlayerDef
{
    public enum ACTION_FORMAT
    {
        ACTFORMAT_HUG_ATTACH = 0,		// 拉人法术结束阶段专属动作
        ACTFORMAT_HUGGED_ATTACH,		// 被拉到法术结束阶段专属动作
        ACTFORMAT_RIDING_SUFFIX,		// 坐骑动作后缀
    };
}//namespace UEPlayerDef

namespace UEObjectDef
{
    public enum ADJHEIGHT_TYPE
    {
        ADJHEI_NOTCHANGE = 0,  // 不需要调整
        ADJHEI_AT_GROUND,      // 调整到地上
        ADJHEI_ONLY_ABOVEGROUND,  // 不能低于地表
        /// <summary>
        /// ADJHEI_COUNT evaluates to 3, the number of adjustment kinds before it.
        /// </summary>
        ADJHEI_COUNT,
    }

    public enum TARGET_JUDGE
    {
        JUDGE_INVALID = -1, // 无效值
        /// <summary>
        /// JUDGE_OK is 0, so an unset TARGET_JUDGE reads as OK rather than JUDGE_INVALID.
        /// </summary>
        JUDGE_OK = 0, // 符合条件
        JUDGE_NOTOK = 1, // 不符合条件		
    };

    public enum SelectPriority
    {
        NPC_SEL_PRI_NONE = -1,	// 无效值
        NPC_SEL_PRI_0 = 0,
        NPC_SEL_PRI_1,
        NPC_SEL_PRI_2,
        NPC_SEL_PRI_3,
        /// <summary>
        /// NPC_SEL_PRI_COUNT is 4, counting levels 0 to 3; NPC_SEL_PRI_NONE at -1 lies outside that
        /// range.
        /// </summary>
        NPC_SEL_PRI_COUNT
    };

    /// <summary>
    /// A struct of five resource-name strings. A default or new OBJECT_DIYPARAM has every field
    /// null, so readers must handle null names.
    /// </summary>
    public struct OBJECT_DIYPARAM
    {
        public string modRes;	// 模型资源名
        public string bodyRes;	// 身体资源名
        public string hairRes;	// 头发资源名
        public string headRes;	// 头部资源名
        public string weaponRes;	// 武器资源名
    }
}//namespace UEObjectDef
