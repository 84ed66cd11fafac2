/*
 * Flashes an object by raising a _flash value on the renderers' own materials instead of swapping
 * in clones. SetMaterial only records each active renderer's shared materials in mOldMatDic.
 * Update then sets _flash on them, rising from 0 towards 1 over TotalTime, and RecoverMaterial
 * puts _flash back to 0 and empties the map. No template material is created.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEMaterialHighLight : UEMaterial
    {
        protected float mPercent = 1.0f;
        public Vector4 FlashColor = new Vector4(0.5f, 0.5f, 0.5f, 1.0f);
        public UEMaterialHighLight()
        {
            mMaterialType = UEMaterialType.HighLight;
        }

        public override bool Begin(MaterialParam param)
        {
            if (param == null)
            {
                return false;
            }
            mPercent = 1.0f / param.TotalTime;
            return base.Begin(param);
        }

        /// <summary>
        /// Refuses to start, clearing mEnable, when clones from an earlier swap remain or there is
        /// no object. mMatSeted becomes true even when the renderer list is empty.
        /// </summary>
        protected override void SetMaterial(string shaderName)
        {
            if (mNewMatDic.Count > 0 || null == mParam.MatObj)
            {
                mEnable = false;
                return;
            }
            var lstRender = GetActiveRender();
            if (lstRender == null)
            {
                mEnable = false;
                return;
            }
            for (int i = 0; i < lstRender.Count; ++i)
            {
                Renderer mr = lstRender[i];
                Material[] mats = null;
                if (!mOldMatDic.TryGetValue(mr, out mats))
                {
                    mOldMatDic.Add(mr, mr.sharedMaterials);
                }
            }
            mMatSeted = true;
        }

        /// <summary>
        /// With TotalTime 0.5, mPercent is 2, so 0.25 seconds left gives 1 - 0.5 = 0.5. For a
        /// continuing effect mTime stays at TotalTime and _flash stays at 0. No template is needed,
        /// so this check omits mMaterial.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (Enable && CanPlay)
            {
                float val = mTime * mPercent;
                SetProperty(1.0f - val);
            }
        }

        /// <summary>
        /// The renderers keep their shared materials throughout, so resetting _flash to 0 is what
        /// undoes the flash rather than any reassignment.
        /// </summary>
        protected override void RecoverMaterial()
        {
            if (!mMatSeted)
            {
                return;
            }
            mMatSeted = false;
            if (null == mOldMatDic)
            {
                return;
            }
            var item = mOldMatDic.GetEnumerator();
            while (item.MoveNext())
            {
                Material[] mats = item.Current.Value;
                if (mats == null)
                {
                    continue;
                }
                for (int i = 0; i < mats.Length; ++i)
                {
                    if (null != mats[i] && mats[i].HasProperty("_flash"))
                    {
                        mats[i].SetFloat("_flash", 0f);
                    }
                }
            }
            mOldMatDic.Clear();
            OnSetMaterialRecoverFinished();
        }

        protected void SetProperty(float power)
        {
            if (mOldMatDic.Count == 0)
            {
                return;
            }
            var item = mOldMatDic.GetEnumerator();
            while (item.MoveNext())
            {
                Material[] mats = item.Current.Value;
                if (mats == null)
                {
                    continue;
                }
                for (int i = 0; i < mats.Length; ++i)
                {
                    if (null != mats[i] && mats[i].HasProperty("_flash"))
                    {
                        mats[i].SetFloat("_flash", power);
                    }
                }
            }
        }

    }
}
