/*
 * Puts a character on the gold-or-silver monster shader and feeds a matcap texture into the new
 * materials. A flag copied from the begin parameter picks the silver or gold texture path. Play,
 * OnEnabled and ResetMaterial each request that texture from the resource manager, and the shared
 * callback writes it into every new material that declares _MatCap. OnDestroy removes that
 * callback and releases the asset, using the path chosen by the current flag.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEMaterialRank : UEMaterial
    {
        //------ Property ------
        private const string silverTexPath = "Texture&TexForShader&monster_silver";
        private const string goldTexPath = "Texture&TexForShader&monster_gold";
 
        /// <summary>
        /// Copied in Begin; selects the texture path for every request and for the release in
        /// OnDestroy.
        /// </summary>
        protected bool mIsSilver = false;

        // 构造函数
        // ----------------------------------------------------------
        public UEMaterialRank()
        {
            mShaderName = "UE/Program/Monster Gold or Silver";
            mMaterialType = UEMaterialType.GoldSilverRank;
        }

        // 接口实现
        // ----------------------------------------------------------
        public override void Play()
        {
            base.Play();

            string matPath = string.Empty;
            if (mIsSilver)
            {
                matPath = silverTexPath;
            }
            else
            {
                matPath = goldTexPath;
            }

            // The loaded texture comes back through OnMatCapLoaded, which writes it into the
            // materials held in mNewMatDic.
            BelraVexRoot.ResMgr.GetAsset(matPath, OnMatCapLoaded, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
        }

        public override bool Begin(MaterialParam param)
        {
            // Stored before base.Begin is called, so the flag is kept even when base.Begin returns
            // false.
            this.mIsSilver = param.IsSilver;
            return base.Begin(param);
        }

        // 回调
        protected override void OnEnabled()
        {
            // Without a target object the effect switches itself off and requests nothing.
            if (null != mParam.MatObj)
            {
                if (CanPlay)
                {
                    SetMaterial(mShaderName);

                    string matPath = string.Empty;
                    if (mIsSilver)
                    {
                        matPath = silverTexPath;
                    }
                    else
                    {
                        matPath = goldTexPath;
                    }

                    BelraVexRoot.ResMgr.GetAsset(matPath, OnMatCapLoaded, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
                }
            }
            else
            {
                mEnable = false;
            }
        }

        public override bool ResetMaterial()
        {
            // If the base reset fails, no texture is requested and false is passed on.
            if (!base.ResetMaterial())
            {
                return false;
            }

            string matPath = string.Empty;
            if(mIsSilver)
            {
                matPath = silverTexPath;
            }
            else
            {
                matPath = goldTexPath;
            }

            BelraVexRoot.ResMgr.GetAsset(matPath, OnMatCapLoaded, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);  

            return true;
        }

        private void OnMatCapLoaded(string resPath,object res)
        {
            // A failed load, or an asset that is not a Texture, is ignored and leaves the
            // materials without a matcap.
            if (null == res)
            {
                return;
            }

            Texture tex = res as Texture;
            if (null == tex)
            {
                return;
            }

            var iter = mNewMatDic.GetEnumerator();
            while (iter.MoveNext())
            {
                Material[] mats = iter.Current.Value;
                if (null == mats)
                {
                    continue;
                }

                for (int index = 0; index < mats.Length; ++index)
                {
                    Material mat = mats[index];
                    // Materials whose shader lacks _MatCap are skipped, so only those that declare
                    // it get the texture.
                    if (null != mat && mat.HasProperty("_MatCap"))
                    {
                        mat.SetTexture("_MatCap", tex);
                    }
                }
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            string matPath = string.Empty;
            if (mIsSilver)
            {
                matPath = silverTexPath;
            }
            else
            {
                matPath = goldTexPath;
            }

            // The callback is removed, then the asset is released, both by the path the current
            // flag selects.
            BelraVexRoot.ResMgr.ReleaseAssetCallback(matPath, OnMatCapLoaded);
            BelraVexRoot.ResMgrImp.ReleaseAsset(matPath, false);                
        }
    }
}
