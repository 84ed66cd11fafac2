/*
 * Holds the spawn settings for one mineral entry, namely resource and template IDs, refresh time
 * in seconds, count and ground height offset, and copies, reads and writes them as five fixed
 * fields.
 */
using UnityEngine;

namespace BelraVex
{
    [UEDisplayName("矿物属性")]
    public class UEScnMineAIGen
    {
        /// <summary>
        /// Defaults to one item until loaded or cloned.
        /// </summary>
        public int Number = 1;

        public int ResType;

        public int Template;

        public int Refresh;     // 刷新时间(单位为秒)

        public float HeiOff;  // 地面高度偏移

        public UEScnMineAIGen()
        {
        }

        public void CloneData(UEScnMineAIGen data)
        {
            this.ResType = data.ResType;
            this.Template = data.Template;
            this.Refresh = data.Refresh;
            this.Number = data.Number;
            this.HeiOff = data.HeiOff;
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            // Fields are read as ResType, Template, Refresh, Number, HeiOff, the same order Save
            // writes; every version reads the same five values.
            this.ResType = fs.Reader.ReadInt32(); ;                //上层资源模板ID        
            this.Template = fs.Reader.ReadInt32(); ;             // 矿物模板ID
            this.Refresh = fs.Reader.ReadInt32(); ;              // 刷新时间
            this.Number = fs.Reader.ReadInt32();
            this.HeiOff = fs.Reader.ReadSingle(); ;             // 地面高度偏移

            return true;
        }

        public bool Save( UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            fs.Writer.Write(this.ResType);          // 上层资源模板ID
            fs.Writer.Write(this.Template);         // 矿物模板ID
            fs.Writer.Write(this.Refresh);          // 刷新时间
            fs.Writer.Write(this.Number);
            fs.Writer.Write(this.HeiOff);           // 地面高度偏移

            return true;
        }
    }
}
