using UnityEngine;

/// <summary>
/// 说明 : 坐骑各个状态
/// </summary>
//坐骑各个状态
public class WingCell
{
    //需要添加的数据
    public WING_STATE state;
    public int wingID;
    public string name;
    public bool isActive;
    public bool isTimeActive;

    public WingCell()
    {
        isTimeActive = false;
    }
}
