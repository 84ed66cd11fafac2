/*
 * Straight-line flight that homes in: StartMove aims from the host, and each TickMove steps toward
 * the target's current position at the fly speed until it arrives.
 */
using UnityEngine;

namespace BelraVex{
	public class UEAttackActionLinearMove : UEAttackActionMoveBase
	{
		protected float mfSpeed;

		public UEAttackActionLinearMove(UEMoveMode mode)
			: base(mode)
        {
        }

		public override void StartMove(Vector3 vHost, Vector3 vTarget)
		{
			base.StartMove(vHost, vTarget);
            
            m_vPos = vHost;
            m_vMoveDir = (vTarget - m_vPos).normalized;
            mfSpeed = m_fFlySpeed;
            m_bIsMoving = true;           
        }
        
		/// <summary>
		/// Example: speed 10 and dt 0.1 give a 1-unit step, but with 0.6 left the step is cut to
		/// 0.6 and moving stops. That tick returns false; later ticks return true.
		/// </summary>
		public override bool TickMove(float dwDeltaTime, Vector3 vHostPos, Vector3 vTargetPos)
		{
			base.TickMove(dwDeltaTime, vHostPos, vTargetPos);
            if (!m_bIsMoving)
			{
				return true;
			}

            Vector3 vTarget = vTargetPos - m_vPos;		
            float fTargetLen = vTarget.magnitude;

            float fDis = mfSpeed * dwDeltaTime;

            if (fDis >= fTargetLen)
            {
                fDis = fTargetLen;
                m_bIsMoving = false;
            }

            m_vPos += vTarget.normalized * fDis;

            m_vMoveDir = vTarget;

            return false;
        }
    }
}
