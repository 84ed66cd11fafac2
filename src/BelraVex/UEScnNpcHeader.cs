/*
 * Holds the header of the scene NPC data, a protocol version and counts of monsters, standard
 * NPCs, resource areas, dynamic-object areas and control scripts, read and written as six int32
 * values in one fixed order.
 */
using System;

namespace BelraVex
{
    public class UEScnNpcHeader
    {
        public int Version;      // 协议版本号
        public int NumMonster;   // 怪物
        public int NumNpc;       // 标准NPC
        public int NumResArea;   // 资源区域数量
        public int NumDynObj;    // 动态对象摆放区域
        public int NumCtrl;      // 动脚本文件数量

        public UEScnNpcHeader()
        {
        }

        /// <summary>
        /// Reads 24 bytes in the order Save writes them; the stored Version comes from the data
        /// itself, and every version argument reads the same six fields.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }
            this.Version = fs.Reader.ReadInt32();        // 协议版本号
            this.NumMonster = fs.Reader.ReadInt32();        // 怪物
            this.NumNpc = fs.Reader.ReadInt32();        // 标准NPC
            this.NumResArea = fs.Reader.ReadInt32();        // 资源区域数量
            this.NumDynObj = fs.Reader.ReadInt32();        // 动态对象摆放区域
            this.NumCtrl = fs.Reader.ReadInt32();           // 动脚本文件数量

            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if ( fs == null || fs.Writer == null )
            {
                return false;
            }

            fs.Writer.Write( this.Version );        // 协议版本号
            fs.Writer.Write( this.NumMonster );        // 怪物
            fs.Writer.Write( this.NumNpc );        // 标准NPC
            fs.Writer.Write( this.NumResArea );        // 资源区域数量
            fs.Writer.Write( this.NumDynObj );        // 动态对象摆放区域
            fs.Writer.Write( this.NumCtrl );           // 动脚本文件数量

            return true;
        }
    }
}
