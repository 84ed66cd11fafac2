/*
 * Missile flight: StartMove launches the projectile sideways from the target line. Each TickMove
 * either turns it toward the target at a fixed rate or, once it points within 15 degrees, flies
 * straight at the target while speeding up.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    public class UEAttackActionMissibleMove : UEAttackActionMoveBase
    {
        public const float Missile_acc = 20.0f;
        public const float Missile_vel = (5.0f);
        public const float Missile_rot = 270.0f * Mathf.Deg2Rad;

        protected float m_fCurVel;
        protected Vector3 m_vOrgPos;

        public UEAttackActionMissibleMove(UEMoveMode mode)
            : base(mode)
        {
        }

        public override void StartMove(Vector3 vHost, Vector3 vTarget)
        {
            base.StartMove(vHost, vTarget);

            if (m_bArea)
            {
                Vector3 vTargetDir = vTarget - vHost;
                CalcRange(vTargetDir.normalized);

                m_vOrgPos = m_vPos = vHost + GetRandOff();
            }
            else
            {
                m_vOrgPos = m_vPos = vHost;
            }
            m_vMoveDir = vTarget - m_vPos;
            m_vMoveDir.y = 0.0f;
            m_vMoveDir.Normalize();

            // Random.Range(0, 2) with ints gives 0 or 1, so the start heading is the horizontal
            // target direction turned 90 or 270 degrees about the vertical axis, to one side or
            // the other.
            float fAngle = (90 + 180 * UnityEngine.Random.Range(0, 2)) * Mathf.Deg2Rad;
            Quaternion q = ConvertFromAxisAngle(Unit_y, fAngle);
            m_vMoveDir = RotateVec(q, m_vMoveDir);

            m_fCurVel = Missile_vel;

            m_bIsMoving = true;
        }

        public override bool TickMove(float dwDeltaTime, Vector3 vHostPos, Vector3 vTargetPos)
        {
            base.TickMove(dwDeltaTime, vHostPos, vTargetPos);
            if (!m_bIsMoving)
            {
                return true;
            }

            float fDot = Mathf.Cos(15 * Mathf.Deg2Rad);

            // TickMove takes dwDeltaTime in seconds (the fly components pass
            // BelraVexRoot.RealTime.DeltaTime), as the velocity and the rates are per second.
            float delta_t = dwDeltaTime;
            Vector3 vTarget = vTargetPos - m_vPos;
            float fDis = m_fCurVel * delta_t;
            float fCurrLen = vTarget.magnitude;
            vTarget.Normalize();
            if (fDis >= fCurrLen)
            {
                fDis = fCurrLen;
                m_bIsMoving = false;
            }

            // fDot is cos 15°, about 0.966. Example with dt 0.1: inside that cone the speed rises
            // by 2 and the step follows the target line. Outside it the missile moves along its
            // old heading and turns 27 degrees toward the target.
            float fCurDot = Vector3.Dot(m_vMoveDir, vTarget);

            if (fCurDot > fDot)
            {
                m_fCurVel += Missile_acc * delta_t;
                m_vPos += vTarget * fDis;

                m_vMoveDir = vTarget;
            }
            else
            {
                m_vPos += m_vMoveDir * fDis;

                Vector3 axis = Vector3.Cross(m_vMoveDir, vTarget);
                axis.Normalize();
                Quaternion q = ConvertFromAxisAngle(axis, Missile_rot * delta_t);
                m_vMoveDir = RotateVec(q, m_vMoveDir);
            }

            return false;
        }

        //向量与四元数
        protected Vector3 RotateVec(Quaternion q, Vector3 v)
        {
            // Rotates v by the unit quaternion q through v + 2w(q×v) + 2q×(q×v), the expanded form
            // of q·v·q⁻¹.
            Vector3 uv, uuv;
            Vector3 qvec = new Vector3(q.x, q.y, q.z);
            uv = Vector3.Cross(qvec, v);
            uuv = Vector3.Cross(qvec, uv);
            uv *= (2.0f * q.w);
            uuv *= 2.0f;

            return v + uv + uuv;
        }

    }
}
