/*
 * Immune effect: the base material swap, with two rim colours and two rim powers set on the
 * template at creation so every clone inherits them. Once the effect is disabled, Update keeps
 * calling OnDisabled while a template exists.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEMaterialImmune : UEMaterial
    {
        private Color rimColor = new Color(0.101960786f, 1.0f, 0.10980392f, 1f);
        private float rimPower = 1.68571f;
        private Color rimColor1 = new Color(0.84313726f, 1.0f, 0.40392157f, 1f);
        private float rimPower1 = 3.07142f;

        public UEMaterialImmune()
        {
            mShaderName = "UE/Character/RimForBuff";
            mMaterialType = UEMaterialType.Immune;
        }

        public override void Update()
        {
            base.Update();
            if (!Enable && null != mMaterial)
            {
                OnDisabled();
            }
        }

        /// <summary>
        /// The values are written even when the base returned early for an existing shader, so each
        /// creation call sets them again.
        /// </summary>
        protected override bool CreateMaterial(string shaderName)
        {
            bool result = base.CreateMaterial(shaderName);
            if (result && mMaterial != null)
            {
                mMaterial.SetColor("_RimColor", rimColor);
                mMaterial.SetFloat("_RimPower", rimPower);
                mMaterial.SetColor("_RimColor1", rimColor1);
                mMaterial.SetFloat("_RimPower1", rimPower1);
            }
            return result;
        }
    }
}
