/*
 * Scene data for a monster spawn area: an NPC area part and an NPC generation part set to the
 * monster type. Load and Save pass the stream to the area part and then the generation part,
 * without the base fields, and CloneData copies both parts into this object's own.
 */
using UnityEngine;

namespace BelraVex
{
    /*
    * @brief 场景怪物刷新区域属性
    */
    public class UEScnDataMonster : UEScnData
    {
        public UEScnDataMonster()
            : base(ScnDataType.SDT_MONSTER)
        {
            // Area
            Area = new UEScnNpcArea();
            AIGen = new UEScnNpcAIGen();
            AIGen.NPCType = NpcCreateType.Monster;
        }

        public UEScnNpcArea Area { set; get; }    // NPC区域属性

        public UEScnNpcAIGen AIGen { set; get; } // NPC刷新属性

        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);

            UEScnDataMonster npc = data as UEScnDataMonster;
            if (npc != null)
            {
                this.Area.CloneData(npc.Area);
                this.AIGen.CloneData(npc.AIGen);
            }
        }

        //Access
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

        //Access
        public override bool Save(UEBinaryFile fs)
        {
            if (null == fs || null == fs.Writer)
            {
                return false;
            }
            // Area
            Area.AreaID = this.ID;
            // Both the area ID and the export ID are taken from this data's ID so the written area
            // matches it.
            Area.ExportID = (int)this.ID;
            Area.Save(fs);
            // CS
            AIGen.Save(fs);

            return true;
        }
    };
}
