/*
 * Eases a model's "NAME" bone toward a set height above its "Bip001" bone. Begin looks up both
 * transforms, records the height offsets the first time it runs, and enables the mover. Each
 * TickMove call moves the name bone vertically by a fraction of the gap when the gap reaches
 * OFFSET_HEIGHT, with the target offset scaled by the entity's Y scale.
 */
using System;
using UnityEngine;

namespace BelraVex
{
	public class UETransformMove
	{
        private const float OFFSET_HEIGHT = 0.1f;

        private Vector3 CurPos = Vector3.zero;
        private Vector3 CurDir = Vector3.forward;
        private Vector3 mTargetPos = Vector3.zero;
        private float Speed = 10.0f;
        private float mMinHeight;
        private float mNameHeight;
        private Transform mMoveTrans;
        private Transform mSpinTrans;

        public UETransformMove(UEModel model)
        {
            Parent = model;
        }

        private UEModel Parent { get; set; }
        private bool InUse { get; set; }

        public bool Begin()
        {
            mMoveTrans = Parent.GetSkeletonTransform("NAME");
            mSpinTrans = Parent.GetSkeletonTransform("Bip001");
            if (null == mMoveTrans || null == mSpinTrans)
            {
                return false;
            }

            // The offsets are measured only while mMinHeight is still zero, so later Begin calls
            // keep the first measurement unless that measurement itself came out as zero.
            if (mMinHeight == 0)
            {
                mMinHeight = mMoveTrans.transform.position.y - Parent.Entity.Position.y;
                mNameHeight = mMoveTrans.transform.position.y - mSpinTrans.transform.position.y;
            }

            InUse = true;
            CurPos = mMoveTrans.transform.position;
            return true;
        }

        public void Reset()
        {
            InUse = false;
        }

        public void TickMove()
        {
            if (!InUse || null == mMoveTrans || mSpinTrans == null)
            {
                return;
            }

            float cur = mMoveTrans.transform.position.y - mSpinTrans.transform.position.y;
            float height = GetNameHeight();
            // Gaps under 0.1 are left alone, which stops the bone from creeping toward an exact
            // match.
            if (Mathf.Abs(height - cur) < OFFSET_HEIGHT)
            {
                return;
            }

            mTargetPos = mMoveTrans.transform.position;
            // Only Y differs from the current position, so the move is purely vertical.
            mTargetPos.y = mSpinTrans.transform.position.y + height;

            CurPos = mMoveTrans.transform.position;

            Vector3 dir = mTargetPos - CurPos;
            float dist = UEMathUtil.Normalize(ref dir);
            // The step is 6% of the gap: with a target offset of 2 and a current offset of 1.5,
            // the gap is 0.5 and the bone rises 0.03 on this tick.
            CurPos += dist * dir * 0.06f;

            mMoveTrans.transform.position = CurPos;
        }

        private float GetNameHeight()
        {
            Vector3 scale = Vector3.one;
            if (Parent != null && Parent.Entity != null)
            {
                scale = Parent.Entity.GetEntityScale();
            }
            // The stored offset is scaled by the entity's Y scale; without a parent entity the
            // scale is 1.
            return mNameHeight * scale.y;
        }
	}
}
