/*
 * Holds sneak data for an object: a flag, current and target transparency, and a counter with
 * period twice UECommon.TIME_MS_PER_SECOND, reset on construction.
 */
using UnityEngine;
using UEObjectDef;
using BelraVex;

namespace UEObjectDef
{
/// <summary>
/// 隐身相关
/// </summary>
public class ObjSneakInfo
{
    public ObjSneakInfo()
    {
        CntSneak = new UECounter();
        CntSneak.period = UECommon.TIME_MS_PER_SECOND * 2;
        CntSneak.Reset(false);
    }

    public bool Sneak;              // 是否潜行
    public float CurTrans;          // 当前透明度
    public float DestTrans;         // 目标透明度
    public UECounter CntSneak;  // 计时器
}

}
