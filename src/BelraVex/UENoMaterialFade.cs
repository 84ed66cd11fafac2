/*
 * Fades a character in or out without swapping materials: it records the renderers' current shared
 * materials and writes their _alpha float directly. Begin reads a FadeParam, sets a rate of one
 * over the total time and writes the starting alpha. Update then writes elapsed time times that
 * rate, inverted for a fade-out. RecoverMaterial snaps alpha to the end value and clears the
 * record. Because shared materials are edited, every renderer that uses them changes too.
 */
using UnityEngine;

namespace BelraVex
{
    public class UENoMaterialFade : UEMaterial
    {
        protected bool mIsFadeIn = false;
        protected bool Hide = false;
        protected float mPercent = 1.0f;       // 单位时间渐隐的百分比        
        protected bool mInfluenceChild = true; 
        /// <summary>
        /// Fade-in starts this float at 0 and ends at 1; fade-out runs from 1 to 0.
        /// </summary>
        private const string FADE_PARAM_NAME = "_alpha";

        public UENoMaterialFade()
        {
            mMaterialType = UEMaterialType.NoMaterialFade;
        }

        public override bool Begin(MaterialParam param)
        {
            if (base.Begin(param))
            {
                FadeParam p = param as FadeParam;
                if (p != null)
                {
                    Hide = p.Hide;
                    mIsFadeIn = p.IsFadeIn;
                    mInfluenceChild = p.InfluenceChild;
                    // With TotalTime 4 this is 0.25, so power reaches 1 at mTime 4; a TotalTime of
                    // 0 gives infinity.
                    mPercent = 1.0f / param.TotalTime;
                    // The entity is made visible before a fade-in so the ramp from alpha 0 can be
                    // seen.
                    if (p.Entity != null && mIsFadeIn)
                    {
                        p.Entity.Visible = true;
                    }
                    InitFade();
                }
                else
                {
                    // A parameter that is not a FadeParam disables the effect, yet Begin still
                    // returns true because the base accepted it.
                    Enable = false;
                }
                return true;
            }
            return false;
        }

        public override void Play()
        {
            base.Play();
            InitFade();
        }


        // 设置材质
        // ---------------------------------------------------------------------
        protected override void SetMaterial(string shaderName)
        {
            // Refuses to run when new materials already exist or there is no target object, and
            // disables the effect.
            if (mNewMatDic.Count > 0 || null == mParam.MatObj)
            {
                mEnable = false;
                return;
            }

            System.Collections.Generic.List<Renderer> curRenders = GetActiveRender();
            if (null == curRenders)
            {
                mEnable = false;
                return;
            }
            // 记录原有材质
            for (int index = 0; index < curRenders.Count; ++index)
            {
                Renderer render = curRenders[index];
                Material[] oldMat = null;
                // Only the first array recorded for a renderer is kept, so calling this again does
                // not overwrite it.
                if (!mOldMatDic.TryGetValue(render, out oldMat))
                {
                    mOldMatDic.Add(render, render.sharedMaterials);
                }
            }
            // Marks the materials as taken so RecoverMaterial will act.
            mMatSeted = true;
        }

        protected override void RecoverMaterial()
        {
            if(!mMatSeted)
            {
                return;
            }
            // Cleared first so a second call returns at once.
            mMatSeted = false;

            if (null == mOldMatDic)
            {
                return;
            }

            var iter = mOldMatDic.GetEnumerator();
            while (iter.MoveNext())
            {
                Material[] mats = iter.Current.Value;
                if (null == mats)
                {
                    continue;
                }

                for (int index = 0; index < mats.Length; ++index)
                {
                    if (null != mats[index] && mats[index].HasProperty(FADE_PARAM_NAME))
                    {
                        // Snaps to the end value, 1 after a fade-in and 0 after a fade-out,
                        // whatever point the ramp had reached.
                        float power = mIsFadeIn == true ? 1f : 0f;
                        mats[index].SetFloat(FADE_PARAM_NAME, power);
                    }
                }
            }

            // With the record empty, later SetMaterialPower calls do nothing.
            mOldMatDic.Clear();
            OnSetMaterialRecoverFinished();
        }


        public override void Update()
        {
            base.Update();
            if (Enable && CanPlay)
            {
                // Example: with TotalTime 2, an mTime of 0.5 gives 0.25, and fade-out sends 1 minus
                // that, 0.75.
                float power = mTime * mPercent;
                if (!mIsFadeIn)
                {
                    power = 1f - power;
                }
                SetMaterialPower(power);
            }
        }

        protected void SetMaterialPower(float power)
        {
            // Nothing is recorded before SetMaterial runs or after recovery, so there is nothing
            // to change.
            if (mOldMatDic.Count == 0)
            {
                return;
            }

            var iter = mOldMatDic.GetEnumerator();
            while (iter.MoveNext())
            {
                Material[] mats = iter.Current.Value;
                if (null == mats)
                {
                    continue;
                }

                for (int index = 0; index < mats.Length; ++index)
                {
                    if (null != mats[index] && mats[index].HasProperty(FADE_PARAM_NAME))
                    {
                        mats[index].SetFloat(FADE_PARAM_NAME, power);
                    }
                }
            }
        }

        protected void InitFade()
        {
            // Begin and Play both call this; the start alpha is written only when the effect may
            // play.
            if (!CanPlay)
            {
                return;
            }
            // 初始化透明度
            if (mIsFadeIn)
            {
                SetMaterialPower(0);
            }
            else
            {
                SetMaterialPower(1f);
            }
        }
    }
}
