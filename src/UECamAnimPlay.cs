/*
 * Describes one camera animation by path name and drives it on a game object chosen by whether a
 * relative object is set. With no relative object the animation plays on the main camera itself,
 * and its pose is read back directly. With one, it plays on the camera's entity-relative object.
 * Its pose is then turned by the target's yaw, offset from the target's position and passed
 * through a collision trace.
 */
using System;
using UnityEngine;
using BelraVex;

public class UECamAnimPlay
{
    public string AnimPathName;
    public UEObject RelativeObject;
    public bool ShowCoverDlg;
    public bool HideElsePlayer;

    public UECamAnimPlay()
    {
    }

    /// <summary>
    /// Clears only the path and relative object; ShowCoverDlg and HideElsePlayer keep their values.
    /// </summary>
    public void Reset()
    {
        AnimPathName = string.Empty;
        RelativeObject = null;
    }

    // 根据是否有跟随目标，获得播放作用的游戏对象
    private GameObject GetCamAnimPlayObj()
    {
        GameObject animobj = null;
        if (null != RelativeObject)
        {
            // RelativeObject only selects which object animates; it is not passed to the animation
            // call.
            animobj = (null != UEGlobal.GetCamera()) ? UEGlobal.GetCamera().GetEntityRelativeObj() : null;
        }
        else
        {
            animobj = (null != UEGlobal.GetCamera()) ? UEGlobal.GetCamera().CameraMain : null;
        }
        return animobj;
    }

    public void PlayAnim(bool restart = false)
    {
        GameObject animPlayObj = GetCamAnimPlayObj();
        if (!string.IsNullOrEmpty(AnimPathName))
        {
            UEObjectAnimation.PlayAnimByPathName(AnimPathName, animPlayObj, restart);
        }
    }

    public void StopAnim()
    {
        GameObject animPlayObj = GetCamAnimPlayObj();
        if (!string.IsNullOrEmpty(AnimPathName))
        {
            UEObjectAnimation.StopAnimByPathName(AnimPathName, animPlayObj);
        }
    }

    public bool IsAnimPlaying()
    {
        GameObject animPlayObj = GetCamAnimPlayObj();
        return UEObjectAnimation.IsAnimationPlay(animPlayObj, AnimPathName);
    }

    // 根据动画和当前场景获得相机的位置和方向
    public void GetCamPosDir(ref Vector3 pos, ref Vector3 dir)
    {
        // 动画已经停止
        if (!IsAnimPlaying())
        {
            // pos and dir are left as the caller passed them.
            return;
        }

        // 相机动画跟绕着固定的位置转，相对对象就是跟随物体
        if (null == RelativeObject)
        {
            GameObject campos = UEGlobal.GetCamera().CameraMain;
            if (campos)
            {
                pos = campos.transform.position;
                dir = campos.transform.rotation * Vector3.forward;
            }
        }
        else
        {
            // 相机做位移动画，还会处理碰撞
            GameObject game_obj = GetCamAnimPlayObj();
            if (null != game_obj)
            {
                Vector3 p = RelativeObject.GetPos();
                Vector3 pos_cam = game_obj.transform.position;
                // 由ue，只取物体的yaw
                Quaternion rot = Quaternion.identity;
                rot.eulerAngles = new Vector3(0, RelativeObject.ObjTransform.eulerAngles.y, 0);

                // Example: target yaw 90 and animated offset (0,0,-5) give (-5,0,0); with the
                // target at (10,0,0), posDest starts at (5,0,0) before the trace.
                pos_cam = rot * pos_cam;
                Vector3 dir_cam = game_obj.transform.forward;
                dir_cam = rot * dir_cam;
                dir_cam.Normalize();

                // 碰撞器范围
                Vector3 posDest = p + pos_cam;
                // The trace runs from the target along the rotated offset, and posDest is passed
                // by ref so the trace can replace the unobstructed point.
                UECollision.AnimCameraTrace(p, pos_cam, ref posDest);

                pos = posDest;
                // Rebuilding the direction through LookRotation gives back the normalized dir_cam.
                dir = (Quaternion.LookRotation(dir_cam)) * Vector3.forward;
            }
        }
    }
}
