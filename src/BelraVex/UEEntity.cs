/*
 * Wraps a loaded GameObject as a scene entity. Position, local position, rotation, scale, parent,
 * layer and visibility are cached in fields while no GameObject exists and are written straight to
 * the transform once one does. OnLoadRes reapplies the cached values after a successful load. Each
 * Update pushes the requested visibility to the GameObject, updates the lazily created effect and
 * material managers, and delivers the load callbacks queued by SendModelLoaded. LoadType moves to
 * LOADING in Load, to LOADED or LOADING_FAILED in OnLoadRes, and to WAITING_DELETE in
 * SetDestroyState, after which queued callbacks are discarded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace BelraVex
{
public class UEEntity : UEGameObjectResource
{
	internal UEScene Scene
	{
		get{return mScene;}
		set{mScene = value;}
	}
	internal UEEntityShakeComponent ShakeComp { get; set; }
	public BelraVex.UEEntityEffectMan EffectMan 
	{ 
		get; 
		set; 
	}
	
	public BelraVex.UEENTITY_LOAD_TYPE LoadType { get; set;}
	internal bool UpdateHeadName { get; set;}
	internal BelraVex.ASSET_STAY_TYPE StayType { get; set;}
	/// <summary>
	/// Each constructor increments this counter and takes the new value as its ID, so the first
	/// entity built gets ID 1 and later ones count upward.
	/// </summary>
	internal static long mEntityDebugCount =0;
	/// <summary>
	/// OnLoadRes moves an entity here, 100 units below the origin, when its position is still
	/// exactly zero after loading.
	/// </summary>
	internal static Vector3 DEFAULT_POSITION = new Vector3(0, -100, 0);


	protected Vector3			mPosition		= Vector3.zero;
	protected Vector3			mLocalPosition  = Vector3.zero;
	protected Quaternion		mRotation		= Quaternion.identity;
	protected Vector3			mScale			= Vector3.one;
	protected AABB				mAABB 			= new AABB();
	/// <summary>
	/// mVisible is the requested visibility and mRendererVisible the last value pushed to the
	/// GameObject; ResetRenderVisible acts only when the two differ.
	/// </summary>
	protected bool				mVisible		= true;
	protected bool				mRendererVisible= true;
	protected CastShadows		mCastShadows;
	protected Vector3 			mDirection		= Vector3.forward;
	protected int				mDelayCreateTime= 200;
	protected bool				mIsDebug		= false;
	
	private BelraVex.UEDebugAABB				mDebugAABB	= null;
	private UEScene						mScene		= null;
	
	/// <summary>
	/// Callback records queued by SendModelLoaded; BoardCastAction delivers and empties them once
	/// per Update.
	/// </summary>
	private List<BelraVex.UEEntityCallBackData>	mCallBackLst = new List<BelraVex.UEEntityCallBackData>();
	
	/// <summary>
	/// Holds the requested parent while no GameObject exists, so that OnLoadSetParent can apply it
	/// after loading.
	/// </summary>
	protected UnityEngine.Transform 			mParent		= null;
	protected long 								mClientID	= 0;
	protected int								mLayer		= 0;
	private UEEntitySoundComponent				mSoundComp	= null;
	private UEMaterialMan						mMaterialMan = null;
	
	private MeshCollider						mMeshCollider = null;
	internal Animation innerAnimation;
	private Action<BelraVex.UEEntityMessageParam> 	mOnLoadResource = null;
	public Action<BelraVex.UEEntityMessageParam>	OnLoadResource
	{
		get{return mOnLoadResource;}
		set{mOnLoadResource = value;}
	}
	
	public int DelayCreateTime
	{
		get{return mDelayCreateTime;}
		set{mDelayCreateTime = value;}	
	}
	
	public long ID
	{
		get{return mClientID;}
		internal set{mClientID = value;}
	}
	
	/// <summary>
	/// Creates the manager on first read. ResetMaterial and SendModelLoaded test the field instead,
	/// so they never create one.
	/// </summary>
	public BelraVex.UEMaterialMan MaterialMan
	{
		get
		{
			if (mMaterialMan == null)
			{
				mMaterialMan = new BelraVex.UEMaterialMan(this);
			}
			return mMaterialMan;
			
		}
	}
	public MeshCollider MeshCollider
	{ 
		get{return mMeshCollider;}
	}
	public BelraVex.CastShadows CastShadows
	{
		get{return mCastShadows;}
		set{SetCastShadows(value);}
	}
	
	public Vector3 Position
	{
		get{return GetPos();}
		set{SetPos(value);}
	}
	
	public Vector3 LocalPosition
	{
		get{return GetLocalPos();}
		set{SetLocalPos(value);}
	}
	
	public Vector3 Direction
	{
		get{return GetDirection();}
		set{SetDirection(value);}
	}
	
	public Quaternion Rotation
	{
		get{return GetRotation();}
		set{SetRotation(value);}
	}

	public Vector3 Scale
	{
		get{return mScale;}
		set{SetScale(value);}
	}
	
	public bool GlobalVisible
	{
		get 
		{
			// Without a GameObject the entity counts as hidden.
			if(null == GameObject)
				return false;
			return GameObject.activeInHierarchy;
		}
	}

	
	public bool Visible
	{
		get
		{
			return mVisible;
		}
		// Only stores the request; the GameObject changes on the next ResetRenderVisible, run from
		// Update or SetDestroyState.
		set
		{
			if(mVisible == value)
				return;
			
			mVisible = value;
		}
	}
	
	public bool RendererVisible
	{
		// Reports the GameObject's own active flag once loaded, otherwise the last value applied.
		get
		{
			if(GameObject != null)
			{
				return GameObject.activeSelf;	
			}
			return mRendererVisible;
		}
	}
	
	public UnityEngine.Transform Parent
	{
		get{return GetParent();}
		set{SetParent(value);}
	}
	
	public int Layer
	{
		get{return mLayer;}
		set{SetLayer(value);}
	}
	
	internal UnityEngine.Transform transform
	{
		get
		{
			if(GameObject != null)
				return GameObject.transform;
			return null;
		}
	}
	
	internal Animation Animation
	{
		// The component is cached after the first lookup that finds a GameObject; until then every
		// call returns null.
		get
		{
			if (innerAnimation != null)
			{
				return innerAnimation;
			}
			if (GameObject == null)
			{
				return null;
			}
			innerAnimation = GameObject.animation;
			return innerAnimation;
		}
	}
	
	public override bool IsLoaded()
	{
		// A negative ID reports not loaded without consulting the base check.
		if (ID < 0) return false;
		return base.IsLoaded();
	}
	
	/// <summary>
	/// Passing false frees the debug box. Passing true creates it on the first call, logging once,
	/// and then refreshes it with the world AABB on every call.
	/// </summary>
	public void DebugShowAABBBox(bool showLine)
	{
		if (false == showLine)
		{
			ReleaseDebugAABB();
		}
		else
		{
			AABB temp = GetAABBInWorld();
			if (mDebugAABB == null)
			{
				mDebugAABB = new BelraVex.UEDebugAABB();
				mDebugAABB.BeginDebug(temp);
				BelraVex.UELogMan.LogMsg("first set DebugShowAABBBox center:" + temp.Center + " extent: " + temp.Extents + "name:"+ PathName + " guid:" + ID, LoggerFile.LF_DEFAULT);
			}
			mDebugAABB.SetAABB(temp);
			mDebugAABB.Update();
		}
	}
	
	public UEEntity(string name)
	{
		PathName = name;
		
		mEntityDebugCount++;
		ID = mEntityDebugCount;
		StayType = BelraVex.ASSET_STAY_TYPE.USE_LIFE;
	}
	
	public UEEntity()
	{
		mEntityDebugCount++;
		ID = mEntityDebugCount;
		StayType = BelraVex.ASSET_STAY_TYPE.USE_LIFE;
	}
	
	internal override void Destroy()
	{
        // Assigning null runs SetParent, which detaches the GameObject from its parent before
        // teardown.
        Parent = null;

		if (null != mMeshCollider && null != mMeshCollider.sharedMesh)
		{
			UEGameObjectUtil.Destroy(mMeshCollider.sharedMesh, false);
		}
		mMeshCollider = null;
		ReleaseDebugAABB();
		// Effect and material managers are released before the base class destroys the resource.
		OnDestroy();
		base.Destroy();
		
	}
	
	internal override void OnDestroy()
	{
		base.OnDestroy();
		if (EffectMan != null)
		{
			EffectMan.OnDestroy ();
			EffectMan = null;
		}
		if (mMaterialMan != null)
		{
			mMaterialMan.Destroy();
			mMaterialMan = null;
		}
		
	}
	
	/// <summary>
	/// Visibility is applied before callbacks are delivered, so callbacks see the GameObject's
	/// active state already matching Visible.
	/// </summary>
	internal override void Update ()
	{
		base.Update ();
		ResetRenderVisible();
		if (EffectMan != null)
		{
			EffectMan.Update();
		}
		if (mMaterialMan != null)
		{
			mMaterialMan.Update();
		}
		BoardCastAction();
		UpdateDebugAABB();
	}
	
	/// <summary>
	/// While the global flag is on, the box is refreshed every frame. mIsDebug remembers that it
	/// was on, so turning the flag off hides the box exactly once.
	/// </summary>
	protected virtual void UpdateDebugAABB()
	{
		if(BelraVex.UEEntityDebugParam.msDebugAABBBox)
		{
			DebugShowAABBBox(BelraVex.UEEntityDebugParam.msDebugAABBBox);
			mIsDebug = BelraVex.UEEntityDebugParam.msDebugAABBBox;
		}
		else if (mIsDebug != BelraVex.UEEntityDebugParam.msDebugAABBBox)
		{
			DebugShowAABBBox(false);
			mIsDebug = BelraVex.UEEntityDebugParam.msDebugAABBBox;
		}
	}

	/// <summary>
	/// Drops pending callbacks, releases the managers and hides the object. Setting WAITING_DELETE
	/// makes BoardCastAction discard anything queued afterwards.
	/// </summary>
	internal void SetDestroyState()
	{
		if(mCallBackLst != null)
		{
			mCallBackLst.Clear();
		}
		OnDestroy();
		Visible = false;
		ResetRenderVisible();
		LoadType = BelraVex.UEENTITY_LOAD_TYPE.WAITING_DELETE;
	}
	
	internal void ResetRenderVisible()
	{
		if(mRendererVisible != mVisible)
		{
			mRendererVisible = mVisible;
			SetVisible(mRendererVisible);
		}
	}

	private void ReleaseDebugAABB()
	{
		if (mDebugAABB != null)
		{
			mDebugAABB.Destroy();
			mDebugAABB = null;
		}
	}
	
	private void SetLayer(int nlayer)
	{
		mLayer = nlayer;
		if (GameObject != null)
		{
			UEGameObjectUtil.SetLayer(GameObject,nlayer);
		}
	}
	
	
	/// <summary>
	/// Uses only the x component of the scale as a uniform factor; a zero or negative scale leaves
	/// the box unscaled. Example: local center (0,1,0) and extents (0.5,1,0.5), scale x 2 and
	/// position (10,0,5) give center (10,2,5) and extents (1,2,1).
	/// </summary>
	public AABB GetAABBInWorld()
	{
		AABB ret = new AABB(mAABB);
		float s = GetEntityScale().x;
		if (s > 0)
		{
			ret.Center *= s;
			ret.Extents *= s;
		}
		
		ret.Center += Position;
		ret.CompleteMinsMaxs();
		return ret;
	}
	
	
	/// <summary>
	/// Creates the effect manager on first use and makes this entity its owner.
	/// </summary>
	public long AddEffect(EffectParam param)
	{
		if (EffectMan == null)
		{
			EffectMan = new BelraVex.UEEntityEffectMan();
			EffectMan.Owner = this;
		}
		return EffectMan.AddEffect(param);
	}
	
	public bool RemoveEffect(UEEffect effect)
	{
		if (EffectMan == null) return false;
		return EffectMan.RemoveEffect(effect);
	}
	
	public bool RemoveEffect(long id)
	{
		if (EffectMan == null) return false;
		return EffectMan.RemoveEffect(id);
	}
	
	public UEEffect GetEffectByID(long id)
	{
		if (EffectMan == null)
		{
			return null;
		}
		return EffectMan.GetEffectByID(id) as UEEffect;
	}
	
	/// <summary>
	/// With a GameObject, this reparents it, resets its local position to the cached one and its
	/// local rotation to identity, and reapplies the entity scale. For a non-null parent it then
	/// snaps to the parent's world position and rotation, which also overwrites the cached values.
	/// Without a GameObject it only stores the parent.
	/// </summary>
	protected virtual void SetParent(Transform parent)
	{
		if(GameObject != null)
		{
			mParent = parent;
			GameObject.transform.parent = parent;
			GameObject.transform.localPosition = mLocalPosition;
			GameObject.transform.localRotation = Quaternion.identity;
			
			Vector3 scaleValue = GetEntityScale();
			
			if(scaleValue != GameObject.transform.localScale)
				GameObject.transform.localScale = scaleValue;
			
			if(mParent != null)
			{
				Position = mParent.position;
				Rotation = mParent.rotation;
			}
		}
		else
		{	
			mParent = parent;
		}
	}
	
	
	private Transform GetParent()
	{
		if(GameObject != null)
			return GameObject.transform.parent;
		
		return mParent;
	}
	
	/// <summary>
	/// Acts only when the active state actually changes. On becoming visible, the Animation
	/// component is disabled and re-enabled, and an actor entity also shows its model and has its
	/// actions recheck their animation.
	/// </summary>
	protected void SetVisible(bool bVisible)
	{
		mVisible = bVisible;

		if(GameObject != null && GameObject.activeSelf != bVisible)
		{
			GameObject.SetActive(bVisible);

			if (bVisible)
			{
				if (Animation != null)
				{
					Animation.enabled = false;
					Animation.enabled = true;
				}
				UEActorEntity thiz = this as UEActorEntity;
				if (thiz != null && thiz.Model != null)
				{
					thiz.Model.SetVisibleWithEntity(bVisible);
					thiz.ActionMan.CheckAnimation();
				}
			}
		
		}
	}
	
	/// <summary>
	/// The cache is updated even when the GameObject exists, so GetPos falls back to the last value
	/// set.
	/// </summary>
	private void SetPos(Vector3 pos)
	{
		if(GameObject != null)
		{
			GameObject.transform.position = pos;
		}

		mPosition = pos;
	}
	
	private Vector3 GetPos()
	{
		if(GameObject != null)
			return GameObject.transform.position;
		
		return mPosition;
	}
	
	private void SetLocalPos(Vector3 localpos)
	{
		if(GameObject != null)
		{
			GameObject.transform.localPosition = localpos;
		}

		mLocalPosition = localpos;
		
	}
	
	private Vector3 GetLocalPos()
	{
		if(GameObject != null)
			return GameObject.transform.localPosition;
		
		return mLocalPosition;
	}
	
	private void SetDirection(Vector3 ori)
	{
		// LookRotation cannot build a rotation from a zero vector, so a zero direction is ignored.
		if(ori == Vector3.zero)
			return;
		
		mDirection = ori;
		
		Rotation = Quaternion.LookRotation(ori);
	}
	
	private Vector3 GetDirection()
	{
		// Returns the transform's world-space forward axis, which reflects any rotation set since.
		if(GameObject != null)
			return GameObject.transform.TransformDirection(Vector3.forward);
		
		return mDirection;
	}
	
	private void SetRotation(Quaternion rotation)
	{
		if(GameObject != null)
		{
			GameObject.transform.rotation = rotation;
		}
		
		mRotation = rotation;
	}
	
	private Quaternion GetRotation()
	{
		if(GameObject != null)
			return GameObject.transform.rotation;
		
		return mRotation;
	}

	/// <summary>
	/// Scale always reaches the transform through GetEntityScale, so subclasses can override it to
	/// change the applied value.
	/// </summary>
	protected virtual void SetScale(Vector3 scale)
	{
		mScale = scale;
		ResetEntityScale();
	}
	
	private Vector3 GetScale()
	{
		if(GameObject != null)
			return GameObject.transform.localScale;
		
		return mScale;
	}
	
	internal void ResetEntityScale()
	{
		if (GameObject != null)
		{
			GameObject.transform.localScale = GetEntityScale();
		}
	}
	internal virtual Vector3 GetEntityScale()
	{
		return mScale;
	}

	public override bool Load ()
	{
		LoadType = BelraVex.UEENTITY_LOAD_TYPE.LOADING;
		return base.Load();
	}
	
	/// <summary>
	/// The GameObject is deactivated first, so parenting, placement and layer setup happen while
	/// hidden. SetVisible then activates it only if it was requested visible. A Layer above zero is
	/// applied to the object; otherwise the entity adopts the layer the object came with. Component
	/// notification and the ENTITY callback queue come last.
	/// </summary>
	protected override bool OnLoadRes(string name)
	{
		if(!base.OnLoadRes(name))
		{
			LoadType = BelraVex.UEENTITY_LOAD_TYPE.LOADING_FAILED;
			return false;
		}
		LoadType = BelraVex.UEENTITY_LOAD_TYPE.LOADED;
		GameObject.SetActive(false);

		GameObject.transform.localScale = GetEntityScale();
		

		OnLoadSetParent();

		// Position here reads the transform after OnLoadSetParent has applied the cached
		// placement.
		if(Position.Equals(Vector3.zero))
			SetPos(DEFAULT_POSITION);
		SetVisible(mVisible);
		mRendererVisible = mVisible;
		if(Layer > 0)
		{
			UEGameObjectUtil.SetLayer(GameObject, Layer);
		}
		else
		{
			mLayer = GameObject.layer;
		}
			
		foreach(var it in mListComponent)
		{
			UEEntityComponent com = it as UEEntityComponent;
			com.OnLoadGameObject();

		}

		SetAutoDestory();
		
		SendModelLoaded(BelraVex.UEMODEL_TYPE.ENTITY, PathName, OnLoadResource);
		return true;
	}
	
	public override void SetGameObjectState ()
	{
		UpdateModelAABB();

	}
	
	/// <summary>
	/// For any type other than ENTITY, the given action runs at once with IsAllLoaded false. ATTACH
	/// and SKIN also queue OnLoadResource and reset materials, while other types queue a record
	/// with no callback. ENTITY queues the given action with IsAllLoaded true. Queued records are
	/// delivered on the next Update.
	/// </summary>
	internal void SendModelLoaded(BelraVex.UEMODEL_TYPE type, string path, Action<UEEntityMessageParam> action, string hangname = "")
	{
		UEEntityMessageParam param = new UEEntityMessageParam();
		param.IsAllLoaded = false;
		param.LoadType = type;
		param.Path = path;
		param.HangerName = hangname;
		
		Action<UEEntityMessageParam> callBack = null;
		if (type != BelraVex.UEMODEL_TYPE.ENTITY)
		{
			
			if(action != null)
			{
				action(param);
			}			
			
			if (type == BelraVex.UEMODEL_TYPE.ATTACH || type == BelraVex.UEMODEL_TYPE.SKIN)
			{
				callBack = OnLoadResource;
				if (mMaterialMan != null)
				{
					mMaterialMan.ResetAllMaterial();
				}
			}
		}
		else
		{
			param.IsAllLoaded = true;
			callBack = action;
		}
		
		BelraVex.UEEntityCallBackData callbackdata = new BelraVex.UEEntityCallBackData();
		callbackdata.CallBack = callBack;
		callbackdata.Param = param;
		if (mCallBackLst == null)
		{
			mCallBackLst = new List<BelraVex.UEEntityCallBackData>();
		}
		mCallBackLst.Add(callbackdata);
		
	}
	
	/// <summary>
	/// Count is re-read on each pass, so callbacks queued during delivery are delivered in the same
	/// pass before the list is cleared.
	/// </summary>
	private void BoardCastAction()
	{
		if(mCallBackLst == null || mCallBackLst.Count == 0)
			return;
		
		if(LoadType == BelraVex.UEENTITY_LOAD_TYPE.WAITING_DELETE)
		{
			mCallBackLst.Clear();
			return;
		}
		
		
		for (int i = 0; i < mCallBackLst.Count; ++i)
		{
			mCallBackLst[i].BoardCast();
		}
		mCallBackLst.Clear();
		
	}
	
	protected virtual void UpdateModelAABB()
	{
		if (null == GameObject)
		{
			return;
		}

		// The object is briefly activated so its bounds can be measured, then returned to its previous state.
		if (!GameObject.activeInHierarchy)
		{
			bool wasActive = GameObject.activeSelf;
			GameObject.SetActive(true);
			UEGameObjectUtil.GetGameObjectAABB(GameObject, ref mAABB);
			GameObject.SetActive(wasActive);
		}
		else
		{
			UEGameObjectUtil.GetGameObjectAABB(GameObject, ref mAABB);
		}
		
		// SetAABB then reshapes the measured box into the form GetAABBInWorld expects.
		SetAABB();
	}
	
	/// <summary>
	/// Makes the horizontal extents square using the larger of x and z, and rests the box on the
	/// local origin plane. Example: extents (1,2,3) become (3,2,3) with center (0,2,0), so the box
	/// spans y 0 to 4.
	/// </summary>
	protected void SetAABB()
	{
		Vector3 extens = mAABB.Extents;
		float maxv = (extens.x > extens.z) ? extens.x : extens.z;
		extens.z = maxv;
		extens.x = maxv;
		mAABB.Extents = extens;
		
		
		Vector3 centerOffset = Vector3.zero;
		centerOffset.y = extens.y;
		mAABB.Center = centerOffset;
		mAABB.CompleteMinsMaxs();
	}
	
	/// <summary>
	/// With a cached parent, SetParent snaps to the parent's world pose, and the next two lines
	/// restore the cached local position and identity local rotation. Without one, world position
	/// is written after local position, so the world position wins.
	/// </summary>
	protected virtual void OnLoadSetParent()
	{
		if (mParent != null)
		{
			Parent = mParent;
			transform.localPosition = mLocalPosition;
			transform.localRotation = Quaternion.identity;
		}
		else
		{
			LocalPosition = mLocalPosition;
			Position = mPosition;
			Rotation = mRotation;
		}
	}
	
	protected virtual void SetAutoDestory()
	{
	}
	
	protected virtual void OnDestroyEffect()
	{
		Destroy();
	}
	
	/// <summary>
	/// The value is always stored but is applied only once the resource is OK, and Invalid leaves
	/// renderers untouched. Every child renderer, inactive ones included, has receiving shadows
	/// switched off.
	/// </summary>
	protected void SetCastShadows(BelraVex.CastShadows cast)
	{
		mCastShadows = cast;
		if (cast == BelraVex.CastShadows.Invalid) return;
		if (this.ResStatus != BelraVex.ResStatus.OK) return;
		Renderer[] renders = GameObject.GetComponentsInChildren<Renderer>(true);
		for(int i=0; i<renders.Length; i++)
		{
			renders[i].castShadows = (cast == BelraVex.CastShadows.Yes);
			renders[i].receiveShadows = false;
		}
	}

	internal virtual List<Renderer> GetActiveRenderer()
	{
		return UEGameObjectUtil.GetGameObjectRenderer( GameObject );
	}
	
	/// <summary>
	/// Returns null until the resource status is OK.
	/// </summary>
	public Transform GetBindPoint(string name)
	{
		if (this.ResStatus != BelraVex.ResStatus.OK)
		{
			return null;
		}
		return UEGameObjectUtil.GetBindPoint(GameObject, name);
	}

	public virtual Transform GetTransform(string name)
	{
		if (this.ResStatus != BelraVex.ResStatus.OK)
		{
			return null;
		}
		return UEGameObjectUtil.GetBindPoint(GameObject, name);
	}
	/// <summary>
	/// Adds the shake component on first use, then restarts it with the same fixed arguments on
	/// every call.
	/// </summary>
	public void ShakeEntity()
	{
		if (ShakeComp == null)
		{
			ShakeComp = UEEntityComponent.Add<UEEntityShakeComponent>(this);
		}
		ShakeComp.BeginShake(5*16,new Vector3(0, 0, 0.3f), new Vector3(0,0,0));
	}
	
	#region SoundSetting
	public void SetSoundProperty(string name, float volume, float pitch, float level3d)
	{
		// Forwards only when a sound component is set.
		if(mSoundComp != null)
		{
			mSoundComp.SetSoundProperty(name, volume, pitch, level3d);
		}
	}
	#endregion
	
	/// <summary>
	/// Creates the material manager if needed; ResetMaterial, by contrast, does nothing when there
	/// is none.
	/// </summary>
	public bool SetMaterial(MaterialParam param)
	{
		return MaterialMan.SetMaterial(param);
	}
	
	public void ResetMaterial()
	{
		if (mMaterialMan == null)
		{
			return;
		}
		mMaterialMan.ResetAllMaterial();
	}
	
	public virtual void SetRenderLayer(int layer,string excepthang="")
	{
		// Layers outside Unity's 0 to 31 range, or a missing GameObject, are ignored. mLayer is
		// not updated here.
		if (layer < 0 || layer > 31 || GameObject == null)
		{
			return;
		}
		UEGameObjectUtil.impGameObjectlayer(GameObject, layer);
	}
	
	public void StopAllMaterialChanges()
	{
		// Creates the material manager if none exists yet.
		MaterialMan.StopAllMaterial();
	}

}
}
