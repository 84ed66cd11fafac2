/*
 * Client-side base for world objects built from an InfoMatter, such as dropped items, money,
 * gatherable mines and dynamic objects. Init stores the ids and info, then calls InitDataConfig,
 * which subclasses override to fill the model and effect paths, and then InitModel, which places
 * the object and creates the actor entity and a hidden pick-fly effect. Those paths therefore have
 * to be set before InitModel runs. When the entity finishes loading, OnMatterModelLoaded parents
 * it under ObjTransform and creates the head text. Tick drives the disappear countdown that sets
 * ShouldRemove, and Release deletes the entity and the effect.
 */
using UnityEngine;
using BelraVex;

public class UEMatter : UEObject
{
	/// <summary>
	/// Kept from Init. The Is* type checks read its type byte and report false while it is null.
	/// </summary>
	private InfoMatter mMatterInfo;
	/// <summary>
	/// Display name filled by subclass config (UEMatterMine sets it). TickPateText shows it and
	/// OnMatterModelLoaded puts it in the GameObject name.
	/// </summary>
	protected string mMatterName;
	/// <summary>
	/// Model asset path. Subclasses fill it in InitDataConfig only when it is still empty, and the
	/// base InitModel falls back to a fixed path if it stays empty.
	/// </summary>
	protected string mMatterModelPath;
	/// <summary>
	/// Path for the hidden pick-fly effect that InitModel creates above the object.
	/// </summary>
	protected string mPickFlyEffectPath;
	/// <summary>
	/// Born and show effect paths. UEMatterItem fills both from item quality and attaches them to
	/// the entity once its model has loaded.
	/// </summary>
	protected string mBornEffectPath;
	protected string mShowEffectPath;
	/// <summary>
	/// Actor entity for the model. It is null until InitModel creates it and again after Release.
	/// </summary>
	protected BelraVex.UEActorEntity mMatterEntity;
	protected UECounter mCntShowName;
	/// <summary>
	/// Bit flags for GatherCheck. The caller passes a mask of checks to run and gets back the flag
	/// of the first check that failed, CHECK_OK when all selected checks pass, or CHECK_NO (every
	/// bit set) when the object cannot be gathered at all.
	/// </summary>
	public class GATHER_CHECK
	{
		public const uint CHECK_OK				= 0;
		public const uint CHECK_DIST			= (1 << 0);
		public const uint CHECK_STATUS			= (1 << 1);
		public const uint CHECK_OCCUPY	        = (1 << 2);
		public const uint CHECK_TASK	        = (1 << 3);
        public const uint CHECK_LEAGUE          = (1 << 4);
        public const uint CHECK_TEAM            = (1 << 5);
        public const uint CHECK_TEAM_LEADER     = (1 << 6);
        public const uint CHECK_BATTLE_CAMP     = (1 << 7);
		public const uint CHECK_NO				= 0xffffffff;
    }

    /// <summary>
    /// The disappear counter starts with a 2000 ms period, which Disappear later replaces. The
    /// show-name counter uses 10000 ms, and MapIndex starts at -1.
    /// </summary>
    public UEMatter(UEMatterMan man) : base()
    {
        mCntDisappear = new UECounter();
        mCntDisappear.period = 2000;
        MatterMan = man;
        ClassID = OBJECT_CLASS.OCID_MATTER;
        MapIndex = -1;
        mCntShowName = new UECounter();
        mCntShowName.period = 10000;
        mCntShowName.Reset(false);
    }

    public UEMatterMan MatterMan
    {
        get;
        private set;
    }

    public long MID
    {
        get;set;
    }
    public uint TID
    {
        get;set;
    }
	public int MapIndex{
		get;set;
	}

    public bool ShouldRemove
    {
        get;
        protected set;
    }

    public BelraVex.UEEffect PickFlyEffect
    {
        get;
        set;
    }

    public string PickHitEffectPath
    {
        get;
        set;
    }

    public InfoMatter MatterInfo
    {
        get { return mMatterInfo; }
    }
    
    /// <summary>
    /// Returns a disappeared or fading object to its shown state: material changes stop, the entity
    /// becomes visible, and the disappear counter is replaced with a zeroed one so Tick stops
    /// counting. The entity is used without a null check, so InitModel must have created it first.
    /// </summary>
    public void Reset() 
    {
        mMatterEntity.StopAllMaterialChanges();
        mMatterEntity.Visible = true;
        mCntDisappear = new UECounter();
        mCntDisappear.period = 2000;
        mCntDisappear.counter = 0;
        ShouldRemove = false;
    }

    /// <summary>
    /// InitDataConfig runs first so the model and effect paths exist when InitModel reads them. If
    /// either step fails, Init returns false, with MID, TID and the info already stored.
    /// </summary>
    public virtual bool Init(InfoMatter info)
    {
        MID = info.mid;
        TID = info.tid;
        mMatterInfo = info;
        if (!InitDataConfig(info.tid, info.mid))
        {
            return false;
        }

        if (!InitModel(info))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Base hook that accepts every tid. Subclasses call it first and then load their own config.
    /// </summary>
    public virtual bool InitDataConfig(uint tid, long mid)
    {
        return true;
    }

	/// <summary>
	/// Default for matter that cannot be gathered: CHECK_NO, so the result never equals CHECK_OK.
	/// UEMatterMine overrides it.
	/// </summary>
	public virtual uint GatherCheck(bool keeping = false, uint checkmask = 0xffffffff)
	{
		return 0xffffffff;
	}

    /// <summary>
    /// Default is not touchable. UEMatterMine allows touching inside its gather start distance.
    /// </summary>
    public virtual bool CanTouch()
    {
        return false;
    }

    public override BelraVex.UEActorEntity GetActiveEntity(bool noride = false)
    {
		return mMatterEntity;
	}
	
	/// <summary>
	/// Milliseconds. Used both as the Fade duration in Tick and as the fade-out period and removal
	/// threshold set by Disappear.
	/// </summary>
	public const int FadeInTime = 3000;
    /// <summary>
    /// Disappear counter value at which a fade-out sets ShouldRemove. Disappear sets it to
    /// FadeInTime.
    /// </summary>
    private uint mCntTrigFadeOut;
	/// <summary>
	/// Each Is* test compares the stored info's type byte with one OBJECT_CLASS value, and is false
	/// before Init has stored the info.
	/// </summary>
	public bool IsMine()
	{
		return mMatterInfo != null && mMatterInfo.type == (byte)UEObject.OBJECT_CLASS.OCID_MATTER;
	}
    public bool IsItem()
    {
        return mMatterInfo != null && mMatterInfo.type == (byte)UEObject.OBJECT_CLASS.OCID_MATTERITEM;
    }
    public bool IsMoney()
    {
        return mMatterInfo != null && mMatterInfo.type == (byte)UEObject.OBJECT_CLASS.OCID_MATTERMONEY;
    }
    public bool IsDynObj()
    {
        return mMatterInfo != null && mMatterInfo.type == (byte)UEObject.OBJECT_CLASS.OCID_MATTERDYNOBJ;
    }

    /// <summary>
    /// Places the object, then creates its scene assets. If the entity already exists, only
    /// position, direction and distance are updated, so a second call makes no second entity or
    /// pick effect.
    /// </summary>
    public virtual bool InitModel(InfoMatter info)
    {
        /*新生成物件，地形坐标可能没有被地形加载*/
        var vecpos = info.pos;
        // Server positions are lifted to the ground if below it: y 2.0 over ground at 3.5 becomes
        // 3.5. Other position types keep their y.
        if (info.positionType == (byte)MATTER_POSITION_TYPE.SERVER_POSITION)
        {
            float fGroundHeight = MatterMan.masterWorld.GetGroundHeight(vecpos);
            if (vecpos.y < fGroundHeight)
            {
                vecpos.y = fGroundHeight;
            }
        }
        Vector3 vecDir = Vector3.right;
        // A zero sdir keeps the Vector3.right default direction.
        if (info.sdir > 0)
        {
            vecDir = UEMathUtil.DecompressDirH(info.sdir);
        }
        // SetPos and SetDir also update the server copies, and CalculateDist then uses the new
        // position.
        SetPos(vecpos);
        SetDir(vecDir);
        CalculateDist();

        /*如果已经创建了场景对象则直接返回*/
        if (mMatterEntity != null)
        {
            return true;
        }

        if (string.IsNullOrEmpty(mMatterModelPath))
        {
            mMatterModelPath = "Model&Error&Error.mod";
        }
        //添加数据到场景
        if (mMatterEntity == null)
        {
            // The load callback is assigned before Load, so the load notification reaches
            // OnMatterModelLoaded, which finishes parenting and naming.
            mMatterEntity = BelraVexRoot.Scene.AddActor(mMatterModelPath);
            mMatterEntity.OnLoadResource = OnMatterModelLoaded;
            mMatterEntity.Priority = LOADPRIORITY.HIGH;
            mMatterEntity.Position = GetPos();
            mMatterEntity.Load();
        }


        // The pick-fly effect is created 0.3 above the object and hidden. UEMatterPickFly's
        // constructor makes visible the effect it is given.
        Vector3 vecpos2 = GetPos();
        vecpos2.y += 0.3f;
        EffectParam pickeffect = new EffectParam();
        pickeffect.Name = mPickFlyEffectPath;
        pickeffect.Position = vecpos2;
        pickeffect.CanRelease = true;
        pickeffect.StayType = ASSET_STAY_TYPE.SCENE_LIEF;
        PickFlyEffect = UEGlobal.AddSceneEffect(pickeffect);
        if (PickFlyEffect != null)
        {
            PickFlyEffect.Visible = false;
        }


        return true;
    }

    /// <summary>
    /// Partial loads are ignored, as are callbacks arriving after Release has nulled the entity.
    /// The entity is re-parented under ObjTransform with its world pose, and the model's NAME
    /// transform anchors the head text.
    /// </summary>
    protected virtual void OnMatterModelLoaded(BelraVex.UEEntityMessageParam param)
    {
        if (!param.IsAllLoaded)
        {
            return;
        }
        if (mMatterEntity == null)
        {
            return;
        }
        mMatterEntity.Parent = ObjTransform;
        mMatterEntity.Position = ObjTransform.position;
        mMatterEntity.Rotation = ObjTransform.rotation;

		Transform tTran = mMatterEntity.GetModelTransform("NAME");
        CreateTextMan(tTran);
        // For example, name Ore with TID 12 and MID 345 gives MATTER_Ore_12_345.
        ObjTransform.gameObject.name = "MATTER_" + mMatterName + "_" + TID + "_" + MID;
    }


	/// <summary>
	/// Keeps the server-side position in step with every local move.
	/// </summary>
	public override void SetPos(Vector3 pos) 
	{
		base.SetPos (pos);
        SetServerPos(pos);
	}
	
	public override void SetDir(Vector3 dir)
	{
		base.SetDir (dir);
        SetServerDir(dir);
	}

	/// <summary>
	/// Disappear's IncCounter(1) makes the counter positive, which starts the countdown here.
	/// During a fade-out, the entity gets Fade every tick, and ShouldRemove is set once the counter
	/// reaches mCntTrigFadeOut. With 1000 ms ticks, the third tick brings the counter from 1 to at
	/// least 3000. A NORMAL disappear has already set ShouldRemove, so only the counter advances
	/// for it.
	/// </summary>
	public override void Tick(uint deltime)
	{
		base.Tick(deltime);
		CalculateDist();

		if (mCntDisappear.counter > 0)
		{
			mCntDisappear.IncCounter(deltime);
			
			if (mDisappearType == DISAPPEAR_TYPE.FADEOUT)
			{
                BelraVex.UEActorEntity pEntity = GetActiveEntity();
                if (pEntity != null)
                {
                    pEntity.Fade(FadeInTime, false);
                }
                if (mCntDisappear.counter >= mCntTrigFadeOut)
                {
                    ShouldRemove = true;
                }
			}
		}

		mCntShowName.IncCounter(deltime);
	}

	/// <summary>
	/// Mirrors the object's Visible flag onto the entity after the base update.
	/// </summary>
	protected override void UpdateShowEntity()
	{
		base.UpdateShowEntity ();
		if (mMatterEntity != null)
		{
			mMatterEntity.Visible = Visible;
		}
	}

    /// <summary>
    /// References are nulled after removal, so a second Release skips them and a late load callback
    /// returns early.
    /// </summary>
    public override void Release()
    {
        if (mMatterEntity != null)
        {
            BelraVexRoot.Scene.DelEntity(mMatterEntity);
            mMatterEntity = null;
        }
        if (PickFlyEffect != null)
        {
            BelraVex.UEScene.RemoveSceneEffect(PickFlyEffect);
            PickFlyEffect = null;
        }

        base.Release();
    }

	// The kinds of InfoMatter.type that CreateMatter builds: the same values the Is* checks above test.
	public class MATTER_TYPE
	{
		public const byte ITEM = (byte)OBJECT_CLASS.OCID_MATTERITEM;
		public const byte MONEY = (byte)OBJECT_CLASS.OCID_MATTERMONEY;
		public const byte MINE = (byte)OBJECT_CLASS.OCID_MATTER;
		public const byte DYNAMIC_OBJ = (byte)OBJECT_CLASS.OCID_MATTERDYNOBJ;
	}

	private UECounter mCntDisappear;
	private DISAPPEAR_TYPE mDisappearType;
	public enum DISAPPEAR_TYPE
	{
		NORMAL = 0,
		FADEOUT = 1
	};
	/// <summary>
	/// NORMAL sets ShouldRemove at once. FADEOUT sets a FadeInTime (3000 ms) period and removal
	/// threshold and leaves removal to Tick. The closing IncCounter(1) lifts the counter above zero
	/// so that Tick begins counting.
	/// </summary>
	public virtual void Disappear(DISAPPEAR_TYPE distype = DISAPPEAR_TYPE.NORMAL)
	{
		mCntDisappear.Reset(false);
		mCntDisappear.period = 0;
		mDisappearType = distype;
		if (distype == DISAPPEAR_TYPE.NORMAL)
		{
			ShouldRemove = true;
		}

		if (mDisappearType == DISAPPEAR_TYPE.FADEOUT)
		{
			mCntDisappear.period = FadeInTime;
			mCntTrigFadeOut = mCntDisappear.period;
		}

		mCntDisappear.IncCounter(1);
	}

	/// <summary>
	/// Does nothing before the entity has loaded or when the action has no name. If the action is
	/// already playing and restart is false, only its speed changes, so a repeated call does not
	/// restart the clip. Otherwise a new action starting at time 0 is played or, with queue,
	/// queued.
	/// </summary>
	public void PlayAction(UEMatterDef.MATTER_ACTION act, bool queue = false,
        	bool restart = false, float clipsec = 0.0f, float speedratio = 1.0f)
	{
		if (mMatterEntity == null || !mMatterEntity.IsLoaded())
		{
			return;
		}
		
		string tActName = UEGlobal.GetActionNames().GetMatterActionName(act);
		if (string.IsNullOrEmpty(tActName))
		{
			return;
		}
		
		if (!restart && mMatterEntity.IsActionPlaying(tActName))
		{
			mMatterEntity.ResetActionAnimSpeed(tActName, speedratio);
		}
		else
		{
			BelraVex.UEActionParam tParam = new BelraVex.UEActionParam(tActName);
			tParam.playTime = 0;
			tParam.restart = restart;
			tParam.clipTime = clipsec;
			tParam.playSpeed = speedratio;
			
			UEObjectUtil.EntityPlayQueueAction(mMatterEntity, tParam, queue);
		}
	}

	/// <summary>
	/// Same flow as PlayAction, but the action name is passed in directly instead of being looked
	/// up.
	/// </summary>
	public void PlaySkillAction(string Skillname, bool queue = false, bool restart = false, float clipsec = 0.0f, float speedratio = 1.0f)
	{
		if (mMatterEntity == null || !mMatterEntity.IsLoaded())
			return;
		
		string tActName = Skillname;
		if (string.IsNullOrEmpty(tActName))
			return;
		
		if (!restart && mMatterEntity.IsActionPlaying(tActName))
		{
			mMatterEntity.ResetActionAnimSpeed(tActName, speedratio);
		}
		else
		{
			BelraVex.UEActionParam tParam = new BelraVex.UEActionParam(tActName);
			tParam.playTime = 0;
			tParam.restart = restart;
			tParam.clipTime = clipsec;
			tParam.playSpeed = speedratio;
			
            UEObjectUtil.EntityPlayQueueAction(mMatterEntity, tParam, queue);
		}
	}
	

	public void Touch()
	{

	}
    /// <summary>
    /// The name text is set and shown on every tick. With the debug showID setting, an ID line such
    /// as ID:345, tid:12 is added.
    /// </summary>
    protected override void TickPateText()
    {
        base.TickPateText();
        if (HeadDlgMan != null)
        {
			HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.Name, mMatterName);
            HeadDlgMan.SetShow(UEHeadDlgMan.HeadDlgType.Name, true);
            if (UEGlobal.GetConfig().DebugSet.showID)
                HeadDlgMan.SetText(UEHeadDlgMan.HeadDlgType.ID, "ID:" + MID + ", tid:" + TID);
        }
    }

    /// <summary>
    /// The colour is only updated while the head dialog object is active in the hierarchy.
    /// </summary>
    protected override void UpdatePateName()
    {
        base.UpdatePateName();
        if (HeadDlgMan == null || !HeadDlgMan.gameObject.activeInHierarchy)
            return;
        HeadDlgMan.SetColor(UEHeadDlgMan.HeadDlgType.Name, GetNameColor());
    }

    public string GetMatterName()
    {
        return mMatterName;
    }

}
