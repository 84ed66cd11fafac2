/*
 * Applies a material loaded by path to this object's particle, mesh and trail renderers, then
 * removes itself. Awake caches whichever of those renderers exist, hides them and requests the
 * asset from ResMgr. OnLoadTexture assigns the material and shows the renderers again. If the load
 * gave no material or the component is already gone, it releases the asset instead. OnDestroy
 * unregisters the callback and releases the asset while the path is still set.
 */
using UnityEngine;
using BelraVex;
using System;
using System.Reflection;

[ObfuscationAttribute(Exclude = true)]
public class UEMaterialTextureConf : MonoBehaviour 
{
    public string TexturePathName = string.Empty;
    Renderer mPs = null;
    MeshRenderer mMr = null;
    TrailRenderer mTr = null;
    bool mDestroy = false;

    void Awake()
    {
        // Awake is the only place a load starts, so a path set later through SetMatPathName does
        // not start one by itself.
        if (!string.IsNullOrEmpty(TexturePathName))
        {
            SetRenderInfo();
            SetRenderEnable(false);
            BelraVexRoot.ResMgr.GetAsset(TexturePathName, OnLoadTexture, LOADPRIORITY.NORMAL, ASSET_STAY_TYPE.USE_LIFE);
        }
    }

    public void SetMatPathName(string pathname)
    {
        TexturePathName = pathname;
    }

    protected void SetRenderInfo()
    {
        ParticleSystem ps = gameObject.GetComponent<ParticleSystem>();
        if (null != ps)
        {
            mPs = ps.renderer;
        }
        MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();
        if (null != mr)
        {
            mMr = mr;
        }
        TrailRenderer tr = gameObject.GetComponent<TrailRenderer>();
        if (null != tr)
        {
            mTr = tr;
        }
    }
    
    public void SetRenderEnable(bool enable)
    {
        if (null != mPs)
        {
            mPs.enabled = enable;
        }
        if (null != mMr)
        {
            mMr.enabled = enable;
        }
        if (null != mTr)
        {
            mTr.enabled = enable;
        }
    }

    void OnDestroy()
    {
        if (!string.IsNullOrEmpty(TexturePathName))
        {
            if (null != BelraVexRoot.ResMgr)
            {
                BelraVexRoot.ResMgr.ReleaseAssetCallback(TexturePathName, OnLoadTexture);
                BelraVexRoot.ResMgr.ReleaseAsset(TexturePathName);
            }
            TexturePathName = null;
        }
        // Read by OnLoadTexture so that a load finishing after destruction releases the asset
        // instead of applying it.
        mDestroy = true;
    }

    void OnLoadTexture(string name, object obj)
    {
        try
        {
            //应判断是否是do-destroy
            Material mat = obj as Material;
            if (null != mat && !mDestroy && null != gameObject)
            {
                if (null != mPs)
                {
                    mPs.sharedMaterial = mat;
                }
                if (null != mMr)
                {
                    mMr.sharedMaterial = mat;
                }
                if (null != mTr)
                {
                    mTr.sharedMaterial = mat;
                }
                SetRenderEnable(true);
            }
            else
            {
                BelraVexRoot.ResMgr.ReleaseAsset(TexturePathName);
                // Clearing the path means the OnDestroy that follows does not release the asset a
                // second time.
                TexturePathName = null;
            }
            // Runs on both branches, so the component does its work once and then goes away.
            UEGameObjectUtil.Destroy(this);
        }
        catch (Exception e)
        {
            // Exceptions are logged and not rethrown, so they do not escape to whoever invoked
            // this callback.
            UELogMan.LogException(e);
        }
    }
}
