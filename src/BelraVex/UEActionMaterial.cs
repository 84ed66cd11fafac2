/*
 * Material-change action. When triggered on an actor entity, it picks one effect by its material
 * type (gold or silver rank, gray, highlight, invincible, transparent or fade), calls the matching
 * actor method once and disables itself. Its type, restart flag, continued flag, duration and
 * silver flag are copied between instances. They are also written to and read from the binary
 * action file after the trigger time.
 */
using System;
using UnityEngine;

namespace BelraVex
{
	[UEActionTypeName(UEActionType.Material), UEDisplayName("换材质")]
	public class UEActionMaterial : UEActionComponent
	{
		protected MaterialParam Param;

		protected UEMaterialType mMatType;

		protected bool mReStart;

		protected bool mContinued;

		protected uint mTotalTime;

		protected bool mIsSilver;

		protected DissolveType mDissolveType;

		protected string mDissolveTexture;

		protected bool mHide;

		protected bool mAntiSolvent;

		protected bool misBuilding;

		protected bool mCanPlay = true;

		/// <summary>
		/// Passed to Fade as its fade-in flag; no member shown here changes it.
		/// </summary>
		protected bool mIsFadeIn = true;

		protected Color mDissolveColor = Color.red;

		[UEDisplayName("材质类型"), UEEditorField(UEEditorFieldTypes.MaterialType), UEPropertyShow(UEPropertyShowType.ReadOnly)]
		public string MatType
		{
			get
			{
				return this.mMatType.ToString();
			}
			set
			{
				if (value == null)
				{
					return;
				}
				// Parses the enum name. A null value is ignored, and a name that is not a member
				// makes Enum.Parse throw.
				this.mMatType = (UEMaterialType)Enum.Parse(typeof(UEMaterialType), value);
			}
		}

		[UEDisplayName("是否永久持续")]
		public bool Continued
		{
			get
			{
				return this.mContinued;
			}
			set
			{
				this.mContinued = value;
			}
		}

		[UEDisplayName("是否重新开始")]
		public bool ReStart
		{
			get
			{
				return this.mReStart;
			}
			set
			{
				this.mReStart = value;
			}
		}

		[UEDisplayName("持续时间(豪秒)")]
		public uint TotalTime
		{
			get
			{
				return this.mTotalTime;
			}
			set
			{
				this.mTotalTime = value;
			}
		}

		[UEDisplayName("是否银怪")]
		public bool IsSilver
		{
			get
			{
				return this.mIsSilver;
			}
			set
			{
				this.mIsSilver = value;
			}
		}

		public UEActionMaterial() : base(UEActionType.Material)
		{
		}

		internal override bool BeginAction()
		{
			base.BeginAction();
			UEActorEntity actor = this.Entity as UEActorEntity;
			// An entity that is not an actor disables the part, and the call reports failure.
			if (actor == null)
			{
				base.Enable = false;
				return false;
			}
			if (this.mMatType == UEMaterialType.GoldSilverRank)
			{
				actor.MonsterRankChange(this.IsSilver, this.ReStart);
			}
			else if (this.mMatType == UEMaterialType.Gray)
			{
				actor.ChangeToGray(true, this.ReStart);
			}
			else if (this.mMatType == UEMaterialType.HighLight)
			{
				// TotalTime is in milliseconds, so 1500 gives a highlight of 1.5 seconds. Fade, by
				// contrast, receives the raw millisecond value.
				actor.Highlight(this.TotalTime / 1000f);
			}
			else if (this.mMatType == UEMaterialType.Invincible)
			{
				// Invincible uses a fixed 0.3 whatever TotalTime holds.
				actor.Invincible(0.3f);
			}
			else if (this.mMatType == UEMaterialType.Transparent)
			{
				actor.Transparent(true, this.ReStart);
			}
			else if (this.mMatType == UEMaterialType.Fade)
			{
				actor.Fade(this.TotalTime, this.mIsFadeIn, this.ReStart, true);
			}
			// Every material type, including ones with no branch, disables the part after this
			// single call.
			base.Enable = false;
			return true;
		}

		internal override void OnDestroy()
		{
			base.OnDestroy();
		}

		internal override bool CloneData(UEActionComponent clone)
		{
			if (!base.CloneData(clone))
			{
				return false;
			}
			// Only the five saved fields are copied; the fade and dissolve fields keep this
			// instance's own values.
			this.mMatType = (clone as UEActionMaterial).mMatType;
			this.ReStart = (clone as UEActionMaterial).ReStart;
			this.Continued = (clone as UEActionMaterial).Continued;
			this.TotalTime = (clone as UEActionMaterial).TotalTime;
			this.IsSilver = (clone as UEActionMaterial).IsSilver;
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
			// The read order mirrors Save: the type as an int, then restart, continued, the
			// duration as a uint, and silver.
			this.mMatType = (UEMaterialType)fs.Reader.ReadInt32();
			this.ReStart = fs.Reader.ReadBoolean();
			this.Continued = fs.Reader.ReadBoolean();
			this.TotalTime = fs.Reader.ReadUInt32();
			this.IsSilver = fs.Reader.ReadBoolean();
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
			fs.Writer.Write((int)this.mMatType);
			fs.Writer.Write(this.ReStart);
			fs.Writer.Write(this.Continued);
			fs.Writer.Write(this.TotalTime);
			fs.Writer.Write(this.IsSilver);
			return true;
		}
	}
}
