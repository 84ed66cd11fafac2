/*
 * Scene data for an NPC area: an NPC area part and an NPC generation part set to the NPC type.
 * Load and Save pass the stream to the area part and then the generation part, without the base
 * fields, and CloneData copies both parts into this object's own.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEScnDataNpc : UEScnData
    {
        public UEScnDataNpc()
            : base(ScnDataType.SDT_SERVNPC)
        {
            // Area
            Area = new UEScnNpcArea();
            AIGen = new UEScnNpcAIGen();
            AIGen.NPCType = NpcCreateType.Npc;
        }

        public UEScnNpcArea Area { set; get; }    // NPC区域属性

        public UEScnNpcAIGen AIGen { set; get; } // NPC刷新属性

        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);

            UEScnDataNpc npc = data as UEScnDataNpc;
            if (npc != null)
            {
                this.Area.CloneData(npc.Area);
                this.AIGen.CloneData(npc.AIGen);
            }
        }

        // 读取接口.
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (null == fs || null == fs.Reader)
            {
                return false;
            }
            // Versions above 3 are rejected before anything is read.
            if (version > 3)
            {
                // should never reach here.
                return false;
            }
            // Area
            Area.Load(fs, version);
            // CS
            AIGen.Load(fs, version);

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
            {
                return false;
            }
            // Area
            Area.AreaID = this.ID;
            // The area ID and export ID both take this data's ID before the area is written.
            Area.ExportID = (int)this.ID;
            Area.Save(fs);
            // CS
            AIGen.Save(fs);

            return true;
        }
    }
}
