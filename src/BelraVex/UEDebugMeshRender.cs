/*
 * Keeps a debug polyline in its own GameObject: CreateLineRender builds the object and
 * LineRenderer once, SetPoint edits the stored points, Update copies them to the renderer, and
 * Destroy removes the object and forgets the points.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// A debug line in its own GameObject (_MeshObj), drawn with the given colour and width.
    /// Points set with SetPoint are pushed to the LineRenderer on Update.
    /// </summary>
    public class UEDebugMeshRender
    {
        private List<Vector3> mPoints = new List<Vector3>();
        private LineRenderer mLine;

        public UEDebugMeshRender()
        {
            // Defaults used when CreateLineRender builds the line.
            Color = Color.green;
            Width = 0.02f;
        }

        public Color Color { get; set; }

        public float Width { get; set; }

        public UETerrainDebugParam Param { get; set; }

        public GameObject _MeshObj;

        public void CreateLineRender()
        {
            if (_MeshObj != null)
            {
                return;
            }
            _MeshObj = new GameObject("UEDebugMeshRender");
            mLine = _MeshObj.AddComponent<LineRenderer>();
            // Width is read only here, so changing it after creation does not reach the line.
            mLine.startWidth = Width;
            mLine.endWidth = Width;
            ChangeColor(Color);
        }

        public void ChangeColor(Color color)
        {
            Color = color;
            // Before CreateLineRender the colour is only stored; CreateLineRender applies it
            // later.
            if (mLine != null)
            {
                mLine.startColor = color;
                mLine.endColor = color;
            }
        }

        public void SetPoint(int index, Vector3 pos)
        {
            // Growing pads with copies of pos, so on an empty list SetPoint(2, p) gives [p, p, p].
            while (mPoints.Count <= index)
            {
                mPoints.Add(pos);
            }
            mPoints[index] = pos;
        }

        public void Update()
        {
            if (mLine == null)
            {
                return;
            }
            // The count is set first so the renderer has a slot for each SetPosition index.
            mLine.positionCount = mPoints.Count;
            for (int i = 0; i < mPoints.Count; ++i)
            {
                mLine.SetPosition(i, mPoints[i]);
            }
        }

        public void Destroy()
        {
            if (_MeshObj != null)
            {
                Object.Destroy(_MeshObj);
            }
            _MeshObj = null;
            mLine = null;
            mPoints.Clear();
        }
    }
}
