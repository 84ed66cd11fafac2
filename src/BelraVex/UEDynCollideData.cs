/*
 * A UECollide that differs only by its DYN_CONVEX_DATA node type.
 */
using UnityEngine;
namespace BelraVex
{
    /// <summary>
    /// 动态碰撞数据
    /// </summary>
    public class UEDynCollideData : UECollide{
		public UEDynCollideData()
            :base(TERRAINDATA_TYPE.DYN_CONVEX_DATA)
        {
        }

    }
}
