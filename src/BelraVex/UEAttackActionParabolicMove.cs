/*
 * Ballistic flight: StartMove solves for a constant horizontal velocity and an initial vertical
 * speed that land on the target's position at launch. TickMove then evaluates the closed-form
 * position at the elapsed time and ignores later target positions.
 */
using UnityEngine;

namespace BelraVex{
	public class UEAttackActionParabolicMove : UEAttackActionMoveBase
	{
		protected float m_fVertVel;
		protected float m_fTotalTime;
		protected float m_fCurTime;
        protected float m_fSpeed;
		protected Vector3 m_vOrgPos;
		protected Vector3 m_vHorzVel;

		public UEAttackActionParabolicMove(UEMoveMode mode)
			: base(mode)
        {
        }

        /// <summary>
        /// Neither this nor TickMove calls the base, so the max fly time does not end this flight;
        /// it ends when m_fCurTime reaches m_fTotalTime.
        /// </summary>
        public override void StartMove(Vector3 vHost, Vector3 vTarget)
        {
            if (m_bArea)
            {
                Vector3 vTargetDir = vTarget - vHost;
                CalcRange(vTargetDir.normalized);

                // One offset is drawn, so the origin used by TickMove matches the start used for
                // aiming.
                m_vOrgPos = vHost + GetRandOff();
                m_vPos = m_vOrgPos;
            }
            else
            {
                m_vOrgPos = vHost;
                m_vPos = vHost;
            }

            m_vHorzVel = vTarget - m_vPos;
            float yDiff = m_vHorzVel.y;
            m_vHorzVel.y = 0;
            // Example: a horizontal distance of 10 at speed 5 gives m_fTotalTime 2. Solving yDiff
            // = v·T − ½gT² gives v = yDiff/T + ½gT, so with yDiff 0 and T 2 the vertical speed is
            // exactly g.
            float horzDis = m_vHorzVel.magnitude;
            m_fSpeed = m_fFlySpeed;
            m_fTotalTime = horzDis / m_fSpeed;
            m_vHorzVel = m_vHorzVel.normalized * m_fSpeed;

            //根据运动学公式的高度位移公式推导而来
            m_fVertVel = yDiff / m_fTotalTime + 0.5f * Gravity * m_fTotalTime;

            m_vMoveDir = (m_vHorzVel + m_fVertVel*Unit_y).normalized;
            m_fCurTime = 0;
            m_bIsMoving = true;
        }

        public override bool TickMove(float dwDeltaTime, Vector3 vHostPos, Vector3 vTargetPos)
        {
            if (!m_bIsMoving)
            {
                return true;
            }
            m_fCurTime += dwDeltaTime;
            if (m_fCurTime >= m_fTotalTime)
            {
                m_fCurTime = m_fTotalTime;
                m_bIsMoving = false;
            }

            // Averaging the start and current vertical speed and multiplying by the elapsed time
            // gives v·t − ½gt², the exact height under constant gravity.
            float vertVel = m_fVertVel - UEAttackActionMoveBase.Gravity * m_fCurTime;
            float vertAvg = 0.5f * (vertVel + m_fVertVel);
            float vertDis = vertAvg * m_fCurTime;

            m_vPos = m_vOrgPos + m_fCurTime * m_vHorzVel + vertDis * UEAttackActionMoveBase.Unit_y;
            m_vMoveDir = (m_vHorzVel + vertVel * UEAttackActionMoveBase.Unit_y).normalized;
            return false;
        }
}
}
