/*
 * Stores the half-sizes of a model's bounding box and fills an AABB from them. Load and CloneData
 * write the fields directly, whereas the Radio and Height setters change them only when
 * BelraVexRoot.IsEditor is true. The setters also refresh the entity's game object state when AABB
 * debug display is on. Save writes the values in the same order that Load reads them: radius
 * first, then height.
 */
using UnityEngine;

namespace BelraVex
{
    [UEDisplayName("模型包围盒")]
	public class UEModelAABBInfo
	{
        public UEModelAABBInfo(UEModel model)
        {
            Parent = model;
        }

        protected UEModel Parent { get; set; }

        private float mCurRadio;
        [UEDisplayName("包围盒宽度半径")]
        public float Radio
        {
            get { return mCurRadio; }
            set { UpdateRadio(value); }
        }

        private float mCurHeight;
        [UEDisplayName("包围盒高度半径")]
        public float Height
        {
            get { return mCurHeight; }
            set { UpdateHeight(value); }
        }

        public void Destroy()
        {
            // Because this goes through the setters, the values are zeroed only when
            // BelraVexRoot.IsEditor is true.
            Radio = 0.0f;
            Height = 0.0f;
        }

        public bool GetAABB(ref AABB aabb)
        {
            // A zero or negative size means no box: the method returns false and leaves aabb
            // untouched.
            if (Radio <= 0.0f || Height <= 0.0f)
            {
                return false;
            }
            aabb.Clear();

            // The radius is used on both X and Z and the height on Y, so Radio 0.5 and Height 1
            // give extents (0.5, 1, 0.5).
            aabb.Extents = new Vector3(Radio, Height, Radio);
            aabb.CompleteMinsMaxs();
            return true;
        }

        internal bool CloneData(UEModelAABBInfo info)
        {
            mCurRadio = info.mCurRadio;
            mCurHeight = info.mCurHeight;
            return true;
        }

        public bool Load(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }

            mCurRadio = fs.Reader.ReadSingle();
            mCurHeight = fs.Reader.ReadSingle();

            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }

            fs.Writer.Write(Radio);
            fs.Writer.Write(Height);

            return true;
        }

        private void UpdateRadio(float radio)
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }

            // Equal values return early, so the entity is not refreshed without a change.
            if (mCurRadio == radio)
            {
                return;
            }

            mCurRadio = radio;
            // The new value is kept even when no refresh follows; the refresh only redraws the
            // debug box.
            if (Parent.Entity == null || !UEEntityDebugParam.msDebugAABBBox)
            {
                return;
            }
            Parent.Entity.SetGameObjectState();
        }

        private void UpdateHeight(float height)
        {
            if (!BelraVexRoot.IsEditor)
            {
                return;
            }

            if (mCurHeight == height)
            {
                return;
            }

            mCurHeight = height;
            if (Parent.Entity == null || !UEEntityDebugParam.msDebugAABBBox)
            {
                return;
            }
            Parent.Entity.SetGameObjectState();
        }
    }
}
