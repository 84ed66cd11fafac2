/*
 * Keeps one piece of collision geometry in two linked forms: a list of convex hulls and a list of
 * CDBrush objects built from them, plus a bounding box merged from the brushes. DataFlag picks the
 * file layout: LOAD_CHF reads and writes hulls, and any other value reads and writes brushes.
 * Loading hulls ends with Transform, which turns each hull into a QBrush, exports it to a CDBrush
 * and merges that brush's bound into the box, so brushes are derived data once hulls exist. Both
 * layouts start with the base ID; the loaders read the Info fields only for a version above 1,
 * while both savers always write them.
 */
using UnityEngine;
using System.Collections.Generic;
namespace BelraVex
{
    public class UECollide : UETerrData
    {
        private const string _Key_EntityID = "EntityID";
        private const string _Key_ObjectID  = "ObjectID";
        private const string _Key_ConvexHullDataNum = "ConvexHullDataNum";
        private const string _Key_LstBrushNum = "LstBrushNum";

        /// <summary>
        /// Union of brush bounds; both loaders and both Transform overloads clear it first, so it
        /// covers only the brushes currently in the list.
        /// </summary>
        protected AABB mAABB;
        protected List<ConvexData> mLstConvexHullData = new List<ConvexData>();
        protected List<CDBrush> mLstBrush = new List<CDBrush>();
        /// <summary>
        /// Only DebugRender and Update forward to it, and Transform() empties it.
        /// </summary>
        protected List<QBrush> mLstQBrush = new List<QBrush>();
        /// <summary>
        /// Both constructors create a fresh Info and an empty box, and the lists start empty; the
        /// default node type is CONVEX_HULL.
        /// </summary>
        public UECollide()
            : base(TERRAINDATA_TYPE.CONVEX_HULL)
        {
            Info = new UECollideInfo();
            mAABB = new AABB();
        }
        public UECollide(TERRAINDATA_TYPE type)
            : base(type)
        {
            Info = new UECollideInfo();
            mAABB = new AABB();
        }
        public UECollideInfo Info { get; private set; }
        public COLLIDE_DATA_FLAG DataFlag {
            get;
            set;
        } 
        public List<CDBrush> LstBrush
        {
            get { return mLstBrush; }
        }
        /// <summary>
        /// A null parent is ignored, and hulls whose debug renderer or mesh object is missing are
        /// skipped without error.
        /// </summary>
        public void SetDebugParent(Transform tr)
        {
            if (null == tr)
            {
                return;
            }
            for (int i = 0; i < mLstConvexHullData.Count; ++i)
            {
                UEDebugMeshRender dr = mLstConvexHullData[i]._DebugRender;
                if (dr != null && null != dr._MeshObj)
                {
                    dr._MeshObj.transform.parent = tr;
                }
            }
        }
        /// <summary>
        /// Forwards the same flag to every hull and then to every QBrush.
        /// </summary>
        public void DebugRender(bool debug = true)
        {
            for (int i = 0; i < mLstConvexHullData.Count; ++i)
            {
                mLstConvexHullData[i].DebugRender(debug);
            }
            for (int i = 0; i < mLstQBrush.Count; i++)
            {
                mLstQBrush[i].DebugRender(debug);
            }
        }
        public void UpdateMeshColor(Color color)
        {
            for (int i = 0; i < mLstConvexHullData.Count; ++i)
            {
                if (mLstConvexHullData[i]._DebugRender != null)
                {
                    mLstConvexHullData[i]._DebugRender.ChangeColor(color);
                }
            }
        }
        /// <summary>
        /// Per-frame hook from UETerrData; hulls are updated first, then QBrushes.
        /// </summary>
        public override void Update()
        {
            for (int i = 0; i < mLstConvexHullData.Count; ++i)
            {
                mLstConvexHullData[i].Update();
            }
            for (int i = 0; i < mLstQBrush.Count; i++)
            {
                mLstQBrush[i].Update();
            }
        }
        //brush
        public int GetCDBrushNum()
        {
            return mLstBrush.Count;
        }
        /// <summary>
        /// An out-of-range index returns null instead of throwing; with 3 brushes, idx 3 gives
        /// null.
        /// </summary>
        public CDBrush GetCDBrush(int idx)
        {
            if (idx < 0 || idx >= GetCDBrushNum())
            {
                return null;
            }
            return mLstBrush[idx];
        }

        /// ConvexdData 版本2.0 接口
        public int GetConvexHullDataNum()
        {
            return mLstConvexHullData.Count;
        }
        /// <summary>
        /// Null is ignored. Adding a hull does not rebuild brushes; a Transform call or a Save in
        /// the brush layout does that.
        /// </summary>
        public void AddConvexHullData(ConvexData data)
        {
            if (data == null)
            {
                return;
            }
            mLstConvexHullData.Add(data);
        }
        public ConvexData GetConvexData(int index)
        {
            if (index < 0 || index >= mLstConvexHullData.Count)
            {
                return null;
            }
            return mLstConvexHullData[index];
        }
        /// <summary>
        /// Removes the hull without calling Reset on it and without rebuilding, so brushes and the
        /// box still include it until the next Transform.
        /// </summary>
        public void RemoveConvexHullData(int index)
        {
            if (index < 0 || index >= mLstConvexHullData.Count)
            {
                return;
            }
            mLstConvexHullData.RemoveAt(index);
        }
        /// <summary>
        /// An invalid index is treated as an empty hull and gives 0, the same as in GetFaceNum.
        /// </summary>
        public int GetVetexNum(int convexdataindex)
        {
            if (convexdataindex < 0 || convexdataindex >= GetConvexHullDataNum())
            {
                return 0;
            }

            ConvexData data = mLstConvexHullData[convexdataindex];
            return data.GetVertexNum();
        }
        public int GetFaceNum(int convexdataindex)
        {
            if (convexdataindex < 0 || convexdataindex >= GetConvexHullDataNum())
            {
                return 0;
            }

            ConvexData data = mLstConvexHullData[convexdataindex];
            return data.GetFaceNum();
        }
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (DataFlag == COLLIDE_DATA_FLAG.LOAD_CHF)
            {
                return LoadCHF(fs, version);
            }
            else
            {
                return LoadCBD(fs, version);
            }
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (DataFlag == COLLIDE_DATA_FLAG.LOAD_CHF)
            {
                return SaveCHF(fs);
            }
            else
            {
                // When hulls are present, brushes are rebuilt from them before the CBD save, so the
                // file matches the hulls even after hulls were added or removed.
                if (mLstConvexHullData.Count > 0)
                {
                    Transform();
                }
                return SaveCBD(fs);
            }
        }
        /// <summary>
        /// Order matters: old state is dropped, then come the base ID, then (version above 1)
        /// IsDynamic, ObjectID and EntityID, then a brush count and that many brushes. For version
        /// 1 the Info fields keep whatever values they already had, because UnLoad does not reset
        /// Info.
        /// </summary>
        public bool LoadCBD(UEBinaryFile fs, uint version)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }
            UnLoad();
            mAABB.Clear();
            if (!base.Load(fs, version))
            {
                return false;
            }
            if (version > 1)
            {
                Info.IsDynamic = fs.Reader.ReadBoolean();
                Info.ObjectID = fs.Reader.ReadUInt32();
                Info.EntityID = fs.Reader.ReadInt32();
            }
            int nbrush = fs.Reader.ReadInt32();
            for (int k = 0; k < nbrush; ++k)
            {
                CDBrush brush = new CDBrush();
                // A failing brush makes the method return false at once; brushes read before it
                // stay in the list and in the box.
                if (!brush.Load(fs))
                {
                    return false;
                }
                mLstBrush.Add(brush);
                mAABB.Merge(brush.BoundAABB);
            }
            return true;
        }
        /// <summary>
        /// Writes fields in the same order LoadCBD reads them, but always includes the Info fields,
        /// so the output reads back as intended only with a version above 1.
        /// </summary>
        public bool SaveCBD(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }
            fs.Writer.Write(Info.IsDynamic);
            fs.Writer.Write(Info.ObjectID);
            fs.Writer.Write(Info.EntityID);

            // Brushes without sides are dropped before the count is written, so the count equals
            // the records that follow; 5 brushes with one empty give a count of 4.
            List<CDBrush> lstBrush = new List<CDBrush>();
            for (int j = 0; j < mLstBrush.Count; ++j )
            {
                if (mLstBrush[j].LstSides.Count > 0)
                {
                    lstBrush.Add(mLstBrush[j]);
                }
            }
            bool result = true;
            int ledges = lstBrush.Count;
            fs.Writer.Write(ledges);
            for (int i = 0; i < ledges; ++i)
            {
                // Every brush is still attempted; &= turns the result false if any single save
                // fails without stopping the loop.
                result &= lstBrush[i].Save(fs);
            }
            return result;
        }

        /// <summary>
        /// Same header as LoadCBD, followed by a hull count and the hulls, each loaded with the
        /// file version. It ends with Transform, so brushes and box are ready straight after
        /// loading.
        /// </summary>
        public bool LoadCHF(UEBinaryFile fs, uint version)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }
            UnLoad();
            mAABB.Clear();
            if (!base.Load(fs, version))
            {
                return false;
            }

            if (version > 1)
            {
                Info.IsDynamic = fs.Reader.ReadBoolean();
                Info.ObjectID = fs.Reader.ReadUInt32();
                Info.EntityID = fs.Reader.ReadInt32();
            }
            int nHull = fs.Reader.ReadInt32();
            for (int i = 0; i < nHull; ++i)
            {
                ConvexData _CollideData = new ConvexData();
                _CollideData.Load(fs, version);
                mLstConvexHullData.Add(_CollideData);
            }
            Transform();
            return true;
        }

        public bool SaveCHF(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }
            if (!base.Save(fs))
            {
                return false;
            }

            fs.Writer.Write(Info.IsDynamic);
            fs.Writer.Write(Info.ObjectID);
            fs.Writer.Write(Info.EntityID);


            // Hulls with no faces are skipped, so the written count matches the records, as in
            // SaveCBD.
            List<ConvexData> lstConvexes = new List<ConvexData>();
            for (int j = 0; j < mLstConvexHullData.Count; ++j)
            {
                if (mLstConvexHullData[j].GetFaceNum() > 0)
                {
                    lstConvexes.Add(mLstConvexHullData[j]);
                }
            }
            bool result = true;
            int ledges = lstConvexes.Count;
            fs.Writer.Write(ledges);
            for (int i = 0; i < ledges; ++i)
            {
                result &= lstConvexes[i].Save(fs);
            }
            return result;
        }
        /// <summary>
        /// Hands each hull the matrix, then rebuilds brushes and the box from it; unlike
        /// Transform() it leaves the QBrush list as it is. A hull whose bevels fail produces no
        /// brush, so brush index k need not match hull index k.
        /// </summary>
        public void Transform(Matrix4x4 mtxTrans)
        {
            mAABB.Clear();
            ReleaseBrushList();
            for (int i = mLstConvexHullData.Count, k = 0; k < i; ++k)
            {
                mLstConvexHullData[k].Transform(mtxTrans);
                QBrush qbrush = new QBrush();
                if (!qbrush.AddBrushBevels(mLstConvexHullData[k]))
                {
                    continue;
                }
                CDBrush brush = new CDBrush();
                if (brush == null)
                {
                    continue;
                }
                qbrush.Export(brush);
                mLstBrush.Add(brush);
                mAABB.Merge(brush.BoundAABB);
            }
        }
        public void Transform()
        {
            mAABB.Clear();
            ReleaseBrushList();
            mLstQBrush.Clear(); //debug

            for (int i = mLstConvexHullData.Count, k = 0; k < i; ++k)
            {
                QBrush qbrush = new QBrush();
                if (!qbrush.AddBrushBevels(mLstConvexHullData[k]))
                {
                    continue;
                }
                CDBrush brush = new CDBrush();
                if (brush == null)
                {
                    continue;
                }
                qbrush.Export(brush);
                mLstBrush.Add(brush);
                mAABB.Merge(brush.BoundAABB);
            }
        }
        public void SetCollideInfo(UECollideInfo info)
        {
        }
        /// <summary>
        /// Hulls are reset and cleared before DebugRender(false) runs, so that call reaches only
        /// the QBrush list; Info and DataFlag are left unchanged.
        /// </summary>
        public override void UnLoad()
        {
            ReleaseBrushList();
            ReleaseConvexHullDataList();
            DebugRender(false);
        }
        protected void ReleaseBrushList()
        {
            mLstBrush.Clear();
        }
        /// <summary>
        /// Each hull gets Reset before the list drops it.
        /// </summary>
        protected void ReleaseConvexHullDataList()
        {
            for (int k = 0; k < mLstConvexHullData.Count; ++k)
            {
                mLstConvexHullData[k].Reset();
            }
            mLstConvexHullData.Clear();
        }
    }
}
