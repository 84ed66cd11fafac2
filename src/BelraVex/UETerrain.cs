/*
 * Builds a block-partitioned terrain from a collision height map and answers position, selection,
 * debug and ray queries against it. Load(file) loads the UECollideHMap, derives the terrain and
 * block sizes, and creates one UEBlockCacheData per block whose vertex grid is filled with heights
 * sampled from the map. The terrain is centred on the origin, with x running left to right and
 * block rows counted from the top (largest z) downward. Load(float, float, float, float) must run
 * before any query, because it creates the block dictionary. RayTraceTerrain fills _RayTraceInfo,
 * and the block walk then reads it and _Block2DDA in turn.
 */
using UnityEngine;
using System.Collections.Generic;
using System;



namespace BelraVex
{
    public class UETerrain
    {
        /// <summary>
        /// Scratch state for the 2D block walk: InitBlock2DDA fills it and RayTraceInBlocks
        /// consumes it on every ray, so concurrent traces on one terrain would overwrite each
        /// other.
        /// </summary>
        protected UETwoDDDA _Block2DDA = new UETwoDDDA();
        /// <summary>
        /// Holds the current segment and its result. RayTraceTerrain writes the start, delta, end
        /// and fraction, then reads the fraction and normal back after the block walk.
        /// </summary>
        protected UETerrainRaytrace _RayTraceInfo = new UETerrainRaytrace();

        protected float mTerrainWidth;
        protected float mTerrainLength;
        protected float mBlockSize;
        protected float mGridSize;
        protected uint mBlockZNum;        // total terrain block number z
        protected uint mBlockXNum;        // total terrain block number x
        /// <summary>
        /// Number of grid cells along one side of a block, that is mBlockSize / mGridSize floored;
        /// each block therefore has (mBlockGrid + 1)² vertices.
        /// </summary>
        protected uint mBlockGrid;        // block column/rows count

        /// <summary>
        /// World-space x/z extent of the terrain; the Rect's y stands for world z.
        /// </summary>
        protected Rect mRcTerrain;
        /// <summary>
        /// The terrain measured in blocks (width = block columns, height = block rows). The ray
        /// walk uses it for bounds and row stride.
        /// </summary>
        protected Rect mRcArea;
        /// <summary>
        /// Keyed by the linear block index col + row * mBlockXNum, where row 0 is the top strip of
        /// the terrain.
        /// </summary>
        protected Dictionary<int, UEBlockCacheData> mBlockDic;
        protected UECollideHMap _CollideMap;

        protected bool _IsLoaded;
        /// <summary>
        /// Covers grid cells 0..mBlockGrid of a block in block-local grid units. It is passed to
        /// each block's ray test so the whole block is searched.
        /// </summary>
        protected Rect _BlockRect;

        /// <summary>
        /// Terrain bounding box for ray clipping; its y range is fixed at ±9999 so that only x and
        /// z actually clip the ray.
        /// </summary>
        protected Vector3 _TerrainMins;
        protected Vector3 _TerrainMaxs;

        private GameObject _DebugMesh;

        public UETerrainDebugParam _DebugParam;
        public UETerrainDebugParam DebugParam
        {
            // Lazily creates the parameter object, so reading through the property never yields
            // null.
            get { if (_DebugParam == null) { _DebugParam = new UETerrainDebugParam(); } return _DebugParam; }
            set { _DebugParam = value; }
        }

        /// <summary>
        /// Line renderers for the debug grid overlay. They are reused by index and ticked by
        /// Update.
        /// </summary>
        protected List<UEDebugMeshRender> _LineData = new List<UEDebugMeshRender>();
        public UETerrain()
	    {
            // The collision map receives this terrain, so the two objects reference each other.
            _CollideMap = new UECollideHMap(this);
	    }

        public float BlockSize { get { return mBlockSize; } }
        public uint BlockGrid { get { return mBlockGrid; } }
        public float GridSize { get { return mGridSize; } }
        public Rect TerrainRect { get { return mRcTerrain; } }
        public uint BlockXNum { get { return mBlockXNum; } }
        public uint BlockZNum { get { return mBlockZNum; } }
        public UECollideHMap CollideHMap { get { return _CollideMap; } }

        internal UETerrainRaytrace TerrainRayTrace { get { return _RayTraceInfo; } }
        /// <summary>
        /// Returns false on a null file or a failed map load, leaving blocks untouched. On success,
        /// every block is created and given heights, and _IsLoaded is set.
        /// </summary>
        public bool Load( UEBinaryFile file )
        {
            if (file == null)
            {
                return false;
            }

            // The second argument is passed through to UECollideHMap.Load as the literal 1.
            if (!_CollideMap.Load( file, 1 ) )
            {
                return false;
            }

            // Total size = grid count × grid size. The column-based value is passed as the first
            // (x) argument below, and the row-based value as the second (z) argument.
            float fWidth = _CollideMap.NumTotalGridRow * _CollideMap.GridSize;
            float fLen = _CollideMap.NumTotalGridCol * _CollideMap.GridSize;
            Load(fLen, fWidth, _CollideMap.BlockSize, _CollideMap.GridSize);

            Vector3 pos = Vector3.zero;
            // Visits blocks in index order (x fastest), matching the x + z * mBlockXNum key used
            // everywhere else.
            for (int z = 0; z < mBlockZNum; z++)
            {
                for (int x = 0; x < mBlockXNum; x++)
                {
                    int blockindex = x + z * (int)mBlockXNum;
                    UEBlockCacheData data = CreateBlockData(blockindex);

                    // Each block row/column loop runs BlockGrid + 1 times, so vertices on a shared
                    // edge are stored in both neighbouring blocks.
                    for (int row = 0; row < data.BlockGrid + 1; row++)
                    {
                        for (int col = 0; col < data.BlockGrid + 1; col++)
                        {
                            // Vertex row 0 is the block's top edge (yMax), and rows step down in
                            // z. For example, with BlockGrid 4 the stride is 5, so row 1, column 2
                            // gives index 7, at (xMin + 2g, yMax − g).
                            int vertindex = col + row * (data.BlockGrid + 1);
                            float fz = data.BlockRect.yMax - row * mGridSize;
                            float fx = data.BlockRect.xMin + col * mGridSize;
                            float fy = _CollideMap.GetMapHeight(fx, fz);

                            data.SetHeight(vertindex, new Vector3(fx, fy, fz));
                        }
                    }
                }
            }

            _IsLoaded = true;

            return true;
        }

        /// <summary>
        /// Sets the geometry only and creates a fresh, empty block dictionary, so calling it again
        /// discards any blocks created earlier.
        /// </summary>
        public void Load( float terrainwidth, float terrainlength, float blocksize, float gridsize )
        {
            mTerrainWidth = terrainwidth;
            mTerrainLength = terrainlength;
            mBlockSize = blocksize;
            mGridSize = gridsize;

            // Counts are floored, so a partial block at the far edge is dropped. For example,
            // width 256 and block 64 give 4 blocks; block 64 and grid 2 give 32 cells per block.
            mBlockXNum = (uint)Mathf.FloorToInt( mTerrainWidth / mBlockSize );
            mBlockZNum = (uint)Mathf.FloorToInt( mTerrainLength / mBlockSize );
            mBlockGrid = (uint)Mathf.FloorToInt(mBlockSize / mGridSize);

            // Centres the terrain on the origin: width 256 spans x from −128 to 128.
            mRcTerrain = new Rect();
            mRcTerrain.min = new Vector2( - mTerrainWidth / 2, -mTerrainLength /2);
            mRcTerrain.max = new Vector2( mTerrainWidth / 2, mTerrainLength / 2);
            // Block-unit area used by the ray walk for bounds and row stride.
            mRcArea = new Rect(0, 0, mBlockXNum, mBlockZNum);
            mBlockDic = new Dictionary<int, UEBlockCacheData>();
            // Whole-block grid rectangle, from 0 to mBlockGrid on both axes.
            _BlockRect = new Rect();
            _BlockRect.xMin = 0;
            _BlockRect.xMax = mBlockGrid;
            _BlockRect.yMin = 0;
            _BlockRect.yMax = mBlockGrid;

            _TerrainMins = new Vector3(mRcTerrain.xMin, -9999, mRcTerrain.yMin);
            _TerrainMaxs = new Vector3(mRcTerrain.xMax, 9999, mRcTerrain.yMax);
        }

        /// <summary>
        /// Clears blocks and destroys the debug lines and preview mesh object. The geometry fields
        /// keep their last values.
        /// </summary>
        public void UnLoad()
        {
            _IsLoaded = false;
            if( mBlockDic != null )
                mBlockDic.Clear();

            DebugDestroyColliderLine(true);

            if (null != _DebugMesh)
            {
                UEGameObjectUtil.Destroy(_DebugMesh, false);
            }
        }

        /// <summary>
        /// Rebuilds a configuration from the current geometry: rows come from the z extent and
        /// columns from the x extent, each divided by the grid size and floored.
        /// </summary>
        public UETerrainConfig CreateCurTerrainConfig()
        {
            UETerrainConfig config = new UETerrainConfig()
            {
                TotalGridRow = Mathf.FloorToInt(mRcTerrain.size.y / mGridSize),
                TotalGridCol = Mathf.FloorToInt(mRcTerrain.size.x / mGridSize),
                GridSize = mGridSize,
                BlockSize = mBlockSize
            };
            return config;
        }

        public uint GetBlockCount()
        {
            return mBlockXNum * mBlockZNum;
        }

        /// <summary>
        /// Maps a linear index to its block's minimum (x, z) corner. For example, with 4×4 blocks
        /// of 64 on a 256 terrain, index 5 is column 1, row 1, giving x = 64 − 128 = −64 and z =
        /// 128 − 2·64 = 0, so that block spans x from −64 to 0 and z from 0 to 64.
        /// </summary>
        public Vector2 GetBlockOffset( int index )
        {
            int col = index % (int)mBlockXNum;
            int row = index / (int)mBlockXNum;
            float fx = col * mBlockSize - mTerrainWidth / 2;
            // The row + 1 term is needed because rows count down from the top edge, and the offset
            // is the block's lower z bound.
            float fy = mTerrainLength / 2 - ( row + 1 ) * mBlockSize;

            return new Vector2( fx, fy );
        }

        /// <summary>
        /// Returns the cached block when one exists, but always re-runs Init with the current grid
        /// size and bounds, so calling it again resets that block's layout.
        /// </summary>
        public UEBlockCacheData CreateBlockData( int index )
        {
            UEBlockCacheData data = null;
            if (!mBlockDic.TryGetValue(index, out data))
            {
                data = new UEBlockCacheData(index, this);
                mBlockDic[index] = data;
            }

            Vector2 ptOffset = GetBlockOffset(index);
            Rect rcBlock = new Rect()
            {
                min = new Vector2(ptOffset.x, ptOffset.y),
                max = new Vector2(ptOffset.x + mBlockSize, ptOffset.y + mBlockSize),
            };

            data.Init(mGridSize, (int)mBlockGrid, rcBlock);

            return data;
        }



        /// <summary>
        /// Lookup only: returns null for an index whose block has not been created, and never
        /// creates one.
        /// </summary>
        public UEBlockCacheData GetBlockData( int index )
        {
            UEBlockCacheData data = null;
            mBlockDic.TryGetValue(index, out data);

            return data;
        }

        /// <summary>
        /// Collects grid points inside a circle of the given radius and groups them by the blocks
        /// that contain them. A point on a shared block edge is listed under every block touching
        /// it (up to four), so each block can update its own copy of that vertex.
        /// </summary>
        public Dictionary<int, List<Vector2>> GetSelectVertexDic( Vector3 pos, float radius )
        {
            Rect rc = new Rect();
            rc.xMin = pos.x - radius;
            rc.xMax = pos.x + radius;
            rc.yMin = pos.z - radius;
            rc.yMax = pos.z + radius;

            // 网格列/行数
            int colnum = Mathf.FloorToInt( ( rc.xMax - rc.xMin ) / mGridSize );
            int rownum = Mathf.FloorToInt( ( rc.yMax - rc.yMin ) / mGridSize );

            int blocknum = Mathf.FloorToInt( mBlockSize );
            int vertexnum = Mathf.FloorToInt( mBlockSize );

            Dictionary<int, List<Vector2>> dic = new Dictionary<int, List<Vector2>>();
            List<int> blocklist = new List<int>();

            int blockindex = -1;
            // The start is snapped down to the grid, so the sample lattice can begin up to one
            // cell before the square's lower edge.
            float fStartPosZ = Mathf.FloorToInt( rc.yMin / mGridSize ) * mGridSize;
            float fStartPosX = Mathf.FloorToInt( rc.xMin / mGridSize ) * mGridSize;
            for( int row = 0; row <= rownum; row++ )
            {
                for (int col = 0; col <= colnum; col++)
                {
                    int ofx = Mathf.FloorToInt(fStartPosX + col * mGridSize);
                    int ofz = Mathf.FloorToInt(fStartPosZ + row * mGridSize);
                    // The circle test uses the floored integer coordinates, not pos itself, so
                    // that the distance matches the coordinates stored in the result.
                    float fDistance = (new Vector3(ofx, 0, ofz) - new Vector3(pos.x, 0, pos.z)).magnitude;
                    //如果超出半径，跳过
                    if (fDistance > radius)
                    {
                        continue;
                    }
                    //如果超出地形的边界，跳过
                    if (ofx > mRcTerrain.xMax || ofx < mRcTerrain.xMin || ofz > mRcTerrain.yMax || ofz < mRcTerrain.yMin)
                    {
                        continue;
                    }
                    // Distance from the left edge in x and from the top edge in z, matching the
                    // block layout where row 0 is the top strip.
                    int posx = Mathf.FloorToInt( ofx - mRcTerrain.xMin );
                    int posy = Mathf.FloorToInt( mRcTerrain.yMax - ofz );
                    int colindex = -1;
                    int nextcolindex = -1;
                    int rowindex = -1;
                    int nextrowindex = -1;

                    blocklist.Clear();

                    // Integer division picks the block to the right of or below the point. For
                    // example, with blocks of 64, posx 64 gives column 1.
                    colindex = posx / (int)mBlockSize;
                    // On an inner block boundary the point also belongs to the block on the other
                    // side (column − 1). On the terrain's own edge only one block exists, so the
                    // index is clamped into range instead: at xMax, posx equals the full width and
                    // the column is pulled back to the last block.
                    if (posx % mBlockSize == 0)
                    {
                        if (ofx != mRcTerrain.xMin && ofx != mRcTerrain.xMax)
                        {
                            nextcolindex = colindex - 1;
                        }
                        else
                        {
                            // At xMin, colindex is 0 and stays 0. At xMax it is mBlockXNum and
                            // becomes mBlockXNum − 1.
                            colindex = colindex - 1 < 0 ? 0 : colindex - 1;
                        }
                    }
                    rowindex = posy / (int)mBlockSize;
                    if (posy % mBlockSize == 0)
                    {
                        if (ofz != mRcTerrain.yMin && ofz != mRcTerrain.yMax)
                        {
                            nextrowindex = rowindex - 1;
                        }
                        else
                        {
                            rowindex = rowindex - 1 < 0 ? 0 : rowindex - 1;
                        }
                    }

                    // Adds the main block plus any of the left, upper and diagonal neighbours that
                    // were flagged, so a grid corner shared by four blocks appears in all four
                    // lists.
                    blockindex = colindex + (int)mBlockXNum * rowindex;
                    blocklist.Add(blockindex);
                    if (nextcolindex != -1)
                    {
                        blockindex = nextcolindex + (int)mBlockXNum * rowindex;
                        blocklist.Add(blockindex);
                    }
                    if (nextrowindex != -1)
                    {
                        blockindex = colindex + (int)mBlockXNum * nextrowindex;
                        blocklist.Add(blockindex);
                    }
                    if (nextrowindex != -1 && nextcolindex != -1)
                    {
                        blockindex = nextcolindex + (int)mBlockXNum * nextrowindex;
                        blocklist.Add(blockindex);
                    }

                    // Both the key and the point are stored as plain world x/z values, so callers
                    // receive world coordinates grouped by block index.
                    foreach (int index in blocklist )
                    {
                        if( !dic.ContainsKey( index ) )
                        {
                            List<Vector2> listpos = new List<Vector2>();
                            listpos.Add(new Vector2(ofx, ofz));
                            dic[index] = listpos;
                        }
                        else
                        {
                            dic[index].Add(new Vector2(ofx, ofz));
                        }
                    }
                }
            }

            return dic;
        }

        /// <summary>
        /// 获取地形上某个位置在哪个区块，区块上的哪个顶点上，顶点位置
        /// </summary>
        /// <param name="pos">地形位置Vector2.x = x , Vector2.y = z</param>
        /// <param name="blockindex">区块下标</param>
        /// <param name="vertindex">顶点下标</param>
        /// <param name="vpos"> 位置信息返回</param>
        /// <returns></returns>
        public bool GetTerrainPos(Vector2 pos, ref int blockindex, ref int vertindex, ref Vector3 vpos )
        {
            // Column and row are measured from the left and top edges, as in GetBlockOffset. A
            // point exactly on the right edge or the bottom edge would land one block past the
            // end, so it is pulled back into the last block.
            int x = Mathf.FloorToInt( pos.x - mRcTerrain.xMin );
            int z = Mathf.FloorToInt( mRcTerrain.yMax - pos.y );
            int colindex = x / (int)mBlockSize;
            int rowindex = z / (int)mBlockSize;

            if (pos.x == mRcTerrain.xMax )
            {
                colindex--;
            }
            if (pos.y == mRcTerrain.yMin )
            {
                rowindex--;
            }

            // Returns false when the linear index falls outside the block count or the block has
            // not been created. Otherwise the block resolves the vertex index and position.
            blockindex = colindex + (int)mBlockXNum * rowindex;
            if (blockindex < 0 || blockindex >= mBlockXNum * mBlockZNum)
            {
                return false;
            }

            UEBlockCacheData data = GetBlockData( blockindex );
            if( data == null )
            {
                return false;
            }

            return data.GetVertPos( pos, ref vertindex, ref vpos);
        }

        /// <summary>
        /// Checks only the linear range 0 to XNum·ZNum − 1, not whether the block has been created.
        /// </summary>
        public bool IsBlockValid( int index )
        {
            if( index < 0 || index >= ( mBlockXNum * mBlockZNum ) )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Edges are inclusive, matching the terrain rectangle bounds used by the selection code.
        /// </summary>
        public bool IsXPosValid(float x)
        {
            if (x <  mRcTerrain.xMin || x >  mRcTerrain.xMax)
            {
                return false;
            }
            return true;
        }

        public bool IsZPosValid(float z)
        {
            if (z <  mRcTerrain.yMin || z >  mRcTerrain.yMax)
            {
                return false;
            }
            return true;
        }

        public bool IsTerrainPosValid(float x, float z)
        {
            if (x < mRcTerrain.xMin || x > mRcTerrain.xMax)
            {
                return false;
            }
            if (z < mRcTerrain.yMin || z > mRcTerrain.yMax)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Advances every debug line renderer once per call.
        /// </summary>
        public void Update()
        {
            for (int i = 0; i < _LineData.Count; i++)
			{
			    _LineData[i].Update();
			}
        }

        /// <summary>
        /// With debug on, the grid is drawn at pos, sized by DebugParam.Size. With debug off, the
        /// lines are destroyed and the cached position is reset, so the next enabled call redraws
        /// at any position other than the zero vector.
        /// </summary>
        public void DebugColliderLine(bool debug, Vector3 pos)
        {
            if (debug)
            {
                DebugDrawColliderLine( pos, DebugParam.Size );
            }
            else
            {
                DebugDestroyColliderLine(true);
                DebugParam._DebugOldPos = Vector3.zero;
            }
        }

        /// <summary>
        /// With false it does nothing. With true it destroys every line renderer and empties the
        /// list, so GetColTempData starts creating renderers afresh.
        /// </summary>
        private void DebugDestroyColliderLine( bool bdestroy = true )
        {
            if( !bdestroy )
            {
                return;
            }

            foreach( UEDebugMeshRender data in _LineData )
            {
                data.Destroy();
            }

            _LineData.Clear();
        }

        /// <summary>
        /// Draws the height-map grid around pos as polylines: first one per grid row, then one per
        /// grid column. Heights are read straight from the collision map. The _DebugParam field is
        /// non-null here because the caller has already read DebugParam.Size.
        /// </summary>
        private void DebugDrawColliderLine( Vector3 pos, float size )
        {
            // An unchanged position skips the rebuild, so calling this every frame costs nothing
            // until the position moves.
            if (pos.Equals(_DebugParam._DebugOldPos))
            {
                return;
            }
            _DebugParam._DebugOldPos = pos;

            DebugDestroyColliderLine(true);
            Rect rc = new Rect();
            rc.xMin = pos.x - size;
            rc.xMax = pos.x + size;
            rc.yMin = pos.z - size;
            rc.yMax = pos.z + size;

            // 网格列/行数
            int colnum = Mathf.FloorToInt((rc.xMax - rc.xMin) / mGridSize);
            int rownum = Mathf.FloorToInt((rc.yMax - rc.yMin) / mGridSize);

            int index = -1;
            // The start is floored to the grid so the drawn lattice lines up with the height-map
            // vertices.
            float fStartPosZ = Mathf.FloorToInt(rc.yMin / mGridSize) * mGridSize;
            float fStartPosX = Mathf.FloorToInt(rc.xMin / mGridSize) * mGridSize;

            int count = 0;
            //绘制横线
            for (int row = 0; row <= rownum; row++)
            {
                // count is the running total of points set across all lines. It serves both as the
                // renderer lookup index and as the point index passed to SetPoint.
                UEDebugMeshRender data = GetColTempData(count);
                for (int col = 0; col <= colnum; col++)
                {
                    int ofx = Mathf.FloorToInt(fStartPosX + col * mGridSize);
                    int ofz = Mathf.FloorToInt(fStartPosZ + row * mGridSize);

                    //如果超出地形的边界，跳过
                    if (ofx > mRcTerrain.xMax || ofx < mRcTerrain.xMin || ofz > mRcTerrain.yMax || ofz < mRcTerrain.yMin)
                    {
                        continue;
                    }
                    int posx = Mathf.FloorToInt(ofx - mRcTerrain.xMin);
                    posx = Mathf.FloorToInt(posx / mGridSize);
                    int posy = Mathf.FloorToInt(mRcTerrain.yMax - ofz);
                    posy = Mathf.FloorToInt(posy / mGridSize);
                    // Height-map vertices are laid out row-major from the top-left, with a stride
                    // of width / grid + 1. For example, width 256 and grid 2 give a stride of 129,
                    // and the corner (xMin, yMax) maps to index 0.
                    index = Mathf.FloorToInt( posx + posy  * ( (mRcTerrain.width / mGridSize) + 1) );
                    if( index >= 0 && index < _CollideMap.HeightMap.Count )
                    {
                        data.SetPoint(count++, new Vector3(ofx, _CollideMap.HeightMap[index], ofz));
                    }

                }
            }

            //绘制竖线
            for (int col = 0; col <= colnum; col++)
            {
                UEDebugMeshRender data = GetColTempData(count);
                for (int row = 0; row <= rownum; row++)
                {
                    int ofz = Mathf.FloorToInt(fStartPosZ + row * mGridSize);
                    int ofx = Mathf.FloorToInt(fStartPosX + col * mGridSize);

                    //如果超出地形的边界，跳过
                    if (ofx > mRcTerrain.xMax || ofx < mRcTerrain.xMin || ofz > mRcTerrain.yMax || ofz < mRcTerrain.yMin)
                    {
                        continue;
                    }
                    int posx = Mathf.FloorToInt(ofx - mRcTerrain.xMin);
                    posx = Mathf.FloorToInt(posx / mGridSize);
                    int posy = Mathf.FloorToInt(mRcTerrain.yMax - ofz);
                    posy = Mathf.FloorToInt(posy / mGridSize);
                    index = Mathf.FloorToInt(posx + posy * ((mRcTerrain.width / mGridSize) + 1));
                    if (index >= 0 && index < _CollideMap.HeightMap.Count)
                    {
                        data.SetPoint(count++, new Vector3(ofx, _CollideMap.HeightMap[index], ofz));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the existing renderer when the index is in range. Any index at or past the end
        /// appends one new renderer, configured from DebugParam, at the end of the list. A negative
        /// index gives null.
        /// </summary>
        private UEDebugMeshRender GetColTempData(int index)
        {
            if (index >= 0 && index < _LineData.Count)
            {
                return _LineData[index];
            }
            else if (index >= _LineData.Count)
            {
                UEDebugMeshRender data = new UEDebugMeshRender()
                {
                    Color = DebugParam.Color,
                    Width = DebugParam.Width,
                    Param = DebugParam,
                };
                data.CreateLineRender();
                _LineData.Add(data);
                return data;
            }
            return null;
        }

        /// <summary>
        /// Builds or refreshes a preview mesh of the terrain under a square of half-size size
        /// around pos. The GameObject and material are created once; later calls destroy the
        /// previous mesh before assigning the new one. The boolean result of GetTerrainMesh is not
        /// checked.
        /// </summary>
        public void CreateFilterMesh( Vector3 pos, float size )
        {
            List<Vector3> vlist = new List<Vector3>();
            List<int> trilist = new List<int>();
            List<Vector2> uvlist = new List<Vector2>();

            GetTerrainMesh(pos, size, ref vlist, ref trilist, ref uvlist);

            if (null == _DebugMesh)
            {
                _DebugMesh = UEGameObjectUtil.NewGameObject();
                _DebugMesh.AddComponent<MeshFilter>();
                MeshRenderer renderer = _DebugMesh.AddComponent<MeshRenderer>();
                renderer.sharedMaterial = new Material(Shader.Find("Diffuse"));
            }
            else
            {
                // Destroying the previous shared mesh before replacing it keeps repeated previews
                // from leaving orphaned Mesh objects.
                UEGameObjectUtil.Destroy(_DebugMesh.GetComponent<MeshFilter>().sharedMesh, false);
            }
            MeshFilter meshfilter = _DebugMesh.GetComponent<MeshFilter>();
            meshfilter.sharedMesh = new Mesh();
            meshfilter.sharedMesh.vertices = vlist.ToArray();
            meshfilter.sharedMesh.triangles = trilist.ToArray();

            meshfilter.sharedMesh.RecalculateNormals();
            meshfilter.sharedMesh.RecalculateBounds();
        }

        /// <summary>
        /// Produces a grid mesh clipped exactly to the square: selection corners, edge points where
        /// grid lines cross the square's sides, and interior height-map vertices. These are sorted
        /// into rows and triangulated as a lattice. For example, with pos at the origin, size 3 and
        /// grid 2, the interior lines at −2, 0 and 2 plus 2 edge points per axis give a 5×5 lattice
        /// of 25 vertices and 96 triangle indices.
        /// </summary>
        public bool GetTerrainMesh(Vector3 pos, float size, ref List<Vector3> vlist, ref List<int> trilist, ref List<Vector2> uvlist)
        {
            Rect rc = new Rect();
            rc.xMin = pos.x - size;
            rc.xMax = pos.x + size;
            rc.yMin = pos.z - size;
            rc.yMax = pos.z + size;

            // 网格列/行数
            int colnum = Mathf.FloorToInt((rc.xMax - rc.xMin ) / mGridSize);
            int rownum = Mathf.FloorToInt((rc.yMax - rc.yMin) / mGridSize);

            // Ceiling (not floor) starts the lattice at or inside the square's lower edges. The
            // strict checks below then drop any line lying exactly on an edge, since the edges are
            // added separately.
            float fStartPosZ = Mathf.CeilToInt(rc.yMin / mGridSize) * mGridSize;
            float fStartPosX = Mathf.CeilToInt(rc.xMin / mGridSize) * mGridSize;

            // Points are collected here with y = 0 wherever no height-map height was taken; those
            // get a height from the collision map later.
            List<Vector3> vposlist = new List<Vector3>();

            //把选区的四个顶点加入列表
            Vector3 posdot = new Vector3(rc.xMin, 0, rc.yMax);
            // posdot.z is compared against the z bounds of the terrain rect.
            if (posdot.x <= mRcTerrain.xMax && posdot.x >= mRcTerrain.xMin && posdot.z <= mRcTerrain.yMax && posdot.z >= mRcTerrain.yMin)
            {
                vposlist.Add(posdot);
            }
            posdot = new Vector3(rc.xMin, 0, rc.yMin);
            if (posdot.x <= mRcTerrain.xMax && posdot.x >= mRcTerrain.xMin && posdot.z <= mRcTerrain.yMax && posdot.z >= mRcTerrain.yMin)
            {
                vposlist.Add(posdot);
            }
            posdot = new Vector3(rc.xMax, 0, rc.yMax);
            if (posdot.x <= mRcTerrain.xMax && posdot.x >= mRcTerrain.xMin && posdot.z <= mRcTerrain.yMax && posdot.z >= mRcTerrain.yMin)
            {
                vposlist.Add(posdot);
            }
            posdot = new Vector3(rc.xMax, 0, rc.yMin);
            if (posdot.x <= mRcTerrain.xMax && posdot.x >= mRcTerrain.xMin && posdot.z <= mRcTerrain.yMax && posdot.z >= mRcTerrain.yMin)
            {
                vposlist.Add(posdot);
            }   
            // Each corner pair contributes one lattice column and one lattice row, so four corners
            // inside the terrain start both counts at 2. Each interior grid line below adds one
            // more.
            int colmaxindex = vposlist.Count / 2;
            int rowmaxindex = vposlist.Count / 2;
            //绘制横线         
            for (int col = 0; col <= colnum; col++)
            {
                // Adds the two points where this vertical grid line meets the top and bottom edges
                // of the square.
                int ofx = Mathf.FloorToInt(fStartPosX + col * mGridSize);
                //如果超出选取区域，则不绘制
                if (ofx <= rc.xMin || ofx >= rc.xMax)
                {
                    continue;
                }
                //如果超出地形的边界，跳过
                if (ofx > mRcTerrain.xMax || ofx < mRcTerrain.xMin) 
                {
                    continue;
                }
                posdot = new Vector3(ofx, 0, rc.yMax);
                if( !IsPosInList( vposlist, posdot ) )
                {
                    vposlist.Add(posdot);
                }
                posdot = new Vector3(ofx, 0, rc.yMin);
                if (!IsPosInList(vposlist, posdot))
                {
                    vposlist.Add(posdot);
                }
                // One more lattice column per interior grid line, counted even when its edge
                // points were already present.
                ++colmaxindex;
            }
            //绘制竖线
            for (int row = 0; row <= rownum; row++)
            {  
                int ofz = Mathf.FloorToInt(fStartPosZ + row * mGridSize);
                //如果超出选取区域，则不绘制
                if (ofz <= rc.yMin || ofz >= rc.yMax)
                {
                    continue;
                }
                //如果超出地形的边界，跳过
                if (ofz > mRcTerrain.yMax || ofz < mRcTerrain.yMin)
                {
                    continue;
                }
                posdot = new Vector3(rc.xMin, 0, ofz);
                if (!IsPosInList(vposlist, posdot))
                {
                    vposlist.Add(posdot);
                }
                posdot = new Vector3(rc.xMax, 0, ofz);
                if (!IsPosInList(vposlist, posdot))
                {
                    vposlist.Add(posdot);
                }
                ++rowmaxindex;
            }

            //得到范围内网格点的坐标
            float terrainnum = (mRcTerrain.width / mGridSize) + 1;
            // Interior points take their height from the height-map vertex with the same row-major
            // index as the debug grid, where row 0 is at yMax.
            for (int row = 0; row <= rownum; row++)
            {
                for (int col = 0; col <= colnum; col++)
                {
                    int ofx = Mathf.FloorToInt(fStartPosX + col * mGridSize);
                    int ofz = Mathf.FloorToInt(fStartPosZ + row * mGridSize);

                    //如果超出选区，或者范围，则不绘制
                    if(ofx <= rc.xMin || ofx >= rc.xMax || ofz <= rc.yMin || ofz >= rc.yMax)
                    {
                        continue;
                    }
                    Vector3 gridpos = new Vector3(ofx, 0, ofz);
                    int posx = Mathf.FloorToInt( (ofx - mRcTerrain.xMin) / mGridSize );
                    int posy = Mathf.FloorToInt( (mRcTerrain.yMax - ofz) / mGridSize );
                    int gridindex = Mathf.FloorToInt( posx + posy * terrainnum );                        
                    if (gridindex >= 0 && gridindex < _CollideMap.HeightMap.Count)
                    {
                        gridpos.y = _CollideMap.HeightMap[gridindex];
                    }
                    if(!IsPosInList( vposlist, gridpos ))
                    {
                        vposlist.Add(gridpos);
                    }
                }
            }

            //对列表中的顶点进行排序
            vposlist.Sort(new System.Comparison<Vector3>(SortPosRect));

            // The output lists are cleared here, so callers may pass in reused lists.
            vlist.Clear();
            trilist.Clear();
            uvlist.Clear();
            float selectwidth = rc.width;
            float selectheight = rc.height;
            Vector3 normal = Vector3.zero;
            for (int i = 0; i < vposlist.Count; i++)
            {
                Vector3 vertpos = vposlist[i];
                if (vertpos.x > mRcTerrain.xMax || vertpos.x < mRcTerrain.xMin || vertpos.z > mRcTerrain.yMax || vertpos.z < mRcTerrain.yMin)
                {
                    continue;
                }
                // Edge and corner points still have y = 0 at this stage and are sampled from the
                // collision map. An interior vertex whose stored height is exactly 0 is sampled
                // the same way.
                if (vertpos.y == 0)
                {
                    vertpos.y = GetPosHeight(vertpos, out normal);
                }
                vlist.Add(vertpos);
                // UVs are normalised over the selection square, so (0, 0) is at (xMin, zMin) and
                // (1, 1) at (xMax, zMax).
                float fu = (vertpos.x - rc.xMin) / selectwidth;
                float fv = (vertpos.z - rc.yMin) / selectheight;
                uvlist.Add(new Vector2(fu, fv));
            }

            // Assumes the sorted vertices form a full colmax × rowmax lattice. If fewer points
            // survive, such as at the terrain edge, the indices can run past vlist; that is
            // logged and no triangles are returned.
            int[] triarray = new int[(colmaxindex - 1) * (rowmaxindex - 1) * 6];
            // Two triangles per lattice cell. self is the cell's top-left vertex and next is the
            // vertex directly below it, because the sort put rows in descending z.
            uint index = 0;
            for (int row = 0; row < rowmaxindex-1; row++)
            {
                for (int col = 0; col < colmaxindex - 1; col++)
                {
                    // This reduces to colmaxindex, the number of vertices in each sorted row.
                    int selfrole = Mathf.FloorToInt(colmaxindex - 1) + 1;
                    int self = col + row * (selfrole);
                    int next = col + (row + 1) * (selfrole);
                    triarray[index] = self;
                    triarray[index + 1] = self + 1;
                    triarray[index + 2] = next + 1;
                    triarray[index + 3] = self;
                    triarray[index + 4] = next + 1;
                    triarray[index + 5] = next;
                    index += 6;

                    if (selfrole >= vlist.Count || self >= vlist.Count || next + 1 >= vlist.Count)
                    {
                        UELogMan.LogError("role: " + selfrole + " self " + self + " next: " + next + " index: " + index, LoggerFile.LF_DEFAULT);
                        UELogMan.LogError("get triangle error: " + colmaxindex + " * " + rowmaxindex + "verts: " + vlist.Count, LoggerFile.LF_DEFAULT);
                        return false;
                    }
                }
            }
            trilist.AddRange(triarray);

            if (trilist.Count == 0)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Returns a closed outline of the rectangle (half-extent length in x, width in z) sampled
        /// at every grid crossing, with heights taken from the collision map. It runs clockwise
        /// seen from above: the top edge left to right, then down the right side, right to left
        /// along the bottom, and up the left side. A zero-area rectangle gives an empty list.
        /// </summary>
        public List<Vector3> GetRectPointLstOnTerrain( Vector3 pos, float length, float width )
        {
            List<Vector3> lstpoint = new List<Vector3>();

            Rect rc = new Rect();
            rc.xMin = pos.x - length;
            rc.xMax = pos.x + length;
            rc.yMin = pos.z - width;
            rc.yMax = pos.z + width;

            if (rc.height == 0 || rc.width == 0)
            {
                return lstpoint;
            }

            // 网格列/行数
            int colnum = Mathf.FloorToInt((rc.xMax - rc.xMin) / mGridSize);
            int rownum = Mathf.FloorToInt((rc.yMax - rc.yMin) / mGridSize);

            // Ceiling starts the crossings at or inside the rectangle; lines lying exactly on an
            // edge are skipped by the strict tests, because the corners cover them.
            float fStartPosZ = Mathf.CeilToInt(rc.yMin / mGridSize) * mGridSize;
            float fStartPosX = Mathf.CeilToInt(rc.xMin / mGridSize) * mGridSize;

            Vector3 normal = Vector3.zero;

            Vector3 posdot = new Vector3(rc.xMin, 0, rc.yMax);
            if (posdot.x <= mRcTerrain.xMax && posdot.x >= mRcTerrain.xMin && posdot.z <= mRcTerrain.yMax && posdot.z >= mRcTerrain.yMin)
            {
                posdot.y = GetPosHeight(posdot, out normal);
                lstpoint.Add(posdot);
            }
            // Remembered so that it can be appended at the end to close the loop. It is assigned
            // even if the corner lay outside the terrain, in which case it keeps y = 0.
            Vector3 startdot = posdot;

            //绘制上边横线         
            for (int col = 0; col <= colnum; col++)
            {
                int ofx = Mathf.FloorToInt(fStartPosX + col * mGridSize);
                //如果超出选取区域，则不绘制
                if (ofx <= rc.xMin || ofx >= rc.xMax)
                {
                    continue;
                }
                //如果超出地形的边界，跳过
                if (ofx > mRcTerrain.xMax || ofx < mRcTerrain.xMin)
                {
                    continue;
                }
                posdot = new Vector3(ofx, 0, rc.yMax);
                posdot.y = GetPosHeight(posdot, out normal);
                if (!IsPosInList(lstpoint, posdot))
                {
                    lstpoint.Add(posdot);
                }
            }

            posdot = new Vector3(rc.xMax, 0, rc.yMax);
            if (posdot.x <= mRcTerrain.xMax && posdot.x >= mRcTerrain.xMin && posdot.z <= mRcTerrain.yMax && posdot.z >= mRcTerrain.yMin)
            {
                posdot.y = GetPosHeight(posdot, out normal);
                lstpoint.Add(posdot);
            }

            // The right edge is walked with z decreasing, to keep the outline in order.
            for (int row = rownum; row >= 0; row--)
            {
                int ofz = Mathf.FloorToInt(fStartPosZ + row * mGridSize);
                //如果超出选取区域，则不绘制
                if (ofz <= rc.yMin || ofz >= rc.yMax)
                {
                    continue;
                }
                //如果超出地形的边界，跳过
                if (ofz > mRcTerrain.yMax || ofz < mRcTerrain.yMin)
                {
                    continue;
                }
                posdot = new Vector3(rc.xMax, 0, ofz);
                posdot.y = GetPosHeight(posdot, out normal);
                if (!IsPosInList(lstpoint, posdot))
                {
                    lstpoint.Add(posdot);
                }
            }

            posdot = new Vector3(rc.xMax, 0, rc.yMin);
            if (posdot.x <= mRcTerrain.xMax && posdot.x >= mRcTerrain.xMin && posdot.z <= mRcTerrain.yMax && posdot.z >= mRcTerrain.yMin)
            {
                posdot.y = GetPosHeight(posdot, out normal);
                lstpoint.Add(posdot);
            }
      
            // The bottom edge is walked with x decreasing.
            for (int col = colnum; col >= 0; col--)
            {
                int ofx = Mathf.FloorToInt(fStartPosX + col * mGridSize);
                //如果超出选取区域，则不绘制
                if (ofx <= rc.xMin || ofx >= rc.xMax)
                {
                    continue;
                }
                //如果超出地形的边界，跳过
                if (ofx > mRcTerrain.xMax || ofx < mRcTerrain.xMin)
                {
                    continue;
                }
                posdot = new Vector3(ofx, 0, rc.yMin);
                posdot.y = GetPosHeight(posdot, out normal);
                if (!IsPosInList(lstpoint, posdot))
                {
                    lstpoint.Add(posdot);
                }
            }

            posdot = new Vector3(rc.xMin, 0, rc.yMin);
            if (posdot.x <= mRcTerrain.xMax && posdot.x >= mRcTerrain.xMin && posdot.z <= mRcTerrain.yMax && posdot.z >= mRcTerrain.yMin)
            {
                posdot.y = GetPosHeight(posdot, out normal);
                lstpoint.Add(posdot);
            }

            for (int row = 0; row <= rownum; row++)
            {
                int ofz = Mathf.FloorToInt(fStartPosZ + row * mGridSize);
                //如果超出选取区域，则不绘制
                if (ofz <= rc.yMin || ofz >= rc.yMax)
                {
                    continue;
                }
                //如果超出地形的边界，跳过
                if (ofz > mRcTerrain.yMax || ofz < mRcTerrain.yMin)
                {
                    continue;
                }
                posdot = new Vector3(rc.xMin, 0, ofz);
                posdot.y = GetPosHeight(posdot, out normal);
                if (!IsPosInList(lstpoint, posdot))
                {
                    lstpoint.Add(posdot);
                }

            }

            // Repeating the first point makes the list a closed polyline; the first and last
            // entries coincide.
            lstpoint.Add(startdot);
            return lstpoint;
        }

        /// <summary>
        /// Delegates to the collision map, which also returns the surface normal.
        /// </summary>
        public float GetPosHeight(Vector3 pos, out Vector3 nor)
        {
            return _CollideMap.GetPosHeight(pos, out nor);
        }

        /// <summary>
        /// Traces the segment from vStart to vStart + vVel·fTime against the terrain blocks. It
        /// returns true on any hit, but overwrites pTraceRt only when this hit is closer than the
        /// hitDist already there, so callers must seed hitDist beforehand.
        /// </summary>
        public bool RayTraceTerrain( Vector3 vStart, Vector3 vVel, float fTime, ref UERayTrace pTraceRt )
        {
            _RayTraceInfo.vStart = vStart;
            _RayTraceInfo.vDelta = vVel * fTime;
            _RayTraceInfo.vEnd = vStart + _RayTraceInfo.vDelta;
            // The fraction starts at the full segment; the block walk reads and updates it through
            // _RayTraceInfo.
            _RayTraceInfo.fFraction = 1.0f;

            if( RayTraceInBlocks() )
            {
                // Hit point = start + delta × fraction. For example, a delta of (10, −10, 0) and a
                // fraction of 0.5 give a hit 7.07 units from the start.
                Vector3 vHitDelta = _RayTraceInfo.vDelta * _RayTraceInfo.fFraction;
                Vector3 vHitPos = vStart + vHitDelta;
                if( vHitDelta.magnitude < pTraceRt.traceRt.hitDist )
                {
                    pTraceRt.traceRt.hitPos = vHitPos;
                    pTraceRt.traceRt.hitDist = vHitDelta.magnitude ;
                    pTraceRt.traceRt.hitNormal = _RayTraceInfo.vNormal;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the blocks crossed by the clipped segment in the x/z plane with a 2D DDA, testing
        /// each block in order and stopping at the first hit. The major axis advances one block per
        /// iteration, and the minor axis advances whenever the accumulated offset d passes a block
        /// size.
        /// </summary>
        private bool RayTraceInBlocks()
        {
            if( !InitBlock2DDA() )
            {
                return false;
            }

            // posx and posz are the current block column and row, with rows counted from the top.
            // off_z_positive tracks the matching linear block index, so each step updates the
            // index by adding rather than recomputing it.
            int posx = _Block2DDA.vStart[0];
            int posz = _Block2DDA.vStart[1];
            int stepx = _Block2DDA.s[0];
            int off_x_positive = (int)mRcArea.width;
            int off_z_positive = posz * off_x_positive + posx;

            // if directed downwards, step down.
            if( _Block2DDA.s[1] < 0 )
            {
                // Stepping to a smaller row (moving toward +z) means subtracting a row stride from
                // the linear index.
                off_x_positive = -off_x_positive;
            }

            int ox = _Block2DDA.s[0];
            int oz = _Block2DDA.s[1];

            // 如果起点在格子里面，先进行碰撞检测
            if( RayTraceInBlock( posz, posx, off_z_positive ) )
            {
                return true;
            }

            // 如果起点和终点刚好在格子里面，说明不再试用DDA
            if( _Block2DDA.aSteps[0] == 1 && _Block2DDA.aSteps[1] == 1 )
            {
                return false;
            }

            // 按照X（水平）或者Z（竖直）的行列顺序依次测试剩下的所有格子
            // 如果射线到达X的终点，则继续沿着Z的方向测试剩下来的格子
            // 如果射线到达Z的终点，则继续沿着X的方向测试剩下来的格子
            if( _Block2DDA.iMajor == 0 )
            {
                // X-major: one column per iteration. d starts at e = mBlockSize − distance to the
                // first row boundary, so the first row change happens once the accumulated z
                // travel exceeds that distance. For example, with block 64, distance 16 and i =
                // 32, d goes 48 → 80, which is over 64, so the row steps and d becomes 16.
                float d = _Block2DDA.e;

                int i = 1, j = 1;
                while( i < _Block2DDA.aSteps[0] || j < _Block2DDA.aSteps[1] )
                {
                    // All columns are done but rows remain, so the walk finishes straight down
                    // this column, one row at a time.
                    if( i == _Block2DDA.aSteps[0] )
                    {
                        for( ; j < _Block2DDA.aSteps[1]; j++ )
                        {
                            posz += oz;
                            off_z_positive += off_x_positive; 
                            // 碰撞检测
                            if( RayTraceInBlock( posz, posx, off_z_positive ) )
                            {
                                return true;
                            }
                        }

                        break;
                    }

                    bool hitedge = false;

                    d += _Block2DDA.i;
                    if( d > mBlockSize )
                    {
                        posz += oz;
                        d -= mBlockSize;
                        off_z_positive += off_x_positive;
                        hitedge = true;
                        ++j;
                    }


                    if( i < _Block2DDA.aSteps[0] )
                    {
                        posx += ox;
                        off_z_positive += stepx;
                        ++i;

                        // When the column and row both change in one step, the ray also passes
                        // through a corner-adjacent block. Comparing c with d chooses whether the
                        // block tested first is the new row in the old column or the old row in
                        // the new column.
                        if( hitedge )
                        {
                            if( _Block2DDA.c > _Block2DDA.d )
                            {
                                if( RayTraceInBlock( posz, posx - ox, off_z_positive - stepx ) )
                                {
                                    return true;
                                }
                            }
                            else
                            {
                                if( RayTraceInBlock( posz - oz, posx, off_z_positive - off_x_positive ) )
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    // 碰撞检测
                    if( RayTraceInBlock( posz, posx, off_z_positive ) )
                    {
                        return true;
                    }

                    // Stores the distance left before the next row boundary, for the next
                    // iteration's neighbour choice.
                    _Block2DDA.d = mBlockSize - d;
                }
            }
            else
            {
                // Z-major mirror of the branch above: one row per iteration, with columns
                // advancing as d passes a block size, and the remaining columns walked along the
                // row once all rows are done.
                float d = _Block2DDA.e;

                int i = 1, j = 1;
                while( i < _Block2DDA.aSteps[0] || j < _Block2DDA.aSteps[1] )
                {
                    if( j == _Block2DDA.aSteps[1] )
                    {
                        for( ; i < _Block2DDA.aSteps[0]; i++ )
                        {
                            posx += ox;
                            off_z_positive += stepx;

                            // 碰撞检测
                            if( RayTraceInBlock( posz, posx, off_z_positive ) )
                            {
                                return true;
                            }
                        }

                        break;
                    }

                    bool hitedge = false;

                    d += _Block2DDA.i;
                    if( d > mBlockSize )
                    {
                        posx += ox;
                        d -= mBlockSize;
                        off_z_positive += stepx;  
                        hitedge = true;
                        ++i;
                    }

                    if( j < _Block2DDA.aSteps[1] )
                    {
                        posz += oz;
                        off_z_positive += off_x_positive;
                        ++j;

                        // The diagonal step test is mirrored: when c > d, the old row in the new
                        // column is tested first; otherwise the new row in the old column is.
                        if( hitedge )
                        {
                            if( _Block2DDA.c > _Block2DDA.d ) 
                            {
                                if( RayTraceInBlock( posz - oz, posx, off_z_positive - off_x_positive ) )
                                {
                                    return true;
                                }
                            }
                            else 
                            {
                                if( RayTraceInBlock( posz, posx - ox, off_z_positive - stepx ) )
                                {
                                    return true;
                                }
                            }
                        }
                    }

                    // 碰撞检测
                    if( RayTraceInBlock( posz, posx, off_z_positive ) )
                    {
                        return true;
                    }

                    _Block2DDA.d = mBlockSize - d;
                }
            }

            return false;
        }

        /// <summary>
        /// Clips the segment to the terrain box from both ends: forward from the start, and
        /// backward from the end along −delta. It then converts both ends to block coordinates and
        /// fills _Block2DDA with step signs, block counts and the initial distances for the walk.
        /// It returns false when either clip fails.
        /// </summary>
        private bool InitBlock2DDA()
        {
            Vector3 vMins = _TerrainMins;
            Vector3 vMaxs = _TerrainMaxs;
            Vector3 vStart;
            Vector3 vEnd;
            Vector3 vDir;
            Vector3 tmp = Vector3.zero;
            float fDistance = 0.0f;

            // 线段起点在地形包围盒的投影
            if( !UECollisionUtil.RayToAABB3( _RayTraceInfo.vStart, _RayTraceInfo.vDelta, vMins, vMaxs, out vStart, out fDistance, out tmp ) )
            {
                // 线段与地形包围盒没交
                return false;
            }

            // 线段终点在地形包围盒的投影
            if( !UECollisionUtil.RayToAABB3( _RayTraceInfo.vEnd, -_RayTraceInfo.vDelta, vMins, vMaxs, out vEnd, out fDistance, out tmp ) )
            {
                // 线段与地形包围盒没交
                return false;
            }

            vDir = _RayTraceInfo.vDelta;
            
            // 寻找射线与地图的相交点，O(n)的复杂度
            // 1：求得与射线相交的所有格子
            // 2：求得射线与这些格子的交点
            float iByBlockSize = 1.0f / mBlockSize;
            // Block coordinates: x is measured from the left edge, and z from the top edge with
            // its sign flipped, so a larger value means a lower row.
            float fStartX = (vStart.x - vMins.x) * iByBlockSize;
            float fEndX = (vEnd.x - vMins.x) * iByBlockSize;
            float fStartZ = -(vStart.z - vMaxs.z) * iByBlockSize;
            float fEndZ = -(vEnd.z - vMaxs.z) * iByBlockSize;

            _Block2DDA.vStart[0] = Mathf.FloorToInt( fStartX );
            _Block2DDA.vEnd[0] = Mathf.FloorToInt( fEndX );
            _Block2DDA.vStart[1] = Mathf.FloorToInt( fStartZ );
            _Block2DDA.vEnd[1] = Mathf.FloorToInt( fEndZ );

            // s[1] is +1 when the ray moves toward −z, because rows grow downward.
            _Block2DDA.s[0] = vDir.x < 0.0f ? -1 : 1;
            _Block2DDA.s[1] = vDir.z < 0.0f ? 1 : -1;
            // Starting exactly on a block boundary while moving in the negative direction belongs
            // to the block ahead. For example, fStartX = 2.0 moving left starts in column 1, not
            // column 2.
            if (_Block2DDA.s[0] < 0 && fStartX - (int)fStartX == 0.0f )
            {
                _Block2DDA.vStart[0] -= 1;
            }
            if (_Block2DDA.s[1] < 0 && fStartZ - (int)fStartZ == 0.0f )
            {
                _Block2DDA.vStart[1] -= 1;
            }

            // 将格子坐标限定在地形包围盒内
            _Block2DDA.vStart[0] = Mathf.Clamp( _Block2DDA.vStart[0], 0, (int)mRcArea.width - 1 );
            // Clamping keeps the walk inside the block grid even when the clipped endpoints fall
            // exactly on the terrain's far edges.
            _Block2DDA.vEnd[0] = Mathf.Clamp( _Block2DDA.vEnd[0], 0, (int)mRcArea.width - 1 );
            _Block2DDA.vStart[1] = Mathf.Clamp( _Block2DDA.vStart[1], 0, (int)mRcArea.height - 1 );
            _Block2DDA.vEnd[1] = Mathf.Clamp( _Block2DDA.vEnd[1], 0, (int)mRcArea.height - 1 );

            // 线段经过的格子个数
            _Block2DDA.aSteps[0] = Mathf.Abs( _Block2DDA.vEnd[0] - _Block2DDA.vStart[0] ) + 1;
            _Block2DDA.aSteps[1] = Mathf.Abs( _Block2DDA.vEnd[1] - _Block2DDA.vStart[1] ) + 1;

            // Only magnitudes are needed from here on; the direction signs are already held in s.
            vDir.x = Mathf.Abs( vDir.x );
            vDir.z = Mathf.Abs( vDir.z );

            // 射线到达X（水平）与Z（竖直）终点的长度
            float dx = 0.0f;
            // dx is the x distance from the start to the first column boundary ahead. For example,
            // with minimum x −128, block 64, start x −100 and column 0 moving right: −128 + 64 +
            // 100 = 36. A start exactly on a boundary uses a full block.
            if( _Block2DDA.s[0] > 0 )
            {
                dx = vMins.x + (_Block2DDA.vStart[0] + 1 ) * mBlockSize - vStart.x;
            }
            else
            {
                dx = vStart.x - ( vMins.x + _Block2DDA.vStart[0] * mBlockSize );
            }
            if( dx == 0.0f )
            {
                dx = mBlockSize;
            }

            float dy = 0.0f;
            if( _Block2DDA.s[1] > 0 )
            {
                // Moving toward −z, this is the distance down to the current row's lower edge;
                // otherwise it is the distance up to the row's upper edge.
                dy = -( vMaxs.z - ( _Block2DDA.vStart[1] + 1 ) * mBlockSize - vStart.z );
            }
            else
            {
                dy = vMaxs.z - _Block2DDA.vStart[1] * mBlockSize - vStart.z;
            }
            if( dy == 0.0f )
            {
                dy = mBlockSize;
            }

            // 计算射线到达主方向终点的长度
            if( vDir.x == 0.0f && vDir.z == 0.0f ) 
            {
                // A ray with no x/z motion stays in one block column and row, so the values are
                // zeroed, and normally only the start block gets tested.
                _Block2DDA.iMajor = 0;

                _Block2DDA.d = 0.0f;
                _Block2DDA.e = 0.0f;
                _Block2DDA.i = 0.0f;
                _Block2DDA.c = 0.0f;
            }
            else if( vDir.x > vDir.z )
            {
                // X-major: i is the z travel per full block of x, c is the z travel until the
                // first column boundary, d is the distance to the first row boundary, and e seeds
                // the accumulator.
                _Block2DDA.iMajor = 0;

                // 计算该方向上射线与地图相交的长度
                float fyratio = vDir.z / vDir.x;
                _Block2DDA.d = dy;
                _Block2DDA.e = mBlockSize - dy;
                _Block2DDA.i = fyratio * mBlockSize;
                _Block2DDA.c = fyratio * dx;
            }
            else
            {
                _Block2DDA.iMajor = 1;

                // 计算该方向上射线与地图相交的长度
                float fxratio = vDir.x / vDir.z ;
                _Block2DDA.d = dx;
                _Block2DDA.e = mBlockSize - dx;
                _Block2DDA.i = fxratio * mBlockSize;
                _Block2DDA.c = fxratio * dy;
            }

            return true;
        }

        /// <summary>
        /// Skips blocks outside the block grid, linear indices outside the block count, and blocks
        /// never created. Otherwise the whole block is handed to its own grid-level ray test.
        /// </summary>
        private bool RayTraceInBlock(int blockrow, int blockcol, int iblock ) 
        {    
            if( (blockcol < 0) || ( blockcol >= mRcArea.width )
                || (blockrow < 0) || ( blockrow >= mRcArea.height) ) 
            {
                return false;
            }

            // is this block even visible?
            if( iblock < 0 || iblock >= mRcArea.height * mRcArea.width )
            {
                return false;
            }

            UEBlockCacheData data = GetBlockData( iblock );
            if( data == null )
            {
                return false;
            }

            return data.RayTraceInGridArea(_BlockRect);
        } 

        /// <summary>
        /// Matches on x and z only, ignoring y, so a height-sampled point and an unsampled point at
        /// the same spot count as duplicates. It is a linear scan on every call.
        /// </summary>
        private bool IsPosInList(List<Vector3> list, Vector3 pos )
        {   
            for (int i = 0; i < list.Count; i++ )
            {
                if(list[i].x == pos.x)
                {
                    if(list[i].z == pos.z )
                    {
                       return true;
                    }
                }
            }

            return false;
        }

        

        #region  static function
        /// <summary>
        /// Orders points by descending z, then ascending x: the top row first, each row left to
        /// right. This is the row-major layout the triangle loop in GetTerrainMesh indexes.
        /// </summary>
        private static int SortPosRect(Vector3 left, Vector3 right)
        {
            if (left.z > right.z)
            {
                return -1;
            }
            else if (left.z == right.z)
            {
                if (left.x < right.x)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }

            }
            else
            {
                return 1;
            }
        }

        #endregion

    }

   
}
