using UnityEngine;

namespace BelraVex
{
	public partial class UEBlockCacheData
	{
		/// <summary>
		/// 通过顶点索引获取顶点位置
		/// The lattice is (grid+1) vertices a row, rows counted from the block's top edge (yMax)
		/// downward as in GetVertIndexInBlock, so index 19 with grid 16, grid size 2 and a rect
		/// from (0,0) to (32,32) is (4, height, 30). False for an index outside the block.
		/// </summary>
		public bool GetPosByIndex(int vertindex, ref Vector3 vpos)
		{
			if (!IsVertIndexValid(vertindex))
			{
				return false;
			}
			int row = vertindex / (mBlockGrid + 1);
			int col = vertindex % (mBlockGrid + 1);
			vpos.x = mBlockRect.xMin + col * mGridSize;
			vpos.y = mHeightData[vertindex];
			vpos.z = mBlockRect.yMax - row * mGridSize;
			return true;
		}

		/// <summary>
		/// 获取地形位置上的顶点
		/// The lattice vertex at the terrain position (pos.x = x, pos.y = z): its index in the
		/// block and its position. False if pos is not on a vertex of this block.
		/// </summary>
		public bool GetVertPos(Vector2 pos, ref int vertindex, ref Vector3 vpos)
		{
			int index = GetVertIndexInBlock(pos.x, pos.y);
			if (!GetPosByIndex(index, ref vpos))
			{
				return false;
			}
			vertindex = index;
			return true;
		}
	}
}
