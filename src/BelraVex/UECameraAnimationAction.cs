/*
 * Plays queued camera animation clips and copies the animated pose onto the main camera,
 * optionally relative to a shared reference object. BeginAction queues the AniName clip, and when
 * RotWithM is set it first creates a helper object under RelativeP's parent. Update, in the editor
 * only, starts each queued clip on the helper or the camera, copies its pose every frame while it
 * plays, and calls Reset when the queue is empty. Reset stops the clip, restores the saved camera
 * pose, destroys the helper and clears the static RelativeP, which every instance shares. Outside
 * the editor, the constructor marks the action as already triggered and disabled.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    public class UECameraAnimationAction : UEActionBase
    {
        /// <summary>
        /// Clips waiting to play in order; Update dequeues one whenever no current clip is playing.
        /// </summary>
        private Queue<string> mQueAnimation = new Queue<string>();

        private string mCurCameraAni;

        private string _AnimName = string.Empty;

        private GameObject _RelativeObj;
        private Quaternion _quaternion;
        private Transform _mainCamTrans;
        private Vector3 _oldpos;
        private Quaternion _oldRot;
        /// <summary>
        /// Static reference object shared by every instance; it is set through HeroObj and cleared
        /// by Reset.
        /// </summary>
        public static GameObject RelativeP;
        private float _RelativeRot;
        public static System.Action<GameObject> HeroObj = OnSetGameobj;

        public UECameraAnimationAction()
            : base(UEActionType.CameraCurve)
        {
            // Outside the editor, mTriggered true and Enable false keep CheckTrigger from ever
            // reaching BeginAction.
            if (BelraVexRoot.IsEditor)
            {
                SetMainCam();
            }
            else
            {
                mTriggered = true;
                Enable = false;
            }
        }

        private Vector3 Pos { get; set; }

        /// <summary>
        /// Derived from the stored rotation; assignments are ignored, so use SetDir instead.
        /// </summary>
        private Vector3 Dir
        {
            get { return _quaternion * Vector3.forward; }
            set {}
        }

        [UEDisplayName("anim名"), UEEditorField(UEEditorFieldTypes.NameOfObject)]
        public string AniName
        {
            get { return _AnimName; }
            set
            {
                // Setting the name also refreshes AnimLength from the clip when running in the
                // editor.
                _AnimName = value;
                SetAnimName();
            }
        }

        [UEDisplayName("anim长度")]
        public float AnimLength { get; set; }

        public bool RotWithM { get; set; }

        internal GameObject RelativeObj
        {
            get { return _RelativeObj; }
            set { _RelativeObj = value; }
        }

        internal override bool BeginAction()
        {
            base.BeginAction();
            // Drops any previous queue and current clip before queueing the new one.
            mQueAnimation.Clear();
            mCurCameraAni = null;
            if (AniName != null && !string.IsNullOrEmpty(AniName))
            {
                if (RotWithM)
                {
                    // Requires RelativeP to be set, since the helper is parented under RelativeP's
                    // parent.
                    RelativeObj = UEGameObjectUtil.NewGameObject("rot");
                    RelativeObj.transform.parent = RelativeP.transform.parent;
                }
                PlayCamAnimation(AniName);
            }
            return true;
        }

        private static void OnSetGameobj(GameObject obj)
        {
            RelativeP = obj;
        }


        public void SetMainCam()
        {
        }

        /// <summary>
        /// Restores the camera only when a clip was current and the camera transform is known. It
        /// then clears all per-run state, including the static RelativeP.
        /// </summary>
        public bool Reset()
        {
            AnimLength = 0f;
            mQueAnimation.Clear();
            if (mCurCameraAni != null && null != _mainCamTrans)
            {
                var animTarget = null == _RelativeObj ? _mainCamTrans.gameObject : _RelativeObj;
                UEObjectAnimation.StopAnimByPathName(mCurCameraAni, animTarget);
                mCurCameraAni = null;
                _mainCamTrans.position = _oldpos;
                _mainCamTrans.rotation = _oldRot;
            }

            _mainCamTrans = null;
            if (null != _RelativeObj)
            {
                UEGameObjectUtil.Destroy(_RelativeObj);
                _RelativeObj = null;
            }

            RelativeP = null;
            _RelativeRot = 0f;
            return true;
        }

        internal override void Update()
        {
            if (!BelraVexRoot.IsEditor)
                return;

            if (null == _mainCamTrans)
            {
                return;
            }

            var cam = _mainCamTrans.gameObject;
            if (cam == null)
            {
                return;
            }

            // Animations play on the helper when one exists, otherwise on the camera itself.
            var go = null != _RelativeObj ? _RelativeObj : cam;
            if (mCurCameraAni != null && UEObjectAnimation.IsAnimationPlay(go, mCurCameraAni))
            {
                if (null != _RelativeObj)
                {
                    // Rotate the helper's animated position and forward direction by RelativeP's
                    // yaw only, then offset by RelativeP's position. The camera path therefore
                    // turns with the reference object's heading but ignores its pitch and roll.
                    var pos1 = RelativeP.transform.position;
                    var pos2 = _RelativeObj.transform.position;
                    var q1 = Quaternion.identity;
                    q1.eulerAngles = new Vector3(0, RelativeP.transform.eulerAngles.y, 0);
                    pos2 = q1 * pos2;
                    var dir2 = _RelativeObj.transform.forward;
                    dir2 = q1 * dir2;
                    dir2.Normalize();
                    var pos = pos1 + pos2;
                    SetPos(pos);
                    var q2 = Quaternion.LookRotation(dir2);
                    SetDir(q2);
                }
                else
                {
                    SetPos(go.transform.position);
                    SetDir(go.transform.rotation);
                }

                ApplyCamTrans(Pos, Dir);
            }
            else
            {
                // An empty entry is dequeued but not played; once nothing is queued, Reset ends
                // the run.
                if (mQueAnimation.Count > 0)
                {
                    mCurCameraAni = mQueAnimation.Dequeue();
                    if (!string.IsNullOrEmpty(mCurCameraAni))
                    {
                        UEObjectAnimation.PlayAnimByPathName(mCurCameraAni, go, false);
                        _RelativeRot = GetAngle();
                    }
                }
                else
                {
                    Reset();
                }
            }
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            if (!BelraVexRoot.IsEditor)
                return;
            Reset();
        }

        protected void SetAnimName()
        {
            if (!BelraVexRoot.IsEditor)
                return;

            if (string.IsNullOrEmpty(_AnimName) || _AnimName == "null")
                return;

            AnimationClip clip = BelraVexRoot.ResMgr.GetObjectInResources(_AnimName) as AnimationClip;
            if (null != clip)
            {
                AnimLength = clip.length;
            }
        }

        //检查相机播完
        public bool CheckEndCamAni()
        {
            // True when no clip is current, which includes the state after Reset.
            if (string.IsNullOrEmpty(mCurCameraAni))
            {
                return true;
            }

            return false;
        }


        //播放相机动画
        public void PlayCamAnimation(List<string> lstAni)
        {
            // Null or empty lists add nothing; other lists are queued in their original order.
            if (null == lstAni || lstAni.Count <= 0)
                return;

            for (var i = 0; i < lstAni.Count; ++i)
            {
                mQueAnimation.Enqueue(lstAni[i]);
            }
        }

        public void PlayCamAnimation(string ani)
        {
            mQueAnimation.Enqueue(ani);
        }

        public virtual void SetDir(Quaternion rotation)
        {
            _quaternion = rotation;
        }

        public virtual void SetPos(Vector3 pos)
        {
            Pos = pos;
        }

        private void ApplyCamTrans(Vector3 pos, Vector3 dir)
        {
            if (_mainCamTrans != null)
            {
                _mainCamTrans.position = pos;
                _mainCamTrans.forward = dir;
            }
        }

        /// <summary>
        /// Unsigned angle between RelativeP's forward and world forward, from 0 to 180 degrees. A
        /// forward along +X gives a dot of 0 and an angle of 90. Returns 0 when RelativeP is not
        /// set.
        /// </summary>
        private float GetAngle()
        {
            var angle = 0f;
            Quaternion q1 = Quaternion.identity;
            if (null != RelativeP)
            {
                var fDotAngle = Vector3.Dot(RelativeP.transform.forward, Vector3.forward);
                angle = Mathf.Rad2Deg*Mathf.Acos(fDotAngle);
            }

            return angle;
        }
    }
}
