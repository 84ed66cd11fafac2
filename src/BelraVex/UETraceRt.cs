using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// Result of a ray trace, shared by every source that reports into it: a source only writes
    /// its hit when it is nearer than hitDist. hitEntity says what was hit (UERayTraceHitType for
    /// the scene, other codes for objects) and objectID which object.
    /// </summary>
    public class UETraceRt
    {
        public float hitDist;
        public uint hitEntity;
        public long objectID;
        public Vector3 hitPos;
        public Vector3 hitNormal;
        public bool StartSolid;

        public UETraceRt()
        {
            Reset();
        }

        /// <summary>
        /// Nothing hit yet: hitDist is the largest float so any hit is nearer.
        /// </summary>
        public void Reset()
        {
            hitDist = float.MaxValue;
            hitEntity = 0;
            objectID = 0;
            hitPos = Vector3.zero;
            hitNormal = Vector3.zero;
            StartSolid = false;
        }
    }
}
