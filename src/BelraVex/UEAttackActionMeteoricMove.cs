/*
 * Falling-strike movement: StartMove places the projectile above the target and TickMove moves it
 * toward the target's current position at the fly speed until it reaches the target's height.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    public class UEAttackActionMeteoricMove : UEAttackActionMoveBase
    {
        public const float _fall_height = 10f;
        public const float _fall_speed = 8f;
        float m_fRadius = 12.0f;

        public UEAttackActionMeteoricMove(UEMoveMode mode)
            : base(mode)
        {
        }
        
        public override void StartMove(Vector3 vHost, Vector3 vTarget)
        {
            base.StartMove(vHost, vTarget);

            // Starts _fall_height (10) above the target. When m_bOneOfCluser is set, which is the
            // base default, a random horizontal offset up to m_fRadius (12) is added; the radius
            // is drawn uniformly, so offsets lie denser near the centre.
            m_vPos = vTarget;
            m_vPos.y += _fall_height;
            if (m_bOneOfCluser)
            {

                float fRad = UnityEngine.Random.Range(0f, 1f) * Mathf.PI * 2;
                float fR = UnityEngine.Random.Range(0f, 1f) * m_fRadius;

                m_vPos.x += Mathf.Cos(fRad) * fR;
                m_vPos.z += Mathf.Sin(fRad) * fR;
            }
            m_vMoveDir = new Vector3(0, -1f, 0);
            m_bIsMoving = true;
        }


        public override bool TickMove(float dwDeltaTime, Vector3 vHostPos, Vector3 vTargetPos)
        {
            base.TickMove(dwDeltaTime, vHostPos, vTargetPos);

            if (!m_bIsMoving)
            {
                return true;
            }

            Vector3 dir = vTargetPos - m_vPos;
            float len = m_fFlySpeed * dwDeltaTime;
            m_vPos += dir.normalized * len;
            // Arrival is judged by height alone: once at or below the target's y, y is clamped and
            // moving stops, whatever horizontal gap is left.
            if (m_vPos.y <= vTargetPos.y)
            {
                m_vPos.y = vTargetPos.y;
                m_bIsMoving = false;
            }
            m_vMoveDir = dir;
            return false;
        }

    }
}
