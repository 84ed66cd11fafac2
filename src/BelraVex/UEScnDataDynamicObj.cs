/*
 * Scene data for a dynamic object: paths to its model and convex shape, a shared key, a control
 * key, position, direction, placement type, scale and a global-display flag. CloneData copies
 * them, Load and Save handle them after the base fields in one fixed order, and UnLoad also
 * removes the matching collision object from the scene.
 */
using UnityEngine;

namespace BelraVex
{
    /*
    * @brief 场景动态物属性
    */
    public class UEScnDataDynamicObj : UEScnData
    {
        public UEScnDataDynamicObj() : base(ScnDataType.SDT_DYNOBJ)
        {
        }

        public string DynPathName { set; get; } //动态物路径
        public string DynConvexPathName { set; get; } //关联凸体路径
        public bool GlobalDisplay { set; get; } // 强制全局显示
        public int ControlKey { set; get; } //控制开关
        public Vector3 Position { set; get; } //位置
        public Vector3 Dir { set; get; } //朝向
        public int PositionType { set; get; }      // 相对于路点出生在相对用户指定位置 
        public uint ConvexKey { set; get; } // 与客户端共用的key

        /// <summary>
        /// Defaults to 1, so an object that is never loaded or cloned is unscaled.
        /// </summary>
        private float _Scale = 1.0F;
        public float Scale                  // 缩放
        {
            get { return _Scale; }
            set { _Scale = value; }
        }

        public override void UnLoad()
        {
            base.UnLoad();

            // Removes the collision object registered under this data's ID after the base unload.
            BelraVexRoot.Scene.RemoveScnObject(ScnObjType.SOT_COLLIDE, this.ID);
        }

        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);

            UEScnDataDynamicObj dynobj = data as UEScnDataDynamicObj;
            if (dynobj != null)
            {
                this.DynPathName = dynobj.DynPathName;
                this.DynConvexPathName = dynobj.DynConvexPathName;
                this.ControlKey = dynobj.ControlKey;
                this.Position = dynobj.Position;
                this.Dir = dynobj.Dir;
                this.PositionType = dynobj.PositionType;
                this.Scale = dynobj.Scale;
                this.ConvexKey = dynobj.ConvexKey;
                this.GlobalDisplay = dynobj.GlobalDisplay;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (false == base.Load(fs, version))
                return false;
            // The version check comes after base.Load, so a rejected file has already had its base
            // fields consumed.
            if (version > 2)            // current version
                return false;
            // 路径名
            DynPathName = EditSLBinary.LoadString(fs);

            DynConvexPathName = EditSLBinary.LoadString(fs);
            ConvexKey = fs.Reader.ReadUInt32();

            ControlKey = fs.Reader.ReadInt32();
            // 位置
            Position = EditSLBinary.LoadVector3(fs);
            Dir = EditSLBinary.LoadVector3(fs);
            // 相对类型
            PositionType = fs.Reader.ReadInt32();
            // 动态物缩放
            Scale = fs.Reader.ReadSingle();

            // Version 1 files end before GlobalDisplay, which then keeps its current value.
            if (2 <= version)
            {
                GlobalDisplay = fs.Reader.ReadBoolean();
            }

            return true;
        }

        /// <summary>
        /// Writes the version-2 layout including GlobalDisplay, in the same order Load reads it.
        /// </summary>
        public override bool Save(UEBinaryFile fs)
        {
            if (false == base.Save(fs))
                return false;

            // 路径名
            EditSLBinary.SaveString(fs, DynPathName);

            // ver2: 能力集拆分.
            EditSLBinary.SaveString(fs, DynConvexPathName);
            fs.Writer.Write(ConvexKey);

            fs.Writer.Write(ControlKey);
            // 位置
            EditSLBinary.SaveVector3(fs, Position);
            EditSLBinary.SaveVector3(fs, Dir);
            // 相对类型
            fs.Writer.Write(PositionType);
            // 动态物缩放
            fs.Writer.Write(Scale);
            // 强制全局显示
            fs.Writer.Write(GlobalDisplay);

            return true;
        }
    }
}
