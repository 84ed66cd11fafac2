/*
 * Keeps collision brushes in a window of grid cells that follows a moving centre, and traces rays
 * or swept boxes against the brushes in that window. AddCollide only queues collides. The next
 * UpdateCenter first slides the window, reusing cells that fell out of it, and then files each
 * queued brush into the cell holding its bound's centre, or onto an outside list when no in-window
 * cell takes it. Cells are keyed by packing two cell coordinates into one uint. Each cell keeps a
 * merged box of its brushes so TraceCDBrush can skip whole cells, and brushes on the outside list
 * are never traced.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// One grid cell: its brushes, the merged box of their bounds, and a flag that UpdateCell sets
    /// while the cell lies in the current window.
    /// </summary>
    public class UECDBrushCell
    {
        public UECDBrushCell()
        {
            LstCDBrush = new List<CDBrush>();
            AABB = new AABB();
            // The box starts cleared so the first Merge gives exactly the first brush's bound.
            AABB.Clear();
        }

        public AABB AABB { get; set; }

        public List<CDBrush> LstCDBrush { get; set; }

        public bool Used { get; set; }

        /// <summary>
        /// Recomputes the box from scratch, which a removal needs because Merge can only grow it;
        /// with no brushes left the box stays cleared.
        /// </summary>
        public void RebuildAABB()
        {
            if (LstCDBrush == null)
                return;

            AABB.Clear();

            for (int i = 0; i < LstCDBrush.Count; i++)
            {
                CDBrush brush = LstCDBrush[ i ];
                AABB.Merge(brush.BoundAABB);
            }
        }
    }


    public class UECDBrushMan
    {
        /// <summary>
        /// Cell edge length in world units; GetCellPos divides by it, so it must be nonzero.
        /// </summary>
        protected int _CellSize;
        /// <summary>
        /// _NumCellRow times _NumCellCol is both the window size and the cap on how many cells
        /// _MapCDBrushCell keeps.
        /// </summary>
        protected int _NumCellRow;
        protected int _NumCellCol;
        /// <summary>
        /// Cell coordinates of the window centre, not world positions.
        /// </summary>
        protected float _CenterX;
        protected float _CenterZ;


        /// <summary>
        /// Collides added since the last UpdateCenter; their brushes cannot be traced until that
        /// call files them.
        /// </summary>
        protected List<UECollide> _LstUnProcessedCollide;

        /// <summary>
        /// Maps a GetKey value to its cell; while below the cap it can still hold cells that left
        /// the window, with Used false.
        /// </summary>
        protected Dictionary<uint, UECDBrushCell> _MapCDBrushCell;

        /// <summary>
        /// Brushes that fit no in-window cell; UpdateCenter retries them when the window moves, and
        /// RemoveCollide searches here when a brush's own cell does not hold it.
        /// </summary>
        protected List<CDBrush> _LstOutSideCDBrush;

        /// <summary>
        /// Shared by every RayTrace call, so its results are read out right after each trace.
        /// </summary>
        protected BrushTraceInfo mLocalBruTrcInfo = new BrushTraceInfo();

        public UECDBrushMan()
        {
            _LstUnProcessedCollide = new List<UECollide>();
            _MapCDBrushCell = new Dictionary<uint, UECDBrushCell>();
            _LstOutSideCDBrush = new List<CDBrush>();
        }

        public void Release()
        {
            _LstUnProcessedCollide.Clear();
            _MapCDBrushCell.Clear();
            _LstOutSideCDBrush.Clear();
        }

        public bool Init(int cellsize, int numcellrow, int numcellcol)
        {
            // Drops all cells, queued collides and outside brushes before the grid is set anew.
            Release();

            _CellSize = cellsize;
            _NumCellRow = numcellrow;
            _NumCellCol = numcellcol;

            // Sentinel centre, so the first UpdateCell normally sees a move and lays out the whole
            // window.
            _CenterX = -9999;
            _CenterZ = -9999;

            return true;
        }

        /// <summary>
        /// Traces the segment from start to start+delta through TraceCDBrush; hitpos, pfraction and
        /// normal are written only on a hit and keep their old values on a miss.
        /// </summary>
        public bool RayTrace(Vector3 start, Vector3 delta, ref Vector3 hitpos, ref float pfraction, ref Vector3 normal)
        {
            ///单线射线碰撞检测
            mLocalBruTrcInfo.Init(start, delta, Vector3.zero, 8, true);
            bool hasHit = TraceCDBrush(mLocalBruTrcInfo);

            if (hasHit)
            {
                // Example: start (0,0,0), delta (10,0,0) and fraction 0.25 give hitpos (2.5,0,0).
                hitpos = start + delta * mLocalBruTrcInfo.Fraction;
                pfraction = mLocalBruTrcInfo.Fraction;
                normal = mLocalBruTrcInfo.ClipPlane.Normal;
            }
            return hasHit;
        }

        /// <summary>
        /// Visits each in-window, non-empty cell whose box passes a cheap test, traces every brush
        /// in it, and leaves the result with the smallest fraction in pInfo.
        /// </summary>
        public bool TraceCDBrush(BrushTraceInfo pInfo)
        {
            //返回碰撞最小的碰撞信息
            bool starSolid = false;
            // Each brush.Trace overwrites pInfo, so the best result so far is held in these locals
            // and written back once at the end.
            bool allSolid = false;
            int clipPlaneIdx = 0;

            Vector3 normal = Vector3.zero;
            float dist = 0;
            bool hasHit = false;

            // Set high so the first hit normally replaces it; later hits must be strictly smaller,
            // so on a tie the brush found first wins.
            float minFraction = 100;

            foreach (KeyValuePair<uint, UECDBrushCell> kPair in _MapCDBrushCell)
            {
                UECDBrushCell cell = kPair.Value;
                if (cell == null)
                    continue;

                if (!cell.Used)
                    continue;

                if (cell.LstCDBrush.Count == 0)
                    continue;
                //AABB预检查
                Vector3 pos;
                Vector3 aabbNormal;
                float dist3;
                if (pInfo.IsPoint)///这里只算单线射线碰撞
                {
                    // A miss on the cell box rules out every brush inside that cell.
                    if (!UECollisionUtil.RayToAABB3(pInfo.Start, pInfo.Delta, cell.AABB.Mins, cell.AABB.Maxs, out pos, out dist3, out aabbNormal))
                        continue;
                }else
                {
                    // Non-point traces compare the cell box with pInfo.Bound instead of casting a
                    // ray.
                    if (!UECollisionUtil.AABBAABBOverlap(cell.AABB.Center, cell.AABB.Extents, pInfo.Bound.Center, pInfo.Bound.Extents))
                        continue;
                }
                
                //一个个区域面盒子判断是否碰撞
                bool quit = false;
                for (int i = 0; i < cell.LstCDBrush.Count; ++i)
                {
                    CDBrush brush = cell.LstCDBrush[ i ];

                    if (brush == null)
                        continue;

                    if (brush.Trace(pInfo))
                    {
                        if (pInfo.Fraction < minFraction)
                        {
                            starSolid = pInfo.StartSolid;
                            allSolid = pInfo.AllSolid;
                            clipPlaneIdx = pInfo.ClipPlaneIdx;
                            minFraction = pInfo.Fraction;
                            normal = pInfo.ClipPlane.Normal;
                            dist = pInfo.ClipPlane.Dist;
                            hasHit = true;

                            // A fraction of 0 is a hit at the very start that nothing can beat, so
                            // both loops stop here.
                            if (pInfo.Fraction == 0)
                            {
                                quit = true;
                                break;
                            }
                        }
                    }
                }

                if (quit)
                    break;
            }

            // On a miss the saved fields are not written back.
            if (hasHit)
            {
                pInfo.StartSolid = starSolid;
                pInfo.AllSolid = allSolid;
                pInfo.ClipPlaneIdx = clipPlaneIdx;
                pInfo.Fraction = minFraction;
                pInfo.ClipPlane.Normal = normal;
                pInfo.ClipPlane.Dist = dist;
            }

            return hasHit;
        }

        /// <summary>
        /// Only queues the collide, with no duplicate check; its brushes reach the cells on the
        /// next UpdateCenter.
        /// </summary>
        public bool AddCollide(UECollide collide)
        {
            if (collide == null)
                return false;

            _LstUnProcessedCollide.Add(collide);
            return true;
        }

        /// <summary>
        /// A collide that is still queued is only taken off the queue, because its brushes were
        /// never filed.
        /// </summary>
        public bool RemoveCollide(UECollide pCollide)
        {
            if (pCollide == null)
                return false;

            for (int i = 0; i < _LstUnProcessedCollide.Count; ++i)
            {
                if (pCollide == _LstUnProcessedCollide[ i ])
                {
                    _LstUnProcessedCollide.RemoveAt(i);
                    return true;
                }
            }

            // Cells that lost a brush; a cell can appear more than once, which only rebuilds it
            // again.
            List<UECDBrushCell> lstChanges = new List<UECDBrushCell>();

            int numcdbrush = pCollide.GetCDBrushNum();
            for (int i = 0; i < numcdbrush; ++i)
            {
                CDBrush brush = pCollide.GetCDBrush(i);

                if (brush == null)
                    continue;

                // Looks first in the cell that the brush's centre maps to, the same cell
                // AddCDBrush would have used. If that cell was recycled, the brush went to the
                // outside list, so the list is searched next.
                uint key = GetKey(brush.BoundAABB.Center);

                UECDBrushCell cell = GetCell(key);

                bool found = false;
                if (cell != null)
                {
                    for (int j = 0; j < cell.LstCDBrush.Count; ++j)
                    {
                        if (brush == cell.LstCDBrush[ j ])
                        {
                            cell.LstCDBrush.RemoveAt(j);
                            lstChanges.Add(cell);
                            found = true;
                            break;
                        }
                    }
                }
                if (!found)
                {
                    for (int j = 0; j < _LstOutSideCDBrush.Count; ++j)
                    {
                        if (brush == _LstOutSideCDBrush[ j ])
                        {
                            _LstOutSideCDBrush.RemoveAt(j);
                            break;
                        }
                    }
                }
            }

            // Boxes are rebuilt after all removals, so each changed cell shrinks to its remaining
            // brushes.
            for (int i = 0; i < lstChanges.Count; ++i)
            {
                lstChanges[ i ].RebuildAABB();
            }

            // Returns true even when none of the brushes were found.
            return true;
        }

        /// <summary>
        /// Files a brush into the cell of its bound's centre and grows that cell's box. It fails
        /// when that cell does not exist or is outside the window, and the caller then puts the
        /// brush on the outside list.
        /// </summary>
        public bool AddCDBrush(CDBrush brush)
        {
            if (brush == null)
                return false;

            uint key = GetKey(brush.BoundAABB.Center);

            UECDBrushCell cell = GetCell(key);
            if (cell == null)
                return false;

            if (!cell.Used)
                return false;

            cell.LstCDBrush.Add(brush);

            cell.AABB.Merge(brush.BoundAABB);

            return true;
        }

        public bool UpdateCenter(Vector3 center)
        {
            // Counted before the window moves, because only brushes that were outside before this
            // call are retried below. Example: with 3 outside, a move that evicts 2 brushes and 1
            // queued brush that fails leave 6 in tmplst; the first 3 are retried and the last 3
            // are copied back untouched.
            int outsidenum = _LstOutSideCDBrush.Count;

            bool cellchanged = false;

            // The window moves first so that queued brushes are filed against the new cells.
            if (!UpdateCell(center, ref cellchanged))
                return false;

            for (int i = 0; i < _LstUnProcessedCollide.Count; ++i)
            {
                UECollide pCollide = _LstUnProcessedCollide[ i ];

                if (pCollide == null)
                    continue;

                int brushNum = pCollide.GetCDBrushNum();

                for (int j = 0; j < brushNum; ++j)
                {
                    CDBrush brush = pCollide.GetCDBrush(j);

                    if (brush == null)
                        continue;

                    bool ret = AddCDBrush(brush);
                    if (!ret)
                    {
                        _LstOutSideCDBrush.Add(brush);
                    }
                }
            }

            _LstUnProcessedCollide.Clear();

            // If no cell was created or reused, no outside brush can have gained a cell, so none
            // are retried.
            if (!cellchanged)
                return true;

            List<CDBrush> tmplst = new List<CDBrush>();
            // The list is copied before it is cleared, so retries that fail can be appended to the
            // now empty list during the loop.
            tmplst.AddRange(_LstOutSideCDBrush.ToArray());
            _LstOutSideCDBrush.Clear();

            for (int i = 0; i < outsidenum; ++i)
            {
                CDBrush brush = tmplst[ i ];

                bool ret = AddCDBrush(brush);
                if (!ret)
                {
                    _LstOutSideCDBrush.Add(brush);
                }
            }

            for (int i = outsidenum; i < tmplst.Count; i++)
            {
                _LstOutSideCDBrush.Add(tmplst[ i ]);
            }

            return true;
        }

        /// <summary>
        /// Lays out the window of cells around the cell of center and reports through bchanged
        /// whether any cell was created or reused; it returns early when the centre cell has not
        /// changed.
        /// </summary>
        protected bool UpdateCell(Vector3 center, ref bool bchanged)
        {
            bchanged = false;


            short cx;
            short cz;

            GetCellPos(center, out cx, out cz);

            if (_CenterX == cx && _CenterZ == cz)
                return true;


            _CenterX = cx;
            _CenterZ = cz;

            // Example: _NumCellCol 5 and cx 10 give startx 8, so columns 8 to 12; with an even
            // count of 4 the columns are 8 to 11, two below the centre and one above.
            short startx = (short)(cx - _NumCellCol / 2);
            short startz = (short)(cz - _NumCellRow / 2);

            // Every cell is first marked unused and then those inside the window are marked again,
            // so afterwards Used means in the current window.
            foreach (KeyValuePair<uint, UECDBrushCell> kPair in _MapCDBrushCell)
            {
                kPair.Value.Used = false;
            }

            for (short pz = startz; pz < startz + _NumCellRow; ++pz)
            {
                for (short px = startx; px < startx + _NumCellCol; ++px)
                {
                    uint key = GetKey(px, pz);

                    UECDBrushCell cell = GetCell(key);

                    if (cell == null)
                        continue;

                    cell.Used = true;
                }
            }

            for (short pz = startz; pz < startz + _NumCellRow; ++pz)
            {
                for (short px = startx; px < startx + _NumCellCol; ++px)
                {
                    uint key = GetKey(px, pz);

                    UECDBrushCell cell = GetCell(key);

                    if (cell != null)
                        continue;

                    // With the map at its cap, a missing window slot is filled by reusing an
                    // unused cell: its brushes move to the outside list, it is emptied, and it is
                    // stored under the new key.
                    if (_MapCDBrushCell.Count == _NumCellCol * _NumCellRow)
                    {
                        foreach (KeyValuePair<uint, UECDBrushCell> kPair in _MapCDBrushCell)
                        {
                            if (!kPair.Value.Used)
                            {
                                UECDBrushCell newcell = kPair.Value;
                                if (newcell == null)
                                {
                                    _MapCDBrushCell.Remove(kPair.Key);
                                    newcell = new UECDBrushCell();
                                    _MapCDBrushCell[ key ] = newcell;
                                    newcell.Used = true;
                                    bchanged = true;
                                    break;
                                }
                                else
                                {
                                    for(int k = 0; k < newcell.LstCDBrush.Count; ++k)
                                    {
                                        _LstOutSideCDBrush.Add(newcell.LstCDBrush[k]);
                                    }

                                    newcell.LstCDBrush.Clear();
                                    newcell.AABB.Clear();
                                    _MapCDBrushCell.Remove(kPair.Key);
                                    newcell.Used = true;
                                    _MapCDBrushCell[ key ] = newcell;
                                    bchanged = true;
                                    // Breaking right after editing the map keeps the foreach from
                                    // advancing an enumerator that the edit has made invalid.
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Below the cap a fresh cell is made instead.
                        UECDBrushCell newcell = new UECDBrushCell();
                        _MapCDBrushCell[ key ] = newcell;
                        newcell.Used = true;
                        bchanged = true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Scans all entries for key and returns the matching cell, or null when there is none.
        /// </summary>
        protected UECDBrushCell GetCell(uint key)
        {
            foreach (KeyValuePair<uint, UECDBrushCell> kPair in _MapCDBrushCell)
            {
                if (kPair.Key == key)
                    return kPair.Value;
            }

            return null;
        }

        protected uint GetKey(Vector3 center)
        {
            short x;
            short z;
            GetCellPos(center, out x, out z);

            return GetKey(x, z);
        }

        protected uint GetKey(short x, short z)
        {
            // Packs x into the low 16 bits and z into the high 16 bits as two's complement; for
            // example x = -1 and z = 2 give 0x0002FFFF.
            return ((uint)(x) & 0xffff) | (((uint)(z) & 0xffff) << 16);
        }

        protected void GetCellPos(Vector3 center, out short x, out short z)
        {
            // The cast truncates toward zero. With _CellSize 64, both x = -10 and x = 10 land in
            // column 0, which spans from -64 to 64, while x = 100 gives column 1.
            x = (short)(center.x / _CellSize);
            z = (short)(center.z / _CellSize);
        }
    }
}
