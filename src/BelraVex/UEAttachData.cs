/*
 * Reads and writes a model attach component after the base component fields: the attacher name,
 * then the parent hang point and then the child hang point, each stored as a string.
 */
using UnityEngine;

namespace BelraVex
{
    /// <summary>
    /// 模型挂点数据
    /// </summary>
    public class UEAttachData : UEModelCompData
    {
        public UEAttachData() : base(UEMODEL_TYPE.ATTACH) { }

        /// <summary>
        /// 魅影者名称
        /// </summary>
        public string HangerName { get; set; }
        /// <summary>
        /// 绑定父节点名称
        /// </summary>
        public string ParentHangPoint { get; set; }
        /// <summary>
        /// 绑定自己节点名称
        /// </summary>
        public string ChildHangPoint { get; set; }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }

            if (!base.Load(fs, version))
            {
                return false;
            }

            HangerName = EditSLBinary.LoadString(fs);
            ParentHangPoint = EditSLBinary.LoadString(fs);
            ChildHangPoint = EditSLBinary.LoadString(fs);
            // Files of version 13 or later carry one extra float after the three names; it is read
            // only to keep the stream aligned and its value is discarded.
            if (version >= 13)
            {
                fs.Reader.ReadSingle();
            }
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }

            if (!base.Save(fs))
            {
                return false;
            }

            EditSLBinary.SaveString(fs, HangerName);
            EditSLBinary.SaveString(fs, ParentHangPoint);
            EditSLBinary.SaveString(fs, ChildHangPoint);
            // A zero float is always written, so saved data matches the version 13 and later
            // layout that Load expects.
            fs.Writer.Write(0.0f);
            return true;
        }

    }

}
