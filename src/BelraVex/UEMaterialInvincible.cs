/*
 * Invincible effect: the same shader as the immune effect but with its own rim colours and powers,
 * set on the template at creation so every clone inherits them. Once the effect is disabled,
 * Update keeps calling OnDisabled while a template exists.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEMaterialInvincible : UEMaterial
    {
        private Color rimColor = new Color(1f, 0.4745098f, 0f, 1f);
        private float rimPower = 2.03214f;
        private Color rimColor1 = new Color(1f, 0.78431374f, 0.23529412f, 1f);
        private float rimPower1 = 2.55178f;
        public UEMaterialInvincible()
        {
            mShaderName = "UE/Character/RimForBuff";
            mMaterialType = UEMaterialType.Invincible;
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
