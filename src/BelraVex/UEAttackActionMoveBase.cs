/*
 * Shared state and helpers for projectile movement. CreateMoveMethod picks a subclass from a
 * UEMoveMode. Callers set speed and max fly time, call StartMove once and then TickMove every
 * frame, reading GetPos and GetMoveDir after each tick. The base TickMove works as a timeout,
 * ending movement after m_dwMaxFlyTime of accumulated delta. For area launches, CalcRange builds a
 * frame from the aim direction and m_vSize, and GetRandOff draws a start offset inside a box,
 * ellipsoid or cylinder in that frame.
 */
using UnityEngine;

namespace BelraVex{
	public abstract class UEAttackActionMoveBase
	{
		static public Vector3 Unit_x = new Vector3(1, 0, 0);
        static public Vector3 Unit_y = new Vector3(0, 1, 0);
        static public Vector3 Unit_z = new Vector3(0, 0, 1);
        /// <summary>
        /// Evaluates to 980 × 0.01 × 10⁻⁶ = 9.8e-6. It is a public static field that is not
        /// readonly, so a change reaches every move that reads it.
        /// </summary>
        static public float Gravity = 980.0f * 0.01f * (1.0f / 1000.0f) * (1.0f / 1000.0f);


		protected UEMoveMode mMode;

        public UEMoveMode Mode
        {
            get { return mMode; }
        }
        protected UEAttackActionMoveParam m_pMoveParam;
		internal UEAttackActionMoveParam MoveParam { set { m_pMoveParam = value; } }
        protected Vector3 m_vPos;
        protected Vector3 m_vMoveDir;
        protected float m_fFlySpeed;

        protected bool m_bIsMoving;
        protected float m_CurrTime;
        /// <summary>
        /// Timeout in the same units as the dwDeltaTime passed to TickMove; default 2.
        /// </summary>
        protected float m_dwMaxFlyTime = 2;

        protected bool m_bArea;
        protected EmitShape m_Shape;
        protected Vector3 m_vSize;
        protected Vector3 m_vXRange;
        protected Vector3 m_vYRange;
        protected Vector3 m_vZRange;
        protected float m_fSquare;
        protected float m_fSquareH;

        /// <summary>
        /// Defaults to true, which makes the meteoric move scatter its start point.
        /// </summary>
        protected bool m_bOneOfCluser = true;

        public UEAttackActionMoveBase(UEMoveMode mode)
		{
			mMode = mode;
		}

		public virtual void Clear()
		{

		}

		public virtual void StartMove(Vector3 vHost, Vector3 vTarget)
		{
			m_CurrTime = 0.0f;
		}

		/// <summary>
		/// Accumulates time, and when the total reaches m_dwMaxFlyTime it stops movement, resets
		/// the timer and returns true. Subclasses that call this first then see m_bIsMoving false
		/// and return true themselves.
		/// </summary>
		public virtual bool TickMove(float dwDeltaTime, Vector3 vHostPos, Vector3 vTargetPos)
		{
			m_CurrTime += dwDeltaTime;
	
			if(m_CurrTime >= m_dwMaxFlyTime)
			{
				m_bIsMoving = false;
				m_CurrTime = 0.0f;
	
				return true;
			}
	
	
			return false;
		}

        public Vector3 GetPos()
        {
            return m_vPos;
        }
        public Vector3 GetMoveDir()
        {
            return m_vMoveDir;
        }
        public void SetFlySpeed(float fSpeed)
        {
            m_fFlySpeed = fSpeed;
        }

        public virtual void SetFlyAccSpeed(float acc)
        {
        }

        public void SetMaxFlyTime(float dwTime)
        {
            m_dwMaxFlyTime = dwTime;
        }

        /// <summary>
        /// Returns the length of v, reported as exactly 0 when UEMathUtil.FloatEqual judges it
        /// equal to zero.
        /// </summary>
        public float Normalize(Vector3 v)
        {
            float fLength = v.magnitude;
            if (UEMathUtil.FloatEqual(fLength, 0))
            {
                fLength = 0.0f;
            }
            else
            {
                float invLength = 1.0f / fLength;
                v.x = v.x * invLength;
                v.y = v.y * invLength;
                v.z = v.z * invLength;
            }

            return fLength;
        }

        /// <summary>
        /// Builds the launch frame: Y is world up, Z is the horizontal part of vDir (world Z when
        /// that part is shorter than 0.01, as for a near-vertical aim), and X = Y × Z. Scaling each
        /// axis by its m_vSize component lets GetRandOff combine draws directly. m_fSquare is
        /// |size|² and m_fSquareH is size.x² + size.z², the limits IsPosInRange compares against.
        /// </summary>
        protected void CalcRange(Vector3 vDir)
        {
            m_vYRange = Unit_y;
            m_vZRange.Set(vDir.x, 0, vDir.z);
            if (m_vZRange.magnitude < 0.01f)
            {
                m_vZRange = Unit_z;
            }
            m_vXRange = Vector3.Cross(m_vYRange, m_vZRange);

            m_vXRange *= m_vSize.x;
            m_vYRange *= m_vSize.y;
            m_vZRange *= m_vSize.z;

            m_fSquare = Vector3.SqrMagnitude(m_vSize);
            m_fSquareH = m_vSize.x * m_vSize.x + m_vSize.z * m_vSize.z;
        }

        /// <summary>
        /// Rect uses one draw per axis. Sphere repeats three draws until x²+y²+z² ≤ 1, and cylinder
        /// repeats the x,z pair until x²+z² ≤ 1, before scaling by the axes, so points fill an
        /// ellipsoid or elliptic cylinder. Any other shape gives a zero offset.
        /// </summary>
        protected Vector3 GetRandOff()
        {
            if (m_Shape == EmitShape.enumRect)
            {
                Vector3 x = UEMathUtil.SymmetricRandom() * m_vXRange;
                Vector3 y = UEMathUtil.SymmetricRandom() * m_vYRange;
                Vector3 z = UEMathUtil.SymmetricRandom() * m_vZRange;
                return x + y + z;
            }
            else if(m_Shape == EmitShape.enumSphere)
            {
                float x = UEMathUtil.SymmetricRandom();
                float y =UEMathUtil.SymmetricRandom();
                float z = UEMathUtil.SymmetricRandom();

                while(x*x+y*y+z*z > 1)
                {
                    x = UEMathUtil.SymmetricRandom();
                    y = UEMathUtil.SymmetricRandom();
                    z = UEMathUtil.SymmetricRandom();
                }

                return x * m_vXRange + y * m_vYRange + z * m_vZRange;
            }
            else if(m_Shape == EmitShape.enumCylinder)
            {
                float x = 0;
                float y = UEMathUtil.SymmetricRandom();
                float z = 0;

                do
                {
                    x = UEMathUtil.SymmetricRandom();
                    z = UEMathUtil.SymmetricRandom();
                }
                while(x*x+z*z > 1);

                return x * m_vXRange + y * m_vYRange + z * m_vZRange;
            }
            return Vector3.zero;
            
        }

        /// <summary>
        /// Compares vPos with m_vSize component by component, without rotating it into the
        /// CalcRange frame. Shapes other than the three listed accept every position.
        /// </summary>
        protected bool IsPosInRange(Vector3 vPos)
        {
			if(m_Shape == EmitShape.enumRect)
			{
				if(Mathf.Abs(vPos.x)>m_vSize.x)
				{
					return false;
				}
				else if(Mathf.Abs(vPos.y)>m_vSize.y)
				{
					return false;
				}
				else if(Mathf.Abs(vPos.z)>m_vSize.z)
				{
					return false;
				}

				return true;
			}
			else if(m_Shape == EmitShape.enumSphere)
			{
				return vPos.sqrMagnitude <= m_fSquare;
			}
			else if(m_Shape == EmitShape.enumCylinder)
			{
				if(Mathf.Abs(vPos.y)>m_vSize.y)
				{
					return false;
				}
				else if(vPos.x*vPos.x+vPos.z*vPos.z > m_fSquareH)
				{
					return false;
				}

				return true;
			}

			return true;
        }

        protected Quaternion ConvertFromAxisAngle(Vector3 vecAxis, float vAngle)
        {
            Quaternion quad;
            quad = new Quaternion();

            AxisAngleToQuad(vecAxis, vAngle, ref quad);

            return quad;
        }

        /// <summary>
        /// Axis-angle to quaternion: w = cos(θ/2) and xyz = axis·sin(θ/2), a rotation only when the
        /// axis has unit length. Example: 90 degrees about Y gives w ≈ 0.707 and y ≈ 0.707.
        /// </summary>
        protected void AxisAngleToQuad(Vector3 vecAxis, float vAngle, ref Quaternion q)
        {
            vAngle *= (0.5f);
            float s = Mathf.Sin(vAngle);
            float c = Mathf.Cos(vAngle);

            q.w = c;
            q.x = vecAxis.x * s;
            q.y = vecAxis.y * s;
            q.z = vecAxis.z * s;

        }

		/// <summary>
		/// Returns null for any mode not listed, so callers must check the result.
		/// </summary>
		public static UEAttackActionMoveBase CreateMoveMethod(UEMoveMode mode)
		{
			switch(mode)
			{
			case UEMoveMode.enumLinearMove:
				return new UEAttackActionLinearMove(mode);
			case UEMoveMode.enumParabolicMove:
				return new UEAttackActionParabolicMove(mode);
            case UEMoveMode.enumMissileMove:
                return new UEAttackActionMissibleMove(mode);
            case UEMoveMode.enumAccMove:
                return new UEAttackActionAccMove(mode);
            case UEMoveMode.enumHelixMove:
                return new UEAttackActionHelixMove(mode);
            case UEMoveMode.enumCustomMeteoricMove:
                return new UEAttackActionMeteoricMove(mode);
			}

			return null;
		}
	}
}
