/*
 * Gives a character a blue rim-light shield look on the RimForBuff shader. Each material the base
 * creates gets two rim colours and powers. If the effect becomes disabled while a material is
 * still held, Update calls OnDisabled.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEMaterialShield : UEMaterial
    {
        /// <summary>
        /// Channels are 0–255 values divided by 255, so 139 becomes about 0.545.
        /// </summary>
        private Color rimColor = new Color(0.0f, 139.0f / 255.0f, 1f, 1f);
        private float rimPower = 1.85892f;

        private Color rimColor1 = new Color(148.0f / 255.0f, 246.0f / 255.0f, 1f, 1f);
        private float rimPower1 = 2.725f;

        public UEMaterialShield()
        {
            mShaderName = "UE/Character/RimForBuff";
            mMaterialType = UEMaterialType.Shield;
        }

        public override void Update()
        {
            base.Update();

            if(!Enable && null != mMaterial)
            {
                OnDisabled();
            }
        }

        //创建第一个材质
        protected override bool CreateMaterial(string shaderName)
        {
            bool createRes = base.CreateMaterial(shaderName);
            // Properties are set only when the base reports success and actually produced a
            // material.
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
