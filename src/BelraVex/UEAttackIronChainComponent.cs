/*
 * Draws two chains, an iron chain and a lightning chain, between a bind point on the emitter and
 * one on the target while an attack lasts. UEChainParam carries the widths, step length, move time
 * and end points. The component keeps one copy in mParam, pushes it to both chains when settings
 * change, and refreshes the end points from the live transforms on every Update. OnTrigger
 * resolves the transforms, creates the chain objects and loads their materials asynchronously.
 * Finishing removes the objects and releases the materials, and Save and Load share one field
 * order.
 */
using UnityEngine;
using System;

namespace BelraVex
{
    /** chain's param
     */
    public struct UEChainParam
    {
        /** start width*/
        public float StartWidth;

        /** end width */
        public float EndWidth;

        /** chain every length */
        public float SetpLength;

        /** chain move time */
        public float MoveTime;

        /** start position */
        public Vector3 StartPos;

        /** end position */
        public Vector3 EndPos;

        /** set start and end position */
        public void SetPos(Vector3 start, Vector3 end)
        {
            StartPos = start;
            EndPos = end;
        }

        /** set param info */
        public void SetParamInfo(UEChainParam param)
        {
            StartWidth = param.StartWidth;
            EndWidth = param.EndWidth;
            SetpLength = param.SetpLength;
            MoveTime = param.MoveTime;
            StartPos = param.StartPos;
            EndPos = param.EndPos;
        }
    }

    [UEDisplayName("链条效果")]
    [UEAttackActionTypeName(UEAttackActionType.IronChainEffect)]
    public class UEAttackIronChainComponent : UEAttackActionComponent
    {
        /** flow format define */
        public const string Format_EffectName = "EffectName: ";
        public const string Format_EmitterBindPoint = "EmitterBindPoint: ";
        public const string Format_TargetBindPoint = "TargetBindPoint: ";
        public const string Format_AttachToActor = "AttachToActor: ";
        public const string Format_FlyDelayTime = "FlyDelayTime: ";
        public const string Format_MaxHitTime = "MaxHitTime: ";

        /** iron chain's material name */
        protected string mEffectName = string.Empty;
        protected string mLightEffectName = string.Empty;

        /** attacker model bind point */
        protected string mEmitterBindPoint = "default";

        /** target model bind point */
        protected string mTargetBindPoint = "default";

        /** fly max time, unit: second */
        protected float mMaxHitTime = 0.0f;

        /** chain's attribute */
        protected float _IronStartWidth = 0.2f;
        protected float _IronEndWidth = 0.2f;
        protected float _IronSetpLength = 1.0f;
        protected float _MoveTime = 0.4f;

        /** chain object */
        protected UEIronChain _IronChain = null;
        protected UELightningChain _LightChain = null;

        /** the target transform */
        protected Transform _TargetTr = null;
        /** the attacker transform */
        protected Transform _EmitterTr = null;

        /// <summary>
        /// These are the shared settings passed to both chains. UpdateIronChain, CloneData and Load
        /// keep them in step with the _Iron* fields and _MoveTime.
        /// </summary>
        protected UEChainParam mParam;

        private float irontime;
        private float lighttime;

        /// <summary>
        /// mParam starts from the default chain sizes. Later widths and step length reach it
        /// through the setters, CloneData or Load.
        /// </summary>
        public UEAttackIronChainComponent() : base(UEAttackActionType.IronChainEffect)
        {
            mParam = new UEChainParam();
            mParam.StartWidth = _IronStartWidth;
            mParam.EndWidth = _IronEndWidth;
            mParam.SetpLength = _IronSetpLength;
            mParam.MoveTime = _MoveTime;
        }

        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("链条材质的路径名")]
        public string EffectName
        {
            get { return mEffectName; }
            set { mEffectName = value; }
        }

        [UEEditorField(UEEditorFieldTypes.NameOfObject)]
        [UEDisplayName("闪电链材质的路径名")]
        public string LightEffectName
        {
            get { return mLightEffectName;  }
            set { mLightEffectName = value;  }
        }

        

        [UEDisplayName("开始端宽度(米)")]
        public float IronStartWidth
        {
            get { return _IronStartWidth; }
            set 
            {
                // A width or step length of zero or below is ignored and the previous value stays.
                // A valid value reaches the chains through UpdateIronChain.
                if (value <= 0)
                    return;
                _IronStartWidth = value;
                UpdateIronChain();
            }
        }

        [UEDisplayName("结尾端宽度(米)")]
        public float IronEndWidth
        {
            get { return _IronEndWidth; }
            set 
            {
                if (value <= 0)
                    return;
                _IronEndWidth = value;
                UpdateIronChain();
            }
        }

        [UEDisplayName("贴图分段系数(距离/系数是分段数)")]
        public float IronSetpLength
        {
            get { return _IronSetpLength; }
            set 
            {
                if (value <= 0)
                    return;
                _IronSetpLength = value;
                UpdateIronChain();
            }
        }

        [UEEditorField(UEEditorFieldTypes.AttackEmitterBindPoint)]
        [UEDisplayName("目标绑点")]
        public string EmitterBindPoint
        {
            get { return mEmitterBindPoint; }
            set { mEmitterBindPoint = value; }
        }

        [UEEditorField(UEEditorFieldTypes.AttackTargetBindPoint)]
        [UEDisplayName("开始绑点")]
        public string TargetBindPoint
        {
            get { return mTargetBindPoint; }
            set { mTargetBindPoint = value; }
        }

        [UEDisplayName("最大持续时间(秒)")]
        public float MaxHitTime
        {
            get { return mMaxHitTime; }
            set { mMaxHitTime = value; }
        }

        [UEDisplayName("移动时间(秒)")]
        public float MoveTime
        {
            get { return _MoveTime;  }
            set 
            {
                // Unlike the sizes, MoveTime has no positive check.
                _MoveTime = value;
                UpdateIronChain();
            }
        }

        internal override void BeginAction()
        {
            if (IsPlaying())
                return;
            // There is no delay: the chain fires as soon as the action begins.
            Enable = true;
            Trigger();
        }

        internal override void Update()
        {
            base.Update();

            if (!Enable) return;

            if (mTriggerType == AttackActionTriggerType.Action)
            {
                // Destroyed Unity objects compare equal to null, so losing either bind transform
                // ends the chain.
                if (_TargetTr == null || _EmitterTr == null)
                {
                    OnFinished();
                    return;
                }

                // Both chains are repositioned every frame, so the chain follows the emitter and
                // target as they move.
                if (_IronChain != null && _LightChain != null)
                {
                    mParam.StartPos = _EmitterTr.position;
                    mParam.EndPos = _TargetTr.position;
                    _IronChain.UpdateInfo(mParam);
                    _LightChain.UpdateInfo(mParam);
                }

                // MaxHitTime 0 means no time limit, so the chain lasts until a transform is lost
                // or the action is finished elsewhere. With 3, a chain fired at 5 ends on the
                // first Update at or after 8.
                if (MaxHitTime == 0.0f)
                {
                    return;
                }

                if (BelraVexRoot.RealTime.RealTime - mLocalTime >= MaxHitTime)
                {
                    OnFinished();
                }
            }
        }

        internal override void CheckTrigger()
        {
            if (mTriggerType == AttackActionTriggerType.Wait)
            {
                Trigger();
            }
        }

        internal override void OnTrigger()
        {
            base.OnTrigger();

            UEActorEntity targetEntity = (TargetEntity as UEActorEntity);
            UEActorEntity emitterEntity = (EmitterEntity as UEActorEntity);
            if (targetEntity == null || emitterEntity == null)
            {
                OnFinished();
                return;
            }

            // The target point comes first from GetTransformByID for this emitter and target, and
            // then from the target model's bind point. The emitter side uses only its model bind
            // point.
            _TargetTr = UEAttackActionEvent.GetTransformByID(targetEntity.ID, emitterEntity.ID, TargetBindPoint);
            if (null == _TargetTr)
                _TargetTr = targetEntity.GetModelTransform(TargetBindPoint);
            _EmitterTr = emitterEntity.GetModelTransform(EmitterBindPoint);
            if (_TargetTr == null || _EmitterTr == null)
            {
                OnFinished();
                return;
            }

            // The chain runs from the emitter (StartPos) to the target (EndPos).
            mParam.StartPos = _EmitterTr.position;
            mParam.EndPos = _TargetTr.position;

            // Chain objects are made once and reused while they exist. Begin runs only at
            // creation, so later triggers keep the chains' current settings.
            if (_IronChain == null)
            {
                GameObject ironObj = UEGameObjectUtil.NewGameObject("IronObj");
                _IronChain = ironObj.AddComponent<UEIronChain>();
                _IronChain.Begin(mParam);
            }

            if (null == _LightChain)
            {
                GameObject lightObj = UEGameObjectUtil.NewGameObject("LightObj");
                _LightChain = lightObj.AddComponent<UELightningChain>();
                _LightChain.Begin(mParam);
            }

            irontime = Time.realtimeSinceStartup;
            // Materials arrive asynchronously through the callbacks below. An empty name means no
            // material is requested for that chain.
            if (!string.IsNullOrEmpty(EffectName))
            {
                BelraVexRoot.ResMgr.GetAsset(EffectName, OnLoadMaterial, Param.Priority, Param.StayType);
            }

            lighttime = Time.realtimeSinceStartup;
            if (!string.IsNullOrEmpty(LightEffectName))
            {
                BelraVexRoot.ResMgr.GetAsset(LightEffectName, OnLoadLightChainMaterial, Param.Priority, Param.StayType);
            }
        }

        void OnLoadMaterial(string name, object obj)
        {
            // A missing iron material, or an iron chain that is already cleared, ends the whole
            // component.
            if (null == _IronChain || obj == null)
            {
                OnFinished();
                return;
            }

            _IronChain.SetMaterial(obj as Material);
        }

        void OnLoadLightChainMaterial(string name, object obj)
        {
            // A missing lightning material is ignored, and the iron chain keeps running.
            if (null == _LightChain || obj == null)
                return;
            _LightChain.SetMaterial(obj as Material);
        }

        internal override bool CloneData(UEAttackActionComponent comp)
        {
            if (!base.CloneData(comp))
            {
                return false;
            }
            UEAttackIronChainComponent right = comp as UEAttackIronChainComponent;
            if (right == null)
                return false;

            // The setters skip values of zero or below. The explicit copy below then makes mParam
            // match whatever the fields ended up holding.
            this.EffectName = right.EffectName;
            this.LightEffectName = right.LightEffectName;
            this.IronStartWidth = right.IronStartWidth;
            this.IronEndWidth = right.IronEndWidth;
            this.IronSetpLength = right.IronSetpLength;
            this.EmitterBindPoint = right.EmitterBindPoint;
            this.TargetBindPoint = right.TargetBindPoint;
            this.MaxHitTime = right.MaxHitTime;
            this.MoveTime = right.MoveTime;

            mParam.StartWidth = IronStartWidth;
            mParam.EndWidth = IronEndWidth;
            mParam.SetpLength = IronSetpLength;
            mParam.MoveTime = MoveTime;

            return true;
        }

        internal override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }

            // This write order is the file layout that Load reads back.
            EditSLBinary.SaveString(fs, EffectName);
            EditSLBinary.SaveString(fs, LightEffectName);
            fs.Writer.Write(IronStartWidth);
            fs.Writer.Write(IronEndWidth);
            fs.Writer.Write(IronSetpLength);
            EditSLBinary.SaveString(fs, EmitterBindPoint);
            EditSLBinary.SaveString(fs, TargetBindPoint);
            fs.Writer.Write(MaxHitTime);
            fs.Writer.Write(_MoveTime);
            return true;
        }

        internal override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            EffectName = EditSLBinary.LoadString(fs);
            LightEffectName = EditSLBinary.LoadString(fs);
            IronStartWidth = fs.Reader.ReadSingle();
            IronEndWidth = fs.Reader.ReadSingle();
            
            // Files of version 2 or lower store the step length as an Int32, which is converted to
            // float on read. Later files store a float.
            if(version > 2)
                IronSetpLength = fs.Reader.ReadSingle();
            else
                IronSetpLength = fs.Reader.ReadInt32();

            EmitterBindPoint = EditSLBinary.LoadString(fs);
            TargetBindPoint = EditSLBinary.LoadString(fs);
            MaxHitTime = fs.Reader.ReadSingle();
            MoveTime = fs.Reader.ReadSingle();

            // mParam is synced after all reads so it matches the loaded fields, even where a
            // setter ignored a value.
            mParam.StartWidth = IronStartWidth;
            mParam.EndWidth = IronEndWidth;
            mParam.SetpLength = IronSetpLength;
            mParam.MoveTime = MoveTime;

            return true;
        }

        internal override void PreLoad()
        {
            base.PreLoad();
            BelraVexRoot.ResMgrImp.PreloadAsset(mEffectName, null, Param.Priority, Param.StayType);
            BelraVexRoot.ResMgrImp.PreloadAsset(LightEffectName, null, Param.Priority, Param.StayType);
        }

        internal void Trigger()
        {
            // Action is set before OnTrigger and mLocalTime after it, so MaxHitTime counts from
            // the moment the chains were created.
            mTriggerType = AttackActionTriggerType.Action;
            OnTrigger();
            mLocalTime = BelraVexRoot.RealTime.RealTime;
        }

        internal override void OnFinished()
        {
            base.OnFinished();
            OnDestroy();
        }

        internal override void OnDestroy()
        {
            // Resources are cleared before the base teardown runs.
            ClearResources();
            base.OnDestroy();
        }

        private void ClearResources()
        {
            // In Wait or an earlier state, OnTrigger has not run, so there are no chains or loads
            // to release. This check relies on the enum order of AttackActionTriggerType.
            if (mTriggerType <= AttackActionTriggerType.Wait)
                return;
            // Dropping the callbacks keeps a pending material load from reaching this component
            // after teardown.
            BelraVexRoot.ResMgr.ReleaseAssetCallback(EffectName, OnLoadMaterial);
            BelraVexRoot.ResMgr.ReleaseAssetCallback(LightEffectName, OnLoadLightChainMaterial);
            if (null != _IronChain)
            {
                UEGameObjectUtil.Destroy(_IronChain.gameObject, false);
                // The material asset is released only when the chain's mLineRender is set.
                if (null != _IronChain.mLineRender)
                {
                    BelraVexRoot.ResMgr.ReleaseAsset(EffectName, false);
                }

                _IronChain = null;
            }

            if (null != _LightChain)
            {
                UEGameObjectUtil.Destroy(_LightChain.gameObject, false);
                if (null != _LightChain.mLineRender)
                {
                    BelraVexRoot.ResMgr.ReleaseAsset(LightEffectName, false);
                }

                _LightChain = null;
            }

            _TargetTr = null;
            _EmitterTr = null;
        }

        internal override void GetResAsset(System.Collections.Generic.HashSet<string> setRes)
        {
            if (mEffectName != string.Empty)
            {
                setRes.Add(mEffectName);
            }
            // The lightning name is added only when it is neither null nor empty.
            if (!string.IsNullOrEmpty(mLightEffectName))
            {
                setRes.Add(mLightEffectName);
            }
        }

        internal override bool HasMissing()
        {
            // Either material name missing counts as missing data.
            return string.IsNullOrEmpty(mEffectName) || string.IsNullOrEmpty(LightEffectName);
        }

        private void UpdateIronChain()
        {
            // Returns early when mParam already holds the current values, so repeated sets do not
            // push to the chains.
            if (mParam.StartWidth == _IronStartWidth && mParam.EndWidth == _IronEndWidth && mParam.SetpLength == _IronSetpLength && mParam.MoveTime == MoveTime)
                return;
            mParam.StartWidth = _IronStartWidth;
            mParam.EndWidth = _IronEndWidth;
            mParam.SetpLength = _IronSetpLength;
            mParam.MoveTime = MoveTime;

            // Live chains get the new settings at once. Before OnTrigger, only mParam changes.
            if (null != _IronChain)
            {
                _IronChain.UpdateInfo(mParam);
            }

            if (null != _LightChain)
            {
                _LightChain.UpdateInfo(mParam);
            }
        }
    }
}
