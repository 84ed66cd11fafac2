/*
 * Holds one convex hull that is read from and written to a binary edit stream through UEBinaryFile
 * and EditSLBinary, and gives out its vertices and face planes by index, which QBrush reads to
 * build a collision brush. Load first empties the hull through Reset, then fills the vertex list
 * and the two parallel face lists; Save writes them back in the same order. Transform moves the
 * hull in place. DebugRender and Update draw its face outlines through a UEDebugMeshRender that
 * Reset or DebugRender(false) destroys.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// One convex hull of a collide: its vertices and its faces, each face an outward plane and
    /// the indices of its vertices in order. File layout (Save and Load): int vertex count, the
    /// vertices (3 singles each), int face count, then per face the normal (3 singles), the
    /// distance (single), int index count and the indices (ints).
    /// </summary>
    public class ConvexData
    {
        /// <summary>
        /// The three lists work together: face i has the plane mLstFacePlane[i] and the vertex
        /// indices mLstFaceIndex[i], and those indices point into mLstVertex.
        /// </summary>
        protected List<Vector3> mLstVertex = new List<Vector3>();
        protected List<Plane> mLstFacePlane = new List<Plane>();
        protected List<int[]> mLstFaceIndex = new List<int[]>();

        /// <summary>
        /// Created by DebugRender(true) and destroyed by DebugRender(false) or Reset; Update only
        /// redraws it while it exists.
        /// </summary>
        public UEDebugMeshRender _DebugRender;

        public int GetVertexNum()
        {
            return mLstVertex.Count;
        }

        public int GetFaceNum()
        {
            return mLstFacePlane.Count;
        }

        public Vector3 GetVertex(int idx)
        {
            return mLstVertex[idx];
        }

        public Plane GetFacePlane(int idx)
        {
            return mLstFacePlane[idx];
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
            // Clearing first makes a load replace the hull rather than append to it, and it also
            // drops any debug line from the previous data.
            Reset();
            try
            {
                int nVert = fs.Reader.ReadInt32();
                for (int i = 0; i < nVert; ++i)
                {
                    mLstVertex.Add(EditSLBinary.LoadVector3(fs));
                }
                int nFace = fs.Reader.ReadInt32();
                for (int i = 0; i < nFace; ++i)
                {
                    Vector3 normal = EditSLBinary.LoadVector3(fs);
                    float dist = fs.Reader.ReadSingle();
                    int nIdx = fs.Reader.ReadInt32();
                    int[] idx = new int[nIdx];
                    for (int k = 0; k < nIdx; ++k)
                    {
                        idx[k] = fs.Reader.ReadInt32();
                    }
                    // The plane and its index array are added in the same step, so the two face
                    // lists always have the same length; Save depends on this.
                    mLstFacePlane.Add(new Plane(normal, dist));
                    mLstFaceIndex.Add(idx);
                }
            }
            catch (EndOfStreamException)
            {
                return false;
            }
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            fs.Writer.Write(mLstVertex.Count);
            for (int i = 0; i < mLstVertex.Count; ++i)
            {
                EditSLBinary.SaveVector3(fs, mLstVertex[i]);
            }
            fs.Writer.Write(mLstFacePlane.Count);
            for (int i = 0; i < mLstFacePlane.Count; ++i)
            {
                EditSLBinary.SaveVector3(fs, mLstFacePlane[i].Normal);
                fs.Writer.Write(mLstFacePlane[i].Dist);
                // Reads the index list at the same position as the plane, which relies on the face
                // lists being parallel.
                int[] idx = mLstFaceIndex[i];
                fs.Writer.Write(idx.Length);
                for (int k = 0; k < idx.Length; ++k)
                {
                    fs.Writer.Write(idx[k]);
                }
            }
            return true;
        }

        /// <summary>
        /// Moves the hull in place: vertices by the matrix, planes by its inverse transpose (so
        /// they stay the outward planes of the moved hull).
        /// </summary>
        public void Transform(Matrix4x4 mtx)
        {
            // Normals are transformed by the inverse transpose, so they stay perpendicular to the
            // faces under a non-uniform scale.
            Matrix4x4 normalMtx = mtx.inverse.transpose;
            for (int i = 0; i < mLstVertex.Count; ++i)
            {
                mLstVertex[i] = mtx.MultiplyPoint3x4(mLstVertex[i]);
            }
            for (int i = 0; i < mLstFacePlane.Count; ++i)
            {
                Plane plane = mLstFacePlane[i];
                // With a unit normal, Normal * Dist is a point on the plane; once moved, its dot
                // with the new normal gives the new Dist.
                Vector3 onPlane = mtx.MultiplyPoint3x4(plane.Normal * plane.Dist);
                Vector3 normal = normalMtx.MultiplyVector(plane.Normal).normalized;
                // Plane is a class, so changing this local updates the entry in the list without
                // storing it back.
                plane.Normal = normal;
                plane.Dist = Vector3.Dot(normal, onPlane);
            }
        }

        public void Reset()
        {
            mLstVertex.Clear();
            mLstFacePlane.Clear();
            mLstFaceIndex.Clear();
            DebugRender(false);
        }

        /// <summary>
        /// Shows the face outlines as one debug line, or removes it.
        /// </summary>
        public void DebugRender(bool debug)
        {
            if (!debug)
            {
                if (_DebugRender != null)
                {
                    _DebugRender.Destroy();
                    _DebugRender = null;
                }
                return;
            }
            if (_DebugRender == null)
            {
                _DebugRender = new UEDebugMeshRender();
                _DebugRender.CreateLineRender();
            }
            int count = 0;
            for (int i = 0; i < mLstFaceIndex.Count; ++i)
            {
                int[] idx = mLstFaceIndex[i];
                if (idx.Length == 0)
                {
                    continue;
                }
                // Going up to idx.Length repeats the first vertex and closes the outline; a
                // triangle {a, b, c} sets the points a, b, c, a.
                for (int k = 0; k <= idx.Length; ++k)
                {
                    // count is not reset for each face, so all faces are joined into one line, and
                    // each face starts where the last one ended.
                    _DebugRender.SetPoint(count++, mLstVertex[idx[k % idx.Length]]);
                }
            }
        }

        public void Update()
        {
            if (_DebugRender != null)
            {
                _DebugRender.Update();
            }
        }
    }
}
