/*
 * Places a world-space effect described by UEActionSceneEffectData when the step begins and
 * destroys it when the step ends. Position and rotation come either from the cast position
 * captured when the bar began or from the caster's current transform plus an offset. Either way
 * the result can be snapped to the ground.
 */
using UnityEngine;

namespace BelraVex
{
    public class UESceneEffectAction : UEActionBase
    {
        private EffectParam mEffectParam;

        public UESceneEffectAction()
            : base(UEActionType.SceneEffect)
        {

        }

        internal override bool BeginAction()
        {
            if (!base.BeginAction())
            {
                return false;
            }

            UEActionSceneEffectData Data = GetData<UEActionSceneEffectData>();
            if (!ActionBar.Param.showeffect || Data == null)
            {
                Enable = false;
                return true;
            }

            Vector3 Pos = Vector3.zero;
            Quaternion Rot = Quaternion.identity;
            if (Data.UsingBeginCastPos)     // 使用开始时的施法位置
            {
                Pos = ActionBar.BeginCastPos;
                Rot = Quaternion.Euler(Data.Rot);
            }
            else
            {
                UEEntity CasterEntity = Entity;
                Vector3 Offset = Data.Offset;
                if (Data.OffsetFollow)      // 偏移是否跟随角色的朝向变化
                {
                    // A rotation-only matrix with unit scale and no translation, so the offset
                    // turns with the caster: (0,0,1) with the caster turned 90 degrees about Y
                    // becomes about (1,0,0).
                    Matrix4x4 Matrix = Matrix4x4.TRS(Vector3.zero, CasterEntity.Rotation, new Vector3(1, 1, 1));
                    Offset = Matrix * Offset;
                }
                Pos = CasterEntity.Position + Offset;
                if (Data.RotFollow)         // 是否跟随角色的旋转朝向角度
                {
                    // The caster's rotation is applied first, then the data's Euler angles on top
                    // of it.
                    Rot = CasterEntity.Rotation * Quaternion.Euler(Data.Rot);
                }
                else
                {
                    Rot = Quaternion.Euler(Data.Rot);
                }
            }

            if (Data.SetToGround)       // 贴地
            {
                // Applies in both branches; only Y is replaced by the scene's ground height, X and
                // Z stay.
                Pos.y = Entity.Scene.GetGroundHeight(Pos);
            }

            mEffectParam = new EffectParam();
            mEffectParam.Name = Data.EffectName;
            mEffectParam.EffectLv = ActionBar.Param.effectlv;
            mEffectParam.Rotation = Rot;
            mEffectParam.Position = Pos;
            mEffectParam.StayType = Entity.StayType;
            // Not releasable; OnDestroy destroys the effect directly.
            mEffectParam.CanRelease = false;
            UEScene.AddSceneEffect(mEffectParam);

            Enable = false;
            return true;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();

            if (mEffectParam != null)
            {
                mEffectParam.Destroy();
                mEffectParam = null;
            }
        }

        internal override bool HasMissing()
        {
            // True for missing data, an empty name, or a name with no matching resource.
            UEActionSceneEffectData Data = GetData<UEActionSceneEffectData>();
            if (Data == null || string.IsNullOrEmpty(Data.EffectName))
            {
                return true;
            }

            Object EffectObject = BelraVexRoot.ResMgr.GetObjectInResources(Data.EffectName);
            return (EffectObject == null) ? true : false;
        }
    }
}
