/*
 * Grass scene object that keeps the skill-affected component found on its GameObject at Load. It
 * offers horizontal range tests, material lookup, exact component type checks, skill-event
 * animation and mesh collection for combining. Each of these returns null or false when the
 * component or object is absent.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEScnGrass : UEScnObject
    {
        public UEScnGrass()
            :base(ScnObjType.SOT_GRASS)
        {
        }

        UEScnSkillAffectedObjBase _GrassAnim = null;

        internal Material GetGrassMaterial()
        {
            if (null == _GrassAnim)
            {
                return null;
            }

            return _GrassAnim.GetMaterial();
        }

        internal bool IsInRange(Vector3 pos, float radio)
        {
            if (null == _ScnObj)
            {
                return false;
            }
            
            // Example: object at (3,0,4) and pos at the origin give 25, so radio 5 is in range
            // because the test is inclusive.
            float sqrMag = UEMathUtil.SqrMagnitudeH(_ScnObj.transform.position - pos);

            return (sqrMag <= (radio * radio));
        }

        /// <summary>
        /// Exact type match only: a component whose type is a subclass of T gives false.
        /// </summary>
        internal bool IsGrassType<T>()
        {
            if (null == _GrassAnim)
            {
                return false;
            }

            return (_GrassAnim.GetType() == typeof(T));
        }

        internal override void Load(GameObject obj)
        {
            base.Load(obj);

            if (null != obj)
            {
                _GrassAnim = obj.GetComponent<UEScnSkillAffectedObjBase>();   
            }
        }

        internal override void UnLoad()
        {
            base.UnLoad();
            _GrassAnim = null;
        }


        /// <summary>
        /// Like IsInRange, effectRadius is a plain radius and is squared before the comparison.
        /// </summary>
        internal void OnEvent(UEScnSkillAffectedObjParam param)
        {
            UEScnSkillAffectedPlayAniObj grassAni = _GrassAnim as UEScnSkillAffectedPlayAniObj;
            if (null != grassAni)
            {
                // Fires once per component, and only when power reaches its activation power.
                if(!grassAni._isPlayed && grassAni._activePower <= param.power)
                {
                    float sqrDist = UEMathUtil.SqrMagnitudeH(grassAni.transform.position - param.centerPos);
                    if (sqrDist <= param.effectRadius * param.effectRadius)
                    {
                        grassAni.OnEvent(param);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the combine entry with the grass mesh and its world matrix only for
        /// UEScnSkillAffectedGrass components; otherwise instance is left untouched and false is
        /// returned.
        /// </summary>
        internal bool CombineGrassMesh(ref CombineInstance instance)
        {
            UEScnSkillAffectedGrass grass = _GrassAnim as UEScnSkillAffectedGrass;
            if(null != grass)
            {
                instance.mesh = grass.GetMesh();
                instance.transform = grass.transform.localToWorldMatrix;

                return true;
            }
            
            return false;

        }        
    }
}
