/*
 * Adds missile curve options to the move settings: initial yaw, curve times and amplitudes,
 * averaging flags, stay angle speed and self-rotation. Clone copies them from another instance.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEAttackActionMissileMoveParam : UEAttackActionMoveParam
    {
        private float m_fInitYaw;
        private bool m_bAverage = false;
        private bool m_bHalfAverage = false;
        private int m_nCurveTime = 400;
        private float m_fCurveAmplitude = 1.0f;
        private int m_nCurveStayTime = 0;
        private float m_fCurveStayAmplitude = 1.0f;
        private float m_fAngleSpeedStay = 1.0f;
        private bool m_bSelfRotate = false;

        public UEAttackActionMissileMoveParam(UEMoveMode mode) : base(mode) { }

        protected override void Clone(UEAttackActionMoveParam pParam)
        {
            // A param of another type casts to null, so nothing is copied and this instance keeps
            // its current values.
            UEAttackActionMissileMoveParam param = pParam as UEAttackActionMissileMoveParam;

            if (null != param)
            {
                this.m_fInitYaw = param.m_fInitYaw;
                this.m_nCurveTime = param.m_nCurveTime;
                this.m_fCurveAmplitude = param.m_fCurveAmplitude;
                this.m_bAverage = param.m_bAverage;
                this.m_bHalfAverage = param.m_bHalfAverage;
                this.m_nCurveStayTime = param.m_nCurveStayTime;
                this.m_fCurveStayAmplitude = param.m_fCurveStayAmplitude;
                this.m_fAngleSpeedStay = param.m_fAngleSpeedStay;
                this.m_bSelfRotate = param.m_bSelfRotate;
            }
        }
    }
}
