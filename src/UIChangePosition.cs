/*
 * Moves target between fromPostion and toPostion by linear interpolation on the base class's t. It
 * uses local or world space as isLocal says, and only logs a warning when target is null.
 */
using UnityEngine;

/// <summary>
/// 改变位置 项
/// </summary>
public class UIChangePosition : UIChangeBase
{
    public Vector3 fromPostion;

    public Vector3 toPostion;

    public bool isLocal = true;

    public override void ChangeTarget(float t)
    {
        if (target != null)
        {
            if (isLocal)
            {
                target.localPosition = Vector3.Lerp(fromPostion, toPostion, t);
            }
            else
            {
                target.position = Vector3.Lerp(fromPostion, toPostion, t);
            }
        }
        else
        {
            BelraVex.UELogMan.LogWarning("target is null !", BelraVex.LoggerFile.LF_DEFAULT);
        }
    }
}
