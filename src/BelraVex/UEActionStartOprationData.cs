/*
 * Stores the hanger name and the two attach node names used by a start-operation action, with
 * built-in defaults, and serializes them after the shared action data.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEActionStartOprationData : UEActionData
    {
        //动作的挂点
        protected bool mCanChangeHanger = false;
        /// <summary>
        /// Defaults used when no data is loaded or edited; Load replaces all three.
        /// </summary>
        protected string mAttachName = "RightHand";
        protected string mAttachedNode = "HH_RightHandWeapon";
        protected string mAttachNode = "CC_Weapon";
        public UEActionStartOprationData()
            : base(UEActionType.StartOpration)
        {
        }
       
        /// <summary>
        /// 挂点名字
        /// </summary>
        [UEEditorField(UEEditorFieldTypes.AttachHanger)]
        [UEDisplayName("挂件名称"), UEPropertyShow(UEPropertyShowType.ReadOnly)]
        public string AttachName
        {
            get { return mAttachName; }
            set { mAttachName = value; }

        }
        /// <summary>
        /// 目标点名字
        /// </summary>
        [UEDisplayName("CC挂点名称")]
        public string AttachNode
        {
            get { return mAttachNode; }
            set { mAttachNode = value; }
        }
        /// <summary>
        /// 挂载点名字
        /// </summary>
        [UEDisplayName("HH挂点名称")]
        public string AttachedNode
        {
            get { return mAttachedNode; }
            set { mAttachedNode = value; }
        }
        

        /// <summary>
        /// The three strings are read as name, HH node, then CC node. This differs from the order
        /// the properties are declared, so Save must keep the same sequence.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
                return false;

            if (!base.Load(fs, version))
                return false;

            AttachName = EditSLBinary.LoadString(fs);
            AttachedNode = EditSLBinary.LoadString(fs);
            AttachNode = EditSLBinary.LoadString(fs);
            return true;
        }
        public override bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
                return false;

            if (!base.Save(fs))
            {
                return false;
            }
            // Same order Load reads: AttachName, AttachedNode, AttachNode.
            EditSLBinary.SaveString(fs, AttachName);
            EditSLBinary.SaveString(fs, AttachedNode);
            EditSLBinary.SaveString(fs, AttachNode);

            return true;
        }
    }
}
