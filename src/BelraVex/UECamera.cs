/*
 * Builds and drives the game camera: a root object that survives scene loads, with a child Camera
 * and AudioListener, plus an optional helper object for animations. Enter makes this camera the
 * only active MainCamera-tagged one and notifies attached camera components; Leave blanks the
 * culling mask and tears everything down. Visibility tests project world points to viewport space
 * and classify them against the six frustum sides with bit flags. Shaking goes through a
 * UECameraShakeComponent created on first use. In the editor no camera is built, and the scene's
 * Camera.main is taken over on Enter.
 */
using System;
using UnityEngine;

namespace BelraVex
{
    public class UECamera : UEComponentOperation
    {
        /// <summary>
        /// Bit flags for ClipWorldPos. A point sets at most one flag per axis, so values combine
        /// with OR; for example, LEFT|TOP is 5.
        /// </summary>
        const int CLIP_NONE = 0;

        const int CLIP_LEFT = 1;
        const int CLIP_RIGHT = 2;

        const int CLIP_TOP = 4;
        const int CLIP_BOTTOM = 8;

        const int CLIP_FAR = 16;
        const int CLIP_NEAR = 32;

        private UnityEngine.Camera mCamera = null;
        private GameObject mMainObj = null;
        private UECameraShakeComponent _ShakeComp = null;

        private GameObject mEntityRelativeObj = null;

        public UECamera()
        {
            CreateMainCamera();
        }

        public GameObject CameraMain
        {
            get { return mMainObj; }
        }

        public Camera Camera
        {
            get { return mCamera; }
            set { mCamera = value; }
        }

        public Vector3 MainPosition
        {
            get { return mMainObj.transform.position; }
            set { mMainObj.transform.position = value; }
        }

        public Vector3 Position
        {
            // Position reads as zero and ignores writes while no camera exists, unlike the other
            // accessors, which need mCamera set.
            get { return null == mCamera ? Vector3.zero : mCamera.transform.position; }
            set { if (null != mCamera) { mCamera.transform.position = value; } }
        }

        public float Fov
        {
            get { return mCamera.fieldOfView; }
            set { mCamera.fieldOfView = value; }
        }

        public float Near
        {
            get { return mCamera.nearClipPlane; }
            set { mCamera.nearClipPlane = value; }
        }

        public float Far
        {
            get { return mCamera.farClipPlane; }
            set { mCamera.farClipPlane = value; }
        }

        public UECameraShakeComponent ShakeComp
        {
            get { return _ShakeComp; }
        }

        public void Enter()
        {
            // In the editor, the existing main camera is adopted and components are not notified.
            if (BelraVexRoot.IsEditor)
            {
                mCamera = UnityEngine.Camera.main;
                return;
            }

            GameObject[] mainCameras = GameObject.FindGameObjectsWithTag("MainCamera");
            if (mainCameras == null) return;
            for (int i = 0; i < mainCameras.Length; ++i)
            {
                // Every other object tagged MainCamera is deactivated, leaving ours the only
                // active one.
                if (mainCameras[i].GetComponent<UnityEngine.Camera>() != mCamera)
                {
                    mainCameras[i].SetActive(false);
                }
            }

            for (int i = 0; i < mListComponent.Count; ++i)
            {
                UECameraComponent com = mListComponent[i] as UECameraComponent;
                com.EnterScene();
            }
        }

        public void Leave()
        {
            // A culling mask of 0 renders no layers before the objects are destroyed.
            mCamera.cullingMask = 0;

            OnDestroy();
        }

        public bool IsPosVisible(Vector3 pos)
        {
            // A point is visible only when it is inside all six planes; ~0 AND the mask is just
            // the mask.
            int sideMark = ~0;
            sideMark &= ClipWorldPos(pos);
            if (sideMark == CLIP_NONE)
            {
                return true;
            }
            return false;
        }

        public bool IsPosZVisible(Vector3 pos)
        {
            // Checks viewport y only, strictly between 0 and 1; x and depth are not tested.
            Vector3 pt = WorldToViewportPoint(pos);
            if (pt.y > 0.0f && pt.y < 1.0f)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks the eight corners, changing one coordinate per step, and ANDs their outside flags.
        /// It returns true as soon as no single side has all corners so far beyond it, so a box can
        /// pass while every corner is off screen. Example: first corner LEFT (1), second RIGHT (2);
        /// 1 &amp; 2 = 0, so the box counts as visible. It returns false only when all eight
        /// corners share a side.
        /// </summary>
        public bool IsAABBVisible(AABB aabb)
        {
            if (UEMathUtil.IsAABBInvalide(aabb))
            {
                return false;
            }
            int sideMark = ~0;
            Vector3 pos = aabb.Mins;
            sideMark &= ClipWorldPos(pos);
            if (sideMark == CLIP_NONE)
            {
                return true;
            }
            pos.z = aabb.Maxs.z;
            sideMark &= ClipWorldPos(pos);
            if (sideMark == CLIP_NONE)
            {
                return true;
            }
            pos.y = aabb.Maxs.y;
            sideMark &= ClipWorldPos(pos);
            if (sideMark == CLIP_NONE)
            {
                return true;
            }
            pos.z = aabb.Mins.z;
            sideMark &= ClipWorldPos(pos);
            if (sideMark == CLIP_NONE)
            {
                return true;
            }
            pos.x = aabb.Maxs.x;
            sideMark &= ClipWorldPos(pos);
            if (sideMark == CLIP_NONE)
            {
                return true;
            }
            pos.z = aabb.Maxs.z;
            sideMark &= ClipWorldPos(pos);
            if (sideMark == CLIP_NONE)
            {
                return true;
            }
            pos.y = aabb.Mins.y;
            sideMark &= ClipWorldPos(pos);
            if (sideMark == CLIP_NONE)
            {
                return true;
            }
            pos.z = aabb.Mins.z;
            sideMark &= ClipWorldPos(pos);
            if (sideMark == CLIP_NONE)
            {
                return true;
            }
            return false;
        }

        public Vector3 WorldToViewportPoint(Vector3 point)
        {
            return mCamera.WorldToViewportPoint(point);
        }


        /// <summary>
        /// Created lazily and kept across scene loads; OnLeaveScene strips its Animation, and
        /// Destroy removes it.
        /// </summary>
        public GameObject GetEntityRelativeObj()
        {
            if (null == mEntityRelativeObj)
            {
                mEntityRelativeObj = UEGameObjectUtil.NewGameObject("cam_anim_relative_obj");
                GameObject.DontDestroyOnLoad(mEntityRelativeObj);
            }
            return mEntityRelativeObj;
        }

        /// <summary>
        /// time, oneside, weakvalue and loop go straight into a UECameraShakeParam. The component
        /// is looked up or added once, and its Owner is set to this camera, which its UECamera
        /// property reads. With bshake false, the component is only switched off.
        /// </summary>
        public void CameraShake(UInt32 time, Vector3 oneside, Vector3 weakvalue, bool loop = false, bool bshake = true)
        {
            if (_ShakeComp == null)
            {
                _ShakeComp = GetComponent<UECameraShakeComponent>();
                if (_ShakeComp == null)
                {
                    _ShakeComp = AddComponent<UECameraShakeComponent>();
                }
                _ShakeComp.Owner = this;
            }

            if (bshake)
            {
                UECameraShakeParam param;
                param = new UECameraShakeParam();
                param.Time = time;
                param.OneSize = oneside;
                param.WeakValue = weakvalue;
                param.Loop = loop;
                _ShakeComp.BeginShake(param);
            }
            else
            {
                _ShakeComp.Enable = false;
            }
        }

        public void LookAt(Vector3 pos, Vector3 up)
        {
            mCamera.transform.LookAt(pos, up);
        }


        /// <summary>
        /// Viewport z is the distance in world units in front of the camera and is compared to the
        /// clip planes. Example with Near 0.1 and Far 3000: a point at viewport (-0.2, 1.3, 5000)
        /// gets LEFT|TOP|FAR = 21.
        /// </summary>
        private int ClipWorldPos(Vector3 pos)
        {
            int sideMark = CLIP_NONE;
            Vector3 pt = WorldToViewportPoint(pos);
            if (pt.x < 0.0f)
            {
                sideMark |= CLIP_LEFT;
            }
            else if (pt.x > 1.0f)
            {
                sideMark |= CLIP_RIGHT;
            }
            if (pt.y < 0.0f)
            {
                sideMark |= CLIP_BOTTOM;
            }
            else if (pt.y > 1.0f)
            {
                sideMark |= CLIP_TOP;
            }
            if (pt.z < Near)
            {
                sideMark |= CLIP_NEAR;
            }
            else if (pt.z > Far)
            {
                sideMark |= CLIP_FAR;
            }
            return sideMark;
        }

        private void CreateMainCamera()
        {
            if (null == mMainObj)
            {
                mMainObj = UEGameObjectUtil.NewGameObject("MainCamera");
                GameObject.DontDestroyOnLoad(mMainObj);
            }

            // In the editor only the root is made, and mCamera stays null until Enter.
            if (BelraVexRoot.IsEditor) return;

            GameObject tempCameraObj = UEGameObjectUtil.NewGameObject("camera");
            mCamera = tempCameraObj.AddComponent<UnityEngine.Camera>();
            mCamera.tag = "MainCamera";

            // An AudioListener is added only if the object lacks one.
            UnityEngine.AudioListener al = tempCameraObj.GetComponent<UnityEngine.AudioListener>();
            if (null == al)
            {
                tempCameraObj.AddComponent<UnityEngine.AudioListener>();
            }

            mCamera.depth = -1.0f;
            // The camera is a child of the root, so moving MainPosition carries it along.
            tempCameraObj.transform.parent = mMainObj.transform;

            mCamera.nearClipPlane = 0.1f;
            mCamera.farClipPlane = 3000;
            mCamera.fieldOfView = 50;

            ResetCamLayers();

            // Clears to black with zero alpha.
            mCamera.clearFlags = CameraClearFlags.SolidColor;
            Color cc = Color.black;
            cc.a = 0.0f;
            mCamera.backgroundColor = cc;

            SetCullingDistance();
        }

        private void SetCullingDistance()
        {
            if (mCamera != null)
            {
            }

        }


        /// <summary>
        /// Renders every layer except 7, 16 to 20, 28 and 31; the mask is built from those bits and
        /// then inverted.
        /// </summary>
        public void ResetCamLayers()
        {
            if (mCamera != null)
            {
                int value = 0;
                value |= 1 << 28;
                value |= 1 << 16;
                value |= 1 << 17;
                value |= 1 << 18;
                value |= 1 << 19;
                value |= 1 << 20;
                value |= 1 << 31;
                value |= 1 << 7;
                mCamera.cullingMask = ~value;


            }
        }

        /// <summary>
        /// Replaces the mask so that only layers 26, 27 and 29 render; ResetCamLayers sets the
        /// usual mask back.
        /// </summary>
        public void OnlyLookTerAndBlds()
        {
            if (mCamera != null)
            {
                int value = 0;
                value |= 1 << 26;
                value |= 1 << 27;
                value |= 1 << 29;
                mCamera.cullingMask = value;
            }
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            Destroy();
        }

        public void Destroy()
        {
            if (null != mMainObj)
            {
                UEGameObjectUtil.Destroy(mMainObj, false);
            }

            if (null != mEntityRelativeObj)
            {
                UEGameObjectUtil.Destroy(mEntityRelativeObj, false);
            }

            _ShakeComp = null;
        }

        /// <summary>
        /// Removes Animation components from both objects but keeps the objects for the next scene.
        /// </summary>
        public void OnLeaveScene()
        {
            if (null != mMainObj)
            {
                UnityEngine.Animation anim = mMainObj.GetComponent<UnityEngine.Animation>();
                if (null != anim)
                {
                    UEGameObjectUtil.Destroy(anim, false);
                }
            }

            if (null != mEntityRelativeObj)
            {
                UnityEngine.Animation anim = mEntityRelativeObj.GetComponent<UnityEngine.Animation>();
                if (null != anim)
                {
                    UEGameObjectUtil.Destroy(anim, false);
                }
            }
        }
    }
}
