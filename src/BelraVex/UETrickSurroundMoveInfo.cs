/*
 * Moves an attached object along a fixed orbit around the target entity, setting its position
 * directly each tick with no steering or speed. StateCnt counts milliseconds, and at 0.002 rad per
 * ms CLOCKWISE_CNT is one full turn. TRICK1 covers the first turn while the height rises, TRICK2
 * the second while it falls, and then the count wraps. Reset followed by Begin starts a cycle.
 */
namespace BelraVex
{
    using UnityEngine;
    public class UETrickSurroundMoveInfo
    {
        public SURROUNDSTATE CurState = SURROUNDSTATE.TRICK1;
        public Vector3 CurPos = Vector3.zero;
        public Vector3 CurDir = Vector3.forward;
        public float StateCnt;
        public const float BEGIN_STATE_CNT = 5442f;
        public const float CLOCKWISE_CNT = 3141.594f;
        public const float DOUBLE_CLOCKWISE_CNT = 6283.188f;
        /// <summary>
        /// Height change per ms; over one turn, 3141.594 × 0.00034 gives about 1.07 units.
        /// </summary>
        public const float ONE_TICK_TIME = 0.00034f;
        private float mDegree;
        /// <summary>
        /// Orbit radius is about 0.71 units.
        /// </summary>
        public readonly Vector3 ROTATE_VECTOR = new Vector3(-0.5f, 0f, -0.5f);

        public UETrickSurroundMoveInfo(UEModelAttach attach)
        {
            Parent = attach;
        }
        protected UEModelAttach Parent
        {
            get;
            set;
        }
        public bool InUse
        {
            get;
            set;
        }
        public UEEntity TargetEntity
        {
            get;
            set;
        }
        public void Begin(UEEntity target)
        {
            InUse = true;
            TargetEntity = target;
        }
        public void Reset()
        {
            CurState = SURROUNDSTATE.TRICK1;
            // Starts partway through the second turn, so the first tick switches to TRICK2.
            StateCnt = BEGIN_STATE_CNT;
            InUse = false;
            TargetEntity = null;
            mDegree = 0f;
        }



        public void TickSurroundFollow(float deltime)
        {
            if (!InUse || null == TargetEntity)
            {
                return;
            }

            Vector3 destpos = TargetEntity.Position;
            float radian = deltime;
            // The state is chosen from the count before this tick's time is added; the wrap keeps
            // the remainder, so 6300 becomes about 16.8.
            if (StateCnt >= CLOCKWISE_CNT && StateCnt < DOUBLE_CLOCKWISE_CNT)
            {
                CurState = SURROUNDSTATE.TRICK2;
            }
            else if (StateCnt >= DOUBLE_CLOCKWISE_CNT)
            {
                float cnt360 = UEMathUtil.DegreeToRadian(360f);
                StateCnt = StateCnt - DOUBLE_CLOCKWISE_CNT;
                CurState = SURROUNDSTATE.TRICK1;
            }
            StateCnt += deltime * 1000;
            mDegree = UEMathUtil.RadianToDegree(StateCnt * 0.002f);
            mDegree = mDegree % 360;
            
            if (CurState == SURROUNDSTATE.TRICK1)
            {
                float actycnt = StateCnt * ONE_TICK_TIME;
                destpos.y += 1.76f;
                destpos += Quaternion.AngleAxis(mDegree, Vector3.up) * ROTATE_VECTOR;
                // Height above the target is 0.7 plus actycnt: 0.7 at the start of TRICK1, about
                // 1.77 at its end, and back to 0.7 as TRICK2 nears DOUBLE_CLOCKWISE_CNT.
                destpos.y += actycnt - 1.06f;
            }
            else if (CurState == SURROUNDSTATE.TRICK2)
            {
                float actycnt = (DOUBLE_CLOCKWISE_CNT - StateCnt)* ONE_TICK_TIME;
                destpos.y += 1.76f;
                destpos += Quaternion.AngleAxis(mDegree, Vector3.up) * ROTATE_VECTOR;
                destpos.y += actycnt - 1.06f;
            }

            Parent.SetAttachPos(destpos);
        }

    }
}
