/*
 * Scene object of effect type that adds no behavior beyond its base.
 */
using UnityEngine;

namespace BelraVex
{
    //effect
    public class UEScnEffect : UEScnObject
    {
        public UEScnEffect()
            :base(ScnObjType.SOT_EFFECT)
        {
        }
        
    }
}
