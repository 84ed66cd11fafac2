/*
 * Applies the chill shader through the base material swap and adds a texture loaded through the
 * resource manager. The texture goes onto the clones in mNewMatDic, not onto the template, so each
 * path that rebuilds clones (Play, OnEnabled and ResetMaterial) requests it again. OnDestroy
 * removes the pending callback and releases the asset.
 */
using UnityEngine;

namespace BelraVex
{
    public class UEMaterialChill : UEMaterial
    {
        private const string chillTexPath = "Texture&TexForShader&chill";
        public UEMaterialChill()
        {
            mShaderName = "UE/Program/Chill";
            mMaterialType = UEMaterialType.CHILL;
        }

        public override void Play()
        {
            base.Play();
            // Requested after base.Play so that the clones meant to receive the texture already
            // exist.
            BelraVexRoot.ResMgr.GetAsset(chillTexPath, OnMatCapLoaded, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
        }

        public override bool Begin(MaterialParam param)
        {
            return base.Begin(param);
        }

        protected override void OnEnabled()
        {
            if (mParam.MatObj != null)
            {
                if (CanPlay)
                {
                    SetMaterial(mShaderName);
                    BelraVexRoot.ResMgr.GetAsset(chillTexPath, OnMatCapLoaded, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
                }
            }
            else
            {
                mEnable = false;
            }
        }

        public override bool ResetMaterial()
        {
            if (!base.ResetMaterial())
            {
                return false;
            }
            BelraVexRoot.ResMgr.GetAsset(chillTexPath, OnMatCapLoaded, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
            return true;
        }

        /// <summary>
        /// Sets _ChillTex on every current clone that has the property. A null or non-texture
        /// result changes nothing, and clones built later do not get the texture until the next
        /// request.
        /// </summary>
        private void OnMatCapLoaded(string resPath, object res)
        {
            if (res == null)
            {
                return;
            }
            Texture tex = res as Texture;
            if (tex == null)
                return;
            var item = mNewMatDic.GetEnumerator();
            while (item.MoveNext())
            {
                Material[] mats = item.Current.Value;
                if (mats == null)
                    continue;
                for (int i = 0; i < mats.Length; ++i)
                {
                    Material m = mats[i];
                    if (m != null && m.HasProperty("_ChillTex"))
                    {
                        m.SetTexture("_ChillTex", tex);
                    }
                }
            }
        }

        /// <summary>
        /// base.OnDestroy has already emptied mNewMatDic before the callback and asset are released
        /// here.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            BelraVexRoot.ResMgr.ReleaseAssetCallback(chillTexPath, OnMatCapLoaded);
            BelraVexRoot.ResMgrImp.ReleaseAsset(chillTexPath, false);
        }
    }
}
