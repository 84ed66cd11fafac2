/*
 * Holds the spawn settings for one NPC or monster entry: template ID, count, refresh period,
 * aggression, terrain offset, faction helpers and acceptance, patrol path and looping, speed flag,
 * corpse time and creation type. CloneData, Load and Save each handle the same fourteen fields,
 * and Load and Save must keep one shared order, in which NPCType comes last even though it is
 * declared first.
 */
using UnityEngine;

///
/// \file UEScnNpcAIGen.cs
/// \brief 场景NPC的Gen文件
///
/// 怪物、标准的NPC都要配置他(山贼、菩萨)
/// 

namespace BelraVex
{
    public class UEScnNpcAIGen
    {
        //--------------------------------
        // NPC、怪物ID
        public NpcCreateType NPCType = NpcCreateType.Monster; // 怪物类型

        /// <summary>
        /// Stored as an unsigned 32-bit value; defaults to 1 until loaded.
        /// </summary>
        public uint TID = 1;                                  // NPC游戏对象ID

        //--------------------------------
        // NPC、怪物数量
        public int Num = 1;               // NPC 数量

        public int Refresh;               // NPC 刷新周期

        // npc aggressive: 0-peace 1-attack-player-automatic
        public int Aggressive;
        public float OffsetTrn;

        //--------------------------------
        // NPC阵营相关
        public int FacHelper;
        public int FacAccept;
        public int DefFacHelper;
        public int DefFacAccept;

        //--------------------------------
        // NPC路线相关
        public int PathID; // NPC巡逻路线
        public int LoopType; // NPC循环类型
        public int SpeedFlag; // NPC速度最大值是否速度
        public int DeadTime; // NPC死亡后尸体摆放的时间

        #region Interface

        public UEScnNpcAIGen()
        {
        }

        /// <summary>
        /// Copies all fourteen fields; data must not be null.
        /// </summary>
        public void CloneData(UEScnNpcAIGen data)
        {
            TID = data.TID;
            Num = data.Num;
            Refresh = data.Refresh;
            Aggressive = data.Aggressive;
            OffsetTrn = data.OffsetTrn;
            FacHelper = data.FacHelper;
            FacAccept = data.FacAccept;
            DefFacHelper = data.DefFacHelper;
            DefFacAccept = data.DefFacAccept;
            PathID = data.PathID;
            LoopType = data.LoopType;
            SpeedFlag = data.SpeedFlag;
            DeadTime = data.DeadTime;
            NPCType = data.NPCType;
        }

        /// <summary>
        /// Reads fourteen 4-byte values, 56 bytes in all, with no version-dependent fields; the
        /// order must match Save exactly.
        /// </summary>
        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            TID = fs.Reader.ReadUInt32(); ; // NPC(怪物)ID
            Num = fs.Reader.ReadInt32(); ; // 创建数量
            Refresh = fs.Reader.ReadInt32(); ; // 刷新周期
            Aggressive = fs.Reader.ReadInt32(); ; // 主动攻击
            OffsetTrn = fs.Reader.ReadSingle(); ; // Z方向偏移
            FacHelper = fs.Reader.ReadInt32(); ; // 协助NPC ID
            FacAccept = fs.Reader.ReadInt32(); ; // 可接受NPC ID
            DefFacHelper = fs.Reader.ReadInt32(); ; // 缺省协助NPC ID

            DefFacAccept = fs.Reader.ReadInt32(); ; // 缺省可接受NPC ID
            PathID = fs.Reader.ReadInt32(); ; // 巡逻ID
            LoopType = fs.Reader.ReadInt32(); ; // 巡逻类型
            SpeedFlag = fs.Reader.ReadInt32(); ; // 强制速度
            DeadTime = fs.Reader.ReadInt32(); ; // 死亡摆放时间
            // Cast straight from the int32, so the value is not checked against the named
            // NpcCreateType members.
            NPCType = (NpcCreateType)fs.Reader.ReadInt32();
            return true;
        }

        /// <summary>
        /// Returns false only when fs or its writer is missing; otherwise writes the same fourteen
        /// values in Load's order.
        /// </summary>
        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }
            
            fs.Writer.Write(TID);                // NPC(怪物)ID
            fs.Writer.Write(Num);                   // 创建数量
            fs.Writer.Write(Refresh);               // 刷新周期
            fs.Writer.Write(Aggressive);            // 主动攻击
            fs.Writer.Write(OffsetTrn);             // Z方向偏移
            fs.Writer.Write(FacHelper);             // 协助NPC ID
            fs.Writer.Write(FacAccept);             // 可接受NPC ID
            fs.Writer.Write(DefFacHelper);          // 缺省协助NPC ID
            fs.Writer.Write(DefFacAccept);          // 缺省可接受NPC ID
            fs.Writer.Write(PathID);                // 巡逻ID
            fs.Writer.Write(LoopType);              // 巡逻类型
            fs.Writer.Write(SpeedFlag);             // 强制速度
            fs.Writer.Write(DeadTime);              // 死亡摆放时间
            fs.Writer.Write((int)NPCType);
            return true;
        }
        #endregion
    }
}
