/*
 * Tracks float-follow state for an attach point. While InUse is set, each tick moves the attach to
 * the parent's float target position. Reset puts CurPos back at the current attach position,
 * zeroes Speed and clears InUse.
 */
using UnityEngine;

namespace BelraVex
{
	public class UEFloatMoveInfo
	{
		public static float EXPANSION_MULTIPLE = 100.0f;
		public static float MOST_DISTANT = 10.0f;

        public Vector3 CurPos = Vector3.zero;
        public Vector3 CurDir = Vector3.forward;
        public float Speed = 0.0f;

        public UEFloatMoveInfo(UEModelAttach attach)
        {
            Parent = attach;
        }

        protected UEModelAttach Parent { get; set; }

        public bool InUse { get; set; }

        public void Begin(UEEntity target)
        {
            InUse = true;
        }

        public void Reset()
        {
            CurPos = Parent.GetAttachPos();
            Speed = 0.0f;
            InUse = false;
        }

        /// <summary>
        /// The move is a direct snap to the target each tick, and deltime does not enter the
        /// result.
        /// </summary>
        public void TickFloatFollow(float deltime)
        {
            if (!InUse)
            {
                return;
            }

            Vector3 targetPos = Parent.GetFloatTargetPos();
            Parent.SetAttachPos(targetPos);

            return;
        }

        /// <summary>
        /// The distance is scaled up by EXPANSION_MULTIPLE, cubed, and divided by the cube of the
        /// multiplier, which yields the cube of the distance: 0.5 gives 50, then 125000, then
        /// 125000 / 1000000 = 0.125.
        /// </summary>
        private float CalocSpeedByDist(float dist)
        {
            float _dist = dist * EXPANSION_MULTIPLE;
            float _factor = _dist * _dist * _dist;
            return _factor / (EXPANSION_MULTIPLE * EXPANSION_MULTIPLE * EXPANSION_MULTIPLE);
        }

        private float CalocSpeedByExp(float dist)
        {
            return 0.0f;
        }
	}
}
