/*
 * Flies a point along a helix around a straight line from the host, or from a random offset in
 * area mode, to the target given at StartMove. The coil radius shrinks to zero as the flight ends.
 * StartMove fixes speed, flight time, shrink rate and a frame around the line. TickMove moves the
 * centre, winds the angle and returns true once an earlier tick used up the flight time.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEAttackActionHelixMove : UEAttackActionMoveBase
    {
        public const float Missile_acc = 20.0f;  //ms^2
        public const float Missile_vel = 5.0f;
        public const float Missile_rot = (float)(Mathf.PI * 3.0 / 2);    //每秒转270度
        public const float _ang_vel = 0.012566371f;

        public UEAttackActionHelixMove(UEMoveMode mode) : base(mode) { }

        public override void StartMove(Vector3 vHost, Vector3 vTarget)
        {
            if (m_bArea)
            {
                CalcRange((vTarget - vHost).normalized);
                m_vCenter = vHost + GetRandOff();
            }
            else
            {
                m_vCenter = vHost;
            }

            m_vMoveDir = vTarget - m_vCenter;
            float dist = m_vMoveDir.magnitude;
            m_vMoveDir = m_vMoveDir.normalized;

            // If the set speed cannot cover the distance within m_dwMaxFlyTime, the speed is
            // raised to fit. Distance 30, speed 10 and max time 2 give cover 20, so speed becomes
            // 15 and flight time 2.
            float cover = m_fFlySpeed * m_dwMaxFlyTime;
            if (cover >= dist)
            {
                m_fSpeed = m_fFlySpeed;
            }
            else
            {
                m_fSpeed = dist / m_dwMaxFlyTime;
            }

            m_fFlyTime = dist / m_fSpeed;
            // A radius of 2 over a flight time of 2 shrinks by 1 per unit of time and reaches zero
            // when the flight ends.
            m_fShrinkRate = m_fRadius / m_fFlyTime;

            // A near-vertical direction would give an almost-zero cross product with Unit_y, so
            // Unit_x is used to build the side axes.
            if (Mathf.Abs(m_vMoveDir.y) > 0.9f)
            {
                m_vAxisY = Vector3.Cross(m_vMoveDir, Unit_x);
                m_vAxisX = Vector3.Cross(m_vAxisY, m_vMoveDir);
            }
            else
            {
                m_vAxisX = Vector3.Cross(Unit_y, m_vMoveDir);
                m_vAxisY = Vector3.Cross(m_vMoveDir, m_vAxisX);
            }

            m_vPos = m_vCenter + m_vAxisX * m_fRadius;
            m_fAngle = 0;
            m_bIsMoving = true;
        }

        public override bool TickMove(float dwDeltaTime, Vector3 vHostPos, Vector3 vTargetPos)
        {
            if (!m_bIsMoving)
                return true;

            float time = dwDeltaTime;
            m_vCenter += m_vMoveDir * m_fSpeed * time;
            m_fRadius -=  m_fShrinkRate * time;
            m_fAngle -= _ang_vel * 1000.0f * time;

            Vector3 off_dir = m_vAxisX * (Mathf.Cos(m_fAngle) * m_fRadius)
                            + m_vAxisY * (Mathf.Sin(m_fAngle) * m_fRadius);

            m_vPos = m_vCenter + off_dir;

            m_fFlyTime -= time;
            if (m_fFlyTime <= 0)
            {
                m_fFlyTime = 0;
                m_bIsMoving = false;
            }

            return false;
        }
        private float m_fFlyTime;
        private float m_fShrinkRate;
        private float m_fAngle;
        private float m_fSpeed;
        private Vector3 m_vCenter;
        private Vector3 m_vAxisX;
        private Vector3 m_vAxisY;
        private float m_fRadius = 2;
    }
}
