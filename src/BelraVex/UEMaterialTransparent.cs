/*
 * Sets only the blended skin shader and its type; all behaviour comes from the base class.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEMaterialTransparent : UEMaterial
    {
        public UEMaterialTransparent()
        {
            mShaderName = "UE/Character/Skin_rgb_blend";
            mMaterialType = UEMaterialType.Transparent;
        }

    }
}
