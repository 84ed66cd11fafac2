/*
 * Three public integer limits with no logic, each zero until a caller assigns it.
 */
using UnityEngine;

public class LowLevelSetting
{
    public int maxShowEffectPlayerNum;              //玩家最大显示数量(会查看特效情况)
    public int maxShowSubObjPlayerNum;              //玩家最大显示数量(不会查看情况)
    public int playerEffectCheckPeriod;             //计算特效显示周期的tick数
}
