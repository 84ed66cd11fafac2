/*
 * Scene object registered with the ornament type, adding no behavior of its own.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEScnTree : UEScnObject
    {
        public UEScnTree()
            :base(ScnObjType.SOT_ORNAMENT)
        {
        }
    }
}
