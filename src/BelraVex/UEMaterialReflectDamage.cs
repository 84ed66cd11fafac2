/*
 * Gives a character a red rim-light buff look for reflect damage on the RimForBuff shader.
 * Whenever the base creates its material, two rim colours and powers are written into it. Once the
 * effect is disabled while a material is still held, Update calls OnDisabled.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEMaterialReflectDamage : UEMaterial
    {
        /// <summary>
        /// Channels are 0–255 values divided by 255; both rim layers use the same red and differ
        /// only in power.
        /// </summary>
        private Color rimColor = new Color(171.0f / 255.0f, 31.0f / 255.0f, 25.0f / 255.0f, 1.0f);
        private float rimPower = 1.68571f;

        private Color rimColor1 = new Color(171.0f / 255.0f, 31.0f / 255.0f, 25.0f / 255.0f, 1.0f);
        private float rimPower1 = 3.07142f;

        public UEMaterialReflectDamage()
        {
            mShaderName = "UE/Character/RimForBuff";
            mMaterialType = UEMaterialType.ReflectDamage;
        }

        public override void Update()
        {
            base.Update();

            // Checked after base.Update, so a disable that happens in the base update takes effect
            // in the same frame.
            if (!Enable && null != mMaterial)
            {
                OnDisabled();
            }
        }

        //创建第一个材质
        protected override bool CreateMaterial(string shaderName)
        {
            bool createRes = base.CreateMaterial(shaderName);
            if (createRes && null != mMaterial)
            {
                //设置材质属性
                mMaterial.SetColor("_RimColor", rimColor);
                mMaterial.SetFloat("_RimPower", rimPower);
                mMaterial.SetColor("_RimColor1", rimColor1);
                mMaterial.SetFloat("_RimPower1", rimPower1);
            }
            return createRes;
        }
    }
}
