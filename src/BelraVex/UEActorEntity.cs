/*
 * Wraps a scene entity that may own one model component, forwarding action, animation, skin,
 * attacher and transform requests to it and answering with false, null or a neutral value while no
 * model is loaded. Load decides the path: a delayed entity is only switched to the loading state,
 * a path ending in ".mod" creates or reuses the model component, and any other path goes to the
 * base entity. Visual states such as chill, fade or dissolve are built as material parameters and
 * handed to the material manager, which also stops the toggled ones by type. Attack effects go to
 * a shared attack-action manager under a prefixed name and come back as an integer handle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public class UEActorEntity : UEEntity, IDetourSender
    {
        /// <summary>
        /// Bit set returned by GetMotionAilityFlags; the constructor replaces this initial 0 with
        /// 15.
        /// </summary>
        protected int mMotionAilityFlags = 0; //标识人物的运动能力，是否能上下左右运动
        /// <summary>
        /// Only read and written through ModelPath; Load reads PathName instead.
        /// </summary>
        protected string mModelPath = string.Empty;

        /// <summary>
        /// Added in the constructor, so it is set for every instance built through it; the
        /// animation wrappers still test it before use.
        /// </summary>
        private UEEntityAnimationComponent mAnimComp;
        private bool mCanDetour = false;

        /// <summary>
        /// Assigned only by LoadModel; until then every model wrapper below returns false or null,
        /// or does nothing.
        /// </summary>
        private UEModel mModel; //一个Entity对象只有一个UEModel对象

        /// <summary>
        /// One bit per UEMODEL_TYPE value, set, cleared and tested by the skip-flag methods below.
        /// </summary>
        protected int mModelSkipFlag = 0;

        public UEActorEntity()
            : base()
        {
            Layer = 13; //重新设置图层
            mAnimComp = AddComponent<UEEntityAnimationComponent>();

            // Overrides the field's initial 0; 15 is binary 1111, so the four lowest bits start
            // set.
            mMotionAilityFlags = 15;
        }

        public bool ClientDetour { get { return mCanDetour; } set { mCanDetour = value; } }

        public UEEntityAnimationComponent AnimationComp { get { return mAnimComp; } }
        /// <summary>
        /// Null while no model is loaded, so callers must check the result.
        /// </summary>
        public UEActionMan ActionMan { get { return mModel == null ? null : mModel.ActionMan; } }
        public string ModelPath { get { return mModelPath; } set { mModelPath = value; } }
        public UEModel Model { get { return mModel; } private set { mModel = value; } }
        /// <summary>
        /// Falls back to 1 without a model, so GetEntityScale stays a plain multiply by mScale.
        /// </summary>
        public float ModelScale { get { if (Model == null) return 1.0f; else return Model.Scale; } }

        public bool HasDefaultSkinInModel()
        {
            if (mModel == null)
                return false;
            return mModel.HasDefaultSkin;
        }

        /// <summary>
        /// Each type maps to bit 1 &lt;&lt; value: a type with value 3 maps to 8, so the mask
        /// becomes mask | 8. Adding the same flag twice changes nothing, and removing clears only
        /// that one bit.
        /// </summary>
        public void AddModelSkipFlag(UEMODEL_TYPE flag) { mModelSkipFlag |= 1 << (int)flag; }
        public void RemoveModelSkipFlag(UEMODEL_TYPE flag) { mModelSkipFlag &= ~(1 << (int)flag); }
        public bool IsModelSkipFlag(UEMODEL_TYPE flag) { return (mModelSkipFlag & (1 << (int)flag)) > 0; }
        public void ClearModelSkipFlag() { mModelSkipFlag = 0; }

        public int GetMotionAilityFlags()
        {
            return mMotionAilityFlags;
        }

        /// <summary>
        /// Uses the same "Effect&amp;AttackAction&amp;" prefix as PlayAttackActionByName, so
        /// preloading "slash" readies the asset that a later actName of "slash" plays.
        /// </summary>
        public void PreLoadAtt(string name)
        {
            UEAttackActionParam param = new UEAttackActionParam();
            param.AttName = "Effect&AttackAction&" + name;
            BelraVexRoot.UEAttackActionMan.PreLoad(param);
        }

        /// <summary>
        /// Returns -1 when the parameter asks for no effect. Otherwise it returns the hash code of
        /// the new attack action, which is the handle RemoveAttackAction expects. The action
        /// records this entity's ID as caster and takes its stay type.
        /// </summary>
        public int PlayAttackActionByName(UEActionParam param)
        {
            if (!param.showeffect)
                return -1;

            UEAttackActionParam tmpParam = new UEAttackActionParam();
            string name = "Effect&AttackAction&" + param.actName;

            tmpParam.CastEntityID = this.ID;
            tmpParam.TargetPos = param.targetPos;
            tmpParam.TargetEntityID = param.targetentityid;
            tmpParam.EffectLv = param.effectlv;
            tmpParam.StayType = this.StayType;
            tmpParam.AttName = name;
            
            UEAttackAction action = BelraVexRoot.UEAttackActionMan.AddAttackAction(tmpParam);
            return action.GetHashCode();
        }

        public void RemoveAttackAction(int guid)
        {
            BelraVexRoot.UEAttackActionMan.RemoveAttackAction(guid);
        }

        /// <summary>
        /// Looks the action up by name, then checks that the returned action's name matches before
        /// reporting it. An action whose LifeOver is set counts as not playing.
        /// </summary>
        public bool IsActionPlaying(string actionname)
        {
            if (mModel == null)
                return false;

            UEEntityAction action = mModel.ActionMan.GetAction(actionname);
            if (action == null)
                return false;

            if (action.ActName.Equals(actionname))
                return !action.LifeOver;

            return false;
        }

        /// <summary>
        /// Delegates to the animation component; the default mode stops other clips on the same
        /// layer.
        /// </summary>
        public bool PlayAnimation(string clipname, PlayMode mode = PlayMode.StopSameLayer)
        {
            if (mAnimComp == null)
                return false;

            return mAnimComp.PlayAnimation(clipname, mode);
        }

        public bool StopAnimation(string clipname)
        {
            if (mAnimComp == null)
                return false;

            return mAnimComp.StopAnimation(clipname);
        }

        /// <summary>
        /// Returns false when there is no model or no action of that name; otherwise the action
        /// decides whether the new speed applies.
        /// </summary>
        public bool ResetActionAnimSpeed(string actionname, float speed) //重置动作播放速度
        {
            if (mModel == null)
                return false;

            UEEntityAction action = mModel.ActionMan.GetAction(actionname);
            if (action == null)
                return false;

            return action.ResetAnimSpeed(speed);
        }

        internal bool PlayActionAnimation(UEAnimationParam param)
        {
            if (mAnimComp == null)
                return false;

            return mAnimComp.PlayActionAnimation(param);
        }

        /// <summary>
        /// This and the model-backed action calls below return false or do nothing when no model is
        /// loaded, instead of throwing.
        /// </summary>
        public bool StopActionByName(string name)
        {
            if (mModel != null)
                return mModel.ActionMan.StopActionByName(name);
            return false;
        }

        public bool PreLoadActionByBranch(int branch, LOADPRIORITY priority = LOADPRIORITY.NORMAL, ASSET_STAY_TYPE staytype = ASSET_STAY_TYPE.USE_LIFE)
        {
            if (mModel == null)
                return false;

            return mModel.ActionMan.PreLoadByBranch(branch, priority, staytype);
        }

        public bool PreLoadAction(string actionname)
        {
            if (mModel == null)
                return false;

            return mModel.ActionMan.PreLoad(actionname);
        }

        public bool PlayAction(UEActionParam param)
        {
            if (mModel == null)
                return false;
            return mModel.ActionMan.PlayAction(param);
        }

        public bool QueueAction(UEActionParam param)
        {
            if (mModel == null)
                return false;
            return mModel.ActionMan.QueueAction(param);
        }

        public void StopChannelAction(UEACTIONLAYER layer)
        {
            if (mModel == null)
                return;

            mModel.ActionMan.StopChannelAction(layer);
        }

        public void StopAllChannelAction()
        {
            if (mModel == null)
                return;
            mModel.ActionMan.StopAllChannelAction();
        }

        public void StopChannelExceptDeath() //停止播放除死亡动画之外的其他动画
        {
            if (mModel == null)
                return;
            mModel.ActionMan.StopChannelExceptDeath();
        }

        /// <summary>
        /// Runs the base entity's late update before the model's; without a model only the base one
        /// runs.
        /// </summary>
        public override void LateUpdate()
        {
            base.LateUpdate();

            if(mModel != null)
                mModel.LateUpdate();
        }

        /// <summary>
        /// Applies the gold/silver rank material as a continuous effect; isSilver selects the
        /// variant passed to the material manager.
        /// </summary>
        public void MonsterRankChange(bool isSilver, bool restart = false)
        {
            MaterialParam param = new MaterialParam(this);
            param.IsSilver = isSilver;           
            param.MatType = UEMaterialType.GoldSilverRank;
            param.Continued = true;
            MaterialMan.SetMaterial(param); 
        }

        /// <summary>
        /// Enabling sets a continuous chill material, and disabling stops it by type, so no handle
        /// has to be kept. Shield, Immune, ReflectDamage, Blink, Transparent and ChangeToGray
        /// follow the same pattern.
        /// </summary>
        public void Chill(bool enable = true)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.CHILL;
                param.Continued = true;
                MaterialMan.SetMaterial(param); 
            }
            else
                MaterialMan.StopMaterial(UEMaterialType.CHILL);
        }

		public void Shield(bool enable = true)
		{
			if (enable)
			{
				MaterialParam param = new MaterialParam(this);
				param.MatType = UEMaterialType.Shield;
				param.Continued = true;
                MaterialMan.SetMaterial(param); 
			}
			else
				MaterialMan.StopMaterial(UEMaterialType.Shield);
        }
        public void Immune(bool enable = true)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.Immune;
                param.Continued = true;
                MaterialMan.SetMaterial(param); 
            }
            else
                MaterialMan.StopMaterial(UEMaterialType.Immune);
        }
        public void ReflectDamage(bool enable = true)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.ReflectDamage;
                param.Continued = true;
                MaterialMan.SetMaterial(param); 
            }
            else
                MaterialMan.StopMaterial(UEMaterialType.ReflectDamage);
        }

        public void Blink(bool enable = true)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.Blink;
                param.Continued = true;
                MaterialMan.SetMaterial(param);
            }
            else
                MaterialMan.StopMaterial(UEMaterialType.Blink);
        }
        
        /// <summary>
        /// 淡入
        /// 一般上开怪用到，如npc和怪物
        /// </summary>
        /// <param name="fadetime">fadetime（ms）为0表示瞬间显示</param>
        /// <param name="fadein">渐入为true，渐出为false</param>
        public void Fade(uint fadetime = 1000,  bool fadein = true, bool restart = false, bool influencechild = true)
        {
            FadeParam param = new FadeParam(this);
            param.MatType = UEMaterialType.Fade;
            // Converts milliseconds to seconds: the default 1000 gives 1.0, and 0 gives the
            // instant change the summary describes.
            param.TotalTime = fadetime * 0.001f;
            param.IsFadeIn = fadein;
            param.ReStart = restart;
            param.InfluenceChild = influencechild;
            // Only a fade-out sets Hide; a fade-in leaves it unset.
            if (!fadein)
                param.Hide = true;
            MaterialMan.SetMaterial(param);
        }

        /// <summary>
        /// Same timing as Fade, with the NoMaterialFade type and without the child-influence
        /// option.
        /// </summary>
        public void NoMaterialFade(uint fadetime = 1000, bool fadein = true, bool restart = false)
        {
            FadeParam param = new FadeParam(this);
            param.MatType = UEMaterialType.NoMaterialFade;
            param.TotalTime = fadetime * 0.001f;
            param.IsFadeIn = fadein;
            param.ReStart = restart;
            if (!fadein)
                param.Hide = true;
            MaterialMan.SetMaterial(param);
        }

        /// <summary>
        /// 透明度，目前影响的是斗神战场对怪
        /// </summary>
        public void Transparent(bool enable = true, bool restart = false)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.Transparent;
                param.Continued = true;
                param.ReStart = restart;
                MaterialMan.SetMaterial(param);
            }
            else
                MaterialMan.StopMaterial(UEMaterialType.Transparent);
        }

        /// <summary>
        /// 无敌浅红色闪现效果
        /// </summary>
        /// <param name="time">顶红持续时间</param>
        public void Invincible(float time = 0.3f)
        {
            // Unlike the toggles, this is a one-shot effect: Continued is false and TotalTime
            // bounds it, 0.3 seconds by default. Highlight works the same way with a time the
            // caller supplies.
            MaterialParam param = new MaterialParam(this);
            param.MatType = UEMaterialType.Invincible;
            param.Continued = false;
            param.ReStart = false;
            param.TotalTime = time;
            MaterialMan.SetMaterial(param);
        }

        public void ChangeToGray(bool enable = true, bool restart = false)
        {
            if (enable)
            {
                MaterialParam param = new MaterialParam(this);
                param.MatType = UEMaterialType.Gray;
                param.Continued = true;
                param.ReStart = restart;
                MaterialMan.SetMaterial(param);
            }
            else
                MaterialMan.StopMaterial(UEMaterialType.Gray);
        }

        public void Highlight(float time)
        {
            MaterialParam param = new MaterialParam(this);
            param.MatType = UEMaterialType.HighLight;
            param.Continued = false;
            param.ReStart = false;
            param.TotalTime = time;
            MaterialMan.SetMaterial(param);
        }

        /// <summary>
        /// Time is in milliseconds, so the default 2500 becomes 2.5 seconds. ReStart and Hide are
        /// always set, and opposite is passed on as AntiSolvent.
        /// </summary>
        public void Dissolve(DissolveType type, Color color, uint time = 2500, bool opposite = false)
        {
            DissolveParam param = new DissolveParam(this);
            param.MatType = UEMaterialType.Dissolve;
            param.TotalTime = time * 0.001f;
            param.DissolveType = type;
            param.DissolveColor = color;
            param.AntiSolvent = opposite;
            param.ReStart = true;
            param.Hide = true;
            MaterialMan.SetMaterial(param);
        }

        /// <summary>
        /// Tests the ray against this entity's world AABB. The segment end passed in is the ray
        /// direction scaled by traceDist, and the returned scale is a fraction of that length:
        /// traceDist 10 with scale 0.4 gives hitDist 4. A miss reports int.MaxValue as the
        /// distance.
        /// </summary>
        public bool IntersectRay(UERayTrace traceInfo, out float hitDist)
        {
            float intersectScale;
            Vector3 inNorm;
            Vector3 end = traceInfo.ray.direction * traceInfo.traceDist;
            AABB box = GetAABBInWorld();
            if (UECollisionUtil.RayToAABB3(traceInfo.ray.origin, end, box.Mins, box.Maxs, out end, out intersectScale, out inNorm))
            {
                hitDist = traceInfo.traceDist * intersectScale;
                return true;
            }

            hitDist = int.MaxValue;
            return false;
        }
        
		public override bool Load()
		{
			// A DELAY entity is only moved to LOADING and reports success; because the state is no
			// longer DELAY, the next call does the real load.
			if (LoadType == UEENTITY_LOAD_TYPE.DELAY)
			{
				LoadType = UEENTITY_LOAD_TYPE.LOADING;
				return true;
			}
			if (IsLoaded())
				return true;

			// Model files are recognised only by the case-sensitive ".mod" suffix; other paths use
			// the base loader.
			if (PathName.EndsWith(".mod"))
			{
				return LoadModel(PathName);
			}
			return base.Load();
		}

        /// <summary>
        /// Reuses an existing UEModel component, so repeated loads do not stack components. The
        /// return value shows only that a component exists, not the outcome of mModel.LoadModel.
        /// </summary>
        private bool LoadModel(string name)
        {
            mModel = GetComponent<UEModel>();
            if (mModel == null)
            {
                mModel = AddComponent<UEModel>();
            }
            mModel.LoadModel(name);
            return mModel != null;
        }

        /// <summary>
        /// Applies the named skin to every skin model type.
        /// </summary>
        public bool SetModelSkin(string name)  //设置皮肤
        {
            if (mModel != null)
            {
                return mModel.SetModelSkin(name, SkinModelType.All);
            }
            return false;
        }

        public bool SetDefaultSkin()
        {
            if (mModel != null)
            {
                return mModel.SetDefaultSkin();
            }
            return false;
        }

        public void RemoveDefaultSkin()
        {
            if (mModel != null)
            {
                mModel.RemoveSkin();
            }
        }

        public bool SetDefaultAttacher()
        {
            if (mModel != null)
            {
                return mModel.SetDefaultAttacher();
            }
            return false;
        }

        public void RemoveDefaultAttacher()
        {
            if (mModel != null)
            {
                mModel.RemoveDefaultAttacher();
            }
        }

        /// <summary>
        /// The attacher methods identify slots by hanger name and pass hh and cc to the model
        /// unchanged.
        /// </summary>
        public bool EquipAttacher(string hanger, string file, string hh, string cc)
        {
            if (mModel != null)
            {
                return mModel.EquipAttacher(hanger, file, hh, cc);
            }
            return false;
        }

        public bool AddEntityAttacher(string hanger, UEEntity entity, string hh, string cc)
        {
            if (mModel != null)
            {
                return mModel.AddEntityAttacher(hanger, entity, hh, cc);
            }
            return false;
        }

        public bool AddObjectAttacher(string hanger, string file, string hh, string cc)
        {
            if (mModel != null)
            {
                return mModel.AddObjectAttacher(hanger, file, hh, cc);
            }
            return false;
        }
        public object GetModelAttacher(string hanger)
        {
            //这里是动态绑定的时候使用参数设置处理的过程
            if (mModel != null)
            {            
                return mModel.GetAttacher(hanger);
            }
            return null;
        }

        public void RemoveAttacher(string hanger)
        {
            if (mModel != null)
            {
                mModel.RemoveAttacher(hanger);
            }
        }

        /// <summary>
        /// 将挂接点脱离entity
        /// </summary>
        public bool DettachEntityHanger(string hanger)
        {
            if (mModel != null)
            {
                return mModel.DettachEntityHanger(hanger);
            }
            return false;
        }
        public void ChangeAttacherHangPoint(string hanger, string newhh, string newcc)
        {
            if (mModel != null)
            {
                mModel.ChangeAttacherHangPoint(hanger, newhh, newcc);
            }
        }


        /// <summary>
        /// Returns null until resources report OK. With a model, a null or empty name gives the
        /// model root and any other name a skeleton lookup; without a model the base entity
        /// resolves the name.
        /// </summary>
        public override Transform GetTransform(string name)
        {
            if (this.ResStatus != ResStatus.OK)
                return null;
            if (mModel != null && string.IsNullOrEmpty(name))
                return mModel.ModelTransform;

            if (mModel != null)
                return mModel.GetSkeletonTransform(name);

            return base.GetTransform(name);
        }

        /// <summary>
        /// Same lookup as GetTransform, but it skips the resource-status check and never falls back
        /// to the base entity.
        /// </summary>
        public Transform GetModelTransform(string name)
        {
            if (mModel == null)
                return null;

            if (string.IsNullOrEmpty(name))
                return mModel.ModelTransform;

            return mModel.GetSkeletonTransform(name);
        }

        /// <summary>
        /// Without a model, the entity's own transform stands in as the nearest hang point.
        /// </summary>
        public Transform GetNearestBJHangPoint(Vector3 curPos)
        {
            if (mModel == null)
                return this.transform;
            return mModel.GetNearestBJHangPoint(curPos);
        }

        /// <summary>
        /// Sets the layer on the base entity first and then on the model, passing the same excepted
        /// hanger to both.
        /// </summary>
        public override void SetRenderLayer(int layer, string excepthang = "")
        {
            base.SetRenderLayer(layer, excepthang);
            if (mModel != null)
                mModel.SetRenderLayer(layer, excepthang);
        }

        /// <summary>
        /// The base computes its AABB first. A model that reports its own box overwrites mAABB, and
        /// SetAABB runs only in that case.
        /// </summary>
        protected override void UpdateModelAABB()
        {
            base.UpdateModelAABB();
            if (mModel != null)
            {
                if (mModel.GetModelAABB(ref mAABB))
                {
                    SetAABB();
                }
            }
        }

        /// <summary>
        /// Example: mScale (2, 2, 2) with a model scale of 1.5 gives (3, 3, 3); with no model the
        /// factor is 1.
        /// </summary>
        internal override Vector3 GetEntityScale()
        {
            return mScale * ModelScale;
        }

        /// <summary>
        /// When a model exists, its renderers replace the base list entirely.
        /// </summary>
        internal override List<Renderer> GetActiveRenderer()
        {
            if (mModel != null)
                return mModel.GetActiveRenderer();
            return base.GetActiveRenderer();
        }
    }
}
