/*
 * Stores a single waypoint position: after the common UEScnData record it clones, loads and saves
 * just one Vector3.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEScnDataRouting : UEScnData
    {
        #region Variables
        //----------------------------------------------------------------------
        //路点属性
        //----------------------------------------------------------------------
        public Vector3 Position
        {
            set;
            get;
        }

        public UEScnDataRouting() : base(ScnDataType.SDT_ROUTING)
        {
        }
        #endregion

        #region Interface

        public override void CloneData(UEScnData data)
        {
            base.CloneData(data);
            // A source that is not a routing point has only its base fields copied.
            UEScnDataRouting waypointdata = data as UEScnDataRouting;
            if (waypointdata != null)
            {
                this.Position = waypointdata.Position;
            }
        }

        public override bool Load(UEBinaryFile fs, uint version)
        {
            // baseinfo read success ?
            if (!base.Load(fs, version))
            {
                return false;
            }

            // Read straight after the base record, in the order Save writes it; success depends on
            // the base load succeeding first.
            this.Position = EditSLBinary.LoadVector3(fs);

            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            // baseinfo write success?
            if (!base.Save(fs))
            {
                return false;
            }

            EditSLBinary.SaveVector3(fs, this.Position);

            return true;
        }
        #endregion
    }
}
