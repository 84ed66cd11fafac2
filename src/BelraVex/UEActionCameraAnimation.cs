/*
 * Drives the editor camera through a queue of animation clips, played one after another.
 * BeginAction clears the queue and enqueues AniName, optionally creating a helper object under the
 * shared RelativeP's parent. Each editor Update then copies the playing clip's pose onto the
 * camera transform, or dequeues and starts the next clip, and calls Reset once the queue is empty.
 * Reset restores the saved camera pose, destroys the helper and clears the static RelativeP, which
 * the static HeroObj delegate sets. Outside the editor the component is created disabled and
 * already triggered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	[UEActionTypeName(UEActionType.CameraCurve), UEDisplayName("Debug相机动画")]
	public class UEActionCameraAnimation : UEActionComponent
	{
		private string mCurCameraAni;

		/// <summary>
		/// Invoking this delegate stores the object as the RelativeP shared by every instance.
		/// </summary>
		public static Action<GameObject> HeroObj = new Action<GameObject>(UEActionCameraAnimation.OnSetGameobj);

		private Queue<string> mQueAnimation = new Queue<string>();

		private Quaternion _quaternion;

		private Transform _mainCamTrans;

		private Vector3 _oldpos;

		private Quaternion _oldRot;

		public static GameObject RelativeP;

		private string _AnimName = string.Empty;

		private float _RelativeRot;

		private GameObject _RelativeObj;

		private Vector3 Pos
		{
			get;
			set;
		}

		private Vector3 Dir
		{
			get
			{
				return this._quaternion * Vector3.forward;
			}
			set
			{
			}
		}

		[UEDisplayName("anim长度")]
		public float AnimLength
		{
			get;
			set;
		}

		public bool RotWithM
		{
			get;
			set;
		}

		[UEDisplayName("anim名"), UEEditorField(UEEditorFieldTypes.NameOfObject)]
		public string AniName
		{
			get
			{
				return this._AnimName;
			}
			set
			{
				this._AnimName = value;
				this.SetAnimName();
			}
		}

		internal GameObject RelativeObj
		{
			get
			{
				return this._RelativeObj;
			}
			set
			{
				this._RelativeObj = value;
			}
		}

		public UEActionCameraAnimation() : base(UEActionType.CameraCurve)
		{
			if (!BelraVexRoot.IsEditor)
			{
				// Marked triggered and disabled, so the base trigger check never starts it outside
				// the editor.
				this._Triggered = true;
				base.Enable = false;
				return;
			}
			this.SetMainCam();
		}

		internal override bool CloneData(UEActionComponent clone)
		{
			base.CloneData(clone);
			// Copies from the argument into this instance. Going through the AniName setter also
			// refreshes AnimLength in the editor. This is where the camera transform and its saved
			// pose are taken over, and without them Update does nothing.
			this.AniName = (clone as UEActionCameraAnimation).AniName;
			this._mainCamTrans = (clone as UEActionCameraAnimation)._mainCamTrans;
			this.RotWithM = (clone as UEActionCameraAnimation).RotWithM;
			this._oldpos = (clone as UEActionCameraAnimation)._oldpos;
			this._oldRot = (clone as UEActionCameraAnimation)._oldRot;
			return true;
		}

		internal override bool BeginAction()
		{
			base.BeginAction();
			this.mQueAnimation.Clear();
			this.mCurCameraAni = null;
			if (this.AniName != null && !string.IsNullOrEmpty(this.AniName))
			{
				if (this.RotWithM)
				{
					// Requires RelativeP to be set beforehand, since its parent becomes the
					// helper's parent.
					this.RelativeObj = UEGameObjectUtil.NewGameObject("rot");
					this.RelativeObj.transform.parent = UEActionCameraAnimation.RelativeP.transform.parent;
				}
				this.PlayCamAnimation(this.AniName);
			}
			return true;
		}

		private static void OnSetGameobj(GameObject obj)
		{
			UEActionCameraAnimation.RelativeP = obj;
		}

		public void SetMainCam()
		{
		}
		
		public bool Reset()
		{
			this.AnimLength = 0f;
			this.mQueAnimation.Clear();
			if (this.mCurCameraAni != null && null != this._mainCamTrans)
			{
				// Clips play on the helper when one exists and otherwise on the camera itself,
				// matching the choice made in Update.
				GameObject gObj = (null == this._RelativeObj) ? this._mainCamTrans.gameObject : this._RelativeObj;
				UEObjectAnimation.StopAnimByPathName(this.mCurCameraAni, gObj);
				this.mCurCameraAni = null;
				this._mainCamTrans.position = this._oldpos;
				this._mainCamTrans.rotation = this._oldRot;
			}
			// Clearing the camera transform makes later Updates return early until CloneData
			// supplies it again.
			this._mainCamTrans = null;
			if (null != this._RelativeObj)
			{
				UEGameObjectUtil.Destroy(this._RelativeObj, false);
				this._RelativeObj = null;
			}
			UEActionCameraAnimation.RelativeP = null;
			this._RelativeRot = 0f;
			return true;
		}

		internal override void Update()
		{
			if (!BelraVexRoot.IsEditor || null == this._mainCamTrans)
			{
				return;
			}
			GameObject gameObject = this._mainCamTrans.gameObject;
			if (gameObject == null)
			{
				return;
			}

			GameObject gObj = (null == this._RelativeObj) ? gameObject : this._RelativeObj;
			if (this.mCurCameraAni != null && UEObjectAnimation.IsAnimationPlay(gObj, this.mCurCameraAni))
			{
				// Rotates the helper's position and facing by RelativeP's yaw only, then adds
				// RelativeP's position. For example, an offset of (0,0,-5) with a yaw of 90
				// becomes (-5,0,0).
				if (null != this._RelativeObj)
				{
					Vector3 pos = UEActionCameraAnimation.RelativeP.transform.position;
					Vector3 newPos = this._RelativeObj.transform.position;
					Quaternion rot = Quaternion.identity;
					rot.eulerAngles = new Vector3(0f, UEActionCameraAnimation.RelativeP.transform.eulerAngles.y, 0f);
					newPos = rot * newPos;
					Vector3 dir = this._RelativeObj.transform.forward;
					dir = rot * dir;
					dir.Normalize();

					pos = pos + newPos;
					this.SetPos(pos);
					Quaternion qua = Quaternion.LookRotation(dir);
					this.SetDir(qua);
				}
				else
				{
					this.SetPos(gObj.transform.position);
					this.SetDir(gObj.transform.rotation);
				}
				this.ApplyCamTrans(this.Pos, this.Dir);
				return;
			}


			// Null or empty entries are dequeued without playing anything. Once the queue is
			// empty, the camera is restored through Reset.
			if (this.mQueAnimation.Count > 0)
			{
				this.mCurCameraAni = this.mQueAnimation.Dequeue();
				if (!string.IsNullOrEmpty(this.mCurCameraAni))
				{
					UEObjectAnimation.PlayAnimByPathName(this.mCurCameraAni, gObj, false);
					this._RelativeRot = this.GetAngle();
				}
			}
			else
			{
				this.Reset();
			}
		}

		internal override void OnDestroy()
		{
			base.OnDestroy();
			if (!BelraVexRoot.IsEditor)
			{
				return;
			}
			this.Reset();
		}

		protected void SetAnimName()
		{
			if (!BelraVexRoot.IsEditor)
			{
				return;
			}
			// The literal "null" counts as no name. A clip that fails to load leaves AnimLength
			// unchanged.
			if (string.IsNullOrEmpty(this._AnimName) || this._AnimName == "null")
			{
				return;
			}
			AnimationClip animationClip = BelraVexRoot.ResMgr.GetObjectInResources(this._AnimName) as AnimationClip;
			if (null != animationClip)
			{
				this.AnimLength = animationClip.length;
			}
		}

		public bool CheckEndCamAni()
		{
			if (string.IsNullOrEmpty(this.mCurCameraAni))
			{
				return true;
			}
			return false;
		}

		public void PlayCamAnimation(List<string> lstAni)
		{
			if (lstAni == null || lstAni.Count <= 0)
			{
				return;
			}
			for (int i = 0; i < lstAni.Count; i++)
			{
				this.mQueAnimation.Enqueue(lstAni[i]);
			}
		}

		/// <summary>
		/// Appends without any checks; Update takes the next entry only when no clip is playing.
		/// </summary>
		public void PlayCamAnimation(string ani)
		{
			this.mQueAnimation.Enqueue(ani);
		}

		public virtual void SetDir(Quaternion rotation)
		{
			this._quaternion = rotation;
		}

		public virtual void SetPos(Vector3 pos)
		{
			this.Pos = pos;
		}

		private void ApplyCamTrans(Vector3 pos, Vector3 dir)
		{
			if (this._mainCamTrans != null)
			{
				this._mainCamTrans.position = pos;
				// Setting forward keeps only the look direction, so any roll in the stored
				// rotation is dropped.
				this._mainCamTrans.forward = dir;
			}
		}

		private float GetAngle()
		{
			float result = 0f;
			if (null != UEActionCameraAnimation.RelativeP)
			{
				float d = Vector3.Dot(UEActionCameraAnimation.RelativeP.transform.forward, Vector3.forward);
				// The unsigned angle in degrees between RelativeP's facing and world forward, from
				// 0 to 180. For example, facing world right gives acos(0) * 57.29578 = 90. The
				// result is zero when RelativeP is unset.
				result = 57.29578f * Mathf.Acos(d);
			}
			return result;
		}
	}
}
