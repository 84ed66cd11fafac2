/*
 * Dissolves an object over TotalTime by driving _DissolvePower on the swapped-in clones from 0 to
 * 1, or from 1 to 0 when AntiSolvent is set. DissolveParam carries the settings and their
 * serialized form. Begin copies them, starts loading one of two pattern textures chosen by
 * DissolveType, and then enables the effect through the base. The texture reaches the materials
 * through the template in CreateMaterial or, when it loads later, directly onto the clones in
 * OnLoadTexture. When the effect ends, Hide deactivates the object.
 */
using UnityEngine;

namespace BelraVex
{
    public class DissolveParam : MaterialParam
    {
        //消散类型，不同贴图
        public DissolveType DissolveType;
        //贴图路径
        public const string DiffuseTexPath = "Texture&Dissolve&dissolvePatternUniform";
        public const string SpecularTexPath = "Texture&Dissolve&dissolvePatternRadial";
        public string DissolveTexture;
        //消散颜色
        public Color DissolveColor = Color.red;
        //消散完毕隐藏
        public bool Hide;
        //逆向消散
        public bool AntiSolvent;

        public bool isBuilding = false;


        public DissolveParam(UEEntity entity = null) : base(entity)
        {
        }

        /// <summary>
        /// Puts the settings back to defaults so the param can be reused; note that Hide becomes
        /// true.
        /// </summary>
        public void Reset()
        {
            DissolveColor = Color.red;
            DissolveTexture = null;
            Hide = true;
            AntiSolvent = false;
            TotalTime = 0;
			DissolveType = DissolveType.Diffuse;
        }

        /// <summary>
        /// Reads the dissolve fields after the base fields, in the same order that Save writes
        /// them.
        /// </summary>
        public override bool Load(UEBinaryFile fs, uint version)
        {
            if (!base.Load(fs, version))
            {
                return false;
            }
            DissolveColor = EditSLBinary.LoadColor(fs);
            DissolveType = (DissolveType)fs.Reader.ReadInt32();
            DissolveTexture = EditSLBinary.LoadString(fs);
            Hide = fs.Reader.ReadBoolean();
            AntiSolvent = fs.Reader.ReadBoolean();
            isBuilding = fs.Reader.ReadBoolean();
            return true;
        }

        public override bool Save(UEBinaryFile fs)
        {
            if (!base.Save(fs))
            {
                return false;
            }
            EditSLBinary.SaveColor(fs, DissolveColor);
            fs.Writer.Write((int)DissolveType);
            EditSLBinary.SaveString(fs, DissolveTexture);
            fs.Writer.Write(Hide);
            fs.Writer.Write(AntiSolvent);
            fs.Writer.Write(isBuilding);
            return true;
        }
    }

    public class UEMaterialDissolve : UEMaterial
    {
        protected Texture2D mDissolveTexture = null;
        public DissolveType DissolveType;
        public string DissolveTexture;
        public Color DissolveColor = Color.red;
        public bool Hide;
        public bool AntiSolvent;
        protected float mTotalTime = 0.0f;
        protected float mPercent = 1.0f;
        public UEMaterialDissolve()
        {
            mShaderName = "UE/MobileDissolveUnlit";
            mMaterialType = UEMaterialType.Dissolve;
        }

        /// <summary>
        /// Returns false unless the param is a DissolveParam. The shader name changes before
        /// base.Begin because enabling builds the template from it. Once a template shader exists,
        /// CreateMaterial keeps it, so a later Begin with isBuilding does not switch shaders.
        /// mPercent is the reciprocal of TotalTime, for example 0.5 for two seconds.
        /// </summary>
        public override bool Begin(MaterialParam param)
        {
            DissolveParam dp = param as DissolveParam;
            if (dp == null)
            {
                return false;
            }
            if (dp.isBuilding)
            {
                mShaderName = "UE/MobileDissolveUnlitBuilding";
            }
            DissolveColor = dp.DissolveColor;
            DissolveType = dp.DissolveType;
            this.DissolveTexture = dp.DissolveTexture;
            Hide = dp.Hide;
            AntiSolvent = dp.AntiSolvent;
            mTotalTime = dp.TotalTime;
            mPercent = 1.0f / mTotalTime;
            // Starts the pattern texture load; the texture is attached to the materials whether it
            // arrives before or after CreateMaterial runs.
            SetShaderNameByType();
            return base.Begin(param);
        }

        /// <summary>
        /// Returns true even when the base found no shader; SetMaterial then stops on the null
        /// template. The colour, and the pattern texture if it has loaded, go onto the template so
        /// every clone starts with them.
        /// </summary>
        protected override bool CreateMaterial(string shaderName)
        {
            base.CreateMaterial(shaderName);
            if (null != mMaterial)
            {
                if (mMaterial.HasProperty("_DissolveEmissionColor"))
                {
                    mMaterial.SetColor("_DissolveEmissionColor", DissolveColor);
                }
                if (mMaterial.HasProperty("_DissolveTex"))
                {
                    mMaterial.SetTexture("_DissolveTex", mDissolveTexture);
                }
            }
            return true;
        }

        /// <summary>
        /// Deactivation happens before the base restores the materials and calls HideEntity.
        /// </summary>
        protected override void OnDisabled()
        {
            if (mParam.MatObj != null && Hide)
            {
                mParam.MatObj.SetActive(false);
            }
            base.OnDisabled();
        }

        /// <summary>
        /// Releases the same path that SetShaderNameByType chose, since both select it from
        /// DissolveType.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            BelraVexRoot.ResMgrImp.ReleaseAsset(DissolveType == DissolveType.Diffuse ? DissolveParam.DiffuseTexPath : DissolveParam.SpecularTexPath, false);
            mDissolveTexture = null;
        }

        /// <summary>
        /// With TotalTime 2 and 0.5 seconds left, a forward dissolve sets (2 - 0.5) × 0.5 = 0.75
        /// and AntiSolvent sets 0.5 × 0.5 = 0.25. For a continuing effect mTime never drops, so the
        /// forward power stays at 0.
        /// </summary>
        public override void Update()
        {
            base.Update();
            if (Enable && null != mMaterial && CanPlay)
            {
                float val = mTime;
                if (!AntiSolvent)
                {
                    val = mTotalTime - val;
                }
                SetMaterialPower(val * mPercent);
            }
        }

        /// <summary>
        /// Only clones in mNewMatDic change; slots that are null or lack the property are skipped.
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
                    if (null != mats[i] && mats[i].HasProperty("_DissolvePower"))
                    {
                        mats[i].SetFloat("_DissolvePower", power);
                    }
                }
            }
        }

        /// <summary>
        /// Requests the pattern texture, using DiffuseTexPath for Diffuse and SpecularTexPath for
        /// any other type; the result arrives in OnLoadTexture.
        /// </summary>
        protected void SetShaderNameByType()
        {
            string path = DissolveType == DissolveType.Diffuse ? DissolveParam.DiffuseTexPath : DissolveParam.SpecularTexPath;
            BelraVexRoot.ResMgr.GetAsset(path, OnLoadTexture, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
        }

        /// <summary>
        /// A result that is not a Texture2D logs an error and disables the effect, which restores
        /// the materials and may hide the object. Otherwise the texture is kept for templates
        /// created later and set as _DissolveTex on every current clone.
        /// </summary>
        protected void OnLoadTexture(string name, object obj)
        {
            mDissolveTexture = obj as Texture2D;
            if (null == mDissolveTexture)
            {
                UELogMan.LogError("Load Dissolve Texture error!", LoggerFile.LF_DEFAULT);
                Enable = false;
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
                    if (null != mats[i] && mats[i].HasProperty("_DissolveTex"))
                    {
                        mats[i].SetTexture("_DissolveTex", mDissolveTexture);
                    }
                }
            }
        }
    }
}
