/*
 * Pairs a mine area part with a mine generation part, each of which loads, saves and clones
 * itself. Load and Save pass the stream to the area part and then the generation part and do not
 * read or write the base fields, and CloneData copies both parts into this object's own.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEScnDataMine : UEScnData
    {
        public UEScnDataMine()
            : base(ScnDataType.SDT_MINE)
        {
            // Area
            Area = new UEScnMineArea();
            AIGen = new UEScnMineAIGen();
        }

        public UEScnMineArea Area { set; get; }         // MINE区域属性

        public UEScnMineAIGen AIGen { set; get; }      // MINE刷新属性

        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);

            UEScnDataMine mine = data as UEScnDataMine;
            if (mine != null)
            {
                this.Area.CloneData(mine.Area);
                this.AIGen.CloneData(mine.AIGen);
            }
        }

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

            // Basic
            Area.ExportID = (int)this.ID;
            // The area carries this data's ID as its export ID before it is written.
            Area.Save(fs);
            // CS
            AIGen.Save(fs);

            return true;
        }
    }
}
