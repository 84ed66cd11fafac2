/*
 * Gray effect: the base material swap with the "UE/Program/Dialog gray" shader and no properties
 * of its own.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEMaterialGray : UEMaterial
    {
        public UEMaterialGray()
        {
            mShaderName = "UE/Program/Dialog gray";
            mMaterialType = UEMaterialType.Gray;
        }
    }
}
