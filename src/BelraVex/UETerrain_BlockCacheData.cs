/*
 * Keeps one terrain block as a grid of vertex heights, filled by Init and SetHeight or read from a
 * mesh by SetMeshFilter, together with a bounding box that grows as vertices are added. The
 * editing calls SetVertPos, UpdateMesh and RecalocUV keep heights, mesh vertices, the parent's
 * collision height map and terrain-wide UVs in step. Ray tests use the parent's shared trace
 * record. RayTraceInGridArea has InitGrid2DDA clip the ray to the block box and set up a 2D cell
 * walk. It then tests each visited cell's two triangles in RayTraceInGrid, which writes the hit
 * fraction and normal back to that record.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
	/// <summary>
	/// 场景顶点网格数据点
	/// </summary>
	public class VertTerrain
	{
		public Vector3 Pos;
		public Vector3 Normal;
	}
	/// <summary>
	/// 地图高度碰撞数据
	/// </summary>
	public partial class UEBlockCacheData
	{
		#region protected 成员变量
		protected MeshFilter mMeshFilter = null;
		protected Vector3[] mPos = null;
		/// <summary>
		/// The array holds one height per grid vertex in row-major order. Row 0 lies along the
		/// block's maximum z edge, as GetVertIndexInBlock shows.
		/// </summary>
		protected float[] mHeightData = null;
		/// <summary>
		/// The box around the block's vertices, used by InitGrid2DDA to clip rays. The code here
		/// only ever enlarges it.
		/// </summary>
		protected AABB mAABB = null;
		protected float mGridSize;
		protected int mBlockGrid;
		protected Rect mBlockRect = new Rect();
		protected int mIndex;
		protected UETerrain mParent = null;
		/// <summary>
		/// Holds the cell-walk state that InitGrid2DDA writes and RayTraceInGridArea reads.
		/// </summary>
		protected UETwoDDDA _Grid2DDA = new UETwoDDDA();
		protected UETerrainRaytrace _RayTraceInfo = new UETerrainRaytrace();
		protected float _InvBlockSize;
		#endregion
		/// <summary>
		/// 构建函数
		/// </summary>
		/// <param name="index">区块索引</param>
		/// <param name="parent">父亲</param>
		public UEBlockCacheData(int index, UETerrain parent)
		{
			mIndex = index;
			mParent = parent;
			// The trace record is the parent's own object, so the ray set up there and the hit
			// fraction and normal written here are shared. The parent must not be null.
			_RayTraceInfo = parent.TerrainRayTrace;
		}
		/// <summary>
		/// 获得区块索引
		/// </summary>
		public int Index
		{
			get { return mIndex; }
		}
		/// <summary>
		/// 获得顶点网格大小
		/// </summary>
		public float GridSize
		{
			get { return mGridSize; }
		}
		/// <summary>
		/// 获得顶点网格
		/// </summary>
		public int BlockGrid
		{
			get { return mBlockGrid; }
		}
		/// <summary>
		/// 获得区块大小
		/// </summary>
		public Rect BlockRect
		{
			get { return mBlockRect; }
		}
		/// <summary>
		/// 获得高度数据
		/// </summary>
		public float[] HeightData
		{
			get { return mHeightData; }
		}
		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="gridsize">网格</param>
		/// <param name="blockgrid">块数</param>
		/// <param name="blockrect">网格矩形</param>
		public void Init(float gridsize, int blockgrid, Rect blockrect)
		{
			mGridSize = gridsize;
			mBlockGrid = blockgrid;
			mBlockRect = blockrect;
			// B cells per side need B+1 vertices per side; for example, blockgrid 16 gives 17*17 =
			// 289 heights. The box starts flat at y 0 over the block rect, and SetHeight grows it.
			mHeightData = new float[(mBlockGrid + 1) * (mBlockGrid + 1)];
			mAABB = new AABB(new Vector3(mBlockRect.xMin, 0.0f, mBlockRect.yMin), new Vector3(mBlockRect.xMax, 0.0f, mBlockRect.yMax));
			// Converts world distances into cell units, for both the ray walk and the triangle
			// epsilon.
			_InvBlockSize = 1.0f / mGridSize;
		}
		/// <summary>
		/// 设置高度
		/// </summary>
		/// <param name="vertindex"></param>
		/// <param name="pos"></param>
		public void SetHeight(int vertindex, Vector3 pos)
		{
			mHeightData[vertindex] = pos.y;
			mAABB.AddVertex(pos);
		}
		/// <summary>
		/// 顶点索引检测
		/// </summary>
		/// <param name="vertindex"></param>
		/// <returns></returns>
		public bool IsVertIndexValid(int vertindex)
		{
			if (null == mHeightData)
			{
				return false;
			}
			// Before Init or SetMeshFilter allocates heights, every index counts as invalid.
			if (vertindex < 0 || vertindex >= mHeightData.Length)
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// 检测Block是否包含该点
		/// </summary>
		/// <param name="x"></param>
		/// <param name="z"></param>
		/// <returns></returns>
		public bool IsInBlock(float x, float z)
		{
			// Edges are inclusive, so a point on a shared border counts as inside both
			// neighbouring blocks.
			if (mBlockRect.xMin <= x && mBlockRect.xMax >= x && mBlockRect.yMin <= z && mBlockRect.yMax >= z)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// 通过区块碰撞索引值来获取顶点的值
		/// </summary>
		/// <param name="vertindex"></param>
		/// <param name="vpos"></param>
		/// <returns></returns>
		public bool GetVertPosByIndex(int vertindex, ref Vector3 vpos)
		{
			if (!IsVertIndexValid(vertindex))
			{
				return false;
			}

			if (!GetPosByIndex(vertindex, ref vpos))
			{
				return false;
			}
			return true;
		}
		/// <summary>
		/// 获得顶点索引值
		/// </summary>
		/// <param name="vx"></param>
		/// <param name="vz"></param>
		/// <returns></returns>
		public int GetVertIndexInBlock(float vx, float vz)
		{
			int ivx = Mathf.FloorToInt(vx);
			// Only coordinates lying on grid lines have a vertex. The grid size cast to int is the
			// divisor here, so it must be at least 1. For example, with gridSize 2, xMin 0, yMax
			// 32 and blockgrid 16, the point (4,30) gives column 2 and row (32-30)/2 = 1, so index
			// 1*17+2 = 19. A coordinate of 3 returns -1.
			if (ivx % (int)mGridSize != 0)
			{
				return -1;
			}
			int ivz = Mathf.FloorToInt(vz);
			if (ivz % (int)mGridSize != 0)
			{
				return -1;
			}

			int x = Mathf.FloorToInt((Mathf.Abs(vx - mBlockRect.xMin) / mGridSize));
			int y = Mathf.FloorToInt((Mathf.Abs(mBlockRect.yMax - vz) / mGridSize));

			return Mathf.FloorToInt((y * (mBlockGrid + 1) + x));
		}
		/// <summary>
		/// 获得meshfilter
		/// </summary>
		/// <returns></returns>
		public MeshFilter GetMeshFilter()
		{
			return mMeshFilter;
		}
		/// <summary>
		/// 设置mesh
		/// </summary>
		/// <param name="mf"></param>
		/// <param name="offset"></param>
		public void SetMeshFilter(MeshFilter mf, float offset = 0.0f)
		{
			if (null == mf)
			{
				return;
			}
			mMeshFilter = mf;			
			// Heights are the mesh vertex y values plus offset. mPos is the vertex array Unity
			// returns as a copy, so edits to it reach the mesh only through UpdateMesh.
			mPos = mf.sharedMesh.vertices;
			mHeightData = new float[mPos.Length];
			for (int i = 0; i < mPos.Length; i++)
			{
				mHeightData[i] = mPos[i].y + offset;
			}
			mAABB = new AABB(mf.sharedMesh.bounds.min, mf.sharedMesh.bounds.max);
		}
		/// <summary>
		/// 克隆数据
		/// </summary>
		/// <param name="data"></param>
		/// <param name="offset"></param>
		public void Clone(UEBlockCacheData data, float offset)
		{
			// mAABB must already exist, since it is cleared here. Positions and heights are copied
			// shifted by offset, and the box is rebuilt from the shifted positions. The mesh
			// filter is not copied.
			mAABB.Clear();
			mPos = new Vector3[data.mPos.Length];
			int index = 0;
			foreach (Vector3 pos in data.mPos)
			{
				mPos[index] = new Vector3(pos.x, pos.y + offset, pos.z);
				mAABB.AddVertex(mPos[index]);
				++index;
			}
			mHeightData = new float[data.mHeightData.Length];
			index = 0;
			foreach (float height in data.mHeightData)
			{
				mHeightData[index] = data.mHeightData[index] + offset;
				++index;
			}
			mGridSize = data.mGridSize;
			mBlockGrid = data.mBlockGrid;
			mBlockRect = data.mBlockRect;
		}
		/// <summary>
		/// 重新计算光照贴纸
		/// </summary>
		/// <param name="lmpindex"></param>
		/// <param name="lmpoffset"></param>
		public void ReCalocLightMapUV(int lmpindex, Vector4 lmpoffset)
		{
			//这里将寻找光照明UV
			Vector2[] lmpUv = mMeshFilter.sharedMesh.uv2;
			// uv2 ends up holding the primary UV set. The renderer then receives the lightmap
			// index and its tiling offset.
			lmpUv = mMeshFilter.sharedMesh.uv;
			mMeshFilter.sharedMesh.uv2 = lmpUv;
			mMeshFilter.gameObject.GetComponent<MeshRenderer>().renderer.lightmapIndex = lmpindex;
			mMeshFilter.gameObject.GetComponent<MeshRenderer>().renderer.lightmapTilingOffset = lmpoffset;
		}
		/// <summary>
		/// 通过向量获取顶点索引和顶点法线
		/// </summary>
		/// <param name="x"></param>
		/// <param name="z"></param>
		/// <param name="vertindex"></param>
		/// <param name="nor"></param>
		/// <returns></returns>
		public bool GetVertNorByPos(float x, float z, ref int vertindex, ref Vector3 nor)
		{
			// vertindex is written even when false is returned, for example -1 for a position off
			// the grid. Normals come from the mesh, so SetMeshFilter must have run first.
			vertindex = GetVertIndexInBlock(x, z);
			if (!IsVertIndexValid(vertindex))
			{
				return false;
			}
			if (null != mMeshFilter)
			{
				nor = mMeshFilter.sharedMesh.normals[vertindex];
				return true;
			}
			return false;
		}
		/// <summary>
		/// 设置顶点位置
		/// </summary>
		/// <param name="vertindex"></param>
		/// <param name="pos"></param>
		public void SetVertPos(int vertindex, Vector3 pos)
		{
			if (!IsVertIndexValid(vertindex))
			{
				return;
			}
			// The box only grows here, so lowering a vertex keeps the old extent. The mesh keeps
			// its old vertices until UpdateMesh runs.
			mHeightData[vertindex] = pos.y;
			if (null != mPos)
			{
				mPos[vertindex] = pos;
			}
			mAABB.AddVertex(pos);
			//这里要将场景中的碰撞高度设置
			mParent.CollideHMap.SetPosHeight(pos);
		}
		/// <summary>
		/// 清除顶点Tag，导致寻路不能检测
		/// </summary>
		/// <param name="nonavmesh"></param>
		/// <param name="nonavstr"></param>
		public void SetMeshFilterNoNavMesh(bool nonavmesh, string nonavstr)
		{
			if (null != mMeshFilter)
			{
				// Tag and active state change together; passing true deactivates the object.
				mMeshFilter.gameObject.tag = nonavstr;
				mMeshFilter.gameObject.SetActive(!nonavmesh);
			}
		}
		/// <summary>
		/// 更新网格
		/// </summary>
		public void UpdateMesh()
		{
			if (null != mMeshFilter)
			{
				// Pushes the edits made by SetVertPos into the shared mesh and refits its bounds.
				mMeshFilter.sharedMesh.vertices = mPos;
				mMeshFilter.sharedMesh.RecalculateBounds();
			}
		}
		/// <summary>
		/// 重新计算新的UV
		/// </summary>
		public void RecalocUV()
		{
			if (null == mMeshFilter)
			{
				return;
			}
			Vector2 mOffset = mParent.GetBlockOffset(mIndex);
			Vector2[] newUVs = mMeshFilter.sharedMesh.uv;
			// UVs span the whole terrain rect, not just this block: u = |x - xMin| / width and v =
			// |z - yMin| / height. For example, xMin 0 and width 256 put x 64 at u 0.25. Vertices
			// whose position lookup fails keep their old UV.
			for (int i = 0; i < mBlockGrid + 1; i++)
			{
				for (int j = 0; j < mBlockGrid + 1; j++)
				{
					int tempIndex = j + i * (mBlockGrid + 1);
					if (tempIndex < 0 || tempIndex >= newUVs.Length)
					{
						continue;
					}
					Vector3 tempPos = Vector3.zero;
					if (GetVertPosByIndex(tempIndex, ref tempPos))
					{
						float tempz = Mathf.Abs(tempPos.z - mParent.TerrainRect.yMin);
						float tempx = Mathf.Abs(tempPos.x - mParent.TerrainRect.xMin);
						newUVs[tempIndex].x = tempx / mParent.TerrainRect.width;
						newUVs[tempIndex].y = tempz / mParent.TerrainRect.height;
					}
				}
			}
			mMeshFilter.sharedMesh.uv = newUVs;
		}
		/// <summary>
		/// 获得区块顶点的位置索引
		/// </summary>
		/// <returns></returns>
		public List<int> GetBorderVertIndexList()
		{
			// Collects the outer ring of vertex indices: the first and last rows, then the first
			// and last columns, with Contains dropping repeated corners. For blockgrid 2 the
			// result is 0, 6, 1, 7, 2, 8, 3, 5, which is every vertex except 4.
			List<int> lstIndex = new List<int>();
			float ibx = mBlockGrid;
			float ibz = mBlockGrid;
			for (int px = 0; px < ibx + 1.0f; px++)
			{
				lstIndex.Add(Mathf.FloorToInt(px));
				int index = Mathf.FloorToInt((ibz * (ibx + 1.0f) + px));
				if (!lstIndex.Contains(index))
				{
					lstIndex.Add(index);
				}
			}
			for (int px = 0; px < ibz + 1.0f; px++)
			{
				int index = Mathf.FloorToInt((px * (ibx + 1.0f)));
				if (!lstIndex.Contains(index))
				{
					lstIndex.Add(index);
				}
				index = Mathf.FloorToInt((px * (ibx + 1.0f) + ibx));
				if (!lstIndex.Contains(index))
				{
					lstIndex.Add(index);
				}
			}
			return lstIndex;
		}
		/// <summary>
		/// 2DDDA射线检测
		/// </summary>
		/// <param name="rcGrid"></param>
		/// <returns></returns>
		private bool InitGrid2DDA(ref Rect rcGrid)
		{
			// The cell area is held to the block's index range 0..B before the walk offsets are
			// added to its min corner.
			rcGrid.xMin = Mathf.Clamp(rcGrid.xMin, 0, mBlockGrid);
			rcGrid.xMax = Mathf.Clamp(rcGrid.xMax, 0, mBlockGrid);
			rcGrid.yMin = Mathf.Clamp(rcGrid.yMin, 0, mBlockGrid);
			rcGrid.yMax = Mathf.Clamp(rcGrid.yMax, 0, mBlockGrid);
			Vector3 VEnter = Vector3.zero;
			Vector3 VExit = Vector3.zero;
			Vector3 cross = Vector3.zero;
			Vector3 Delta;
			float d = 0.0f;
			// The entry point comes from casting vStart along vDelta into the box, and the exit
			// point from casting vEnd backward. A miss either way means the ray does not cross
			// this block.
			if (!UECollisionUtil.RayToAABB3(_RayTraceInfo.vStart, _RayTraceInfo.vDelta, mAABB.Mins, mAABB.Maxs, out VEnter, out d, out cross))
			{
				return false;
			}
			if (!UECollisionUtil.RayToAABB3(_RayTraceInfo.vEnd, -_RayTraceInfo.vDelta, mAABB.Mins, mAABB.Maxs, out VExit, out d, out cross))
			{
				return false;
			}
			float fInvGridSize = _InvBlockSize;
			Delta = _RayTraceInfo.vDelta;
			// Columns count from Mins.x, and rows count from Maxs.z downward. For example,
			// gridSize 2, Mins.x 0, Maxs.z 32 and VEnter (5,_,27) give enterX 2.5 and enterY 2.5,
			// so the walk starts in cell (2,2).
			float enterX = (VEnter.x - mAABB.Mins.x) * fInvGridSize;
			float exitX = (VExit.x - mAABB.Mins.x) * fInvGridSize;
			float enterY = -(VEnter.z - mAABB.Maxs.z) * fInvGridSize;
			float exitY = -(VExit.z - mAABB.Maxs.z) * fInvGridSize;

			_Grid2DDA.vStart[0] = Mathf.FloorToInt(enterX);
			_Grid2DDA.vEnd[0] = Mathf.FloorToInt(exitX);
			_Grid2DDA.vStart[1] = Mathf.FloorToInt(enterY);
			_Grid2DDA.vEnd[1] = Mathf.FloorToInt(exitY);

			// The row step is +1 when z falls, because rows run toward smaller z.
			_Grid2DDA.s[0] = ((Delta.x < 0.0f) ? -1 : 1);
			_Grid2DDA.s[1] = ((Delta.z < 0.0f) ? 1 : -1);
			// When the entry lies exactly on a grid line and the ray moves toward lower indices,
			// floor picks the cell behind it. For example, enterX 4.0 with a step of -1 starts the
			// walk at column 3.
			if ((_Grid2DDA.s[0] < 0) && ((enterX - (int)enterX) == 0.0f))
			{
				_Grid2DDA.vStart[0]--;
			}
			if ((_Grid2DDA.s[1] < 0) && ((enterY - (int)enterY) == 0.0f))
			{
				_Grid2DDA.vStart[1]--;
			}
			_Grid2DDA.vStart[0] = Mathf.Clamp(_Grid2DDA.vStart[0], 0, mBlockGrid - 1);
			_Grid2DDA.vEnd[0] = Mathf.Clamp(_Grid2DDA.vEnd[0], 0, mBlockGrid - 1);
			_Grid2DDA.vStart[1] = Mathf.Clamp(_Grid2DDA.vStart[1], 0, mBlockGrid - 1);
			_Grid2DDA.vEnd[1] = Mathf.Clamp(_Grid2DDA.vEnd[1], 0, mBlockGrid - 1);
			// Counts the cells to visit on each axis, both ends included.
			_Grid2DDA.aSteps[0] = Mathf.Abs(_Grid2DDA.vEnd[0] - _Grid2DDA.vStart[0]) + 1;
			_Grid2DDA.aSteps[1] = Mathf.Abs(_Grid2DDA.vEnd[1] - _Grid2DDA.vStart[1]) + 1;
			Delta.x = Mathf.Abs(Delta.x);
			Delta.z = Mathf.Abs(Delta.z);
			// Each tendstart value is the distance from the entry point to the first grid line
			// crossed on that axis. A distance of zero counts as a full cell.
			float tendstartx;
			if (_Grid2DDA.s[0] > 0)
			{
				tendstartx = mAABB.Mins.x + (_Grid2DDA.vStart[0] + 1) * mGridSize - VEnter.x;
			}
			else
			{
				tendstartx = VEnter.x - (mAABB.Mins.x + (_Grid2DDA.vStart[0]) * mGridSize);
			}
			if (tendstartx == 0.0f)
			{
				tendstartx = mGridSize;
			}
			float tendstartz;
			if (_Grid2DDA.s[1] > 0)
			{
				tendstartz = -(mAABB.Maxs.z - (_Grid2DDA.vStart[1] + 1) * mGridSize - VEnter.z);
			}
			else
			{
				tendstartz = mAABB.Maxs.z - (_Grid2DDA.vStart[1]) * mGridSize - VEnter.z;
			}
			if (tendstartz == 0.0f)
			{
				tendstartz = mGridSize;
			}
			// With no horizontal movement, both d and i are zero. The walk then never takes a
			// minor-axis step through accumulation and only stops when the step counts run out.
			if (Delta.x == 0.0f && Delta.z == 0.0f)
			{
				_Grid2DDA.iMajor = 0;
				_Grid2DDA.d = 0.0f;
				_Grid2DDA.e = 0.0f;
				_Grid2DDA.i = 0.0f;
				_Grid2DDA.c = 0.0f;
			}
			else if (Delta.x > Delta.z)
			{
				_Grid2DDA.iMajor = 0;
				float rate = Delta.z / Delta.x;
				_Grid2DDA.d = tendstartz;
				_Grid2DDA.e = mGridSize - tendstartz;
				_Grid2DDA.i = rate * mGridSize;
				_Grid2DDA.c = rate * tendstartx;
			}
			else
			{
				_Grid2DDA.iMajor = 1;
				float rate = Delta.x / Delta.z;
				_Grid2DDA.d = tendstartx;
				_Grid2DDA.e = mGridSize - tendstartx;
				_Grid2DDA.i = rate * mGridSize;
				_Grid2DDA.c = rate * tendstartz;
			}
			return true;
		}
		/// <summary>
		/// 射线碰撞Gridsize得区域
		/// </summary>
		/// <param name="rcGridArea"></param>
		/// <returns></returns>
		internal bool RayTraceInGridArea(Rect rcGridArea)
		{
			Rect rcGrid = rcGridArea;
			if (!InitGrid2DDA(ref rcGrid))
			{
				return false;
			}
			// The cell indices tested are rcGrid's clamped min corner plus the walk offsets px and
			// pz.
			int px = _Grid2DDA.vStart[0];
			int pz = _Grid2DDA.vStart[1];
			int sx = _Grid2DDA.s[0];
			int sz = _Grid2DDA.s[1];
			//如果起始的就碰到地面，则碰到墙壁
			if (RayTraceInGrid((int)rcGrid.xMin + px, (int)rcGrid.yMin + pz))
			{
				return true;
			}
			
			// A walk that covers a single cell is finished after the first test.
			if (_Grid2DDA.aSteps[0] == 1 && _Grid2DDA.aSteps[1] == 1)
			{
				return false;
			}
			if (_Grid2DDA.iMajor == 0)
			{
				// te tracks progress into the current minor cell. Each major step adds i, and
				// going past gridSize means a minor grid line was crossed.
				float te = _Grid2DDA.e;
				int ix = 1;
				int iy = 1;
				while (ix < _Grid2DDA.aSteps[0] || iy < _Grid2DDA.aSteps[1])
				{
					// Once the major steps are used up, the remaining minor steps are walked in a
					// straight line.
					if (ix == _Grid2DDA.aSteps[0])
					{
						while (iy < _Grid2DDA.aSteps[1])
						{
							pz += sz;
							if (RayTraceInGrid((int)rcGrid.xMin + px, (int)rcGrid.yMin + pz))
							{
								return true;
							}
							iy++;
						}
						break;
					}
					bool minorStepped = false;
					te += _Grid2DDA.i;
					if (te > mGridSize)
					{
						pz += sz;
						te -= mGridSize;
						minorStepped = true;
						iy++;
					}
					if (ix < _Grid2DDA.aSteps[0])
					{
						px += sx;
						ix++;
						// Stepping both axes at once would skip a neighbouring cell. When c > d,
						// the minor line is treated as crossed first, so the cell at the old major
						// and new minor index is tested; otherwise the cell at the new major and
						// old minor index is tested.
						if (minorStepped)
						{
							if (_Grid2DDA.c > _Grid2DDA.d)
							{
								if (RayTraceInGrid((int)rcGrid.xMin + px - sx, (int)rcGrid.yMin + pz))
								{
									return true;
								}
							}
							else if (RayTraceInGrid((int)rcGrid.xMin + px, (int)rcGrid.yMin + pz - sz))
							{
								return true;
							}
						}
					}
					if (RayTraceInGrid((int)rcGrid.xMin + px, (int)rcGrid.yMin + pz))
					{
						return true;
					}
					// d becomes the distance left to the next minor grid line.
					_Grid2DDA.d = mGridSize - te;
				}
			}
			else
			{
				// Runs the same walk with z as the major axis and x as the minor one.
				float te = _Grid2DDA.e;
				int ix = 1;
				int iy = 1;
				while (ix < _Grid2DDA.aSteps[0] || iy < _Grid2DDA.aSteps[1])
				{
					if (iy == _Grid2DDA.aSteps[1])
					{
						while (ix < _Grid2DDA.aSteps[0])
						{
							px += sx;
							if (RayTraceInGrid((int)rcGrid.xMin + px, (int)rcGrid.yMin + pz))
							{
								return true;
							}
							ix++;
						}
						break;
					}
					bool minorStepped = false;
					te += _Grid2DDA.i;
					if (te > mGridSize)
					{
						px += sx;
						te -= mGridSize;
						minorStepped = true;
						ix++;
					}
					if (iy < _Grid2DDA.aSteps[1])
					{
						pz += sz;
						iy++;
						if (minorStepped)
						{
							if (_Grid2DDA.c > _Grid2DDA.d)
							{
								if (RayTraceInGrid((int)rcGrid.xMin + px, (int)rcGrid.yMin + pz - sz))
								{
									return true;
								}
							}
							else if (RayTraceInGrid((int)rcGrid.xMin + px - sx, (int)rcGrid.yMin + pz))
							{
								return true;
							}
						}
					}
					if (RayTraceInGrid((int)rcGrid.xMin + px, (int)rcGrid.yMin + pz))
					{
						return true;
					}
					_Grid2DDA.d = mGridSize - te;
				}
			}
			return false;
		}

		/// <summary>
		/// Scratch values for RayTraceInGrid, reused across calls instead of being allocated each
		/// time.
		/// </summary>
		Vector3 vHit = Vector3.zero;
		float fEpsilon;
		float fFraction = 0.0f;
		Vector3[] vCorner = new Vector3[6];
		int[] mGridRayIndices = new int[6];
		/// <summary>
		/// 矩形碰撞检测
		/// </summary>
		/// <param name="nx"></param>
		/// <param name="nz"></param>
		/// <returns></returns>
		private bool RayTraceInGrid(int nx, int nz)
		{
			// Cells outside 0..B-1 on either axis have no triangles in this block.
			if (nx < 0 || nx >= mBlockGrid || nz < 0 || nz >= mBlockGrid)
			{
				return false;
			}
			vHit = Vector3.zero;
			// For example, gridSize 2 gives fEpsilon 0.0005, so an edge 2 units long shifts its
			// corners by 0.001.
			fEpsilon = 0.001f * _InvBlockSize;
			fFraction = 0.0f;
			int VertPerRow = (mBlockGrid + 1);
			//构建矩形							 
			mGridRayIndices[0] = nz * VertPerRow + nx;
			mGridRayIndices[1] = nz * VertPerRow + nx + 1;    //往右边的顶点
			mGridRayIndices[2] = (nz + 1) * VertPerRow + nx + 1; //下一行的顶点  
			mGridRayIndices[3] = nz * VertPerRow + nx;    //左边回去
			mGridRayIndices[4] = (nz + 1) * VertPerRow + nx + 1; //右上角
			mGridRayIndices[5] = (nz + 1) * VertPerRow + nx;    //左上角								
			for (int i = 0; i < 6; ++i)
			{
				vCorner[i].Set(0.0f, 0.0f, 0.0f);
				// A failed lookup leaves that corner at zero.
				if (GetPosByIndex(mGridRayIndices[i], ref vCorner[i]) == false)
				{
					continue;
				}
			}
			//检查上躺的Grid首先检查右边的三角形，vCorner[0] = 0,1,2
			Vector3 vei = vCorner[1] - vCorner[0];
			Vector3 vej = vCorner[2] - vCorner[0];
			//向左下方向，往里面进行扩充一下
			vCorner[0] -= (vei + vej) * fEpsilon;
			vCorner[1] += (vei) * fEpsilon;
			vCorner[2] += (vej) * fEpsilon;
			if (UECollisionUtil.RayToTriangle(_RayTraceInfo.vStart, _RayTraceInfo.vDelta, vCorner[0], vCorner[1], vCorner[2], out vHit, false, out fFraction))
			{
				_RayTraceInfo.fFraction = fFraction;
				// The normal comes from the edges taken before the corners moved. The fraction and
				// normal go into the shared trace record, where the caller reads them.
				_RayTraceInfo.vNormal = Vector3.Cross(vei, vej);
				_RayTraceInfo.vNormal.Normalize();
				return true;
			}
			//向左上角的三角形,vCorner[3] = 0,4,5
			vei = vCorner[4] - vCorner[3];
			vej = vCorner[5] - vCorner[3];
			vCorner[3] -= (vei + vej) * fEpsilon;
			vCorner[4] += (vei) * fEpsilon;
			vCorner[5] += (vej) * fEpsilon;
			if (UECollisionUtil.RayToTriangle(_RayTraceInfo.vStart, _RayTraceInfo.vDelta, vCorner[3], vCorner[4], vCorner[5], out vHit, false, out fFraction))
			{
				_RayTraceInfo.fFraction = fFraction;
				_RayTraceInfo.vNormal = Vector3.Cross(vei, vej);
				_RayTraceInfo.vNormal.Normalize();
				return true;
			}
			return false;
		}
	}
}
