/*
 * Base node of terrain data: a type fixed at construction and an ID that Load and Save handle as
 * the first field, before any subclass data. Update and UnLoad do nothing at this level.
 */
using UnityEngine;
namespace BelraVex
{
    // 地形文件的数据节点
    public class UETerrData
    {
        public TERRAINDATA_TYPE TDatType { get; private set; }
        public uint ID { get; set; } 
        public UETerrData(TERRAINDATA_TYPE type)
        {
            TDatType = type;
        }
        public virtual void Update()
        {

        }
        public virtual void UnLoad()
        {
        }
        public virtual bool Load( UEBinaryFile fs, uint version)
        {
            if (fs == null || null == fs.Reader)
            {
                return false;
            }
            ID = fs.Reader.ReadUInt32();
            return true;
        }
        public virtual bool Save(UEBinaryFile fs)
        {
            if (fs == null || null == fs.Writer)
            {
                return false;
            }
            fs.Writer.Write(ID);
            return true;
        }
        /// <summary>
        /// Only CONVEX_HULL is mapped, to a UECollide; every other type returns null, so callers
        /// must check the result.
        /// </summary>
        public static UETerrData CreateTerrData(TERRAINDATA_TYPE type)
        {
            UETerrData data = null;
            switch (type)
            {
                case TERRAINDATA_TYPE.CONVEX_HULL:
                    data = new UECollide();
                    break;
                default:
                    break;
            }
            return data;
        }
    }
}
