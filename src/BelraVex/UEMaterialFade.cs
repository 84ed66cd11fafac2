/*
 * Fades an object in or out by driving _Factor on the swapped-in clones over TotalTime: from 0 to
 * 1 when fading in, and from 1 to 0 when fading out. FadeParam holds the direction and whether to
 * hide the entity at the end. Begin lets the base enable the effect first, which builds the
 * clones, and then reads the FadeParam and sets the starting factor through InitFade.
 */
using UnityEngine;

namespace BelraVex
{
    public class FadeParam : MaterialParam
    {
        public bool Hide;
        public bool IsFadeIn = true;
        public bool InfluenceChild = true;
        public FadeParam(UEEntity entity = null) : base(entity)
        {

        }
        /// <summary>
        /// Only IsFadeIn and Hide are stored after the base fields; InfluenceChild is not in the
        /// file and keeps its default on load.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            IsFadeIn = fs.Reader.ReadBoolean();
            Hide = fs.Reader.ReadBoolean();
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }
            fs.Writer.Write(IsFadeIn);
            fs.Writer.Write(Hide);
            return true;
        }

        public override bool CanHideEntity()
        {
            if (Hide) return true;
            return base.CanHideEntity();
        }

        /// <summary>
        /// Hides only when Hide is set: an entity is made invisible, otherwise the object is
        /// deactivated.
        /// </summary>
        public override void HideEntity()
        {
            if (!Hide) return;
            if (Entity != null)
            {
                Entity.Visible = false;
            }
            else if (null != MatObj)
            {
                MatObj.SetActive(false);
            }
        }
    }

    public class UEMaterialFade : UEMaterial
    {
        protected bool mIsFadeIn = false;
        protected bool Hide = false;
        protected float mPercent = 1.0f;
        protected bool mInfluenceChild = true;

        public UEMaterialFade()
        {
            mShaderName = "UE/Character/Skin_rgb_fade";
            mMaterialType = UEMaterialType.Fade;
        }
        
        /// <summary>
        /// The base enables the effect and applies clones before the fade fields are known, so
        /// InitFade runs afterwards to give them the right start value. A param that is not a
        /// FadeParam disables the effect but still returns true. A fade-in makes the entity visible
        /// so it can fade from nothing.
        /// </summary>
        public override bool Begin(MaterialParam param)
        {
            if (base.Begin(param))
            {
                FadeParam fp = param as FadeParam;
                if (fp != null)
                {
                    Hide = fp.Hide;
                    mIsFadeIn = fp.IsFadeIn;
                    mInfluenceChild = fp.InfluenceChild;
                    if (fp.Entity != null && mIsFadeIn)
                        fp.Entity.Visible = true;
                    // Two seconds gives 0.5, so mTime × mPercent falls from 1 to 0 over the
                    // effect.
                    mPercent = 1.0f / param.TotalTime;
                    InitFade();
                }
                else
                {
                    Enable = false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The rebuilt clones start from the template, so the start value must be set again.
        /// </summary>
        public override void Play()
        {
            base.Play();
            InitFade();
        }

        /// <summary>
        /// With TotalTime 2 and 1.5 seconds left, val is 0.75; a fade-in uses 1 - 0.75 = 0.25.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (Enable && null != mMaterial && CanPlay)
            {
                float val = mTime * mPercent;
                if (mIsFadeIn)
                {
                    val = 1.0f - val;
                }
                SetMaterialPower(val);
            }
        }

        /// <summary>
        /// Unlike the dissolve version, it does not check for the property; each non-null clone
        /// gets the value.
        /// </summary>
        protected void SetMaterialPower(float power)
        {
            if (mNewMatDic.Count == 0)
            {
                return;
            }
            var item = mNewMatDic.GetEnumerator();
            while (item.MoveNext())
            {
                Material[] mats = item.Current.Value;
                if (mats == null)
                {
                    continue;
                }
                for (int i = 0; i < mats.Length; ++i)
                {
                    if (null != mats[i])
                    {
                        mats[i].SetFloat("_Factor", power);
                    }
                }
            }
        }

        protected void InitFade()
        {
            if (!CanPlay)
            {
                return;
            }
            if (mIsFadeIn)
            {
                SetMaterialPower(0.0f);
            }
            else
            {
                SetMaterialPower(1.0f);
            }
        }
    }
}
