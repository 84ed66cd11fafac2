/*
 * Shakes the camera once when the action triggers, if the bar allows it, and sends a zero shake
 * when the action is destroyed.
 */
namespace BelraVex
{
    public class UECameraShakeAction : UEActionBase
    {
        public UECameraShakeAction()
            : base(UEActionType.CameraShake)
        {
        }
        internal override bool BeginAction()
        {
            if(!base.BeginAction())
                return false;
            UEActionCameraShakeData cameraShakeData = GetData<UEActionCameraShakeData>();
            // When shaking is off or data is missing, the action stays enabled; it is disabled
            // only after a shake is issued.
            if (ActionBar.Param.shakecamera && cameraShakeData != null)
            {
                BelraVexRoot.UECamera.CameraShake((uint)cameraShakeData.Period, cameraShakeData.OneSide, cameraShakeData.WeakValue);
                Enable = false;
            }
            return true;
        }

        internal override void OnDestroy()
        {
            base.OnDestroy();
            if (BelraVexRoot.UECamera != null)
            {
                BelraVexRoot.UECamera.CameraShake(0u,UnityEngine.Vector3.zero, UnityEngine.Vector3.zero);
            }
        }
    }
}
