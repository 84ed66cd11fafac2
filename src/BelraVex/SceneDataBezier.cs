/*
 * Models a path as points joined by cubic Bezier segments and turns it into timed samples for
 * moving along it. UEScnDataBezier owns the point list and the segment list. Each UEBezierSeg
 * holds a reference to that same point list plus head and tail indices into it, so point edits and
 * index repairs in the owner must be followed by UpdateSegment. UpdateSegment flattens a segment
 * into a polyline and assigns speed and time under constant acceleration. GeneratePathMoveSamples
 * walks the segments in order and cuts the path into evenly spaced samples with boxes, and Load
 * and Save persist all of it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// One curve piece between two points of the owner's list, with its own pair of absolute
    /// control positions. Length, SegTime, Acceleration and LstSamples are results of UpdateSegment
    /// and go stale when points, speeds or controls change.
    /// </summary>
    public class UEBezierSeg
    {
        // Bezier
        public int HeadIdx { set; get; }
        public int TailIdx { set; get; }
        public Vector3 HeadCtrl { set; get; }
        public Vector3 TailCtrl { set; get; }
        /// <summary>
        /// Length of the kept polyline of samples, not the exact arc length; UpdateSegment
        /// overwrites it.
        /// </summary>
        public float Length { set; get; }
        // Speed
        public float SegTime { set; get; }
        /// <summary>
        /// SegTime is the travel time from head speed to tail speed under constant acceleration,
        /// float.MaxValue when the two speeds sum to zero or less; Acceleration is (tail speed -
        /// head speed) / SegTime, float.MaxValue when SegTime is not above float.Epsilon.
        /// </summary>
        public float Acceleration { set; get; }
        public List<UEBezierSample> LstSamples { private set; get; }

        /// <summary>
        /// Init sets this to the owner's point list itself, so the segment sees later additions and
        /// removals. It is null until Init, which makes Bezier return zero and leaves UpdateSegment
        /// unusable.
        /// </summary>
        private List<UEBezierPoint> mLstPoints = null;

        public UEBezierSeg()
        {
            LstSamples = new System.Collections.Generic.List<UEBezierSample>();
        }

        /// <summary>
        /// Binds the segment and computes samples, length, time and acceleration at once, so the
        /// head and tail points, with their speeds, must already be in the list.
        /// </summary>
        public void Init(List<UEBezierPoint> lstPt, int idxHead, int idxTail,
                         Vector3 ctrlHead, Vector3 ctrlTail)
        {
            mLstPoints = lstPt;
            HeadIdx    = idxHead;
            TailIdx    = idxTail;
            HeadCtrl   = ctrlHead;
            TailCtrl   = ctrlTail;

            UpdateSegment();
        }

        /// <summary>
        /// Rebuilds LstSamples and the derived values from current positions, speeds and controls.
        /// An index at or past the list count leaves everything as it was; callers must keep
        /// indices non-negative, since that case is not tested here.
        /// </summary>
        public void UpdateSegment()
        {
            if (mLstPoints.Count <= HeadIdx || mLstPoints.Count <= TailIdx)
                return;

            Vector3 posHeadPt  = mLstPoints[HeadIdx].Pos;
            Vector3 posTailPt  = mLstPoints[TailIdx].Pos;
            Vector3 posHeadCtl = HeadCtrl;
            Vector3 posTailCtl = TailCtrl;

            // 距离
            float fLength = (posTailPt - posHeadPt).magnitude;

            // 夹角
            Vector3 vecHeadCtl = posHeadCtl;
            Vector3 vecTailCtl = posTailCtl;
            // The control positions are normalized as directions from the origin, and the chord is
            // scaled by 1 plus the sine of the angle between them, so the estimate runs from 1x to
            // 2x the straight distance. Example: a chord of 10 with perpendicular controls gives
            // 20.
            vecHeadCtl.Normalize();
            vecTailCtl.Normalize();
            float fCos = Vector3.Dot(vecHeadCtl, vecTailCtl);
            fLength *= (1.0f + Mathf.Abs(Mathf.Sin(Mathf.Acos(fCos))));

            // About one sample per unit of the estimate, rounded and clamped to 5..50. The
            // chord-10 perpendicular case gives 20 samples; a chord of 3 with parallel controls
            // gives 3, raised to 5.
            int nSamples = (int)(fLength * 1.0f + 0.5f);
            UEMathUtil.Clamp(ref nSamples, 5, 50);

            // The head is always sample 0, so the direction test below always has a last kept
            // sample to measure from.
            LstSamples.Clear();
            UEBezierSample sample0 = new UEBezierSample();
            sample0.Pos = posHeadPt;
            LstSamples.Add(sample0);

            // 求出每段的path和距离
            Length = 0.0f;
            // Candidates are curve points at u = k/n for k = 1..n-2. Each pass decides whether
            // posPrev is kept by comparing its incoming and outgoing directions; the point at
            // (n-1)/n is never kept because the tail follows it.
            Vector3 posPrev = Bezier(1.0f / nSamples);
            for (int i = 1; i < nSamples - 1; ++i)
            {
                float fDelta = (float)(i + 1) / nSamples;
                Vector3 pos = Bezier(fDelta);

                // 共线
                int iPrev = LstSamples.Count - 1;
                Vector3 v0 = (posPrev - LstSamples[iPrev].Pos);
                Vector3 v1 = (pos - posPrev);
                // A zero-length step ends the update here: the list has no tail sample, Length
                // holds only the part summed so far, and SegTime and Acceleration keep their
                // previous values.
                if (v0.sqrMagnitude == 0.0f || v1.sqrMagnitude == 0.0f)
                    return;
                v0.Normalize();
                v1.Normalize();
                // This is the absolute cosine of the turn. Below 0.99999 the direction changed, so
                // posPrev becomes a sample and its distance from the last kept sample adds to
                // Length; nearly straight runs collapse into one piece, and a straight segment
                // keeps only head and tail.
                float fsin = Mathf.Abs(Vector3.Dot(v0, v1));
                if (fsin < 0.99999f)
                {
                    UEBezierSample sample1 = new UEBezierSample();
                    Length += (posPrev - LstSamples[iPrev].Pos).magnitude;
                    sample1.Pos = posPrev;
                    LstSamples.Add(sample1);
                }

                posPrev = pos;
            }
            // The tail point always closes the polyline, whatever the last candidate was.
            UEBezierSample sample2 = new UEBezierSample();
            sample2.Pos = posTailPt;
            Length += (posTailPt - LstSamples[LstSamples.Count - 1].Pos).magnitude;
            LstSamples.Add(sample2);

            // update speed
            float fHeadSpeed = GetHeadSpeed();
            float fTailSpeed = GetTailSpeed();

            // t = 2s/(v0+v1)
            SegTime = (fHeadSpeed + fTailSpeed > 0.0f) ? (2.0f * Length) / (fHeadSpeed + fTailSpeed) : float.MaxValue;
            // a = (v1-v0)/t
            Acceleration = (SegTime > float.Epsilon) ? (fTailSpeed - fHeadSpeed) / SegTime : float.MaxValue;

            // Each sample gets speed and time from the cumulative polyline distance u under the
            // segment's acceleration, and the ends take the exact head and tail values. Example:
            // Length 30 with speeds 2 and 4 gives SegTime 60 / 6 = 10 and Acceleration 0.2; a
            // sample 10 along gets speed sqrt(4 + 4) = 2.83 and time (2.83 - 2) / 0.2 = 4.14.
            float u = 0.0f;
            for (int i = 0; i < LstSamples.Count; ++i)
            {
                UEBezierSample sample = LstSamples[i];
                if (i == 0)
                {
                    sample.Time = 0.0f;
                    sample.Speed = fHeadSpeed;
                }
                else if (i < LstSamples.Count - 1)
                {
                    // When acceleration is near zero the time falls back to constant speed, u /
                    // head speed, because (v - v0) / a would divide by about zero.
                    u += (sample.Pos - LstSamples[i - 1].Pos).magnitude;
                    // v = sqrt(v0^2 + 2as)
                    sample.Speed = Mathf.Sqrt(fHeadSpeed * fHeadSpeed + 2.0f * Acceleration * u);
                    // t = s/vt
                    sample.Time = (Mathf.Abs(Acceleration) < float.Epsilon) ? u / fHeadSpeed :
                                  (sample.Speed - fHeadSpeed) / Acceleration;
                }
                else
                {
                    sample.Time = SegTime;
                    sample.Speed = fTailSpeed;
                }
            }
        }

        /// <summary>
        /// Returns null when the segment is unbound or the index is outside the list; the position
        /// and speed getters below build on this and fall back to zero.
        /// </summary>
        public UEBezierPoint GetHeadPoint()
        {
            return (mLstPoints != null && HeadIdx >= 0 && HeadIdx < mLstPoints.Count) ?
                   mLstPoints[HeadIdx] : null;
        }

        public UEBezierPoint GetTailPoint()
        {
            return (mLstPoints != null && TailIdx >= 0 && TailIdx < mLstPoints.Count) ?
                   mLstPoints[TailIdx] : null;
        }

        public Vector3 GetHeadPos()
        {
            UEBezierPoint point = GetHeadPoint();
            return point != null ? point.Pos : Vector3.zero;
        }
        public Vector3 GetTailPos()
        {
            UEBezierPoint point = GetTailPoint();
            return point != null ? point.Pos : Vector3.zero;
        }

        public float GetHeadSpeed()
        {
            return GetHeadPoint() != null ? GetHeadPoint().Speed : 0.0f;
        }

        public float GetTailSpeed()
        {
            return GetTailPoint() != null ? GetTailPoint().Speed : 0.0f;
        }

        /// <summary>
        /// Evaluates the cubic Bezier in power form. With P0, P1, P2, P3 as head, head control,
        /// tail control and tail: c = 3(P1 - P0), b = 3(P2 - P1) - c, a = P3 - P0 - c - b, so u = 0
        /// gives P0 and u = 1 gives a + b + c + P0 = P3. forward false swaps ends and controls so u
        /// runs from tail to head. Indices are not range-checked here.
        /// </summary>
        public Vector3 Bezier(float u, bool forward = true)
        {
            //  查找内控制点描述的形状.
            if (mLstPoints == null)
                return Vector3.zero;
            Vector3 headPos = forward ? mLstPoints[HeadIdx].Pos : mLstPoints[TailIdx].Pos;
            Vector3 tailPos = forward ? mLstPoints[TailIdx].Pos : mLstPoints[HeadIdx].Pos;
            Vector3 ctrlHead = forward ? HeadCtrl : TailCtrl;
            Vector3 ctrlTail = forward ? TailCtrl : HeadCtrl;

            //根据曲线函数依次求出a,b,c的坐标,a,b,c用向量表示
            Vector3 a = Vector3.zero;
            Vector3 b = Vector3.zero;
            Vector3 c = Vector3.zero;
            Vector3 pos = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                c[i] = 3 * (ctrlHead[i] - headPos[i]);
                b[i] = 3 * (ctrlTail[i] - ctrlHead[i]) - c[i];
                a[i] = tailPos[i] - headPos[i] - c[i] - b[i];
            }

            //根据函数分量计算点
            for (int i = 0; i < 3; i++)
            {
                pos[i] = a[i] * u * u * u + b[i] * u * u + c[i] * u + headPos[i];
            }

            return pos;
        }

        /// <summary>
        /// Blends the head and tail Dir vectors: the head direction is rotated toward the tail by u
        /// times the angle between them, about their cross product, and the length is interpolated
        /// linearly. Example: length 2 along x to length 4 along z at u = 0.5 gives length 3,
        /// halfway between the two directions. Backward results are negated only for 0 &lt; u &lt;
        /// 1; the u &lt;= 0 and u &gt;= 1 shortcuts return the swapped Dir as stored.
        /// </summary>
        public Vector3 Vector(float u, bool forward = true)
        {
            //  求导
            Vector3 vecHead = forward ? mLstPoints[HeadIdx].Dir : mLstPoints[TailIdx].Dir;
            Vector3 vecTail = forward ? mLstPoints[TailIdx].Dir : mLstPoints[HeadIdx].Dir;
            if (u <= 0.0f)
                return vecHead;
            if (u >= 1.0f)
                return vecTail;

            Vector3 v0 = vecHead;
            Vector3 v1 = vecTail;
            float fLen0 = v0.magnitude;;
            v0.Normalize();
            float fLen1 = v1.magnitude;
            v1.Normalize();

            float fCos = Vector3.Dot(v0, v1);
            // Rounding can push the dot product just past 1 or -1. Above 1 the directions are
            // treated as equal; below -1 it is pinned so Acos stays defined.
            if (fCos > 1.0f)
                return vecHead;
            if (fCos < -1.0f)
                fCos = -1;


            float fAngle = Mathf.Acos(fCos) * Mathf.Rad2Deg;
            fAngle *= u;
            Vector3 vecRot = Vector3.Normalize(Vector3.Cross(v0, v1));
            Quaternion quatRot = Quaternion.AngleAxis(fAngle, vecRot);
            v0 = quatRot * v0;

            return forward ? (v0 * (fLen0 + (fLen1 - fLen0) * u)) : (-v0 * (fLen0 + (fLen1 - fLen0) * u));
        }
    }

    /// <summary>
    /// Scene data for one Bezier path. It owns the points and segments, and each segment's indices
    /// must match positions in mLstPoint; RemovePoint and CheckBezier are the methods that repair
    /// them.
    /// </summary>
    public class UEScnDataBezier : UEScnData
    {
        public UEScnDataBezier() : base(ScnDataType.SDT_BEZIER)
        {
            LstPathMoveSamples = new System.Collections.Generic.List<UEBezierSample>();
            LstPathMoveAABBs   = new System.Collections.Generic.List<AABB>();

            // Default spacing for GeneratePathMoveSamples, the same value Load applies to files of
            // version 1 or lower.
            PathMoveCheckRadius = 20;
        }

        // 贝塞尔曲线
        public uint NextPathID { set; get; }
        public BEZIER_LOOP LoopType { set; get; }
        public bool PassMapVail { set; get; }
        public bool HighAccuracy { set; get; }
        public bool PathMoveCurve { set; get; }
        public float PathMoveCheckRadius { set; get; }
        public bool ParadeCurve { set; get; }
        /// <summary>
        /// Filled by GeneratePathMoveSamples or Load. When generated, LstPathMoveAABBs holds one
        /// box per gap between consecutive samples.
        /// </summary>
        public List<UEBezierSample> LstPathMoveSamples { private set; get; }
        public List<AABB> LstPathMoveAABBs { set; get; }

        // 是否跳过在服务端的解析
        internal bool IsSkipInClient()
        {
            // True when the curve is used neither for path movement nor for parades.
            return !this.PathMoveCurve && !this.ParadeCurve;
        }

        // 是不是闭合的曲线.
        public bool IsClosedCurve()
        {
            // A closed curve needs at least 4 points and a last point at the first point's
            // position, compared with Unity's Vector3 equality, which tolerates tiny differences.
            if (GetPointNum() < 4)
                return false;
            UEBezierPoint head = GetPoint(GetPointNum() - 1);
            UEBezierPoint tail = GetPoint(0);
            return tail.Pos == head.Pos;
        }

        // 增加点
        public UEBezierPoint AddPoint(Vector3 pos, int idx = 0)
        {
            // 新加一个点.
            UEBezierPoint point = new UEBezierPoint();
            point.Pos = pos;
            mLstPoint.Add(point);

            // 自动取控制点添加曲线
            if (mLstPoint.Count > 1)
            {
                // Each point after the first gets a segment from the previous last point, with the
                // controls placed on the two end positions. That gives c = 0, b = 3(P3 - P0) and a
                // = -2(P3 - P0), a straight line eased by 3u^2 - 2u^3, so its samples reduce to
                // head and tail.
                int param = mLstPoint.Count - 2;
                UEBezierPoint prev = mLstPoint[param];
                UEBezierSeg seg = new UEBezierSeg();
                mLstSeg.Add(seg);
                seg.Init(mLstPoint, param, mLstPoint.Count - 1, prev.Pos, point.Pos);
            }

            return point;
        }
        // 删除
        public bool RemovePoint(int index)
        {
            // Returns false only for an index outside the point list. segpre and segnex start null
            // because GetCurPointSeg assigns only the segments it finds.
            UEBezierSeg segpre = null;
            UEBezierSeg segnex = null;
            if (GetCurPointSeg(index, ref segpre, ref segnex))
            {
                // No segment ends at the point, as for the first point: its outgoing segment is
                // dropped and every remaining index shifts down by one.
                if (segpre == null)
                {
                    mLstSeg.Remove(segnex);
                    // 修正索引
                    for (int i = 0; i < mLstSeg.Count; ++i)
                    {
                        mLstSeg[i].HeadIdx--;
                        mLstSeg[i].TailIdx--;
                    }
                }
                else if (segnex == null)
                {
                    // 直接删除segpre
                    mLstSeg.Remove(segpre);
                }
                else
                {
                    // 修正前一段
                    segnex.HeadCtrl = segpre.HeadCtrl;
                    // An interior point merges its two segments: segnex takes segpre's head index
                    // and head control and keeps its own tail control. Example: segments
                    // (0,1),(1,2),(2,3); removing point 1 leaves (0,1),(1,2).
                    segnex.HeadIdx = segpre.HeadIdx;
                    segnex.TailIdx--;

                    // 修正索引
                    int param = mLstSeg.IndexOf(segnex);
                    // Only segments after segnex in list order are shifted, so this expects the
                    // list to follow the chain order.
                    for (int i = param + 1; i < mLstSeg.Count; ++i)
                    {
                        mLstSeg[i].HeadIdx--;
                        mLstSeg[i].TailIdx--;
                    }

                    mLstSeg.Remove(segpre);
                }

                // The point is removed only after the index repair, and all segments are then
                // rebuilt because their samples came from old positions.
                mLstPoint.RemoveAt(index);

                for (int i = 0; i < mLstSeg.Count; i++)
                {
                    mLstSeg[i].UpdateSegment();
                }

                return true;
            }

            return false;
        }

        // 检查连接性
        public void CheckBezier()
        {
            // Renumbers so segment i runs from point i to point i + 1, which assumes list order
            // equals chain order; no samples or lengths are recomputed.
            for (int i = 0; i < mLstSeg.Count; ++i)
            {
                mLstSeg[i].HeadIdx = i;
                mLstSeg[i].TailIdx = i + 1;
            }
        }

        public void UpdateBezierCurve()
        {
            // Recomputes every segment, needed after moving points or changing controls or speeds.
            for (int i = 0; i < mLstSeg.Count; ++i)
            {
                mLstSeg[i].UpdateSegment();
            }
        }

        // 查询前后线段
        public UEBezierSeg GetPreSeg(UEBezierSeg seg)
        {
            // Finds the segment whose tail is this one's head; a head at index 0 has none, so null
            // is returned without searching.
            if (seg == null)
                return null;

            if (seg.HeadIdx <= 0 || seg.HeadIdx >= mLstPoint.Count)
                return null;

            for (int i = 0; i < mLstSeg.Count; i++)
            {
                if (mLstSeg[i].TailIdx == seg.HeadIdx)
                {
                    return mLstSeg[i];
                }
            }
            return null;
        }

        public UEBezierSeg GetNextSeg(UEBezierSeg seg)
        {
            if (seg == null)
                return null;

            // A tail at the last point has no successor.
            if (seg.TailIdx <= 0 || seg.TailIdx >= mLstPoint.Count - 1)
                return null;

            for (int i = 0; i < mLstSeg.Count; i++)
            {
                if (mLstSeg[i].HeadIdx == seg.TailIdx)
                {
                    return mLstSeg[i];
                }
            }
            return null;
        }

        // 查询相邻线段
        public bool GetCurPointSeg(int point, ref UEBezierSeg segpre, ref UEBezierSeg segnex)
        {
            // A valid index returns true even when no segment touches the point. Found segments
            // overwrite the ref arguments but missing ones leave them as passed, so callers pass
            // null. With duplicates the last match in list order wins.
            if (point < 0 || point >= mLstPoint.Count)
            {
                segpre = null;
                segnex = null;
                return false;
            }

            // 查找对应的线段
            for (int i = 0; i < mLstSeg.Count; ++i)
            {
                if (mLstSeg[i].HeadIdx == point)
                    segnex = mLstSeg[i];
                if (mLstSeg[i].TailIdx == point)
                    segpre = mLstSeg[i];
            }

            return true;
        }

        // 检查交点
        public bool IsSelfIntersect()
        {
            // Tests the straight chords between segment ends, not the curves, projected onto the
            // XZ plane. Every ordered pair of distinct segments is checked, so each pair is tested
            // twice, and a result of 1 from UE_2DIntersectSS counts as a crossing.
            int nSegCount = mLstSeg.Count;
            if (nSegCount <= 0)
                return false;
            for (int i = 0; i < nSegCount; )
            {
                UEBezierSeg seg0 = GetSegment(i++);
                Vector3 s0Pos0 = seg0.GetHeadPos();
                Vector3 s0Pos1 = seg0.GetTailPos();
                for (int j = 0; j < nSegCount; )
                {
                    UEBezierSeg seg1 = GetSegment(j++);
                    if (seg1 == seg0)
                        continue;
                    Vector3 s1Pos0 = seg1.GetHeadPos();
                    Vector3 s1Pos1 = seg1.GetTailPos();
                    float r = 0.0f, s = 0.0f;
                    int usemode = UEMathUtil.UE_2DIntersectSS(ref r, ref s, s0Pos0.x, s0Pos0.z,
                                                              s0Pos1.x, s0Pos1.z, s1Pos0.x, s1Pos0.z,
                                                              s1Pos1.x, s1Pos1.z);
                    if (1 == usemode)
                        return true;
                }
            }
            UEBezierSeg HeadSeg = GetSegment(0);
            UEBezierSeg TailSeg = GetSegment(nSegCount - 1);
            if (HeadSeg == null || TailSeg == null)
                return false;
            // The chord from the first point to the last point, the edge that would close the
            // path, is also tested against every segment.
            Vector3 ptHead = GetPoint(0).Pos;
            Vector3 ptTail = GetPoint(mLstPoint.Count - 1).Pos;
            for (int j = 0; j < nSegCount; )
            {
                UEBezierSeg seg1 = GetSegment(j++);
                Vector3 s1Pos0 = seg1.GetHeadPos();
                Vector3 s1Pos1 = seg1.GetTailPos();
                float r = 0.0f, s = 0.0f;
                int usemode = UEMathUtil.UE_2DIntersectSS(ref r, ref s, ptHead.x, ptHead.z,
                                                          ptTail.x, ptTail.z, s1Pos0.x, s1Pos0.z,
                                                          s1Pos1.x, s1Pos1.z);
                if (1 == usemode)
                    return true;
            }
            return false;
        }

        // 查询曲线条数
        public int GetSegNum()
        {
            return mLstSeg != null ? mLstSeg.Count : 0;
        }

        // 查询曲线点数.
        public int GetPointNum()
        {
            return mLstPoint != null ? mLstPoint.Count : 0;
        }

        // 查询曲线条数
        public UEBezierSeg GetSegment(int n)
        {
            return n >= 0 && n < mLstSeg.Count ? mLstSeg[n] : null;
        }
        // 查询曲线点数.
        public UEBezierPoint GetPoint(int n)
        {
            return n >= 0 && n < mLstPoint.Count ? mLstPoint[n] : null;
        }

        /// <summary>
        /// Copies the settings and deep-copies the points, then rebuilds segments bound to this
        /// object's own point list so edits here do not reach the source. The path-move samples and
        /// boxes are not copied.
        /// </summary>
        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);

            UEScnDataBezier bezier = data as UEScnDataBezier;
            if (bezier != null)
            {
                this.NextPathID = bezier.NextPathID;
                this.LoopType = bezier.LoopType;
                this.PassMapVail = bezier.PassMapVail;
                this.HighAccuracy = bezier.HighAccuracy;
                this.PathMoveCurve = bezier.PathMoveCurve;
                this.PathMoveCheckRadius = bezier.PathMoveCheckRadius;
                this.ParadeCurve = bezier.ParadeCurve;

                mLstPoint.Clear();
                for (int i = bezier.mLstPoint.Count, j = 0; j < i; j++)
                {
                    UEBezierPoint point = new UEBezierPoint();
                    point.CloneData(bezier.mLstPoint[j]);
                    mLstPoint.Add(point);
                }

                mLstSeg.Clear();
                for (int i = bezier.mLstSeg.Count, j = 0; j < i; j++)
                {
                    UEBezierSeg seg = new UEBezierSeg();
                    Vector3 HeadCtrl = bezier.mLstSeg[j].HeadCtrl;
                    Vector3 TailCtrl = bezier.mLstSeg[j].TailCtrl;
                    int HeadIdx = bezier.mLstSeg[j].HeadIdx;
                    int TailIdx = bezier.mLstSeg[j].TailIdx;
                    seg.Init(mLstPoint, HeadIdx, TailIdx, HeadCtrl, TailCtrl);
                    // Init has already recomputed Length from the copied points; the source's
                    // stored value then replaces it.
                    seg.Length = bezier.mLstSeg[j].Length;
                    mLstSeg.Add(seg);
                }
            }
        }

        /// <summary>
        /// Resamples the whole path at equal steps of the check radius along the polyline, carrying
        /// leftover distance across pieces and segments, and times each new sample from its
        /// segment's acceleration. Each box covers the vertices between two consecutive samples.
        /// Segment i is taken to run from point i to point i + 1.
        /// </summary>
        public void GeneratePathMoveSamples()
        {
            // Adjust to a sensible value.
            float fCheckRadius = PathMoveCheckRadius;
            UEMathUtil.ClampFloor(ref fCheckRadius, 5.0f);

            LstPathMoveSamples.Clear();
            LstPathMoveAABBs.Clear();

            if (mLstPoint.Count < 2 || mLstSeg.Count < 1)
                return;

            // Segments are refreshed first so their samples and accelerations match the current
            // points and speeds.
            for (int j = 0; j < mLstSeg.Count; j++)
            {
                mLstSeg[j].UpdateSegment();
            }

            float fDistPrev = 0.0f;
            float fTimePrev = 0.0f;
            UEBezierPoint ptStart = mLstPoint[0];
            UEBezierPoint ptEnd = mLstPoint[mLstPoint.Count - 1];
            float fSpeed = ptStart.Speed;
            UEBezierSample ptSample = new UEBezierSample();
            ptSample.Pos = ptStart.Pos;
            ptSample.Time = fTimePrev;
            ptSample.Speed = ptStart.Speed;
            LstPathMoveSamples.Add(ptSample);
            AABB aabbPathMove = new AABB();
            aabbPathMove.AddVertex(ptStart.Pos);
            for (int i = 0; i < mLstSeg.Count; i++)
            {
                UEBezierPoint headpt = mLstPoint[i];
                UEBezierPoint tailpt = mLstPoint[i + 1];
                UEBezierSeg seg = mLstSeg[i];
                for (int j = 0; j < seg.LstSamples.Count - 1; j++)
                {
                    UEBezierSample sample0 = seg.LstSamples[j];
                    UEBezierSample sample1 = seg.LstSamples[j + 1];
                    Vector3 normPos = sample1.Pos - sample0.Pos;
                    float fSegLen = UEMathUtil.Normalize(ref normPos);

                    // 拆分改段直线, 使得该段线段上各点到线上点的距离在有限范围
                    Vector3 posStart = sample0.Pos;
                    float fRemLength = fSegLen;
                    // A cut is made whenever the accumulated distance would pass the radius.
                    // Example: radius 20, 5 left over and a piece 50 long give cuts at 15 and 35
                    // along it, and 15 carries on to the next piece; a piece that ends exactly on
                    // the radius makes no cut.
                    while (fDistPrev + fRemLength > fCheckRadius)
                    {
                        float u = fCheckRadius - fDistPrev;

                        // 插值求得新点
                        posStart += normPos * u;

                        // 更新时间
                        // s = v0t + 1/2at^2
                        // v0+at = v1 ==> v0t + 1/2(v1-v0)t = s ==> t = 2(s/(v0+v1))
                        float fSpeed1 = Mathf.Sqrt(fSpeed * fSpeed + 2.0f * seg.Acceleration * u);
                        fTimePrev += 2 * u / (fSpeed + fSpeed1);

                        // 更新速度
                        fSpeed = fSpeed1;

                        // 更新AABB. 因为可能会被添加到一起做hit test, 所以AABB 可靠.
                        aabbPathMove.AddVertex(posStart);
                        aabbPathMove.CompleteCenterExts();
                        // The box closed here ends at the new sample, which also starts the next
                        // box.
                        LstPathMoveAABBs.Add(aabbPathMove);

                        // 构造新的点及其AABB
                        ptSample = new UEBezierSample();
                        ptSample.Pos = posStart;
                        ptSample.Time = fTimePrev;
                        ptSample.Speed = fSpeed;
                        LstPathMoveSamples.Add(ptSample);
                        aabbPathMove.Clear();
                        aabbPathMove.AddVertex(posStart);

                        fRemLength -= u;
                        fDistPrev = 0.0f;
                    }

                    fDistPrev += fRemLength;
                    // The rest of the piece is timed with the same average-speed rule, ending at
                    // the stored speed of the piece's end sample.
                    fTimePrev += 2 * fRemLength / (sample1.Speed + fSpeed);
                    fSpeed = sample1.Speed;
                    if (fDistPrev > 0)
                        aabbPathMove.AddVertex(sample1.Pos);
                }
            }
            // The last box and sample always end at the final point, however short the distance
            // since the last cut.
            aabbPathMove.AddVertex(ptEnd.Pos);
            aabbPathMove.CompleteCenterExts();
            LstPathMoveAABBs.Add(aabbPathMove);
            ptSample  = new UEBezierSample();
            ptSample.Pos = ptEnd.Pos;
            ptSample.Time = fTimePrev;
            ptSample.Speed = fSpeed;
            LstPathMoveSamples.Add(ptSample);
        }

        // Access
        public override bool Load(UEBinaryFile fs, uint version)
        {
            // Reads fields in the order Save writes them. Files of version 2 and up carry
            // PathMoveCurve, the check radius and the samples and boxes, version 3 and up carry
            // each point's MoveActFlag, and version 4 carries ParadeCurve. Versions above 4 are
            // rejected before base.Load reads anything.
            if (null == fs || null == fs.Reader)
            {
                return false;
            }
            if (version > 4)
            {
                // should never reach here.
                UELogMan.LogError("bezier data was exported by a newer editor!", LoggerFile.LF_DEFAULT);
                return false;
            }
            // Basic
            if (false == base.Load(fs, version))
                return false;
            if (1 >= version)
            {
                this.PathMoveCurve = false;
                this.PathMoveCheckRadius = 20.0f;
            }
            else
            {
                this.PathMoveCurve = fs.Reader.ReadBoolean();
                this.PathMoveCheckRadius = fs.Reader.ReadSingle();
            }
            this.NextPathID = fs.Reader.ReadUInt32();
            this.LoopType = (BEZIER_LOOP)fs.Reader.ReadInt32();
            this.PassMapVail = fs.Reader.ReadBoolean();
            this.HighAccuracy = fs.Reader.ReadBoolean();
            if (4 <= version)
                ParadeCurve = fs.Reader.ReadBoolean();

            // Point
            mLstPoint.Clear();
            // Points are read before segments because Init indexes into mLstPoint.
            int PointNum = fs.Reader.ReadInt32();
            for (int i = 0; i < PointNum; i++)
            {
                UEBezierPoint point = new UEBezierPoint();
                point.Pos = EditSLBinary.LoadVector3(fs);
                point.Dir = EditSLBinary.LoadVector3(fs);
                point.Speed = fs.Reader.ReadSingle();
                if (3 <= version)
                {
                    point.MoveActFlag = (SPECIAL_MOVE)fs.Reader.ReadInt32();
                }
                mLstPoint.Add(point);
            }
            // Segment
            mLstSeg.Clear();
            int SegNum = fs.Reader.ReadInt32();
            for (int i = 0; i < SegNum; i++)
            {
                UEBezierSeg seg = new UEBezierSeg();
                Vector3 HeadCtrl = EditSLBinary.LoadVector3(fs);
                Vector3 TailCtrl = EditSLBinary.LoadVector3(fs);
                int HeadIdx = fs.Reader.ReadInt32();
                int TailIdx = fs.Reader.ReadInt32();
                seg.Length = fs.Reader.ReadSingle();

                // Init recomputes Length from the loaded points, replacing the stored value unless
                // UpdateSegment returns early.
                seg.Init(mLstPoint, HeadIdx, TailIdx, HeadCtrl, TailCtrl);
                mLstSeg.Add(seg);
            }

            // sample
            if (1 < version)
            {
                // Only files above version 1 carry samples and boxes; older files leave these
                // lists as they were.
                LstPathMoveSamples.Clear();
                LstPathMoveAABBs.Clear();

                int nSample = fs.Reader.ReadInt32();
                for (int i = 0; i < nSample; ++i)
                {
                    UEBezierSample sample = new UEBezierSample();
                    sample.Pos = EditSLBinary.LoadVector3(fs);
                    sample.Time = fs.Reader.ReadSingle();
                    sample.Speed = fs.Reader.ReadSingle();
                    LstPathMoveSamples.Add(sample);
                }
                int nAABB = fs.Reader.ReadInt32();
                for (int i = 0; i < nAABB; ++i)
                {
                    AABB aabb = EditSLBinary.LoadAABB(fs);
                    LstPathMoveAABBs.Add(aabb);
                }
            }
            return true;
        }

        // Access
        public override bool Save(UEBinaryFile fs)
        {
            // Always writes the version-4 layout with every optional field present, in the order
            // Load reads it.
            if (null == fs || null == fs.Writer)
            {
                return false;
            }
            // Basic
            if (false == base.Save(fs))
                return false;
            fs.Writer.Write(this.PathMoveCurve);
            fs.Writer.Write(this.PathMoveCheckRadius);
            fs.Writer.Write(this.NextPathID);
            fs.Writer.Write((int)this.LoopType);
            fs.Writer.Write(this.PassMapVail);
            fs.Writer.Write(this.HighAccuracy);
            fs.Writer.Write(this.ParadeCurve);

            // Point
            int PointNum = GetPointNum();
            fs.Writer.Write(PointNum);
            for (int i = 0; i < PointNum; i++)
            {
                UEBezierPoint point = mLstPoint[i];
                EditSLBinary.SaveVector3(fs, point.Pos);
                EditSLBinary.SaveVector3(fs, point.Dir);
                fs.Writer.Write(point.Speed);
                fs.Writer.Write((int)point.MoveActFlag);
            }
            // Segment
            int SegNum = GetSegNum();
            fs.Writer.Write(SegNum);
            for (int i = 0; i < SegNum; i++)
            {
                UEBezierSeg seg = mLstSeg[i];
                // Each segment is recomputed before writing so the saved Length is current.
                seg.UpdateSegment();
                EditSLBinary.SaveVector3(fs, seg.HeadCtrl);
                EditSLBinary.SaveVector3(fs, seg.TailCtrl);
                fs.Writer.Write(seg.HeadIdx);
                fs.Writer.Write(seg.TailIdx);
                fs.Writer.Write(seg.Length);
            }

            // Samples and boxes are written as held, not regenerated, so they are stale if the
            // curve changed after GeneratePathMoveSamples last ran.
            int nSample = LstPathMoveSamples.Count;
            fs.Writer.Write(nSample);
            for (int i = 0; i < nSample; ++i)
            {
                UEBezierSample sample = LstPathMoveSamples[i];
                EditSLBinary.SaveVector3(fs, sample.Pos);
                fs.Writer.Write(sample.Time);
                fs.Writer.Write(sample.Speed);
            }

            int nAABB = LstPathMoveAABBs.Count;
            fs.Writer.Write(nAABB);
            for (int i = 0; i < nAABB; ++i)
            {
                AABB aabb = LstPathMoveAABBs[i];
                EditSLBinary.SaveAABB(fs, aabb);
            }

            return true;
        }

        /// <summary>
        /// Passed by reference to every segment through Init, so segments index into this list
        /// directly.
        /// </summary>
        private List<UEBezierPoint> mLstPoint = new System.Collections.Generic.List<UEBezierPoint>();
        private List<UEBezierSeg> mLstSeg = new System.Collections.Generic.List<UEBezierSeg>();
    };
}
