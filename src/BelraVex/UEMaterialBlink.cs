/*
 * Blink effect: the base material swap, with the template's _BlinkColor set at creation so every
 * clone inherits it.
 */
using UnityEngine;

namespace BelraVex
{
    //物件闪烁
    public class UEMaterialBlink : UEMaterial
    {
        private Color blinkColor = new Color(0.32156864f, 0.32156864f, 0.32156864f, 1.0f);

        public UEMaterialBlink()
        {
            mShaderName = "UE/Character/Blink";
            mMaterialType = UEMaterialType.Blink;
        }

        /// <summary>
        /// While the effect is off and a template exists, OnDisabled runs on every Update.
        /// RecoverMaterial returns early after the first time, but the param's HideEntity runs each
        /// frame.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (!Enable && null != mMaterial)
            {
                OnDisabled();
            }
        }

        protected override bool CreateMaterial(string shaderName)
        {
            bool result = base.CreateMaterial(shaderName);
            if (result && mMaterial != null)
            {
                mMaterial.SetColor("_BlinkColor", blinkColor);
            }
            return result;
        }
    }
}
