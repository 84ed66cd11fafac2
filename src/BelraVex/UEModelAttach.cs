/*
 * Hangs an attachment, either a child entity or the component's own loaded game object, onto a
 * bone of the owning model's skeleton. BindToSkeleton finds the HH point on the skeleton and the
 * CC point inside the attached object, and DoAttach moves the object so the CC point lands on the
 * HH point, then parents it there. A successful bind records the names in the mLast fields, which
 * IsTheSameHanger and IsTheSameEntityAttach compare against. FLOAT and SURROUND follow types hand
 * motion to two move helpers ticked from Update, and LateUpdate re-snaps a loaded child entity.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace BelraVex
{
    [UEModelTypeName(UEMODEL_TYPE.ATTACH)]
    [UEDisplayName("模型挂件")]
    /// <summary>
    /// 模型挂件组件类
    /// </summary>
    public class UEModelAttach : UEModelComponent
    {
        /// <summary>
        /// Shared by every instance and created on first use by DoAttach or AttachNodeInOffset; it
        /// serves as a temporary parent that carries an object's offset from its CC point.
        /// </summary>
        public static GameObject msAttachHelper = null;
        /// <summary>
        /// Created once as a child of msAttachHelper, so moving the helper carries it along; only
        /// AttachNodeInOffset uses it.
        /// </summary>
        private static GameObject msAttachHelperChild = null;
        protected string mHangerName;			// 挂件名称 ： LeftHand/RightHand/Hug/Rider...
        protected string mParentHangPoint;		// 挂件挂载点 ： HH_LeftHandWeapon / HH_RightHandWeapon ...
        protected string mChildHangPoint;		// 挂件Accessory挂载点 ： CC_Weapon / CC_Base ...
		/// <summary>
		/// HH transform found by the last BindToSkeleton; LateUpdate snaps to it and
		/// GetSurroundTargetPos reads its position.
		/// </summary>
		protected Transform mHHTrans = null;
		/// <summary>
		/// CC transform inside the attached object, or the object's root when the named point is
		/// missing.
		/// </summary>
		protected Transform mCCTrans = null;
		/// <summary>
		/// The mLast fields are copied from the current names only after DoAttach succeeds, so they
		/// describe the binding actually in place rather than the requested one.
		/// </summary>
		protected string	mLastHangerName;
		protected string	mLastParentHangPoint;
		protected string	mLastChildHangPoint;
		/// <summary>
		/// When set, the child entity takes precedence over CompObject in binding, visibility,
		/// layer and position calls.
		/// </summary>
		protected UEEntity	mChildEntity;
		/// <summary>
		/// Parent transform the float motion follows, chosen by ResetFloatTrans and read by
		/// GetFloatTargetPos.
		/// </summary>
		protected Transform		mFloatTrans;
		// 绑局部坐标系
		protected UEFloatMoveInfo mFloatMove;
		// 沿圆周飞行
		protected UETrickSurroundMoveInfo mTrickSurround;
        /// <summary>
        /// Real-time stamp of the previous Update; zero means no Update has run yet.
        /// </summary>
        private float mCurTime = 0f;

        /// <summary>
        /// Chosen by ChangeAttacherHangPoint; IsTheSameHanger only matches the same follow type,
        /// and BindToSkeleton restores CurPos only when this is not NONE.
        /// </summary>
        internal ATTACH_FOLLOW_TYPE FollowType
        {
            get;
            set;
        }

        /// <summary>
        /// Written by SetAttachPos; a zero vector is treated as unset by BindToSkeleton.
        /// </summary>
        internal Vector3 CurPos
        {
            get;
            set;
        }
        internal Vector3 CurDir
        {
            get;
            set;
        }
		[UEDisplayName("挂件名称")]
		public string HangerName{
			get {return mHangerName;}
			set{mHangerName = value;}
		}
		[UEDisplayName("CC挂点名称")]
		public string ChildHangPoint{
			get{return mChildHangPoint;}
			set{mChildHangPoint = value;}
		}
		[UEEditorField(UEEditorFieldTypes.AttachHHBind)]
		[UEDisplayName("HH挂点名称")]
		public string ParentHangPoint{
			get{return mParentHangPoint;}
			set{mParentHangPoint = value;}
		}

        /// <summary>
        /// Always written by Save, but Load reads it only from data of version 13 or later.
        /// </summary>
        private float FloatMoveAcceleration
        {
            get;
            set;
        }
		internal UEEntity ChildEntity
		{
			get
			{
				return mChildEntity;
			}
			set
			{
				mChildEntity = value;
			}
		}
        /// <summary>
        /// Both move helpers are created here and bound to this component, and FollowType starts as
        /// NONE so no motion runs until ChangeAttacherHangPoint selects one.
        /// </summary>
        public UEModelAttach()
            : base(UEMODEL_TYPE.ATTACH)
        {

            mMultiple = true;
			mFloatMove = new UEFloatMoveInfo(this);
			mTrickSurround = new UETrickSurroundMoveInfo(this);
            FollowType = ATTACH_FOLLOW_TYPE.NONE;
        }
		internal override bool LoadModelPart(Action<UEEntityMessageParam> OnLoaded, string name = "")
        {
            base.LoadModelPart(OnLoaded, name);
            // Combine data is cleared before loading; a non-empty name replaces the current path,
            // while an empty one reloads the existing Name.
            ModelData.Clear();
            if (!string.IsNullOrEmpty(name))
                Name = name;
            return Load();
        }

		/// <summary>
		/// A null entity counts as a match. Otherwise the points are compared with the last bound
		/// ones, not the current properties, and the entity by reference.
		/// </summary>
		internal bool IsTheSameEntityAttach(string hhhang, string cchang, UEEntity entity)
		{
			if(entity == null)
				return true;

			return hhhang==mLastParentHangPoint && cchang==mLastChildHangPoint && ChildEntity==entity;
		}

		/// <summary>
		/// Returns false for a different follow type, for a component that has never bound
		/// (mLastHangerName empty) or has no CompObject, and for a different path; only then are
		/// the three names compared with the last bound ones.
		/// </summary>
		internal bool IsTheSameHanger(string hangername, string parenthang, string childhang, string pathname, ATTACH_FOLLOW_TYPE type)
		{
            if (FollowType != type)
                return false;

			if(string.IsNullOrEmpty(mLastHangerName) || null == CompObject)
				return false;

			if (pathname != Name)
				return false;

			return mLastHangerName == hangername && parenthang == mLastParentHangPoint && childhang == mLastChildHangPoint;
		}

        /// <summary>
        /// FLOAT keeps the current binding and only refreshes the float target before starting
        /// motion. SURROUND rebinds silently unless the last parent point equals
        /// UEModelBoneDef.CCStand, then starts motion. Any other type just rebinds without
        /// broadcasting.
        /// </summary>
        internal void ChangeAttacherHangPoint(ATTACH_FOLLOW_TYPE type = ATTACH_FOLLOW_TYPE.NONE)
		{
            FollowType = type;            
            if (type == ATTACH_FOLLOW_TYPE.FLOAT)
            {
                ResetFloatTrans();
                BeginMove();
            }
            else if (type == ATTACH_FOLLOW_TYPE.SURROUND)
            {
                if (this.mLastParentHangPoint != UEModelBoneDef.CCStand)
                {
                    this.AttachToSkeleton(false);
                }
                BeginMove();
            }
            else
            {
                if (AttachToSkeleton(false))
                {
                }
            }
        }

        /// <summary>
        /// At most one helper runs at a time: starting one resets the other if it is in use.
        /// FollowType NONE starts nothing.
        /// </summary>
        protected void BeginMove()
        {
            if (FollowType == ATTACH_FOLLOW_TYPE.SURROUND)
            {
                if (mFloatMove.InUse)
                    mFloatMove.Reset();
                mTrickSurround.Begin(this.UEModel.Entity);
            }
            else if (FollowType == ATTACH_FOLLOW_TYPE.FLOAT)
            {
                if (mTrickSurround.InUse)
                    mTrickSurround.Reset();
                mFloatMove.Begin(this.UEModel.Entity);
            }
        }
        
		/// <summary>
		/// The base part is released first; the move helpers are then reset and dropped, which
		/// makes Update skip both ticks from then on.
		/// </summary>
		internal override void Destroy(bool delobj = true)
		{
            base.Destroy(delobj);

			mFloatMove.Reset();
			mFloatMove = null;
			mTrickSurround.Reset();
			mTrickSurround = null;

			if(ChildEntity != null)
			{
				ChildEntity.Destroy();
				ChildEntity = null;
			}

			// Emptying the last names makes IsTheSameHanger return false until the next successful
			// bind.
			this.mParentHangPoint = string.Empty;
			this.mChildHangPoint = string.Empty;
			this.mLastHangerName = string.Empty;
			this.mLastParentHangPoint = string.Empty;
			this.mLastChildHangPoint = string.Empty;
			this.mFloatTrans = null;
			this.mHHTrans = null;
			this.mCCTrans = null;
        }
        /// <summary>
        /// Only the three hang names are copied; follow type, positions, float acceleration and the
        /// child entity are not. Returns false when the base copy fails or the source is not an
        /// attach component.
        /// </summary>
        internal override bool CloneData(UEModelComponent comp)
        {
            if (!base.CloneData(comp))
                return false;
            UEModelAttach a = comp as UEModelAttach;
            if (a == null)
                return false;

            HangerName = a.HangerName;
            ParentHangPoint = a.ParentHangPoint;
            ChildHangPoint = a.ChildHangPoint;

            return true;
        }
		/// <summary>
		/// The read order must mirror Save: base data, then hanger, parent point and child point
		/// strings, then the float acceleration.
		/// </summary>
		public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;
            if (!base.Load(fs, version))
                return false;
            HangerName = EditSLBinary.LoadString(fs);
            ParentHangPoint = EditSLBinary.LoadString(fs);
            ChildHangPoint = EditSLBinary.LoadString(fs);

            // For data older than version 13 the field keeps its current value, 0 on a new
            // instance.
            if (version >= 13)
            {
                this.FloatMoveAcceleration = fs.Reader.ReadSingle();
            }

            return true;
        }

		public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;
            if (!base.Save(fs))
                return false;
            EditSLBinary.SaveString(fs, HangerName);
            EditSLBinary.SaveString(fs, ParentHangPoint);
            EditSLBinary.SaveString(fs, ChildHangPoint);
            // Written unconditionally, so every saved stream carries the layout that Load expects
            // from version 13 on.
            fs.Writer.Write(this.FloatMoveAcceleration);
            return true;
        }
		protected override bool OnLoadModelAsset(string name, UnityEngine.Object obj)
		{
			if (!base.OnLoadModelAsset(name, obj))
				return false;
            // Binds and broadcasts once the asset is accepted; the method still returns true when
            // nothing could be bound.
            if (AttachToSkeleton(true)) {
            }
			return true;
		}
		
		private void LoadEntityInEditor()
		{
		}
		
		/// <summary>
		/// Reacts only to entity load messages, and only while the child entity and its GameObject
		/// exist; it then rebinds with a broadcast.
		/// </summary>
		private void OnLoadedEntityInEditor(UEEntityMessageParam param)
		{
			if(param.LoadType != UEMODEL_TYPE.ENTITY 
				|| ChildEntity == null
				|| ChildEntity.GameObject == null)
				return;
			
			AttachToSkeleton();
		}

        /// <summary>
        /// Rebinds only when there is something to attach, and sets mResOK only on that path; it is
        /// never cleared here. The broadcast runs even when nothing was bound and carries
        /// mLastHangerName, which reflects the last successful DoAttach.
        /// </summary>
        internal bool AttachToSkeleton(bool needboardcast = true)
        {
			bool ret = false;
            if (this.IsCompMatchSkeleton())
            {
                // Detaching first releases the old parent; RemoveFromSkeleton deactivates
                // CompObject and BindToSkeleton reactivates it.
                this.RemoveFromSkeleton();
                this.BindToSkeleton();
				ret = true;
            }

			if(ret)
				mResOK = true;

			if(this.UEModel.Entity!=null && needboardcast)
			{
				this.UEModel.Entity.SendModelLoaded(this.ModelType, this.Name, this.OnResLoaded, mLastHangerName);
                if (this.UEModel.ActionMan != null)
                {
                    this.UEModel.ActionMan.DoChangeHanger();
                }
			}
			return ret;
        }

        /// <summary>
        /// A child entity counts as a match whatever its load state; otherwise only the presence of
        /// CompObject matters.
        /// </summary>
        public override bool IsCompMatchSkeleton()
        {            
            if (this.ChildEntity != null)
            {
                return true;
            }
            else
            {
                return (null != this.CompObject);
            }
        }

        /// <summary>
        /// Both the entity and the game object are handled when both exist; the game object is
        /// unparented and hidden.
        /// </summary>
        public override void RemoveFromSkeleton()
        {
			if (this.ChildEntity != null)
			{
				this.ChildEntity.Parent=null;
			}
			if (null != this.mCompObj)
            {
                this.mCompObj.transform.parent = null;
				this.mCompObj.SetActive(false);
            }
        }

		/// <summary>
		/// Replaces the state-based check: true only after AttachToSkeleton has bound something.
		/// </summary>
		public override bool IsLoaded()
		{
			return mResOK;
		}

        public override void SetVisible(bool bv)
        {
			if(this.ChildEntity != null)
			{
				this.ChildEntity.Visible = bv;
			}
			else if (null != this.CompObject)
				this.CompObject.SetActive(bv);
		}

        /// <summary>
        /// Returns early when excepthang names this hanger, and passes excepthang to a child entity
        /// so matching hangers inside it are skipped too.
        /// </summary>
        internal override void SetRenderLayer(int layer, string excepthang = "")
        {
			if(!string.IsNullOrEmpty(excepthang) && excepthang == HangerName)
					return;

			if(this.ChildEntity != null)
			{
				this.ChildEntity.SetRenderLayer(layer, excepthang);
			}
			else if (null != this.CompObject)
				UEGameObjectUtil.SetLayer(this.CompObject, layer);
		}

		/// <summary>
		/// Only CompObject is searched, never the child entity; the result is an empty list rather
		/// than null when there is no object.
		/// </summary>
		internal override List<Renderer> GetActiveRenderer()
		{
			if(null != this.CompObject)
				return UEGameObjectUtil.GetGameObjectRenderer(CompObject);

			return new List<Renderer>();
		}

        /// <summary>
        /// Needs an owning UEModel with a skeleton and something to attach. A missing HH bone falls
        /// back to the skeleton root, and a missing CC point falls back to the attached object's
        /// root with an error logged.
        /// </summary>
        public override void BindToSkeleton()
        {
            UEModel model = mOwner as UEModel;
            if (model == null || model.Skeleton == null || (ChildEntity == null && CompObject == null))
                return;

			// Refreshed on every bind so the float target follows the current FollowType and
			// ParentHangPoint.
			ResetFloatTrans();

			mHHTrans = model.GetSkeletonTransform(this.ParentHangPoint);
			if(mHHTrans == null)
				mHHTrans = model.Skeleton.CompObject.transform;
			Vector3 scale = Vector3.one;
			GameObject ccObj = null;
			if(ChildEntity != null)
			{
				scale = ChildEntity.Scale;
				ccObj = ChildEntity.GameObject;
			}
			else if(CompObject != null)
			{
				CompObject.SetActive(true);
				scale = CompObject.transform.localScale;
				ccObj = CompObject;
			}

			mCCTrans = UEGameObjectUtil.GetGameObjectTransform(ccObj, this.ChildHangPoint);
			if(mCCTrans == null)
			{
				if(null != ccObj)
					mCCTrans = ccObj.transform;
				UELogMan.LogError("cant find point: " + this.ChildHangPoint + " in attach: " + (null != ccObj ? ccObj.name : string.Empty), (LoggerFile.LF_DEFAULT));
			}
			// With setScale false, DoAttach resets local scale to one unless the object was
			// already a child of the HH transform.
			if (!UEModelAttach.DoAttach(ccObj, mCCTrans, mHHTrans, false))
            {
                UELogMan.LogError("AttachNodeInOffset error of attachname: "+this.HangerName+" modelname:"+this.Name+" attached bone: "+this.ParentHangPoint+" attach bone: "+this.ChildHangPoint,(LoggerFile.LF_DEFAULT));
            }
            else
            {
                // The last names are recorded only on success, so a failed attach leaves the
                // previous binding as the one IsTheSameHanger compares against.
                if (ChildEntity != null)
                    ChildEntity.ResetEntityScale();
                this.mLastHangerName = this.HangerName;
                this.mLastParentHangPoint = this.ParentHangPoint;
                this.mLastChildHangPoint = this.ChildHangPoint;

                // For example, after SetAttachPos((1,2,3)) in FLOAT mode the rebound object is
                // moved back to world position (1,2,3); a zero CurPos leaves it at the snapped
                // pose.
                if (!CurPos.Equals(Vector3.zero)
                    && FollowType != ATTACH_FOLLOW_TYPE.NONE)
                {
                    ccObj.transform.position = CurPos;
                }
			}
		}

		/// <summary>
		/// dt is measured in real time since the previous Update, so it ignores Time.timeScale. The
		/// first call gives 0; a previous stamp of 10.00 and a current time of 10.02 give 0.02.
		/// </summary>
		internal override void Update()
		{
            if (mCurTime == 0f)
            {
                mCurTime = Time.realtimeSinceStartup;
            }
            float dt = Time.realtimeSinceStartup - mCurTime;
            // 更新飞行轨迹
            if (mTrickSurround != null)
                mTrickSurround.TickSurroundFollow(dt);
            // 更新飘浮轨迹
            if (mFloatMove != null)
                mFloatMove.TickFloatFollow(dt);

            // Stamped after ticking, so the next dt covers the whole gap between calls.
            mCurTime = Time.realtimeSinceStartup;
		}

		/// <summary>
		/// Re-snaps the child entity every call so its CC point stays on the HH point. When either
		/// transform is null, DoAttach returns false and nothing moves. A plain CompObject relies
		/// on being parented during the bind.
		/// </summary>
		public override void LateUpdate()
		{
			if (ChildEntity == null
				|| !ChildEntity.IsLoaded()
				|| null == ChildEntity.GameObject)
				return;
			UEModelAttach.DoAttach(ChildEntity.GameObject, mCCTrans, mHHTrans, false);
		}

		/// <summary>
		/// 重置飘浮挂件的挂载点
		/// </summary>
		private void ResetFloatTrans()
		{
			// The default point is HH_RightHandWeapon, and FLOAT uses ParentHangPoint instead; a
			// failed lookup keeps the previous mFloatTrans.
			UEModel model = mOwner as UEModel;
			if (model == null)
				return;

			// 默认HH挂载点为右手的UEModelBoneDef.HHRightHandWeapon
			string strHangPoint = UEModelBoneDef.HHRightHandWeapon;
			if (FollowType == ATTACH_FOLLOW_TYPE.FLOAT)
			{
				// 如果飘浮挂件处于本地空间挂载，则指定挂载点为挂件资源指定的挂载点
				strHangPoint = this.ParentHangPoint;
			}

			// 找到技能飞行/周围飞行挂件的父挂点（null == pTrans时，该挂件不需要它的parent挂载点，挂件本身位置固定）
			Transform pTrans = model.GetSkeletonTransform(strHangPoint);
			if (null == pTrans
				|| mFloatTrans == pTrans)
				return;

			mFloatTrans = pTrans;
		}

        /// <summary>
        /// The child entity's position comes first, then the game object's world position; zero
        /// when neither exists.
        /// </summary>
        internal Vector3 GetAttachPos()
        {
            if (mChildEntity != null)
            {

                return mChildEntity.Position;
            }
            else if (null != mCompObj)
            {
                return mCompObj.transform.position;
            }

            return Vector3.zero;
        }

        /// <summary>
        /// For a game object this is its world rotation as Euler angles in degrees.
        /// </summary>
        internal Vector3 GetAttachDir()
        {
            if (mChildEntity != null)
            {
                return mChildEntity.Direction;
            }
            else if (null != mCompObj)
            {
                return mCompObj.transform.rotation.eulerAngles;
            }

            return Vector3.zero;
        }

        /// <summary>
        /// CurPos is updated only when something was actually moved.
        /// </summary>
        internal void SetAttachPos(Vector3 pos)
        {
            if (mChildEntity != null)
            {
                mChildEntity.Position = pos;
                CurPos = pos;
            }
            else if (null != mCompObj)
            {
                mCompObj.transform.position = pos;
                CurPos = pos;
            }
        }

        /// <summary>
        /// CurDir is recorded even when nothing is attached. For a game object the local rotation
        /// faces dir with Vector3.right as the up hint: dir (0,0,1) gives forward +Z and up +X, a
        /// quarter turn about Z.
        /// </summary>
        internal void SetAttachDir(Vector3 dir)
        {
            CurDir = dir;

            if (mChildEntity != null)
            {
                mChildEntity.Direction = dir;
            }
            else if (null != mCompObj)
            {               
                mCompObj.transform.localRotation = Quaternion.LookRotation(dir, Vector3.right);
            }
        }

        /// <summary>
        /// Unlike the other setters, the game object is checked before the child entity.
        /// Transform.Rotate takes degrees and defaults to local space.
        /// </summary>
        internal void SetAttachRotate(Vector3 axe, float degree)
        {
            if (null != mCompObj)
            {
                mCompObj.transform.Rotate(axe, degree);
            }
            else if (mChildEntity != null && null != mChildEntity.transform)
            {
                // 通过Entity挂载到骨骼上，设置旋转，绕挂载Entity的原点旋转
                mChildEntity.transform.Rotate(axe, degree);
            }
        }

		// 飘浮位置
		public Vector3 GetFloatTargetPos()
		{
			// Zero until ResetFloatTrans has found a float parent.
			if (null == mFloatTrans)
				return Vector3.zero;
			return mFloatTrans.position;
		}

        // 获取飞行技能位置
        public Vector3 GetSurroundTargetPos(bool random = false)
        {
            // Returns the world position of the HH transform from the last bind, or zero before
            // any bind.
            if (null == mHHTrans)
                return Vector3.zero;
            
            return mHHTrans.position;
        }
        
        /// <summary>
        /// Copies attached's world rotation and then its position onto attachObj without changing
        /// its parent; attach is only checked for null.
        /// </summary>
        public static void Coincide(GameObject attachObj, Transform attach, Transform attached)
        {
            if (null == attachObj || null == attach || null == attached)
                return;
            Matrix4x4 tMat = Matrix4x4.identity;

            attachObj.transform.rotation = attached.rotation;
            attachObj.transform.position = attached.position;
        }

        /// <summary>
        /// The helper is placed at the CC point with unit scale and attachObj is parented under it,
        /// keeping its world pose. Moving the helper to the HH pose carries the CC point onto HH.
        /// Example with no rotation: CC at (0,0.5,0), object at origin, HH at (0,2,0) puts the
        /// object at (0,1.5,0).
        /// </summary>
        public static bool DoAttach(GameObject attachObj, Transform attach, Transform attached, bool setScale = false)
        {
            if (null == attachObj || null == attach || null == attached)
                return false;

            Vector3 attachscale = attachObj.transform.localScale;
            // Checked before any reparenting, because the parent changes below.
            bool hasparent = ReferenceEquals(attachObj.transform.parent, attached);
            if (null == msAttachHelper)
            {
                msAttachHelper = UEGameObjectUtil.NewGameObject("AttachHelper");
            }

            // Unit scale keeps the object's offset from the CC point unscaled while it sits under
            // the helper.
            msAttachHelper.transform.localScale = Vector3.one;
            msAttachHelper.transform.rotation = attach.transform.rotation;
            msAttachHelper.transform.position = attach.transform.position;

            // Assigning Transform.parent keeps the world pose, so the object's offset from the
            // helper equals its offset from the CC point.
            attachObj.transform.parent = msAttachHelper.transform;

            msAttachHelper.transform.rotation = attached.rotation;
            msAttachHelper.transform.position = attached.position;

            // Reparenting to the HH transform keeps the snapped world pose.
            attachObj.transform.parent = attached.transform;

            // The original local scale is restored only if the object was already under HH or
            // setScale is true; otherwise it becomes one.
            if (hasparent || setScale)
                attachObj.transform.localScale = attachscale;
            else
                attachObj.transform.localScale = Vector3.one;
            return true;
        }

        /// <summary>
        /// Same result as DoAttach, but attachObj's pose is recorded through the helper child
        /// instead of reparenting attachObj under the helper, and scale is changed only in the
        /// restore case.
        /// </summary>
        public static bool AttachNodeInOffset(GameObject attachObj, Transform attach, Transform attached, bool setScale= false)
        {
            if (null == attachObj || null == attach || null == attached)
                return false;
			
			// When the object itself is the CC point, its offset is zero, so it is just parented
			// and placed on the HH pose.
			if(attachObj.transform == attach)
			{
				bool hasparent1 = ReferenceEquals(attachObj.transform.parent, attached.transform);
				if(!hasparent1)
                    attachObj.transform.parent = attached.transform;

				attachObj.transform.rotation = attached.transform.rotation;
				attachObj.transform.position = attached.transform.position;
				return true;
			}

            Vector3 attachscale = attachObj.transform.localScale;
            bool hasparent = ReferenceEquals(attachObj.transform.parent, attached.transform);
            if (null == msAttachHelper)
            {
                msAttachHelper = UEGameObjectUtil.NewGameObject("AttachHelper");
            }
            if (null == msAttachHelperChild)
            {
                msAttachHelperChild = UEGameObjectUtil.NewGameObject("AttachHelperChild");
                msAttachHelperChild.transform.parent = msAttachHelper.transform;
            }
            
            msAttachHelper.transform.localScale = Vector3.one;
            msAttachHelper.transform.rotation = attach.transform.rotation;
            msAttachHelper.transform.position = attach.transform.position;

            // The child takes attachObj's world pose, so its local pose under the helper is
            // attachObj's offset from the CC point.
            msAttachHelperChild.transform.rotation = attachObj.transform.rotation;
            msAttachHelperChild.transform.position = attachObj.transform.position;

            msAttachHelper.transform.rotation = attached.rotation;
            msAttachHelper.transform.position = attached.position;

            // Parenting happens before the pose copy so the world pose written below is the one
            // that stays.
            if(!hasparent)
                attachObj.transform.parent = attached.transform;

            // The child, carried by the helper to HH, now holds the pose attachObj must take for
            // its CC point to coincide with HH.
            attachObj.transform.rotation = msAttachHelperChild.transform.rotation;
            attachObj.transform.position = msAttachHelperChild.transform.position;

            if (hasparent || setScale)
                attachObj.transform.localScale = attachscale;
            return true;
        }
    }
}
