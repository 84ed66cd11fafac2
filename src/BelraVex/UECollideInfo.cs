/*
 * Plain record of entity id, object id and whether collision data is dynamic.
 */
using UnityEngine;

namespace BelraVex
{
    public class UECollideInfo
    {
        public UECollideInfo()
        {
        }

        public int EntityID { get; set; }
        public uint ObjectID { get; set; }

        public bool IsDynamic { get; set; }
    }
}
