/*
 * Models one scene region: a circle, axis-aligned rectangle or polygon in the xz plane, an
 * optional height band, and the entry requirement and enter, leave and stay event lists attached
 * to it. The geometric setters rebuild a cached axis-aligned box through BuildBound, and IsPointIn
 * uses that box as a quick reject before the exact shape test. A region whose minimum and maximum
 * heights are both zero counts as flat and keeps an empty box. Load and Save walk the same field
 * sequence after the base UEScnData record, storing each event as its type code followed by its
 * own data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace BelraVex
{
    /// <summary>
    /// Geometry lives in the xz plane: Radius, Length and Width measure along x and z, LstPoints
    /// holds (x, z) pairs in Vector2.x and Vector2.y, and MinHeight and MaxHeight bound world y.
    /// </summary>
    public class UEScnDataRegion : UEScnData
    {
        public REGION_SHAPE RegionShape
        {
            get { return mRegionShape; }
            // Like each geometric setter below, stores the value and rebuilds mAABB at once
            // through BuildBound, so no separate refresh call is needed.
            set
            {
                mRegionShape = value;
                BuildBound();
            }
        }

        public REGION_PKTYPE RegionPKType
        {
            get;
            set;
        }

        public Vector3 Position
        {
            get { return mPosition; }
            set
            {
                mPosition = value;
                BuildBound();
            }
        }

        /**
         * \brief 区域圆半径(x)
         */
        public float Radius
        {
            get { return mRadius; }
            set
            {
                mRadius = value;
                BuildBound();
            }
        }

        /**
         * \brief 区域长(x)
         */
        public float Length
        {
            get { return mLength; }
            set
            {
                mLength = value;
                BuildBound();
            }
        }

        /**
         * \brief 区域宽(z)
         */
        public float Width
        {
            get { return mWidth; }
            set
            {
                mWidth = value;
                BuildBound();
            }
        }

        /**
         * \brief 区域最小高度(y)
         */
        public float MinHeight
        {
            // Backed by mHeight; zero here together with a zero MaxHeight makes the region flat in
            // Is2DRegion.
            get { return mHeight; }
            set
            {
                mHeight = value;
                BuildBound();
            }
        }

        public float MaxHeight
        {
            get { return mMaxHeight; }
            set
            {
                mMaxHeight = value;
                BuildBound();
            }
        }

        /**
         * \brief 顶点列表
         */
        public List<Vector2> LstPoints
        {
            get { return mLstPoints; }
            // Keeps the caller's list object itself; later Add or edit calls on that list bypass
            // this setter, so mAABB is not rebuilt until some geometric setter runs again.
            set
            {
                mLstPoints = value;
                BuildBound();
            }
        }

        /**
         * \brief 最大容纳玩家数量
         */
        public int MaxHoldPlayerNum
        {
            get { return mMaxHoldPlayerNum; }
            set { mMaxHoldPlayerNum = value; }
        }

        public uint ControllerID
        {
            get { return mControllerID; }
            set { mControllerID = value; }
        }

        public bool InitValid
        {
            get { return mInitValid; }
            set { mInitValid = value; }
        }

        // 进入区域判定需求
        public UEScnRegionEventReq EventRequire
        {
            get;
            set;
        }

        // 区域事件
        public List<UEScnRegionEvent> LstEnterRegionEvent
        {
            get;
            set;
        }

        public List<UEScnRegionEvent> LstLeaveRegionEvent
        {
            get;
            set;
        }

        public List<UEScnRegionEvent> LstStayRegionEvent
        {
            get;
            set;
        }

        public UEScnDataRegion() : base(ScnDataType.SDT_REGION)
        {
            // Both heights are still zero here, so the BuildBound calls from these setters return
            // early with an empty box.
            RegionShape = REGION_SHAPE.SHAPE_CIRCLE;
            Radius = 2.0f;
            EventRequire = new UEScnRegionEventReq();
            LstEnterRegionEvent = new List<UEScnRegionEvent>();
            LstLeaveRegionEvent = new List<UEScnRegionEvent>(); ;
            LstStayRegionEvent = new List<UEScnRegionEvent>();
            // Assigned to the field directly, so no rebuild runs.
            mLstPoints = new List<Vector2>();
        }

        /// <summary>
        /// Applies an editor scale: scale.x becomes Length and scale.z becomes Width, written to
        /// the fields without a rebuild. For a region that is not flat, scale.y becomes a height
        /// band centred on Position.y, e.g. Position.y 10 and scale.y 4 give MinHeight 8 and
        /// MaxHeight 12, and the box is then rebuilt. A flat region keeps its zero heights and its
        /// empty box.
        /// </summary>
        public void SetScaleValue(Vector3 scale)
        {
            //               ^y
            //               |
            //       MaxHeight
            //               |
            //   ->Position<---->Length<-
            //               |
            //        MinHeight
            //               V    
            //  <-->Width<--<->
            mLength = scale.x;
            mWidth = scale.z;

            if (!this.Is2DRegion())
            {
                mMaxHeight = this.Position.y + (float)(scale.y / 2.0f);
                mHeight = this.Position.y - (float)(scale.y / 2.0f);
                BuildBound();
            }
        }

        /// <summary>
        /// Bounds is a struct, so callers get a copy; for a flat region, a polygon without points
        /// or an unknown shape its center and extents are zero.
        /// </summary>
        public Bounds GetAABB()
        {
            return mAABB;
        }

        /// <summary>
        /// Both heights must compare equal to zero under UEMathUtil.FloatEqual, so a band of 0 to 5
        /// still counts as 3D.
        /// </summary>
        public bool Is2DRegion()
        {
            return UEMathUtil.FloatEqual(this.MinHeight, 0) && UEMathUtil.FloatEqual(this.MaxHeight, 0);
        }

        /// <summary>
        /// Clears the box first so each early return and any unknown shape leave it empty instead
        /// of holding the previous shape's box.
        /// </summary>
        void BuildBound()
        {
            mAABB.center = Vector3.zero;
            mAABB.extents = Vector3.zero;

            if (Is2DRegion())
            {
                // 2d region no need calc boundbox
                return;
            }

            // Example: Position (10, 0, 20), Radius 2 and heights 0 to 5 give a box from (8, 0,
            // 18) to (12, 5, 22); SetMinMax sets both center and extents from these corners.
            if (this.RegionShape == REGION_SHAPE.SHAPE_CIRCLE)
            {
                var min = new Vector3(Position.x - Radius, MinHeight, Position.z - Radius);
                var max = new Vector3(Position.x + Radius, MaxHeight, Position.z + Radius);
                mAABB.center = Position;
                mAABB.SetMinMax(min, max);
            }
            else if (this.RegionShape == REGION_SHAPE.SHAPE_RECT)
            {
                var min = new Vector3(Position.x - Length * 0.5f, MinHeight, Position.z - Width * 0.5f);
                var max = new Vector3(Position.x + Length * 0.5f, MaxHeight, Position.z + Width * 0.5f);
                mAABB.center = Position;
                mAABB.SetMinMax(min, max);
            }
            else if (this.RegionShape == REGION_SHAPE.SHAPE_POLYGON)
            {
                // 如果只设定位置信息,不设置多边形数据,此种情况包围盒根本无需计算
                if (this.LstPoints == null || this.LstPoints.Count <= 0)
                {
                    return;
                }

                // Seeds the box at the first vertex with zero size (extents were cleared above),
                // so Encapsulate grows it from real points and not from the origin; Position takes
                // no part in a polygon's box.
                mAABB.center = new Vector3(LstPoints[0].x, 0.5f * (MinHeight + MaxHeight), LstPoints[0].y);
                for (int i = 0; i < LstPoints.Count; ++i)
                {
                    // Each vertex is added at both heights so the box covers the full y band;
                    // Vector2.y is used as world z.
                    var minPos = new Vector3(LstPoints[i].x, MinHeight, LstPoints[i].y);
                    var maxPos = new Vector3(LstPoints[i].x, MaxHeight, LstPoints[i].y);
                    mAABB.Encapsulate(minPos);
                    mAABB.Encapsulate(maxPos);
                }
            }
        }

        /// <summary>
        /// If data is not a region, only the base fields are copied. Geometry goes through the
        /// public setters, so the box is rebuilt several times and ends matching the copied values.
        /// Vertices are copied one by one into a new list, so the two regions do not share it, and
        /// the requirement is copied into this region's existing EventRequire object.
        /// </summary>
        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);

            var region = data as UEScnDataRegion;
            if (region != null)
            {
                this.RegionShape = region.RegionShape;
                this.RegionPKType = region.RegionPKType;
                this.Position = region.Position;
                this.Radius = region.Radius;
                this.Length = region.Length;
                this.Width = region.Width;
                this.MinHeight = region.MinHeight;
                this.MaxHeight = region.MaxHeight;
                var lstPoints = new List<Vector2>();
                int count = region.LstPoints.Count;
                for (int i = 0; i < count; ++i)
                {
                    Vector2 pos;
                    pos.x = region.LstPoints[i].x;
                    pos.y = region.LstPoints[i].y;
                    lstPoints.Add(pos);
                }

                this.LstPoints = lstPoints;
                this.MaxHoldPlayerNum = region.MaxHoldPlayerNum;
                this.ControllerID = region.ControllerID;
                this.InitValid = region.InitValid;
                this.EventRequire.CloneData(region.EventRequire);
            }
        }

        /// <summary>
        /// Returns false when fs or its reader is missing or the base record fails; otherwise reads
        /// fields in exactly the order Save writes them.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            this.RegionShape = (REGION_SHAPE)fs.Reader.ReadInt32();        // 区域形状
            this.RegionPKType = (REGION_PKTYPE)fs.Reader.ReadInt32();      // PK类型
            this.Position = EditSLBinary.LoadVector3(fs);                                       // 区域位置
            this.Radius = fs.Reader.ReadSingle();                      // 区域圆半径(x)
            this.Length = fs.Reader.ReadSingle();                      // 区域长(x)
            this.Width = fs.Reader.ReadSingle();                       // 区域宽(z)
            this.MinHeight = fs.Reader.ReadSingle();                   // 区域最小高度值(y)
            this.MaxHeight = fs.Reader.ReadSingle();                   // 区域最大高度值(y)
            // An int32 vertex count followed by that many x, z float pairs.
            int log = fs.Reader.ReadInt32();                           // 多边形顶点数目
            List<Vector2> lst_points = new List<Vector2>();             // 顶点列表
            for (int i = 0; i < log; i++)
            {
                Vector2 pos = new Vector2();
                pos.x = fs.Reader.ReadSingle();
                pos.y = fs.Reader.ReadSingle();
                lst_points.Add(pos);
            }
            // Assigned last among the geometric values, so this setter's rebuild is the one that
            // sees the full shape.
            this.LstPoints = lst_points;
            this.MaxHoldPlayerNum = fs.Reader.ReadInt32();         // 最大容纳玩家数量
            this.ControllerID = fs.Reader.ReadUInt32();            // 脚本事件ID
            this.InitValid = EditSLBinary.LoadBool(fs);
            EventRequire.Load(fs, version);

            // Each event is an int32 type code followed by its own data; CreateEvent picks the
            // class from the code, and a null result stops the load with false. Loaded events are
            // appended to whatever the lists already hold.
            int elog = fs.Reader.ReadInt32();                          // 进入区域事件个数
            for (int i = 0; i < elog; i++)
            {
                REGION_EVENT_TYPE eve_type = (REGION_EVENT_TYPE)fs.Reader.ReadInt32();

                UEScnRegionEvent eve = UEScnRegionEvent.CreateEvent(eve_type);
                if (eve == null)
                {
                    return false;
                }

                eve.Load(fs, version);
                LstEnterRegionEvent.Add(eve);
            }

            elog = fs.Reader.ReadInt32();                              // 离开区域事件个数
            for (int i = 0; i < elog; i++)
            {
                REGION_EVENT_TYPE eve_type = (REGION_EVENT_TYPE)fs.Reader.ReadInt32();

                UEScnRegionEvent eve = UEScnRegionEvent.CreateEvent(eve_type);
                if (eve == null)
                {
                    return false;
                }

                eve.Load(fs, version);
                LstLeaveRegionEvent.Add(eve);
            }

            // Records of version 1 end after the leave events; Save always writes the stay count
            // and events.
            if (version > 1)
            {
                elog = fs.Reader.ReadInt32();                          // 停留在区域事件个数
                for (int i = 0; i < elog; i++)
                {
                    REGION_EVENT_TYPE eve_type = (REGION_EVENT_TYPE)fs.Reader.ReadInt32();

                    UEScnRegionEvent eve = UEScnRegionEvent.CreateEvent(eve_type);
                    if (eve == null)
                    {
                        return false;
                    }

                    eve.Load(fs, version);
                    LstStayRegionEvent.Add(eve);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false when fs or its writer is missing or the base record fails; the field order
        /// must stay identical to Load.
        /// </summary>
        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            fs.Writer.Write((int)this.RegionShape);     // 区域形状
            fs.Writer.Write((int)this.RegionPKType);    // PK类型
            EditSLBinary.SaveVector3(fs, this.Position);    // 区域位置
            fs.Writer.Write(this.Radius);                  // 区域圆半径(x)
            fs.Writer.Write(this.Length);                  // 区域长(x)
            fs.Writer.Write(this.Width);                   // 区域宽(z)
            fs.Writer.Write(this.MinHeight);               // 区域最小高度值(y)
            fs.Writer.Write(this.MaxHeight);               // 区域最大高度值(y)
            fs.Writer.Write(this.LstPoints.Count);         // 多边形顶点数目
            for (int i = 0; i < this.LstPoints.Count; i++) // 顶点列表
            {
                fs.Writer.Write(this.LstPoints[i].x);
                fs.Writer.Write(this.LstPoints[i].y);
            }
            fs.Writer.Write(this.MaxHoldPlayerNum);     // 最大容纳玩家数量
            fs.Writer.Write(this.ControllerID);         // 脚本事件ID
            EditSLBinary.SaveBool(fs, this.InitValid);
            EventRequire.Save(fs);
            // Each event writes its type code before its payload so Load can recreate the right
            // class through CreateEvent.
            fs.Writer.Write(LstEnterRegionEvent.Count);  // 进入区域事件个数
            for (int i = 0; i < LstEnterRegionEvent.Count; i++)
            {
                fs.Writer.Write((int)LstEnterRegionEvent[i].EventType);
                LstEnterRegionEvent[i].Save(fs);
            }

            fs.Writer.Write(LstLeaveRegionEvent.Count);  // 离开区域事件个数
            for (int i = 0; i < LstLeaveRegionEvent.Count; i++)
            {
                fs.Writer.Write((int)LstLeaveRegionEvent[i].EventType);
                LstLeaveRegionEvent[i].Save(fs);
            }

            fs.Writer.Write(LstStayRegionEvent.Count);  // 停留在区域事件个数
            for (int i = 0; i < LstStayRegionEvent.Count; i++)
            {
                fs.Writer.Write((int)LstStayRegionEvent[i].EventType);
                LstStayRegionEvent[i].Save(fs);
            }
            return true;
        }

        // 检测点是否在区域内
        public bool IsPointIn(Vector3 pos)
        {
            ///< 点在包围盒内是点在区域内的前提
            if (!this.Is2DRegion() && !mAABB.Contains(pos))
            {
                // Outside the box of a 3D region; flat regions skip this test, so their check
                // ignores y entirely.
                return false;
            }

            if (this.RegionShape == REGION_SHAPE.SHAPE_CIRCLE)
            {
                // This is a distance in xz. Height is limited only by the box check above.
                return new Vector2(Position.x - pos.x, Position.z - pos.z).magnitude <= Radius;
            }
            else if (this.RegionShape == REGION_SHAPE.SHAPE_RECT)
            {
                // 矩形与三维空间坐标轴(y)高度无关
                Rect rc = new Rect(Position.x - Length * 0.5f, Position.z - Width * 0.5f, Length, Width);
                // Unity's Rect.Contains includes the minimum edges and excludes the maximum ones:
                // with Position (0, y, 0), Length 4 and Width 2, x may lie in [-2, 2) and z in
                // [-1, 1).
                return rc.Contains(new Vector2(pos.x, pos.z));
            }
            else if (this.RegionShape == REGION_SHAPE.SHAPE_POLYGON)
            {
                // Even-odd test: counts how many edges a ray from the point toward +x crosses, and
                // an odd count means inside. Edge i runs from vertex i to vertex i+1, wrapping to
                // vertex 0.
                int sum = 0;
                for (int i = 0; i < LstPoints.Count; ++i)
                {
                    if (IsCrossLine(pos.x, pos.z, i))
                    {
                        sum++;
                    }
                }

                return (sum % 2) > 0; // 奇数为TRUE
            }
            return false;
        }

        /// <summary>
        /// Decides whether the edge from vertex idx to the next vertex crosses the ray from (x, y)
        /// toward +x, where y carries world z. Horizontal edges and edges wholly above, below or
        /// left of the point never count.
        /// </summary>
        protected bool IsCrossLine(float x, float y, int idx)
        {
            int count = LstPoints.Count;
            // point less then 2
            if (count < 2)
                return false;

            if (idx >= count || idx < 0)
                return false;

            Vector2 vPos0 = LstPoints[idx];
            Vector2 vPos1 = LstPoints[(idx + 1) % count];

            if (vPos0.y == vPos1.y)
                return false;

            if (vPos0.x < x && vPos1.x < x) // 线段在点左边,无交点
                return false;

            if (vPos0.y < y && vPos1.y < y) // 下射线
                return false;

            if (vPos0.y > y && vPos1.y > y) // 上射线
                return false;

            // When the ray passes exactly through this edge's start vertex, the loop walks
            // backward, wrapping, to the nearest vertex off the ray's line. If that vertex and
            // vPos1 lie on opposite sides, the boundary truly crosses here and the edge arriving
            // on the line already counts it, so this edge returns false. On the same side the ray
            // only touches a peak or valley, and this edge goes on to the normal test, normally
            // counting it a second time so the parity is unchanged.
            if (vPos0.y == y)
            {
                bool is_other_point0_diffrent_to_this_point = false;
                Vector2 vOtherPos0 = Vector2.zero;
                for (int i = 1; i < count; ++i)
                {
                    vOtherPos0 = LstPoints[(idx + count - i) % count]; // left point

                    if (vOtherPos0.y != y)
                    {
                        is_other_point0_diffrent_to_this_point = true;
                        break;
                    }
                }

                // 所有剩余点的Y坐标值都等于射线的纵坐标，任何射线都会与Y轴除线段两端点外的所有点有交点
                if (!is_other_point0_diffrent_to_this_point)
                {
                    return false;
                }

                // 上(vPos0.y<y<vPos0.y) +下(vPos0.y>y>vPos0.y)射线
                if (((vOtherPos0.y < y) && (vPos1.y > y)) || ((vOtherPos0.y > y) && (vPos1.y < y)))
                {
                    return false;
                }
            }

            // kseta is the inverse slope dx/dy, defined because horizontal edges returned earlier;
            // crossX is where the edge meets the ray's line. Example: edge (0, 0) to (4, 4) and
            // point (1, 2) give kseta 1 and crossX 2, right of x = 1, so the edge counts; a
            // crossing exactly at x does not.
            float kseta = (vPos1.x - vPos0.x) / (vPos1.y - vPos0.y);
            float crossX = (y - vPos0.y) * kseta + vPos0.x;
            if (crossX <= x)
                return false;

            return true;
        }

        public delegate bool RegionEventReqCheck(UEScnDataRegion region);

        private REGION_SHAPE mRegionShape; // 区域形状
        private Vector3 mPosition; // 区域位置
        private float mRadius; // 区域圆半径(x)
        private float mLength; // 区域长(x)
        private float mWidth; // 区域宽(z)
        private float mHeight; // 区域最小高度值(y?)
        private float mMaxHeight; // 区域最大高度值(y)
        private List<Vector2> mLstPoints; // 顶点列表
        private int mMaxHoldPlayerNum; // 最大容纳玩家数量
        private uint mControllerID; // 脚本事件ID
        private bool mInitValid; // 初始化时候是否激活
        /// <summary>
        /// Empty for flat regions, pointless polygons and unknown shapes; otherwise rebuilt by
        /// BuildBound from the geometric setters.
        /// </summary>
        private Bounds mAABB; // 包围长方体
    }
}
