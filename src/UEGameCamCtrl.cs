/*
 * Steers the in-game camera around the host player. Each Tick ends an expired face lock.
 * UpdateCameraCtrlInfo and SetCameraFollowDest then pick destination pitch, yaw and distance from
 * camera buffs, a face lock, 2D mode or the player's movement, and UpdateAutoOrientFlag decides
 * which angles may chase them. The remaining steps ease pitch and yaw, trail the look point behind
 * the player and ease distance with a collision pull-in. Drag and zoom handlers write current
 * values and copy them into the destinations, and a pitch and distance saved when a lock or buff
 * starts is restored once when it ends.
 */
using System.Collections.Generic;
using UnityEngine;

public class UEGameCamCtrl : UECameraCtrl
{
	/// <summary>
	/// Pitch and distance saved for Recover; isValid lets them be applied only once.
	/// </summary>
	public class RecoverParam
	{
		public bool isValid;

		public float mPitchDes;

		public float mDistanceDes;
	}

	/// <summary>
	/// Timed request to face a target object or a fixed position; cnt counts milliseconds toward
	/// its period.
	/// </summary>
	public class LockParam
	{
		public UEObject target;

		public Vector3 pos = UEGlobal.INVALID_POS;

		public UECounter cnt = new UECounter();

		public LockParam()
		{
			this.Reset();
		}

		public bool IsActive()
		{
			// Active only with a target or position set, while the counter runs and has not
			// reached its period.
			return (this.target != null || this.pos != UEGlobal.INVALID_POS) && !this.cnt.pause && !this.cnt.IsFull();
		}

		public void Reset()
		{
			this.target = null;
			this.pos = UEGlobal.INVALID_POS;
			this.cnt.pause = true;
			this.cnt.Reset(false);
		}

		public bool GetLookPos(ref Vector3 lookPos)
		{
			if (this.IsActive())
			{
				if (this.target != null)
				{
					// With an entity, the look point is its LOOK model transform, and a missing
					// transform returns false, which makes SetCameraFollowDest drop the lock;
					// without an entity, the object's position is used.
					BelraVex.UEActorEntity activeEntity = this.target.GetActiveEntity(false);
					if (activeEntity != null)
					{
						Transform modelTransform = activeEntity.GetModelTransform("LOOK");
						if (modelTransform != null)
						{
							lookPos = modelTransform.position;
							return true;
						}
					}
					else
					{
						lookPos = this.target.GetPos();
						return true;
					}
				}
				else if (this.pos != UEGlobal.INVALID_POS)
				{
					lookPos = this.pos;
					return true;
				}
			}
			return false;
		}
	}

	private const float _cameraOffsetSpeed = 6f;

	private const float _camMinPitchSpeed = 20f;

	private const float _camMaxPitchSpeed = 90f;

	private const float _camMinYawSpeed = 0f;

	private const float _camMaxYawSpeed = 60f;

	private const float _maxDistance = 12f;

	private const float _minDistance = 2.5f;

	private const float _followCamSpeedMin = 5f;

	private const float _zoomDistanceRate = 0.5f;

	private const float _lookHeight = 1.8f;

	private const float _minMovePitchAngle = 0f;

	private const float _maxMovePitchAngleHigh = 45f;

	private const float _maxMovePitchAngleLow = 15f;

	/// <summary>
	/// Set by a non-direct OnQuickRecover; both angles then turn at mQuickRecoverSpeed until they
	/// reach their destinations.
	/// </summary>
	private bool mIsQuickRecover = false;

	private bool mIsAutoSetCamForFight = false;

	/// <summary>
	/// True while the host has a buff with doModifyCam; distance then comes from the buff and
	/// zooming is ignored.
	/// </summary>
	private bool mIsLimitedByHostBuff = false;

	private bool mIsRecover = false;

	private float mDistanceDes = 6f;

	private float mDistanceCur = 6f;

	private float mPitchDes = 15f;

	private float mPitch = 15f;

	private float mYawDes = 0f;

	private float mYaw = 0f;

	/// <summary>
	/// True during a drag; blocks auto-orientation unless a face lock is active.
	/// </summary>
	private bool mIsManualTruning = false;

	/// <summary>
	/// Bit 1 lets pitch chase mPitchDes and bit 2 lets yaw chase mYawDes.
	/// </summary>
	private uint mAutoOrientMask = 1u;

	private Vector3 mViewPos = Vector3.zero;

	private float mQuickRecoverSpeed = 720f;

	private UEGameCamCtrl.RecoverParam _RecoverParam;

	private UEGameCamCtrl.LockParam _lockParam;

	private float mSkillCtrlCamOffsetSpeed = 70f;

	public float CurOffset
	{
		get
		{
			return this.mDistanceCur;
		}
	}

	public float CurPitchDeg
	{
		get
		{
			return this.mPitch;
		}
	}

	public UEGameCamCtrl() : base()
	{
		this.CtrlType = UECameraCtrl.CTRL_TYPE.GAME;
		this._RecoverParam = new UEGameCamCtrl.RecoverParam();
		this._lockParam = new UEGameCamCtrl.LockParam();
	}

	public override void Tick(uint deltime)
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null)
		{
			return;
		}
		// When the lock counter reaches its period the lock ends and the saved view is restored,
		// unless a camera buff is active.
		if (this._lockParam != null && !this._lockParam.cnt.pause)
		{
			if (this._lockParam.cnt.IncCounter(deltime))
			{
				this._lockParam.cnt.pause = true;
				this._lockParam.cnt.Reset(false);
				if (!this.mIsLimitedByHostBuff)
				{
					this.Recover();
				}
			}
		}
		// Destinations and mask are set before easing, and orientation and look point are updated
		// before the offset step places the eye behind them.
		this.UpdateCameraCtrlInfo();
		this.UpdateAutoOrientFlag();
		this.UpdateCameraOrientation(deltime);
		this.UpdateCameraLookAtPos(deltime);
		this.UpdateCameraOffset(deltime);
	}

	private void UpdateCameraOrientation(uint deltime)
	{
		float deltaSeconds = (float)deltime * 0.001f;
		if ((this.mAutoOrientMask & 1u) != 0u)
		{
			// Example: pitch 10 toward 40 is a 30 degree gap, speed 20 + 70 * 30 / 180 = 31.7
			// deg/s, so a 100 ms tick adds about 3.2 degrees; a gap within one step snaps.
			float pitchDiff = this.ClipDegreeDiff(this.mPitchDes - this.mPitch);
			float pitchStep = this.GetCamPitchSpeed(pitchDiff) * deltaSeconds;
			if (pitchDiff > pitchStep)
			{
				this.mPitch += pitchStep;
			}
			else if (pitchDiff < -pitchStep)
			{
				this.mPitch -= pitchStep;
			}
			else
			{
				this.mPitch = this.mPitchDes;
			}
		}
		if ((this.mAutoOrientMask & 2u) != 0u)
		{
			float yawDiff = this.ClipDegreeDiff(this.mYawDes - this.mYaw);
			float yawStep = this.GetCamYawSpeed(yawDiff) * deltaSeconds;
			if (yawDiff > yawStep)
			{
				this.mYaw += yawStep;
			}
			else if (yawDiff < -yawStep)
			{
				this.mYaw -= yawStep;
			}
			else
			{
				this.mYaw = this.mYawDes;
			}
		}
		// Recover ends when pitch reaches its destination, quick recover when yaw does too; the
		// snap branches make the equality exact.
		if (this.mPitch == this.mPitchDes)
		{
			if (this.mIsRecover)
			{
				this.mIsRecover = false;
			}
			if (this.mYaw == this.mYawDes && this.mIsQuickRecover)
			{
				this.mIsQuickRecover = false;
			}
		}
		Quaternion rotation = Quaternion.Euler(this.mPitch, this.mYaw, 0f);
		this.SetDir(rotation * Vector3.forward);
	}

	private void UpdateCameraOffset(uint deltime)
	{
		float deltaSeconds = (float)deltime * 0.001f;
		float distanceStep = this.GetCamOffsetSpeed() * deltaSeconds;
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			float realMaxDistance = this.GetRealMaxDistance();
			if (!this.mIsLimitedByHostBuff)
			{
				this.mDistanceDes = Mathf.Clamp(this.mDistanceDes, 2.5f, realMaxDistance);
				if (hostPlayer.FSM != null && UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill)
				{
					this.mDistanceDes = hostPlayer.FSM.SkillVisual.SetCamDist(this.mDistanceDes, realMaxDistance, 2.5f);
				}
			}
		}
		float freeFraction = 1f;
		Vector3 eyePos = this.Pos;
		// At 6 units per second a 50 ms tick moves distance 0.3 units toward its destination,
		// snapping when closer.
		if (this.mDistanceDes > this.mDistanceCur)
		{
			if (this.mDistanceCur + distanceStep >= this.mDistanceDes)
			{
				this.mDistanceCur = this.mDistanceDes;
			}
			else
			{
				this.mDistanceCur += distanceStep;
			}
		}
		else if (this.mDistanceCur - distanceStep <= this.mDistanceDes)
		{
			this.mDistanceCur = this.mDistanceDes;
		}
		else
		{
			this.mDistanceCur -= distanceStep;
		}
		// The trace runs back from the look point for the full destination distance; a hit sets
		// the current distance at once, e.g. 8 units at fraction 0.5 gives 4.
		bool isBlocked = UECollision.CameraTrace(this.mViewPos, -this.mDistanceDes * this.Dir, ref eyePos, ref freeFraction);
		if (isBlocked)
		{
			this.mDistanceCur = this.mDistanceDes * freeFraction;
		}
		eyePos = this.mViewPos - this.mDistanceCur * this.Dir;
		this.SetPos(eyePos);
	}

	private void UpdateCameraLookAtPos(uint deltime)
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null || !hostPlayer.mFirstInited)
		{
			return;
		}
		float deltaSeconds = (float)deltime * 0.001f;
		// Follow speed is at least 5; move speed 4 gives 6 units per second, 0.3 units per 50 ms
		// tick.
		float followSpeed = Mathf.Max(5f, hostPlayer.GetMoveSpeed() * 1.5f);
		float maxFollowDistance = 5f;
		Vector3 pos = hostPlayer.GetPos();
		pos.y += 1.8f;
		Vector3 toPlayer = pos - this.mViewPos;
		float distance = toPlayer.magnitude;
		float followStep = deltaSeconds * followSpeed;
		// Gaps over 5 units or under one step snap the look point onto the player's head height.
		if (distance > maxFollowDistance || distance < followStep)
		{
			this.mViewPos = pos;
		}
		else
		{
			this.mViewPos += toPlayer.normalized * followStep;
		}
	}

	private void UpdateAutoOrientFlag()
	{
		bool needAutoOrient = false;
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			if (hostPlayer.IsMoving() || (hostPlayer.FSM != null && hostPlayer.FSM.SkillVisual.IsControlCamFace()) || this.mIsQuickRecover || this.mIsAutoSetCamForFight || this.mIsRecover || this.IsLockFaceToPos() || UEGlobal.GetGame().Config.GameSet.isGameCam2DMode)
			{
				needAutoOrient = true;
			}
		}
		if (needAutoOrient)
		{
			// When blocked by a drag the mask keeps what OnCamRotate left, normally 0.
			if (!this.mIsManualTruning || this.IsLockFaceToPos())
			{
				this.mAutoOrientMask |= 3u;
			}
		}
		else
		{
			// The complement of 2 clears only the yaw bit; under a buff pitch is re-enabled so it
			// follows the buff's pitch range.
			this.mAutoOrientMask &= 4294967293u;
			if (this.mIsLimitedByHostBuff && !this.mIsManualTruning)
			{
				this.mAutoOrientMask |= 1u;
			}
		}
	}

	private void UpdateCameraCtrlInfo()
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null)
		{
			return;
		}
		bool hasCamBuff = false;
		List<BuffInfo> lstBuffInfo = hostPlayer.LstBuffInfo;
		SkillExpTypes.SKILL_BUFF buff = null;
		if (lstBuffInfo != null && lstBuffInfo.Count > 0)
		{
			for (int i = 0; i < lstBuffInfo.Count; i++)
			{
				buff = UEBuff.GetBuffById(lstBuffInfo[i].id);
				if (buff != null && buff.doModifyCam)
				{
					hasCamBuff = true;
					break;
				}
			}
		}
		// Acts only on a change; the save happens before mIsLimitedByHostBuff turns true, so the
		// pre-buff pitch and distance are kept unless a lock is active.
		if (hasCamBuff != this.mIsLimitedByHostBuff)
		{
			if (hasCamBuff)
			{
				this.SaveRecoverData();
			}
			else
			{
				this.Recover();
			}
		}
		this.mIsLimitedByHostBuff = hasCamBuff;
		if (this.mIsLimitedByHostBuff)
		{
			this.mIsQuickRecover = false;
			this.mIsRecover = false;
			// buff still holds the last one looked at. After the loop broke it is the
			// camera buff.
			if (buff != null)
			{
				this.mDistanceDes = buff.camDistance;
				this.mPitchDes = Mathf.Clamp(this.mPitchDes, buff.camPitchMin, buff.camPitchMax);
			}
		}
		if (UEGlobal.GetGame().Config.GameSet.isGameCam2DMode || !UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill)
		{
			this.mIsAutoSetCamForFight = false;
			this.mIsRecover = false;
		}
		if (this.mIsQuickRecover)
		{
			return;
		}
		this.SetCameraFollowDest();
	}

	private void SetCameraFollowDest()
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null)
		{
			return;
		}
		if (this.IsLockFaceToPos())
		{
			Vector3 lookPos = UEGlobal.INVALID_POS;
			if (this._lockParam.GetLookPos(ref lookPos))
			{
				Vector3 toLook = lookPos - hostPlayer.GetPos();
				Vector3 toLookFlat = toLook;
				toLookFlat.y = 0f;
				// Pitch is the angle between the flat and full direction to the look point,
				// negated when the point is higher so the camera tilts up.
				this.mPitchDes = Vector3.Angle(toLookFlat, toLook);
				if (toLook.y > 0f)
				{
					this.mPitchDes = -this.mPitchDes;
				}
				// Vector3.Angle is unsigned, so negative x gives a negative yaw.
				this.mYawDes = Vector3.Angle(Vector3.forward, toLookFlat);
				if (toLookFlat.x < 0f)
				{
					this.mYawDes = -this.mYawDes;
				}
			}
			else
			{
				this._lockParam.Reset();
				this.Recover();
			}
		}
		else if (UEGlobal.GetGame().Config.GameSet.isGameCam2DMode && !this.mIsLimitedByHostBuff)
		{
			this.mPitchDes = 35f;
		}
		else if (UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill)
		{
			UEObject target = UEGlobal.GetObject(hostPlayer.GetSelTarget(), 0u, false);
			// Fight facing ends once the target is gone or visible on the main camera.
			if (target == null || (this.mIsAutoSetCamForFight && target != null && target.IsCanBeSeenByTheMainCam(0f, 0f)))
			{
				this.mIsAutoSetCamForFight = false;
			}
			if (this.mIsAutoSetCamForFight)
			{
				return;
			}
			if (!this.mIsLimitedByHostBuff && !this.mIsRecover)
			{
				// mDistanceCur is passed by ref, so this also clamps the current distance.
				this.mPitchDes = this.GetMovePitchDest(ref this.mDistanceCur);
			}
			Vector3 faceDir = hostPlayer.GetDir();
			if (hostPlayer.IsMoving())
			{
				if (hostPlayer.LockingFace)
				{
					return;
				}
				faceDir = hostPlayer.GetPos() - hostPlayer.MoveCtrl.LastPos;
				if (faceDir == Vector3.zero)
				{
					faceDir = hostPlayer.GetDir();
				}
			}
			else
			{
				faceDir = hostPlayer.GetDir();
			}
			this.mYawDes = Vector3.Angle(Vector3.forward, faceDir);
			if (faceDir.x < 0f)
			{
				this.mYawDes = -this.mYawDes;
			}
		}
	}

	private void Recover()
	{
		if (this._RecoverParam != null && this._RecoverParam.isValid)
		{
			this.mPitchDes = this._RecoverParam.mPitchDes;
			this.mDistanceDes = this._RecoverParam.mDistanceDes;
			this._RecoverParam.isValid = false;
			this.mIsRecover = true;
		}
	}

	private void SaveRecoverData()
	{
		// Under a lock or buff the current values are forced ones, so defaults of pitch 15 and
		// distance 7 are saved.
		if (this.IsLockFaceToPos() || this.mIsLimitedByHostBuff)
		{
			if (this._RecoverParam != null)
			{
				this._RecoverParam.isValid = true;
				this._RecoverParam.mPitchDes = 15f;
				this._RecoverParam.mDistanceDes = 7f;
			}
		}
		else if (this._RecoverParam != null)
		{
			this._RecoverParam.mPitchDes = this.mPitchDes;
			this._RecoverParam.mDistanceDes = this.mDistanceDes;
			this._RecoverParam.isValid = true;
		}
	}

	private float GetCamYawSpeed(float fYawDiff)
	{
		if (this.mIsQuickRecover)
		{
			return this.mQuickRecoverSpeed;
		}
		if (this.IsLockFaceToPos())
		{
			// Locked yaw speed scales with the gap: a 90 degree gap turns at 30 deg/s.
			return 60f * Mathf.Abs(this.ClipDegreeDiff(this.mYawDes) - this.ClipDegreeDiff(this.mYaw)) / 180f;
		}
		fYawDiff = this.ClipDegreeDiff(fYawDiff);
		// Speed rises linearly from 0 at no gap to 60 deg/s at 90 degrees and falls past it; a 45
		// degree gap turns at 30 deg/s, ten times that while a skill steers the camera face.
		float speedRate = 1f - Mathf.Abs(Mathf.Abs(fYawDiff) - 90f) / 90f;
		float speed = 0f + 60f * speedRate;
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null && hostPlayer.FSM != null && hostPlayer.FSM.SkillVisual.IsControlCamFace())
		{
			speed *= 10f;
		}
		return speed;
	}

	private float ClipDegreeDiff(float fYawDiff)
	{
		// Wraps into -180..180, e.g. 350 becomes -10, and treats gaps under 0.01 degrees as zero.
		while (fYawDiff > 180f)
		{
			fYawDiff -= 360f;
		}
		while (fYawDiff < -180f)
		{
			fYawDiff += 360f;
		}
		if (Mathf.Abs(fYawDiff) < 0.01f)
		{
			return 0f;
		}
		return fYawDiff;
	}

	private float GetCamOffsetSpeed()
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null && hostPlayer.FSM != null && hostPlayer.FSM.SkillVisual.IsCtrlCamDist())
		{
			return this.mSkillCtrlCamOffsetSpeed;
		}
		return 6f;
	}

	private float GetCamPitchSpeed(float fPitchDiff)
	{
		if (this.mIsQuickRecover)
		{
			return this.mQuickRecoverSpeed;
		}
		if (this.IsLockFaceToPos())
		{
			// Locked pitch speed is a quarter of the gap per second: a 40 degree gap turns at 10
			// deg/s.
			return 90f * Mathf.Abs(this.mPitchDes - this.mPitch) / 180f * 0.5f;
		}
		fPitchDiff = this.ClipDegreeDiff(fPitchDiff);
		float diffRate = Mathf.Abs(fPitchDiff) / 180f;
		// Ranges from 20 deg/s at no gap to 90 deg/s at a 180 degree gap.
		return 20f + 70f * diffRate;
	}

	private float GetMovePitchDest(ref float distance)
	{
		distance = Mathf.Clamp(distance, 2.5f, this.GetRealMaxDistance());
		// With a 12 unit maximum, distance 6 gives rate 3.5 / 9.5 = 0.37 and a cap of max(15,
		// 16.6) = 16.6 degrees; the current pitch is clamped into 0..cap.
		float distanceRate = (distance - 2.5f) / (this.GetRealMaxDistance() - 2.5f);
		return Mathf.Clamp(this.mPitch, 0f, Mathf.Max(15f, 45f * distanceRate));
	}

	private float ClipPitchDegree(ref float pitch)
	{
		pitch = Mathf.Clamp(pitch, -89f, 60f);
		return pitch;
	}

	private float GetZoomDistanceRate()
	{
		return 0.5f / UEMainFrame.Get().ScreenScale;
	}

	public float GetRealMaxDistance()
	{
		float scale = 1f;
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			scale = hostPlayer.GetObjScale();
			if (hostPlayer.FSM.GetCurStateAs_PathMove() != null)
			{
				scale *= 1.5f;
			}
		}
		// Scale 1 gives 12 units; during a path move scale is multiplied by 1.5, giving 16.25.
		return 2.5f + scale * 9.5f;
	}

	public float GetDestYaw()
	{
		return this.mYawDes;
	}

	public float GetDestPitch()
	{
		return this.mPitchDes;
	}

	public float GetDestDistance()
	{
		return this.mDistanceDes;
	}

	public void SetGameCamParam(float desDis, float desYaw, float desPitch)
	{
		this.mDistanceDes = desDis;
		this.mYawDes = desYaw;
		this.mPitchDes = desPitch;
	}

	private bool IsLockFaceToPos()
	{
		return this._lockParam != null && this._lockParam.IsActive();
	}

	public void OnCamRotate(UEMsg msg)
	{
		if (UEGlobal.GetConfig().DebugSet.showState)
		{
			BelraVex.UELogMan.LogError("on game cam rotate!", BelraVex.LoggerFile.LF_DEFAULT);
		}
		if (this.IsLockFaceToPos())
		{
			return;
		}
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null || hostPlayer.InQTEState)
		{
			return;
		}
		// A non-zero param3 ends the drag and only releases manual turning.
		bool isDragEnd = msg.param3 != 0;
		if (isDragEnd)
		{
			this.mIsManualTruning = false;
			return;
		}
		this.mIsQuickRecover = false;
		this.mIsAutoSetCamForFight = false;
		this.mIsRecover = false;
		// A drag cancels the automatic modes and zeroes the mask so neither angle eases while
		// turning.
		this.mAutoOrientMask = 0u;
		this.mIsManualTruning = true;
		float dragX = (float)msg.param1;
		float dragY = (float)msg.param2;
		this.mYaw += dragX * this.GetDegreePixcelRatioWidth();
		this.mYaw = this.ClipYawDegree(this.mYaw);
		// Destinations copy the new angles so easing does not pull them back.
		this.mYawDes = this.mYaw;
		if (this.mIsLimitedByHostBuff)
		{
			this.mPitch -= dragY * this.GetDegreePixcelRatioHeight();
			List<BuffInfo> lstBuffInfo = hostPlayer.LstBuffInfo;
			if (lstBuffInfo != null)
			{
				for (int i = 0; i < lstBuffInfo.Count; i++)
				{
					SkillExpTypes.SKILL_BUFF buff = UEBuff.GetBuffById(lstBuffInfo[i].id);
					if (buff != null && buff.doModifyCam)
					{
						this.mPitch = Mathf.Clamp(this.mPitch, buff.camPitchMin, buff.camPitchMax);
						break;
					}
				}
			}
			this.mPitchDes = this.mPitch;
		}
		else if (!UEGlobal.GetGame().Config.GameSet.isGameCam2DMode)
		{
			// In 2D mode vertical drag is ignored; otherwise pitch stays within -89..60 degrees.
			this.mPitch -= dragY * this.GetDegreePixcelRatioHeight();
			this.mPitch = this.ClipPitchDegree(ref this.mPitch);
			this.mPitchDes = this.mPitch;
		}
		if (UEGlobal.GetConfig().DebugSet.showState)
		{
			BelraVex.UELogMan.LogError(string.Concat(new object[]
			{
				"on game cam rotate end , pitch = ",
				this.mPitch,
				" yaw = ",
				this.mYaw
			}), BelraVex.LoggerFile.LF_DEFAULT);
		}
	}

	public void OnCamZooming(UEMsg msg)
	{
		if (this.mIsLimitedByHostBuff)
		{
			return;
		}
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null && hostPlayer.InQTEState)
		{
			return;
		}
		this.mIsQuickRecover = false;
		this.mIsRecover = false;
		// The complement of 1 clears only the pitch bit, leaving yaw easing as it was.
		this.mAutoOrientMask &= 4294967294u;
		this.mDistanceCur += BelraVex.UEMathUtil.Fix16ToFloat(msg.param1) * this.GetZoomDistanceRate();
		this.mDistanceCur = Mathf.Clamp(this.mDistanceCur, 2.5f, this.GetRealMaxDistance());
		// Destination equals the new distance, so the offset step has nothing to ease.
		this.mDistanceDes = this.mDistanceCur;
	}

	public void OnQuickRecover(bool directRecover, bool recoverDis = true)
	{
		if (this.IsLockFaceToPos())
		{
			return;
		}
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null && hostPlayer.InQTEState)
		{
			return;
		}
		// Outside 2D mode the target is half the maximum distance, 6 units at scale 1, and pitch
		// 10, though SetCameraFollowDest may replace them.
		if (!UEGlobal.GetGame().Config.GameSet.isGameCam2DMode)
		{
			if (recoverDis)
			{
				this.mDistanceDes = this.GetRealMaxDistance() * 0.5f;
			}
			this.mPitchDes = 10f;
		}
		this.SetCameraFollowDest();
		// In these modes SetCameraFollowDest sets no yaw, so it is taken from the player's facing.
		if (UEGlobal.GetGame().Config.GameSet.isGameCam2DMode || !UEGlobal.GetConfig().GameSet.modifyCamWhenCastSkill)
		{
			Vector3 faceDir = hostPlayer.GetDir();
			this.mYawDes = Vector3.Angle(Vector3.forward, faceDir);
			if (faceDir.x < 0f)
			{
				this.mYawDes = -this.mYawDes;
			}
		}
		if (directRecover)
		{
			if (recoverDis)
			{
				this.mDistanceCur = this.mDistanceDes;
			}
			this.mYaw = this.mYawDes;
			this.mPitch = this.mPitchDes;
		}
		else
		{
			this.mIsQuickRecover = true;
			this.mIsRecover = false;
		}
	}

	public void LockFaceToPos(uint timeInMilliSec, Vector3 pos, UEObject target = null)
	{
		if (this._lockParam != null && (pos != UEGlobal.INVALID_POS || target != null))
		{
			this._lockParam.target = target;
			if (this._lockParam.target == null)
			{
				this._lockParam.pos = pos;
			}
			else
			{
				this._lockParam.pos = UEGlobal.INVALID_POS;
			}
			// Saved before the counter starts: a first lock keeps the current view, while a lock
			// started under another lock or a buff saves the defaults.
			this.SaveRecoverData();
			this._lockParam.cnt.pause = false;
			this._lockParam.cnt.period = timeInMilliSec;
			this._lockParam.cnt.Reset(false);
		}
	}

	private void ResetLockFack()
	{
		if (this._lockParam != null)
		{
			this._lockParam.Reset();
		}
	}

	public void AutoSetGameCamForFight()
	{
		if (UEGlobal.GetGame().Config.GameSet.isGameCam2DMode || this.IsLockFaceToPos())
		{
			return;
		}
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null || hostPlayer.FSM == null || hostPlayer.FSM.SkillVisual.IsControlCamFace())
		{
			return;
		}
		UEObject target = UEGlobal.GetObject(hostPlayer.GetSelTarget(), 0u, false);
		if (target == null || target.IsCanBeSeenByTheMainCam(0f, 0f))
		{
			return;
		}
		Vector3 dirToTarget = UEGlobal.INVALID_POS;
		hostPlayer.Get3DDirToTarget(ref dirToTarget);
		if (dirToTarget == UEGlobal.INVALID_POS)
		{
			return;
		}
		dirToTarget.y = 0f;
		this.mYawDes = Vector3.Angle(Vector3.forward, dirToTarget);
		if (dirToTarget.x < 0f)
		{
			this.mYawDes = -this.mYawDes;
		}
		// The flag stops SetCameraFollowDest overwriting this yaw until the target is lost or
		// seen.
		this.mIsAutoSetCamForFight = true;
	}

	public void Set2DMode(bool yesOrNo)
	{
		if (this.IsLockFaceToPos())
		{
			return;
		}
		UEGlobal.GetGame().Config.GameSet.isGameCam2DMode = yesOrNo;
		// Leaving 2D eases back through a quick recover; entering it pulls out to the maximum
		// distance and holds the current yaw.
		if (!UEGlobal.GetGame().Config.GameSet.isGameCam2DMode)
		{
			this.OnQuickRecover(false, true);
		}
		else
		{
			this.mDistanceDes = this.GetRealMaxDistance();
			this.mYawDes = this.mYaw;
		}
		DlgMain dialog = UEGlobal.GetUIMan().GetDialog<DlgMain>();
		if (dialog != null)
		{
			dialog.UpdateViewLabel();
		}
	}

	public override bool Reset()
	{
		base.Reset();
		this.ResetLockFack();
		return true;
	}

	public void DirectLookAtTarget()
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			Vector3 dir = UEGlobal.INVALID_POS;
			hostPlayer.GetHDirToSelTarget(ref dir);
			// Yaw snaps to the target's horizontal direction; pitch and distance stay.
			if (dir != UEGlobal.INVALID_POS)
			{
				this.mYawDes = Vector3.Angle(Vector3.forward, dir);
				if (dir.x < 0f)
				{
					this.mYawDes = -this.mYawDes;
				}
				this.mYaw = this.mYawDes;
			}
		}
	}
}
