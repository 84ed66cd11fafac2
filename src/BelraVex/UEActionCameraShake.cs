/*
 * Camera-shake action. When triggered and the owning action's parameters ask for shaking, it
 * passes its period, shake direction and size, and decay to the scene camera once and disables
 * itself. On destroy it requests a zero shake. Its settings are copied between instances and
 * stored in the binary action file after the base trigger time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	[UEActionTypeName(UEActionType.CameraShake), UEDisplayName("震屏")]
	public class UEActionCameraShake : UEActionComponent
	{
		public const string Format_Period = "Period: ";

		public const string Format_OneSide = "OneSide: ";

		public const string Format_WeakValue = "WeakValue: ";

		public const string Format_Version = "Version: ";

		/// <summary>
		/// Maps two shake style keys to display labels; the static constructor fills it.
		/// </summary>
		public static Dictionary<string, string> ActionCameraShakeType;

		private int mVersion = 0;

		/// <summary>
		/// Defaults are a period of 100 and a vertical offset of 0.6, with no decay.
		/// </summary>
		private int mPeriod = 100;

		private Vector3 mOneSide = new Vector3(0f, 0.6f, 0f);

		private Vector3 mWeakValue = Vector3.zero;

		[UEDisplayName("震屏最大循环时间")]
		public int Period
		{
			get
			{
				return this.mPeriod;
			}
			set
			{
				this.mPeriod = value;
			}
		}

		[UEDisplayName("震屏方向和大小")]
		public Vector3 OneSide
		{
			get
			{
				return this.mOneSide;
			}
			set
			{
				this.mOneSide = value;
			}
		}

		[UEDisplayName("震屏衰减幅度")]
		public Vector3 WeakValue
		{
			get
			{
				return this.mWeakValue;
			}
			set
			{
				this.mWeakValue = value;
			}
		}

		static UEActionCameraShake()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			dictionary.Add("UpAndDown", "上下震动");
			dictionary.Add("LeftAndRight", "左右震动");
			UEActionCameraShake.ActionCameraShakeType = dictionary;
		}

		public UEActionCameraShake() : base(UEActionType.CameraShake)
		{
		}

		internal override bool BeginAction()
		{
			if (!base.BeginAction())
			{
				return false;
			}
			// When the parameters do not ask for a shake, the part stays enabled. Because it is
			// already triggered, it does not begin again.
			if (this.EntityAct.Param.shakecamera)
			{
				BelraVexRoot.UECamera.CameraShake((uint)this.Period, this.OneSide, this.WeakValue, false, true);
				base.Enable = false;
			}
			return true;
		}

		internal override void OnDestroy()
		{
			base.OnDestroy();
			if (BelraVexRoot.UECamera != null)
			{
				// Requests a shake with zero period and zero vectors. The null check covers a
				// camera that is already gone at teardown.
				BelraVexRoot.UECamera.CameraShake(0u, Vector3.zero, Vector3.zero, false, true);
			}
		}

		internal override bool CloneData(UEActionComponent clone)
		{
			if (!base.CloneData(clone))
			{
				return false;
			}
			this.mVersion = (clone as UEActionCameraShake).mVersion;
			this.Period = (clone as UEActionCameraShake).Period;
			this.OneSide = (clone as UEActionCameraShake).OneSide;
			this.WeakValue = (clone as UEActionCameraShake).WeakValue;
			return true;
		}

		public override bool Load(UEBinaryFile fs, uint version)
		{
			if (fs == null || fs.Reader == null)
			{
				return false;
			}
			if (!base.Load(fs, version))
			{
				return false;
			}
			// The read order must match Save: version, period, then the two vectors, all after the
			// base trigger time.
			this.mVersion = fs.Reader.ReadInt32();
			this.Period = fs.Reader.ReadInt32();
			this.OneSide = EditSLBinary.LoadVector3(fs);
			this.WeakValue = EditSLBinary.LoadVector3(fs);
			return true;
		}

		public override bool Save(UEBinaryFile fs)
		{
			if (fs == null || fs.Writer == null)
			{
				return false;
			}
			if (!base.Save(fs))
			{
				return false;
			}
			fs.Writer.Write(this.mVersion);
			fs.Writer.Write(this.Period);
			EditSLBinary.SaveVector3(fs, this.OneSide);
			EditSLBinary.SaveVector3(fs, this.WeakValue);
			return true;
		}
	}
}
