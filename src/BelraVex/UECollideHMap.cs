/*
 * Builds and serves a collision height field for a terrain: one height per grid vertex, stored row
 * by row from the terrain's top edge (largest z) downward and from its left edge (smallest x)
 * across. InitByTerrain fills it by sampling the parent UETerrain at every vertex, while Load
 * fills it from a binary file and derives the top-left corner from a grid centred on the origin.
 * Queries then read the list: GetPosHeight interpolates over a triangle, GetMapHeight returns a
 * single vertex, and GetFacesOfArea emits vertex and index buffers for a rectangle of cells. The
 * binary Save resamples the terrain before writing.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
// 利用地形的顶点信息组合 如果用static 会打印unity warning
namespace BelraVex
{
    //存储地表数据的
    public class UETerrainConfig
    {
        public int TotalGridRow;
        public int TotalGridCol;
        public float BlockSize;
        public float GridSize;
        public float HeightMin;
        public float HeightMax;
    }
    public class UECollideHMap
    {
        /// <summary>
        /// Grid counts are in cells; vertex counts are one more in each direction, as GetRowVertNum
        /// and GetColVertNum return.
        /// </summary>
        protected int _NumTotalGridRow;
        protected int _NumTotalGridCol;
        protected float _BlockSize;
        protected float _GridSize;
        /// <summary>
        /// Kept in step with _GridSize by InitByTerrain and Load; the centre-point GetFacesOfArea
        /// overloads use it, while GetPosHeight computes its own inverse.
        /// </summary>
        protected float _GridSizeInv;
        /// <summary>
        /// World x of the left edge and world z of the top edge; vertex (r, c) lies at x =
        /// _LeftTopX + c·GridSize, z = _LeftTopZ − r·GridSize.
        /// </summary>
        protected float _LeftTopX;
        protected float _LeftTopZ;

        public const float HEIGHT_MIN = 0.0f;
        public const float HEIGHT_MAX = 9999.0f;
        /// <summary>
        /// The binary Save subtracts this from every height and Load does not add it back, so a
        /// sampled height of 10.0 reads back as 9.95.
        /// </summary>
        public const float CollideDeltaH = 0.05f; //碰撞高度差 尽量识别到terrain的碰撞数据

        /// <summary>
        /// Flat row-major list: vertex (r, c) is at r·GetColVertNum() + c, so 4×4 cells give 5×5 =
        /// 25 entries.
        /// </summary>
        protected List<float> _CollideHMap = new List<float>();
        protected UETerrain mParent;
        public UECollideHMap(UETerrain parent)
        {
            mParent = parent;
        }
        public int NumTotalGridRow
        {
            get { return _NumTotalGridRow; }
            set { _NumTotalGridRow = value; }
        }
        public int NumTotalGridCol
        {
            get { return _NumTotalGridCol; }
            set { _NumTotalGridCol = value; }
        }
        public float BlockSize {
            get { return _BlockSize; }
            set { _BlockSize = value; } 
        }
        public float GridSize
        {
            get { return _GridSize; }
            set { _GridSize = value; }
        }
        public float GridSizeInv
        {
            get { return _GridSizeInv; }
            set { _GridSizeInv = value; }
        }
        public List<float> HeightMap {
            get { return _CollideHMap; }
        }
        /// <summary>
        /// An empty list counts as not loaded, and every query then returns 0 or false.
        /// </summary>
        public bool IsLoaded()
        {
            return _CollideHMap.Count > 0;
        }
        public int GetRowVertNum()
        {
            return _NumTotalGridRow + 1;
        }
        public int GetColVertNum()
        {
            return _NumTotalGridCol + 1;
        }
        /// <summary>
        /// Needs mParent. Counts and grid size come from the parent's config, but BlockSize and the
        /// corner come straight from the parent, with the rect's yMax used as the top edge in z.
        /// </summary>
        public void InitByTerrain()
        {
            UETerrainConfig conf = mParent.CreateCurTerrainConfig();

            NumTotalGridRow = conf.TotalGridRow;
            NumTotalGridCol = conf.TotalGridCol;
            GridSize = conf.GridSize;
            GridSizeInv = 1.0f / GridSize;
            BlockSize = mParent.BlockSize;

            _LeftTopX = mParent.TerrainRect.xMin;
            _LeftTopZ = mParent.TerrainRect.yMax;
            _CollideHMap.Clear();

            // A vertex outside the terrain is logged and stored at HEIGHT_MIN, so every later index
            // keeps its place.
            for (int r = 0; r < GetRowVertNum(); ++r)
            {
                for (int c = 0; c < GetColVertNum(); ++c)
                {
                    int idx = r * GetColVertNum() + c;
                    float xx = GridSize * c + _LeftTopX;
                    // Rows step down in z: with GridSize 2 and a top z of 100, row 3 is sampled at
                    // z = 94.
                    float zz = _LeftTopZ - r * GridSize;
                    Vector2 pos = new Vector2(xx, zz);
                    int rowIdx = 0, colIdx = 0;
                    Vector3 result = Vector3.zero;
                    if (mParent.GetTerrainPos(pos, ref rowIdx, ref colIdx, ref result))
                    {
                        _CollideHMap.Add(result.y);
                    }
                    else
                    {
                        _CollideHMap.Add(HEIGHT_MIN);
                        UELogMan.LogMsg("pos: " + pos, LoggerFile.LF_DEFAULT);
                    }
                }
            }
        }
        /// <summary>
        /// Uses the parent's rect and grid size rather than the stored corner and grid size, and
        /// silently ignores positions whose index falls outside the list.
        /// </summary>
        public void SetPosHeight(Vector3 pos)
        {
            Rect rcTerrain = mParent.TerrainRect;
            // The offset is divided by the grid size before flooring. With a grid
            // size of 2 and an offset of 3.7, 3.7 / 2 gives x = 1.
            float fx = pos.x - rcTerrain.xMin;
            int x = Mathf.FloorToInt(fx / mParent.GridSize);

            float fy = rcTerrain.yMax - pos.z;
            int y = Mathf.FloorToInt(fy / mParent.GridSize);

            // The row stride is the rect width in cells plus one; width 200 and grid 2 give 101,
            // so x = 1, y = 3 gives idx 304.
            int idx = Mathf.FloorToInt(x + y * (rcTerrain.width / mParent.GridSize + 1));
            if (idx >= 0 && idx < HeightMap.Count)
            {
                HeightMap[idx] = pos.y;
            }
        }

        /// <summary>
        /// normal is set to up on every early return, and heights before loading or outside the
        /// grid come back as 0.
        /// </summary>
        public float GetPosHeight(Vector3 pos, out Vector3 normal)
        {
            normal = Vector3.up;
            if (!IsLoaded())
            {
                normal = Vector3.up;
                return 0;
            }

            int numCol = GetColVertNum();
            int numRow = GetRowVertNum();
            float invGridSize = 1 / GridSize;
            float leftTopX = _LeftTopX;
            float leftTopZ = _LeftTopZ;
            // Cell coordinates: with corner x −100, grid 2 and pos.x −97, colf = 1.5, so col is 1
            // and fractX is 0.5.
            float colf = (pos.x - leftTopX) * invGridSize;
            float rowf = (leftTopZ - pos.z) * invGridSize;
            int col = (int)colf;
            int row = (int)rowf;
            float fractX = colf - col;
            float fractZ = rowf - row;

            // A cell needs a vertex on its far side, so a col or row on the last vertex line
            // returns 0.
            if (col < 0 || row < 0 || col >= numCol - 1 || row >= numRow - 1)
            {
                normal = Vector3.up;
                return 0;
            }
            // idx0 is the cell's top-left vertex, idx1 the one below it and idx2 the one
            // below-right; the top-right vertex is idx0 + 1.
            int idx0 = row * numCol + col;
            int idx1 = idx0 + numCol;
            int idx2 = idx0 + numCol + 1;

            if (idx0 >= HeightMap.Count || idx1 >= HeightMap.Count || idx2 >= HeightMap.Count)
            {
                normal = Vector3.up;
                return 0;
            }
            Vector3 p0 = Vector3.zero, p1 = Vector3.zero, p2 = Vector3.zero;

            // The cell is split along the diagonal from idx0 to idx2, the same diagonal
            // GetFacesOfArea uses. fractX < fractZ puts the point in the lower-left triangle
            // (idx1, idx2, idx0); otherwise it is in the upper-right one (idx0 + 1, idx0, idx2).
            if (fractX < fractZ)
            {
                p0.Set(leftTopX + GridSize * col,
                    HeightMap[idx1],
                   leftTopZ -  GridSize * (row + 1));
                p1.Set(leftTopX + GridSize * (col + 1),
                    HeightMap[idx2],
                   leftTopZ - GridSize * (row + 1));
                p2.Set(leftTopX + GridSize * col,
                    HeightMap[idx0],
                  leftTopZ - GridSize * (row + 0));
                // p0 is the lower-left corner, so the z weight is measured upward from row + 1.
                // With fractX 0.2 and fractZ 0.7, fractZ becomes 0.3 and the height is h(idx1) +
                // (h(idx2) − h(idx1))·0.2 + (h(idx0) − h(idx1))·0.3.
                fractZ = 1.0f - fractZ;
                normal = Vector3.Cross(p1 - p2, p0 - p2);
                normal.Normalize();
            }
            else
            {
                p0.Set(leftTopX + GridSize * (col + 1),
                    HeightMap[idx0 + 1],
                    leftTopZ - GridSize * (row + 0));
                p1.Set(leftTopX + GridSize * col,
                    HeightMap[idx0],
                    leftTopZ - GridSize * (row + 0));
                p2.Set(leftTopX + GridSize * (col + 1),
                    HeightMap[idx2],
                   leftTopZ - GridSize * (row + 1));
                // p0 is the upper-right corner, so the x weight is measured leftward from col + 1,
                // while fractZ already runs from row toward p2.
                fractX = 1.0f - fractX;

                normal = Vector3.Cross(p0 - p1, p2 - p1);
                normal.Normalize();
            }
            // p1 lies one grid step from p0 in x and p2 one step in z, so the two weights
            // interpolate linearly along those edges of the triangle's plane.
            return p0.y + (p1.y - p0.y) * fractX + (p2.y - p0.y) * fractZ;
        }
        /// <summary>
        /// No interpolation: truncation picks the top-left vertex of the cell containing the point.
        /// Like SetPosHeight, it uses the parent's rect rather than the stored corner.
        /// </summary>
        public float GetMapHeight(float x, float z)
        {
            if (!IsLoaded())
            {
                return 0;
            }
            Rect rcTerrain = mParent.TerrainRect;
            // The offset is divided by the grid size and the result is truncated to int.
            int ix = (int)((x - rcTerrain.xMin) / GridSize);
            int iz = (int)((rcTerrain.yMax - z) / GridSize);
            int idx = iz * GetColVertNum() + ix;
            if (idx >= 0 && idx < _CollideHMap.Count)
            {
                return _CollideHMap[idx];
            }
            return 0;
        }
        /// <summary>
        /// Centres a numgridH × numgridV block of cells on the point; a centre in cell column 10
        /// with numgridH 4 gives columns 8 to 12. The writer checks only vertbuf's length, so
        /// idxbuf must hold 6 entries per cell.
        /// </summary>
        public bool GetFacesOfArea(Vector3 center, int numgridH, int numgridV,  ref Vector3[] vertbuf,ref int[] idxbuf)
        {
            if (!IsLoaded())
            {
                return false;
            }
            Rect rcGridArea;
            rcGridArea = new Rect();
            rcGridArea.xMin = (int)((center.x - _LeftTopX) * _GridSizeInv) - (numgridH >> 1);
            rcGridArea.yMin = (int)((_LeftTopZ - center.z) * _GridSizeInv) - (numgridV >> 1);
            rcGridArea.xMax = rcGridArea.xMin + numgridH;
            rcGridArea.yMax = rcGridArea.yMin + numgridV;


            return GetFacesOfArea(rcGridArea, vertbuf, idxbuf);
        }
        public bool GetFacesOfArea(Vector3 center, int numgridH, int numgridV, ref Vector3[] vertbuf, ref List<int> idxbuf)
        {
            if (!IsLoaded())
            {
                return false;
            }
            // A List can be written through its indexer only for slots that exist, so it is first
            // filled with 6 zeros per requested cell; if clamping shrinks the area, the unused
            // slots stay 0.
            idxbuf.Clear();
            for (int i = numgridH * numgridV * 2 * 3, k = 0; k < i; ++k)
            {
                idxbuf.Add(0);
            }
            Rect rcGridArea;
            rcGridArea = new Rect();
            rcGridArea.xMin = (int)((center.x - _LeftTopX) * _GridSizeInv) - (numgridH >> 1);
            rcGridArea.yMin = (int)((_LeftTopZ - center.z) * _GridSizeInv) - (numgridV >> 1);
            rcGridArea.xMax = rcGridArea.xMin + numgridH;
            rcGridArea.yMax = rcGridArea.yMin + numgridV;


            return GetFacesOfArea(rcGridArea, vertbuf, ref idxbuf);
        }

        /// <summary>
        /// Clamps the cell rect to the grid; since each side has one more vertex than cells, xMax =
        /// NumTotalGridCol is still a valid vertex column. It returns false only when width and
        /// height are both 0, so a rect with one zero side yields a line of vertices and no
        /// indices.
        /// </summary>
        public bool GetFacesOfArea(Rect rcGridArea, Vector3[] vertbuf, int[] idxbuf)
        {
            if (!IsLoaded())
            {
                return false;
            }
            Rect rect = rcGridArea;
            rect.xMin = Mathf.Clamp(rect.xMin, 0, NumTotalGridCol);
            rect.xMax = Mathf.Clamp(rect.xMax, 0, NumTotalGridCol);
            rect.yMin = Mathf.Clamp(rect.yMin, 0, NumTotalGridRow);
            rect.yMax = Mathf.Clamp(rect.yMax, 0, NumTotalGridRow);

            if (rect.height == 0 && rect.width == 0)
            {
                return false; //clamp后高宽为零
            }

            int k = 0;
            int idx = 0;
            // Vertices are packed row-major with this many per row, not the full map width, so
            // indices are local to the buffer.
            int numColVertex = (int)rect.width + 1;

            for (int r = (int)rect.yMin; r <= rect.yMax; ++r)
            {
                for (int c = (int)rect.xMin; c <= rect.xMax; ++c)
                {
                    if (k < vertbuf.Length)
                    {
                        vertbuf[k].Set(_LeftTopX + _GridSize * c,
                            _CollideHMap[r * GetColVertNum() + c],
                            _LeftTopZ - _GridSize * r);
                    }
                    if (r < rect.yMax && c < rect.xMax) //最后一条边和行不需要添加index 不同于普通地形
                    {
                        // Two triangles per cell, split along its top-left to bottom-right
                        // diagonal; with 3 vertices per row, cell 0 gives 0,1,4 and 0,4,3.
                        int idx0 = k;
                        idxbuf[idx] = idx0;
                        idxbuf[idx + 1] = idx0 + 1;
                        idxbuf[idx + 2] = idx0 + 1 + numColVertex;
                        idxbuf[idx + 3] = idxbuf[idx + 0];
                        idxbuf[idx + 4] = idxbuf[idx + 2];
                        idxbuf[idx + 5] = idx0 + numColVertex;
                        idx += 6;
                    }
                    k++;
                }
            }
            return true;
        }

        /// <summary>
        /// Same fill as the int[] overload, but writes through the list indexer, so idxbuf must
        /// already hold 6 slots per cell.
        /// </summary>
        public bool GetFacesOfArea(Rect rcGridArea,  Vector3[] vertbuf, ref List<int> idxbuf)
        {
            if (!IsLoaded())
            {
                return false;
            }
            Rect rect = rcGridArea;
            rect.xMin = Mathf.Clamp(rect.xMin, 0, NumTotalGridCol );
            rect.xMax = Mathf.Clamp(rect.xMax, 0, NumTotalGridCol);
            rect.yMin = Mathf.Clamp(rect.yMin, 0, NumTotalGridRow);
            rect.yMax = Mathf.Clamp(rect.yMax, 0, NumTotalGridRow);

            if (rect.height == 0 && rect.width == 0)
            {
                return false; //clamp后高宽为零
            }

            int k = 0;
            int idx = 0;
            int numCol = (int)rect.width + 1;

            for (int r = (int)rect.yMin; r <= rect.yMax; ++r)
            {
                for (int c = (int)rect.xMin; c <= rect.xMax; ++c)
                {
                    if (k < vertbuf.Length)
                    {
                        vertbuf[k].Set(  _LeftTopX + _GridSize * c,
                            _CollideHMap[r * GetColVertNum() + c],
                           _LeftTopZ - _GridSize * r);
                    }
                    if (r < rect.yMax && c < rect.xMax) //最后一条边和行不需要添加index 不同于普通地形
                    {
                        int idx0 = k;
                        idxbuf[idx] = idx0;
                        idxbuf[idx + 1] = idx0 + 1;
                        idxbuf[idx + 2] = idx0 + 1 + numCol;
                        idxbuf[idx + 3] = idxbuf[idx + 0];
                        idxbuf[idx + 4] = idxbuf[idx + 2];
                        idxbuf[idx + 5] = idx0 + numCol;
                        idx += 6;
                    }
                    k++;
                }
            }
            return true;
        }
        /// <summary>
        /// Reads fields in the order the binary Save writes them. The corner assumes a grid centred
        /// on the origin: 100 columns of size 2 put the left edge at x = −100 and leave the top
        /// edge at half the row span.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }
            uint term3Version = fs.Reader.ReadUInt32();
            NumTotalGridRow = fs.Reader.ReadInt32();
            NumTotalGridCol = fs.Reader.ReadInt32();
            BlockSize = fs.Reader.ReadSingle();
            GridSize = fs.Reader.ReadSingle();
            GridSizeInv = 1.0f / GridSize;
            _LeftTopX = -NumTotalGridCol * GridSize/2;
            _LeftTopZ = NumTotalGridRow* GridSize/2;
            _CollideHMap.Clear();

            //加载碰撞高度图
            int numVert = fs.Reader.ReadInt32();
            for (int r = 0; r < numVert; ++r)
            {
                _CollideHMap.Add(fs.Reader.ReadSingle());
            }
            return true;
        }
        /// <summary>
        /// Resamples from the parent terrain first, so in-memory edits such as SetPosHeight are
        /// replaced by fresh samples. Then writes a uint 1, the grid header, the height count and
        /// each height lowered by CollideDeltaH.
        /// </summary>
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }
            InitByTerrain();
            //碰撞高度图
            fs.Writer.Write(1u);  
            fs.Writer.Write(NumTotalGridRow);
            fs.Writer.Write(NumTotalGridCol);
            fs.Writer.Write(BlockSize);
            fs.Writer.Write(GridSize);

            fs.Writer.Write(_CollideHMap.Count);
            for (int i = 0; i < _CollideHMap.Count; ++i)
            {
                fs.Writer.Write(_CollideHMap[i] - CollideDeltaH);
            }
            return true;
        }

        /// <summary>
        /// Writes one value per line in the same order as the binary Save, but without resampling
        /// the terrain and with heights written as stored.
        /// </summary>
        public bool Save(UETextFile fs)
        {

            if (fs == null || null == fs.Writer)
            {
                return false;
            }
            //碰撞高度图
            fs.Writer.Write(1u);
            fs.Writer.Write("\n");

            fs.Writer.Write(NumTotalGridRow);
            fs.Writer.Write("\n");


            fs.Writer.Write(NumTotalGridCol);
            fs.Writer.Write("\n");
            fs.Writer.Write(_BlockSize);
            fs.Writer.Write("\n");
            fs.Writer.Write(GridSize);
            fs.Writer.Write("\n");
            fs.Writer.Write(_CollideHMap.Count);
            fs.Writer.Write("\n");
            for (int i = 0; i < _CollideHMap.Count; ++i)
            {

                fs.Writer.Write(_CollideHMap[i]);
                fs.Writer.Write("\n");
            }
            return true;
        }
    }
}
