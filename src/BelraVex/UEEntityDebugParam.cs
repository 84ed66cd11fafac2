/*
 * Holds one static AABB debug flag, off by default.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEEntityDebugParam
    {

        public UEEntityDebugParam()
        {

        }

        public static bool msDebugAABBBox = false;
    }
}
