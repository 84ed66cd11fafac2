/*
 * Shakes a GameObject by offsetting its local position from a resting point with a triangle wave
 * along a direction vector. After each cycle the swing and the period shrink until the motion
 * ends. BeginShake stores the period, swing and decay, plus copies kept for looping, and enables
 * the shaker, which records the start time and resting position. Each Update calls Run, which
 * computes the offset from the real time of BelraVexRoot.RealTime, so the root must already be
 * initialized. When Run reports the end, the shake either restarts from the stored values or
 * disables itself and restores the resting position.
 */
using UnityEngine;

namespace BelraVex
{
	public class UEShakeAlgorithm
	{
		/// <summary>
		/// Current cycle length in milliseconds. It shrinks along with the swing each cycle, and 0
		/// ends the shake.
		/// </summary>
		private uint m_uPeriodTime = 460u;
		/// <summary>
		/// Current peak offset of the wave, reduced each cycle by the decay vector.
		/// </summary>
		private Vector3 m_vOneSide = new Vector3(0f, 0f, 2f);
		/// <summary>
		/// Amount subtracted from each swing component per cycle. It is itself multiplied by 0.7 at
		/// each cycle boundary.
		/// </summary>
		private Vector3 m_vWeakValue = new Vector3(0f, 0f, 0.2f);
		/// <summary>
		/// This and the next two fields keep the BeginShake values unchanged, so Loop can restart
		/// from them.
		/// </summary>
		private uint m_uBeginPeriodTime = 460u;
		private Vector3 m_vBeginOneSide = new Vector3(0f, 0f, 2f);
		private Vector3 m_vBeginWeakValue = new Vector3(0f, 0f, 0.2f);
		/// <summary>
		/// Tolerance below which a component counts as zero.
		/// </summary>
		private const float EPSINON = 0.000001F;
		private Vector3 m_vAcceleration = new Vector3(0.7f, 0.7f, 0.7f);
		/// <summary>
		/// Resting local position, captured on enable and restored on disable.
		/// </summary>
		private Vector3 m_vIniPoint = new Vector3();
		/// <summary>
		/// Offset added to the resting position in the current frame.
		/// </summary>
		private Vector3 m_vCurRange = new Vector3();
		/// <summary>
		/// Elapsed milliseconds at which the current cycle began.
		/// </summary>
		private float m_uIniCycleTime = 0;
		/// <summary>
		/// Root real time, in seconds, when the shake was enabled.
		/// </summary>
		private float mStartTime = 0;
		private GameObject mShakeObj;
		private bool mEnable = false;
        private bool _Loop = false;

       

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="obj">摇晃物体</param>
		//---------------------------------------------------------
		public UEShakeAlgorithm(GameObject obj)
		{
			mShakeObj = obj;
		}

        internal bool Loop
        {
            get { return _Loop; }
            set { _Loop = value; }
        }

		//---------------------------------------------------------
		internal bool Enable
		{
			get { return mEnable; }
			set { SetEnable(value); }
		}

		//---------------------------------------------------------
		private void SetEnable(bool bEnable)
		{
			// Only an actual change of state calls OnEnabled or OnDisabled.
			if (mEnable == bEnable)
				return;
			mEnable = bEnable;
			if (mEnable)
				OnEnabled();
			else
				OnDisabled();
		}

		/// <summary>
		/// 开始摇晃
		/// </summary>
		/// <param name="periodtime">单次摇晃时间</param>
		/// <param name="oneside">摇晃范围</param>
		/// <param name="weakvalue">衰减值</param>
		//---------------------------------------------------------
		public void BeginShake(uint periodtime, Vector3 oneside, Vector3 weakvalue)
		{
			m_uPeriodTime = periodtime;
			m_vOneSide = oneside;
			m_vWeakValue = weakvalue;
			m_uBeginPeriodTime = periodtime;
			m_vBeginOneSide = oneside;
			m_vBeginWeakValue = weakvalue;

			// When already shaking, the object is first moved back to its resting position, so
			// OnEnabled does not capture a displaced point as the new rest.
			if (Enable)
			{
				OnDisabled();
				OnEnabled();
			}
			else
			{
				Enable = true;
			}
		}

		/// <summary>
		/// 停止摇晃
		/// </summary>
		//---------------------------------------------------------
		public void StopShake()
		{
			if (Enable)
				Enable = false;
			// After this the shaker moves nothing, since every position write checks mShakeObj.
			mShakeObj = null;
		}

		//---------------------------------------------------------
		protected void OnEnabled()
		{
			// Without an object, no start time or resting position is captured.
			if (null == mShakeObj)
				return;

			mStartTime = BelraVexRoot.RealTime.RealTime;
			m_uIniCycleTime = 0;
			m_vCurRange = Vector3.zero;
			m_vIniPoint = mShakeObj.transform.localPosition;
		}

		//---------------------------------------------------------
		protected void OnDisabled()
		{
			SetLoaclPos(m_vIniPoint);
			m_vIniPoint = Vector3.zero;
		}

		//---------------------------------------------------------
		internal void OnDestroy()
		{
			StopShake();
		}

		//---------------------------------------------------------
		internal void Update()
		{
			if (!Enable)
				return;

			// While Run continues, the object is placed at the resting position plus the current
			// offset.
			if (Run())
				SetLoaclPos(m_vIniPoint + m_vCurRange);
			else
			{
                if (Loop)
                {
                    // Looping restarts from the rest position with the swing, period and decay
                    // passed to BeginShake.
                    OnDisabled();
                    m_uPeriodTime = m_uBeginPeriodTime;
                    m_vOneSide = m_vBeginOneSide;
                    m_vWeakValue = m_vBeginWeakValue;
                    OnEnabled();
                    return;
                }
                
                // Disabling puts the object back at its resting position.
                Enable = false;
			}
		}

		//---------------------------------------------------------
		protected Vector3 GetLocalPos()
		{
			if (null == mShakeObj)
				return m_vIniPoint;
			return mShakeObj.transform.localPosition;
		}

		//---------------------------------------------------------
		protected void SetLoaclPos(Vector3 pos)
		{
			if (null == mShakeObj)
				return;
			mShakeObj.transform.localPosition = pos;
		}

		/// <summary>
		/// 向量是否为0
		/// </summary>
		/// <param name="v"></param>
		/// <returns></returns>
		//---------------------------------------------------------
		private bool IsVector3DNearZero(Vector3 v)
		{
			if (Mathf.Abs(v.x) > EPSINON || Mathf.Abs(v.y) > EPSINON || Mathf.Abs(v.z) > EPSINON)
				return false;
			return true;
		}

		/// <summary>
		/// 衰减幅度大小
		/// </summary>
		/// <param name="vWeek">衰减值</param>
		/// <param name="vRange">范围</param>
		/// <returns></returns>
		//---------------------------------------------------------
		private bool AttenuationAmplitude(Vector3 vWeek, ref Vector3 vRange)
		{
			do 
			{
				// A zero decay or a zero swing ends the shake.
				if (IsVector3DNearZero(vWeek))
					return false;
				if (IsVector3DNearZero(vRange))
					return false;

				// Each nonzero component moves toward zero by its decay amount. Only z dropping
				// below zero ends the shake here; x and y are only reduced.
				if (Mathf.Abs(vRange.x) > EPSINON)
				{
					//--大于就衰减
					vRange.x = vRange.x > 0 ? (vRange.x - vWeek.x) : (vRange.x + vWeek.x);
				}
				
				if (Mathf.Abs(vRange.y) > EPSINON)
				{
					//--大于就衰减
					vRange.y = vRange.y >= 0 ? (vRange.y - vWeek.y) : (vRange.y + vWeek.y);
				}

				if (Mathf.Abs(vRange.z) > EPSINON)
				{
					//--大于就衰减
					vRange.z = vRange.z >= 0 ? (vRange.z - vWeek.z) : (vRange.z + vWeek.z);
					//--小于零 结束
					if (vRange.z < 0)
						return false;
				} 
			} while (false);
			return true;
		}

		/// <summary>
		/// 摇晃算法
		/// </summary>
		/// <returns>是否继续摇晃</returns>
		//---------------------------------------------------------
		private bool Run()
		{
			// Milliseconds elapsed since the shake was enabled.
			float fNow = (BelraVexRoot.RealTime.RealTime - mStartTime) * 1000;

			if (m_uPeriodTime > 0)
			{
				// Fraction of the current cycle elapsed. A value of 1 or more means the cycle is
				// over, so the next cycle starts now and the decay shrinks.
				float fRate = (fNow - m_uIniCycleTime) / m_uPeriodTime;
				//--开始下一波摇晃
				if (fRate >= 1.0f)
				{
					m_uIniCycleTime = fNow;
					m_vWeakValue *= 0.7f;
				}

				float fTime = fNow - m_uIniCycleTime;
				if (fTime < m_uPeriodTime)
				{
                    int[] value = { 1, 1, -1, -1 };
                    float[] basevalue = { 0, 1, 2, 3 };
                    // Quarter of the cycle, from 0 to 3. The four branches form a triangle wave
                    // that rises from 0 to 1, falls to 0, falls to -1 and rises back to 0. With a
                    // 460 ms period, t = 115 gives quarter 1 and a value of 2 - 1 = 1, the peak; t
                    // = 345 gives quarter 3 and -(4 - 3) = -1.
                    uint uIdx = (uint)(4 * fTime / m_uPeriodTime);
                    float fValue = 0;
                    if (uIdx == 0)
                    {
                        fValue = value[uIdx] * (fTime * 4 / m_uPeriodTime);
                    }
                    else if (uIdx == 1)
                    {
                        fValue = value[uIdx] * (2 - fTime * 4 / m_uPeriodTime);
                    }
                    else if (uIdx == 2)
                    {
                        fValue = value[uIdx] * (fTime * 4 / m_uPeriodTime - 2);
                    }
                    else if (uIdx == 3)
                    {
                        fValue = value[uIdx] * (4 - fTime * 4 / m_uPeriodTime);
                    }

					m_vCurRange = (m_vOneSide * fValue);
				}

				// At a cycle boundary the swing is attenuated and the period is scaled by the
				// ratio of the new swing length to the old. With the defaults, the decay 0.2 first
				// becomes 0.14, swing z drops from 2 to 1.86, and the period becomes 460 × 1.86 /
				// 2 = 427.8, truncated to 427. The division runs only when attenuation reports
				// that the shake continues, which requires a nonzero swing.
				if (fRate >= 1.0f)
				{
                    float fOldPeriodTime = m_vOneSide.magnitude;
					bool bCon = AttenuationAmplitude(m_vWeakValue, ref m_vOneSide);
                    float fNowPeriodTime = m_vOneSide.magnitude;
					if(bCon)
                        m_uPeriodTime = (uint)(m_uPeriodTime * fNowPeriodTime / fOldPeriodTime);
					else
						m_uPeriodTime = 0;
				}
			}

			// The shake ends when the period reaches 0 or the swing is exactly zero.
			if (m_uPeriodTime <= 0 || m_vOneSide == Vector3.zero)
				return false;
			return true;
		}
	}
}
