using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 副本信息
/// </summary>
public class InstanceInfo
{
    /// <summary>
    /// 泛光参数
    /// </summary>
    public class BloomParam
    {
        public float bloomIntensity;
        public float bloomThreshhold;
        public Color bloomThreshholdColor;
        public int bloomBlurIterations;
        public float bloomBlurSpread;
    }

    /// <summary>
    /// 副本传送点
    /// </summary>
    public class TransPoint
    {
        public int id;
        public Vector3 pos;
        public float radius;             //触发半径指定
    }

    /// <summary>
    /// 副本地图的传送点
    /// </summary>
    public class MapPoint
    {
        public int id;                              // 传送点id
        public string name;                   // 显示名称
        public Vector3 pos;                // 位置
        public string imgPath;              // 传送点图片名
        public bool showInList;            // 是否在列表显示
    }

    /// <summary>
    /// 副本ID
    /// </summary>
    public int InstID;
    /// <summary>
    /// 副本名称
    /// </summary>
    public string Name;
    /// <summary>
    /// 英文名
    /// </summary>
    public string NameEn;
    /// <summary>
    /// 对应数据集ID，对应npc行为信息表，怪物信息表，怪物出生表Sheet
    /// </summary>
    public uint DataSet;
    /// <summary>
    /// 副本需要最低等级
    /// </summary>
    public int needLv;
    /// <summary>
    /// 是否支持跨线
    /// </summary>
    public bool canswitchLine;
    /// <summary>
    /// 联赛线路
    /// </summary>
    public int leagueWarLine;
    /// <summary>
    /// 是否禁骑乘
    /// </summary>
    public bool ForbidRide;
    /// <summary>
    /// 是否无切场景载入
    /// </summary>
    public bool NoLoading;
    /// <summary>
    /// 预加载场景路径
    /// </summary>
    public string Path;
    /// <summary>
    /// 背景音乐
    /// </summary>
    public string BackMusic;

    /// <summary>
    /// 泛光效果参数
    /// </summary>
    public BloomParam bloomParam;

    /// <summary>
    /// 地图文件名
    /// </summary>
    public string mapPath;

    /// <summary>
    ///  地图的左下角坐标 
    /// </summary>
    public Vector3 coordinaterLD;

    /// <summary>
    /// 地图的右上角坐标 
    /// </summary>
    public Vector3 coordinaterRU;

    /// <summary>
    /// 地图的左上角坐标 
    /// </summary>
    public Vector3 coordinaterLU;

    /// <summary>
    /// 地图中心点坐标备份，如果配置了走配置坐标，如果没有走导出的BoundBox中心点坐标
    /// </summary>
    public Vector2 mapPos;

    /// <summary>
    /// 地图缩放倍数 
    /// </summary>
    public float mapScale;

    /// <summary>
    /// 是否在闯入副本地图显示
    /// </summary>
    public bool IsShowInMap;

    /// <summary>
    /// 地图的宽度
    /// </summary>
    public float mapWidth;

    /// <summary>
    /// 地图的长度
    /// </summary>
    public float mapHeight;

    /// <summary>
    /// 主角阴影对象是否出现
    /// </summary>
    public bool shadowEnable = true;

    /// <summary>
    /// 阴影y方向上的旋转 
    /// </summary>
    public float shadowRotationY = 45f;

    /// <summary>
    /// 主角阴影x方向上的旋转 
    /// </summary>
    public float shadowRotationX = 45f;

    /// <summary>
    /// 其它玩家是否显示名字
    /// </summary>
    public bool showPlayerName = true;

    /// <summary>
    /// 传送点集合
    /// </summary>
    public List<TransPoint> transPointList = new List<TransPoint>();
    
    /// <summary>
    /// 地图传送点集合
    /// </summary>
    public List<MapPoint> mapPointList = new List<MapPoint>();

    /// <summary>
    /// 联赛传送点
    /// </summary>
    public Vector3 leagueWarPoint = new Vector3();

	/// <summary>
	/// 挂机功能设置：副本界面的Tick开启挂机是否在本副本中生效
	/// </summary>
	public bool hangUpTickEnable = true;

	/// <summary>
	/// 挂机功能设置：在副本结算界面停留多长时间后，自动点击返回准备状态
	/// </summary>
	public uint autoClickReadyTick = 10;

	/// <summary>
	/// 挂机功能设置：在副本入口处停留多长时间后，自动使用传送符
	/// </summary>
	public uint autoInTick = 5;

	/// <summary>
	/// 挂机功能设置：自动使用传送符之后停留多长时间后，直接点击进入
	/// </summary>
	public uint clickInTick = 20;	

    /// <summary>
    /// 查找最近的传送点
    /// </summary>
    /// <param name="desPos">寻找点</param>
    /// <returns></returns>
    public TransPoint FindNearestTransPos(Vector3 desPos)
    {
        // An empty list gives null instead of a point.
        if (transPointList.Count < 1)
            return null;

        // Starting at float.MaxValue guarantees that the first point is taken whenever the list is
        // not empty.
        float minDist = float.MaxValue;
        TransPoint tpOut = null;
        for (int i = 0; i < transPointList.Count; i++)
        {
            float tmpDist = BelraVex.UEMathUtil.MagnitudeH(desPos - transPointList[i].pos);
            // The comparison is strict, so when two points are equally near, the earlier one in
            // the list is kept.
            if (tmpDist < minDist)
            {
                minDist = tmpDist;
                tpOut = transPointList[i];
            }
        }
        return tpOut;
    }

    /// <summary>
    /// 地图左下角坐标和右上角坐标的切线是否空间在XZ平面上与X轴平行（主要用途：只有地图中心坐标是写在xml表里的时候就不确定地图是X轴丢失还是Z轴丢失）
    /// </summary>
    /// <returns></returns>
    public bool isMapLengthXAxis()
    {
        //地图左下角坐标和右上角坐标的切线是否空间在XZ平面上与X轴平行。true:在XZ平面上平行与X轴 false:在XZ平面与X轴垂直且平行于Z轴
        if (this.coordinaterRU.z == this.coordinaterLU.z)//设定地图左下角坐标为(0,0,0),若地图右上角坐标(20,0,10)，则在XZ平面上与X轴平行
        {
            return true;
        }
        else if (this.coordinaterRU.x == this.coordinaterLU.x)//设定地图左下角坐标为(0,0,0),若地图右上角坐标(10,0,20)，则地图左下角坐标和右上角坐标的切线是与Z轴平行
        {
            return false;
        }
        // False is returned both for the Z-axis case and when neither coordinate matches, so
        // callers cannot tell these two cases apart.
        return false;
    }
}
