/*
 * Moves a point toward a target that may keep moving, starting either at the host or, in area
 * mode, at a random offset around it. The point starts from rest and gains speed at a fixed
 * acceleration each tick. StartMove must run first. TickMove returns false while stepping and true
 * from the call after the target is reached.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEAttackActionAccMove : UEAttackActionMoveBase
    {

        public UEAttackActionAccMove(UEMoveMode mode) : base(mode) { }

        public override void SetFlyAccSpeed(float acc)
        {
            m_fAcc = acc;
        }

        public override void StartMove(Vector3 vHost, Vector3 vTarget)
        {
            base.StartMove(vHost, vTarget);
            m_fSpeed = 0;

            if (m_bArea)
            {
                CalcRange((vTarget - vHost).normalized);
                m_vPos = vHost + GetRandOff();
            }
            else
            {
                m_vPos = vHost;
            }

            m_vMoveDir = (vTarget - m_vPos).normalized;
            m_bIsMoving = true;
        }

        public override bool TickMove(float dwDeltaTime, Vector3 vHostPos, Vector3 vTargetPos)
        {
            base.TickMove(dwDeltaTime, vHostPos, vTargetPos);
            if (!m_bIsMoving)
                return true;

            float time = dwDeltaTime;
            Vector3 dir = vTargetPos - m_vPos;
            float dist = dir.magnitude;
            // The step length uses the mean of the old and new speed. From rest, with acceleration
            // 10 and a tick of 0.1, speed becomes 1 and the step is 0.05.
            float curspeed = m_fSpeed + m_fAcc * time;
            float length = (m_fSpeed + curspeed) * time * 0.5f;
            m_fSpeed = curspeed;
            if (length >= dist)
            {
                length = dist;
                m_bIsMoving = false;
            }

            m_vPos = m_vPos + dir.normalized * length;
            m_vMoveDir = dir;

            return false;
        }
        private float m_fAcc;
        private float m_fSpeed;
    }
}
