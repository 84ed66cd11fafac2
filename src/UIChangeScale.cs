/*
 * Lerps target's localScale from fromScale to toScale as the base class advances t.
 */
using UnityEngine;

/// <summary>
/// 此为改变缩放类
/// </summary>
public class UIChangeScale : UIChangeBase
{
    public Vector3 fromScale = Vector3.one;
    public Vector3 toScale = Vector3.one;

    public override void ChangeTarget(float t)
    {
        target.localScale = Vector3.Lerp(fromScale, toScale, t);
    }

}
