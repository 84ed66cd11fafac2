using System;
using System.Security;
using UnityEngine;

///
/// \file UEScnNpcArea.cs
/// \brief NPC或者对象区域摆放属性
///

namespace BelraVex
{
    /// <summary>
    /// NPC or object placement area. Load and Save share a field order, and the version changes the
    /// layout.
    /// </summary>
    public class UEScnNpcArea
    {
        // 区域摆放属性
        public NpcGenAreaType AreaType;
        public uint AreaID;      // 区域ID(读取二进制文件时候设置)
        // 基本区域类型类型枚举
        // [Basic Define NPC create area type]
        // NPC_GENAREA_POINT  = 0,    // point type
        // NPC_GENAREA_TRIANGLE,      // triangle type
        // NPC_GENAREA_RECT,          // rect type
        // NPC_GENAREA_CIRCLE,        // circle type
        // NPC_GENAREA_CUBE,          // cube type
        // NPC_GENAREA_RANDOM,        // random and free space type
        public int NumGen = 1;      // 创建数量, 主要用于标准植物
        // 0-point(1号点为原点) 1-triangle(1号点为原点) 
        // 2-rect(1号点为原点) 3-circle(1号点为圆心) 
        // 4-cube(1号点为原点)

        // 基本摆放属性
        public Vector3 Pos;           // 摆放点坐标
        public Vector3 Dir;           // 用于设置模型方向
        public Vector3 Exts;          // 用于创建区域(this->exts.y 表示高度数据在非随机区域中标示是否分集合, 0：不分集合 1：分集合)

        // 附加信息
        public int GroupType;        // 群组类型,用于AI脚本
        public int AutoRevive;       // 自动复活
        public int GenID;            // 工具序号
        public int CtrlKey;          // 控制变量
        public int LifeTime;         // 生成时间(0 永久)
        public int ExportID;         // 导出ID
        public int AttachNum;       // 外绑区域数量
        public NpcCreateType NPCType = NpcCreateType.Monster;

        //对象摆放属性
        public int BufRegion;   //范围Buff ID   
        public int StandAction;   //摆放动作
        public int Patrol;   //巡逻

        //定义数据
        public bool InitGen = true;   // 是否初始生成
        public bool ValidOnce = true; // 是否只生成一次
        public int MaxNum = 1;      // 最大同时个数
        public string AttachAreaID = "0";
        public bool IsExclusive = false; //是否独占可见（注：只针对NPC有效，目前只有客户端对话NPC）

        #region Fields
        protected Vector3 mServerDir = Vector3.zero;     //服务器方向(ServerDir)
        #endregion

        #region Interface
        public UEScnNpcArea()
        {
        }

        public void CloneData(UEScnNpcArea data)
        {
            this.AreaType = data.AreaType;            // 区域摆放属性
            this.NumGen = data.NumGen;             // 创建数量
            this.Pos = data.Pos;                 // 摆放点坐标
            this.Dir = data.Dir;                 // 用于设置模型方向
            this.Exts = data.Exts;                // 用于创建区域
            this.GroupType = data.GroupType;          // 群组类型,用于AI脚本
            this.AutoRevive = data.AutoRevive;         // 自动复活
            this.GenID = data.GenID;              // 工具序号
            this.CtrlKey = data.CtrlKey;             // 控制变量
            this.LifeTime = data.LifeTime;           // 生成时间(0 永久)
            this.MaxNum = data.MaxNum;             // 最大同时个数
            this.ExportID = data.ExportID;           // 导出ID
            this.AttachNum = data.AttachNum;
            this.BufRegion = data.BufRegion;
            this.StandAction = data.StandAction;
            this.Patrol = data.Patrol;
            this.AttachAreaID = data.AttachAreaID;
            this.IsExclusive = data.IsExclusive;
        }

        /// <summary>
        /// AreaID and IsExclusive are present only when the version is above 1. Save always writes
        /// both, so saved files need a version above 1 when loaded.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            if (version > 1)
            {
                this.AreaID = fs.Reader.ReadUInt32();
            }
            this.AreaType = (NpcGenAreaType)fs.Reader.ReadInt32();  // 区域摆放属性
            this.NumGen = fs.Reader.ReadInt32();  // 创建数量
            this.Pos = EditSLBinary.LoadVector3(fs);  // 摆放点坐标
            this.Dir = EditSLBinary.LoadVector3(fs);  // 用于设置模型方向
            this.Exts = EditSLBinary.LoadVector3(fs); // 用于创建区域
            this.GroupType = fs.Reader.ReadInt32();  // 群组类型,用于AI脚本
            this.AutoRevive = fs.Reader.ReadInt32();  // 自动复活
            this.CtrlKey = fs.Reader.ReadInt32();  // 控制变量
            this.LifeTime = fs.Reader.ReadInt32();  // 生成时间(0 永久)
            this.MaxNum = fs.Reader.ReadInt32();  // 最大同时个数
            this.BufRegion = fs.Reader.ReadInt32();
            this.StandAction = fs.Reader.ReadInt32();
            this.Patrol = fs.Reader.ReadInt32();

            if (version > 1)
            {
                this.IsExclusive = Convert.ToBoolean(fs.Reader.ReadInt32());
            }

            this.ExportID = fs.Reader.ReadInt32(); //导出ID
            // Reads the counted ID list and keeps it with the count first, as SaveStringIDs expects.
            string attachIDs = LoadStringIDs(fs, version);

            this.AttachAreaID = string.IsNullOrEmpty(attachIDs) ? "0" : attachIDs.Split(',').Length + "," + attachIDs;
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            // Save writes the ID list directly after ExportID, in the order Load reads it.
            fs.Writer.Write(AreaID);
            fs.Writer.Write((int)this.AreaType);  // 区域摆放属性
            fs.Writer.Write(this.NumGen);  // 创建数量
            EditSLBinary.SaveVector3(fs, this.Pos);      // 摆放点坐标
            EditSLBinary.SaveVector3(fs, this.Dir);      // 用于设置模型方向
            EditSLBinary.SaveVector3(fs, this.Exts);     // 用于创建区域
            fs.Writer.Write(this.GroupType);           // 群组类型,用于AI脚本
            fs.Writer.Write(this.AutoRevive);          // 自动复活
            fs.Writer.Write(this.CtrlKey);             // 控制变量
            fs.Writer.Write(this.LifeTime);            // 生成时间(0 永久)
            fs.Writer.Write(this.MaxNum);              // 最大同时个数
            fs.Writer.Write(this.BufRegion);
            fs.Writer.Write(this.StandAction);
            fs.Writer.Write(this.Patrol);
            fs.Writer.Write( Convert.ToInt32(this.IsExclusive));
            fs.Writer.Write(this.ExportID);            // 导出ID
            SaveStringIDs(fs, this.AttachAreaID);
            return true;
        }

        /// <summary>
        /// Builds "a,b,c" from an int count followed by that many ints. A count of 0 or less gives
        /// an empty string.
        /// </summary>
        public static string LoadStringIDs( UEBinaryFile fs, uint version )
        {
            string strAttachAreaID = string.Empty;
            int numAttachArea = fs.Reader.ReadInt32();
            for ( int i = 0; i < numAttachArea; ++i )
            {
                int attachAreaID = fs.Reader.ReadInt32();
                if ( i != 0 )
                {
                    strAttachAreaID += ",";
                }
                strAttachAreaID += attachAreaID;
            }
            return strAttachAreaID;
        }

        /// <summary>
        /// Expects the first item in the string to be the count, followed by the IDs. Example:
        /// "2,7,9" writes 2, 7, 9. A count below 1, or fewer IDs than the count, writes a lone
        /// count and returns false. Extra IDs past the count are not written.
        /// </summary>
        public static bool SaveStringIDs( UEBinaryFile fs, string ids )
        {
            if ( fs == null || fs.Writer == null )
            {
                return false;
            }

            if ( string.IsNullOrEmpty( ids ) )
            {
                fs.Writer.Write( 0 );
                return true;
            }

            string[] arrItem = ids.Split( new string[] { "," }, StringSplitOptions.RemoveEmptyEntries );
            if ( arrItem.Length < 1 )
            {
                fs.Writer.Write( 0 );
                return true;
            }
            // Convert.ToInt32 is outside the try, so a non-numeric first item throws to the
            // caller.
            int attachNum = Convert.ToInt32( arrItem[ 0 ] );
            if ( attachNum < 1 )
            {
                fs.Writer.Write( attachNum );
                return false;
            }
            if ( ( arrItem.Length - 1 ) < attachNum )
            {
                fs.Writer.Write( 0 );
                return false;
            }
            int[] attachIDs = new int[ attachNum ];
            try
            {
                for ( int i = 1; i <= attachNum; ++i )
                {
                    attachIDs[ i - 1 ] = Convert.ToInt32( arrItem[ i ] );
                }
            }
            catch ( Exception e )
            {
                UELogMan.LogException( e, LoggerFile.LF_DEFAULT );
                fs.Writer.Write( 0 );
                return false;
            }
            fs.Writer.Write( attachNum );
            for ( int i = 0; i < attachNum; ++i )
            {
                fs.Writer.Write( attachIDs[ i ] );
            }
            return true;
        }
        #endregion
    }
}
