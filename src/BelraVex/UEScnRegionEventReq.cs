/*
 * Holds the conditions attached to a region's events, namely player level, a buff and its level, a
 * task and its status, a no-repeat flag and the relation logic, and copies, reads and writes them
 * in one fixed order.
 */
using System;

namespace BelraVex
{
    // 区域事件需要条件
    public class UEScnRegionEventReq
    {
        public int PlayerLevel
        {
            get;
            set;
        }

        public uint BuffIDReq
        {
            get;
            set;
        }

        public int BuffLvlReq
        {
            get;
            set;
        }

        public uint TaskIDReq
        {
            get;
            set;
        }

        public TASK_STATUS TaskStatusReq
        {
            get;
            set;
        }

        public bool NoRepeatReq
        {
            get;
            set;
        }

        public RELATION_LOGIC RelLogicReq
        {
            get;
            set;
        }

        public UEScnRegionEventReq()
        {
        }

        /// <summary>
        /// Copies all seven conditions; data must not be null.
        /// </summary>
        public void CloneData(UEScnRegionEventReq data)
        {
            PlayerLevel = data.PlayerLevel;
            BuffIDReq = data.BuffIDReq;
            BuffLvlReq = data.BuffLvlReq;
            TaskIDReq = data.TaskIDReq;
            TaskStatusReq = data.TaskStatusReq;
            NoRepeatReq = data.NoRepeatReq;
            RelLogicReq = data.RelLogicReq;
        }

        public bool Load(UEBinaryFile fs, uint version)
        {
            if (fs == null || fs.Reader == null)
            {
                return false;
            }

            // Order here must match Save: level, buff ID, buff level, task ID, task status,
            // no-repeat flag, relation logic.
            PlayerLevel = fs.Reader.ReadInt32();
            BuffIDReq = fs.Reader.ReadUInt32();
            BuffLvlReq = fs.Reader.ReadInt32();
            TaskIDReq = fs.Reader.ReadUInt32();
            // Both enums are stored as uint32 and cast back through int, matching the
            // Convert.ToUInt32 writes in Save.
            TaskStatusReq = (TASK_STATUS)(int)fs.Reader.ReadUInt32();
            // Read through EditSLBinary.LoadBool, the pair of the SaveBool call in Save.
            NoRepeatReq = EditSLBinary.LoadBool(fs);
            RelLogicReq = (RELATION_LOGIC)(int)fs.Reader.ReadUInt32();
            return true;
        }

        public bool Save(UEBinaryFile fs)
        {
            if (fs == null || fs.Writer == null)
            {
                return false;
            }

            fs.Writer.Write(PlayerLevel);
            fs.Writer.Write(BuffIDReq);
            fs.Writer.Write(BuffLvlReq);
            fs.Writer.Write(TaskIDReq);
            fs.Writer.Write(Convert.ToUInt32(TaskStatusReq));
            EditSLBinary.SaveBool(fs, NoRepeatReq);
            fs.Writer.Write(Convert.ToUInt32(RelLogicReq));
            return true;
        }
    }
}
