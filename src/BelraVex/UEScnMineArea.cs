/*
 * Describes a mineral spawn area: centre, direction, x and z extents, resource count, generation
 * and revive settings, control and export IDs, and attached area IDs kept as comma-separated text.
 * Load and Save use a fixed field order, with the attached IDs last. From version 3 Load keeps
 * those IDs through UEScnNpcArea.LoadStringIDs; older data goes through LoadAttachAreaID, and Save
 * always writes through UEScnNpcArea.SaveStringIDs.
 */
using UnityEngine;
using System;

namespace BelraVex
{
    [UEDisplayName("矿物区域属性")]
    public class UEScnMineArea
    {
        #region field data(serialize)
        public Vector3 Pos = Vector3.zero; 

        public Vector3 Dir = Vector3.zero;

        /// <summary>
        /// Only x and z are stored; Load leaves y as it is, which defaults to 0.
        /// </summary>
        public Vector3 Exts = new Vector3(3, 0, 3);

        public int NumRes = 1; 

        public bool InitGen = true;  

        public int AutoRevive = 0;

        public bool ValidOnce = true;

        /// <summary>
        /// GenID and AttachNum are copied by CloneData but not read or written by Load and Save.
        /// </summary>
        public int GenID = 0;

        public int CtrlKey = 0;

        public int MaxNum = 1;

        public int ExportID = 0;

        public int AttachNum = 0;

        public string AttachAreaID = "0";
        #endregion

        #region Interface
        public UEScnMineArea()
        {
        }

        public void CloneData(UEScnMineArea data)
        {
            this.NumRes = data.NumRes;            // 资源数量
            this.Pos = data.Pos;             // 中心点
            this.Dir = data.Dir;               // 方向
            this.Exts = data.Exts;             // 扩展
            this.InitGen = data.InitGen;           // 初始生成
            this.AutoRevive = data.AutoRevive;        // 自动复活
            this.ValidOnce = data.ValidOnce;         // 只生成一次
            this.GenID = data.GenID;            // 工程序ID
            this.CtrlKey = data.CtrlKey;           // 控制索引
            this.MaxNum = data.MaxNum;            // 最大同时个数
            this.ExportID = data.ExportID;         //导出ID
            this.AttachNum = data.AttachNum;
            this.AttachAreaID = data.AttachAreaID;
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            this.NumRes = fs.Reader.ReadInt32();            // 资源数量
            this.Pos = EditSLBinary.LoadVector3(fs);            // 中心点
            this.Dir = EditSLBinary.LoadVector3(fs);            // 方向
            // Only the two horizontal extents are in the record.
            this.Exts.x = fs.Reader.ReadSingle();           // 扩展长
            this.Exts.z = fs.Reader.ReadSingle();           // 扩展宽
            // Flags are stored as int32; Convert.ToBoolean treats any nonzero value as true, and
            // Save writes 1 or 0.
            this.InitGen = Convert.ToBoolean(fs.Reader.ReadInt32());            // 初始生成
            this.AutoRevive = fs.Reader.ReadInt32();        // 自动复活
            this.ValidOnce = Convert.ToBoolean(fs.Reader.ReadInt32());         // 只生成一次
            this.CtrlKey = fs.Reader.ReadInt32();           // 控制索引
            this.MaxNum = fs.Reader.ReadInt32();            // 最大同时个数
            this.ExportID = fs.Reader.ReadInt32();         //导出ID
            
            // Both branches read an int32 count and that many int32 IDs; from version 3
            // LoadStringIDs keeps them as text such as "7,9" for a count of 2, while for older
            // data AttachAreaID keeps its current value.
            if ( version >= 3 ) {
                this.AttachAreaID = UEScnNpcArea.LoadStringIDs( fs, version );
            }
            else {
                LoadAttachAreaID(fs, version);
            }            
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            fs.Writer.Write(this.NumRes);                  // 资源数量
            EditSLBinary.SaveVector3(fs, this.Pos);                                // 中心点
            EditSLBinary.SaveVector3(fs, this.Dir);                                 // 方向
            fs.Writer.Write(this.Exts.x);       // 扩展长
            fs.Writer.Write(this.Exts.z);       // 扩展宽
            fs.Writer.Write( Convert.ToInt32(this.InitGen));          // 初始生成
            fs.Writer.Write(this.AutoRevive);     // 自动复活
            fs.Writer.Write( Convert.ToInt32(this.ValidOnce));        // 只生成一次
            fs.Writer.Write(this.CtrlKey);        // 控制索引
            fs.Writer.Write(this.MaxNum);         // 最大同时个数
            fs.Writer.Write(this.ExportID);       // 导出ID            
            // Written last, after ExportID, so the version 3 branch of Load finds the count and
            // IDs where it expects them.
            UEScnNpcArea.SaveStringIDs(fs, this.AttachAreaID);
            
            return true;
        }
        #endregion

        #region Private Load/Save Interface

        /// <summary>
        /// Reads the count and IDs only to move the reader past them; the values are not stored.
        /// </summary>
        private bool LoadAttachAreaID(UEBinaryFile fs, uint version)
        {
            int attachNum = fs.Reader.ReadInt32();
            for (int i = 0; i < attachNum; ++i)
            {
                int attachAreaID = fs.Reader.ReadInt32();                            
            }
                
            return true;
        }

        /// <summary>
        /// Treats the first comma item of AttachAreaID as the count. Empty text or no items write 0
        /// and succeed; a count below 1 writes that count and fails; fewer items than the count
        /// write 0 and fail. Otherwise it writes the count and then each later item, e.g. "2,7,9"
        /// writes 2, 7, 9; an item that fails to convert is logged and returns false.
        /// </summary>
        private bool SaveAttachAreaID(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            if ( string.IsNullOrEmpty(this.AttachAreaID) ) {
                fs.Writer.Write(0);
                return true;
            }

            string[] arrItem = this.AttachAreaID.Split( new string[] { "," }, StringSplitOptions.RemoveEmptyEntries );
            if (arrItem.Length < 1)
            {
                fs.Writer.Write(0);
                return true;
            }

            int attachNum = Convert.ToInt32(arrItem[0]);
            if (attachNum < 1)
            {
                fs.Writer.Write(attachNum);
                return false;
            }

            if ((arrItem.Length - 1) < attachNum)
            {
                fs.Writer.Write(0);
                return false;
            }

            try
            {
                fs.Writer.Write(attachNum);
                for (int i = 1; i < arrItem.Length; i++)
                {
                    int attachID = Convert.ToInt32(arrItem[i]);
                    fs.Writer.Write(attachID);
                }
            }
            catch (Exception e)
            {
                UELogMan.LogException( e,LoggerFile.LF_DEFAULT  );
                return false;
            }

            return true;
        }
        #endregion
    }
}
