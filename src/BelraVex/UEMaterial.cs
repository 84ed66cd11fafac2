/*
 * Runs a timed visual effect on an object by swapping each active renderer's shared materials for
 * clones of one shader-based template, then putting the originals back. CreateMat picks the effect
 * class for a type. Begin copies a MaterialParam in and sets Enable, which runs OnEnabled,
 * SetMaterial, CreateMaterial and ChangeMaterial in turn: they build the template, record each
 * renderer's originals in mOldMatDic and store its clones in mNewMatDic. Update counts the time
 * down and clears Enable at the end, and OnDisabled then restores the originals, raises
 * OnRecoverCallBack and asks the param to hide the entity. OnDestroy restores and destroys the
 * created materials.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace BelraVex
{
	/// <summary>
	/// Pairs a renderer with a material array; Destroy destroys each non-null material and then
	/// drops the array, so a second call returns at once.
	/// </summary>
	public struct RenderMatinfo
	{
		public Renderer MRender;
		public Material[] Mats;
		public void Destroy()
		{
			if (Mats == null)
				return;
			for (int i = 0; i < Mats.Length; i++)
			{
				if (Mats[i] != null)
				{
					UEGameObjectUtil.Destroy(Mats[i]);
				}
			}
			Mats = null;
		}
	}

    public class UEMaterial
    {
        /// <summary>
        /// Backing flag for Enable; code that writes it directly, as the failure paths do, skips
        /// OnEnabled and OnDisabled.
        /// </summary>
        protected bool mEnable;
        /// <summary>
        /// Set by each subclass constructor and passed to SetMaterial; CreateMaterial looks it up
        /// only while mShader is still null.
        /// </summary>
        protected string mShaderName = string.Empty;
        protected Shader mShader;
        /// <summary>
        /// Template built from mShader; every renderer slot gets its own clone of it, so properties
        /// set here before cloning reach all slots.
        /// </summary>
        protected Material mMaterial;
        /// <summary>
        /// Copied from MaterialParam.Continued; while true, Update never counts down and the effect
        /// stays on until something disables it.
        /// </summary>
        protected bool mLasting = true;
        /// <summary>
        /// Seconds left, started at TotalTime and lowered by Update.
        /// </summary>
        protected float mTime = 0;
        protected List<RenderMatinfo> mLstOldMat = new List<RenderMatinfo>();
        protected List<RenderMatinfo> mLstNewMat = new List<RenderMatinfo>();
        /// <summary>
        /// Maps each renderer to the shared materials it had before the effect, so they can be put
        /// back.
        /// </summary>
        protected Dictionary<Renderer, Material[]> mOldMatDic = new Dictionary<Renderer, Material[]>();
        /// <summary>
        /// Maps each renderer to the clones applied by the effect; subclasses animate these
        /// materials each frame.
        /// </summary>
        protected Dictionary<Renderer, Material[]> mNewMatDic = new Dictionary<Renderer, Material[]>();
        /// <summary>
        /// True while the clones are on the renderers; RecoverMaterial and ResetMaterial do nothing
        /// when it is false.
        /// </summary>
        protected bool mMatSeted = false;
        protected UEMaterialType mMaterialType;
        protected MaterialParam mParam;
        /// <summary>
        /// Copied from MaterialParam.CanPlay; when false, OnEnabled applies no materials and the
        /// subclasses skip their per-frame property updates.
        /// </summary>
        protected bool CanPlay = true;
        public UEMaterial()
        {
        }

        public UEMaterialType MaterialType { get { return mMaterialType; } }
        /// <summary>
        /// 回调
        /// </summary>
        public Action<MaterialParam> OnRecoverCallBack { get; set; }
        /// <summary>
        /// The setter goes through SetEnable, so each real change runs OnEnabled or OnDisabled
        /// once.
        /// </summary>
        public bool Enable
        {
            get
            {
                return mEnable;
            }
            set
            {
                SetEnable(value);
            }
        }
        public bool Continued
        {
            get
            {
                return mLasting;
            }
        }

        public bool MaterialSeted { get { return mMatSeted; } }

        /// <summary>
        /// Restores first when the effect's materials are still applied, so the originals recorded
        /// in mOldMatDic are never overwritten by the effect's own materials.
        /// </summary>
        public virtual void Play()
        {
            if (mMatSeted)
            {
                RecoverMaterial();
            }
            CanPlay = true;
            SetMaterial(mShaderName);
        }

        /// <summary>
        /// Only restores the original materials; Play rebuilds the clones afterwards.
        /// </summary>
        public virtual void Pause()
        {
            RecoverMaterial();
        }
        
        /// <summary>
        /// Rebuilds the clones for the current set of renderers. A renderer whose shared materials
        /// are still exactly the effect's array gets its originals back first, because
        /// ChangeMaterial records whatever is on the renderer as the new originals and would
        /// otherwise store the clones. Returns false without changes when the effect is not
        /// applied, and also clears mEnable when the template or object is missing.
        /// </summary>
        public virtual bool ResetMaterial()
        {
            if (!mMatSeted)
            {
                return false;
            }
            if (null == mMaterial || null == mParam.MatObj)
            {
                mEnable = false;
                return false;
            }
            if (null == mOldMatDic || null == mNewMatDic)
            {
                return false;
            }
            List<Renderer> lstRender = GetActiveRender();
            if (lstRender != null)
            {
                for (int i = 0; i < lstRender.Count; ++i)
                {
                    Renderer mr = lstRender[i];
                    // A renderer added since the last build has no clones yet and already shows
                    // its own materials.
                    if (!mNewMatDic.ContainsKey(mr))
                    {
                        continue;
                    }
                    if (IsTheSameMaterial(mNewMatDic[mr], mr.sharedMaterials))
                    {
                        Material[] matsOld = null;
                        if (mOldMatDic.TryGetValue(mr, out matsOld))
                        {
                            mr.sharedMaterials = matsOld;
                        }
                    }
                }
            }
            // ChangeMaterial clears this map as well and then records fresh originals.
            mOldMatDic.Clear();
            ChangeMaterial();
            return true;
        }

        /// <summary>
        /// Compares two arrays slot by slot using UnityEngine.Object equality; a null array or a
        /// length difference counts as different. Two arrays holding the same two materials in
        /// swapped order also count as different.
        /// </summary>
        protected bool IsTheSameMaterial(Material[] left, Material[] right)
        {
            if (left == null || right == null)
                return false;
            if (left.Length != right.Length)
                return false;
            bool bIsSame = true;
            for (int i = 0; i < left.Length; i++)
            {
                if (left[i] != right[i])
                {
                    bIsSame = false;
                    break;
                }
            }
            return bIsSame;
        }

        /// <summary>
        /// mMatSeted becomes true only after ChangeMaterial has run. A failed shader lookup or a
        /// missing object clears mEnable without calling OnDisabled.
        /// </summary>
        protected virtual void SetMaterial(string shaderName)
        {
            if (!CreateMaterial(shaderName))
            {
                mEnable = false;
                return;
            }
            if (null == mMaterial || null == mParam.MatObj)
            {
                mEnable = false;
                return;
            }
            ChangeMaterial();
            mMatSeted = true;
        }

        /// <summary>
        /// Destroys the previous clones. Then, for each active renderer, it stores the current
        /// materials as originals and assigns a new array with one clone per slot. A renderer with
        /// three slots gets three clones, each taking its slot's main texture; a slot whose source
        /// is null stays null.
        /// </summary>
        protected void ChangeMaterial()
        {
            List<Renderer> lstRender = GetActiveRender();
            if (lstRender == null)
            {
                mEnable = false;
                return;
            }
            // Must run before the loop because it empties both maps; without it earlier clones
            // would stay alive and older originals would be kept.
            ClearMaterial();
            for (int i = 0; i < lstRender.Count; ++i)
            {
                Renderer mr = lstRender[i];
                Material[] mats = null;
                if (!mOldMatDic.TryGetValue(mr, out mats))
                {
                    mOldMatDic.Add(mr, mr.sharedMaterials);
                }
                mats = null;
                // The map was just cleared, so an existing entry means the same renderer appeared
                // earlier in this list, and its array is reused.
                if (!mNewMatDic.TryGetValue(mr, out mats))
                {
                    mats = new Material[mr.sharedMaterials.Length];
                    for (int j = 0; j < mr.sharedMaterials.Length; j++)
                    {
                        Material mat = InstantiateMaterial(mr.sharedMaterials[j]);
                        if (mat != null)
                        {
                            mats[j] = mat;
                        }
                    }
                    mNewMatDic.Add(mr, mats);
                }
                else
                {
                    mats = mNewMatDic[mr];
                }
                mr.sharedMaterials = mats;
            }
        }

        /// <summary>
        /// Keeps the first shader found for the life of the object, so later calls return true at
        /// once and leave the template and its properties unchanged. The lookup tries "Hidden/"
        /// plus the name plus "_Android" and falls back to the plain name. A previous template is
        /// destroyed before the new one replaces it, and the template survives scene loads like its
        /// clones.
        /// </summary>
        protected virtual bool CreateMaterial(string shaderName)
        {
            if (null != mShader)
            {
                return true;
            }
            mShader = Shader.Find("Hidden/" + shaderName + "_Android");
            if (mShader == null)
                mShader = Shader.Find(shaderName);
            if (null == mShader)
            {
                return false;
            }
            if (null != mMaterial)
            {
                GameObject.Destroy(mMaterial);
                mMaterial = null;
            }
            mMaterial = new Material(mShader);
            GameObject.DontDestroyOnLoad(mMaterial);
            return true;
        }

        /// <summary>
        /// Clears mMatSeted before restoring, so repeated calls return at once. Only renderers that
        /// GetActiveRender returns now and that are present in mOldMatDic get their originals back;
        /// the map is then emptied and the recover callback runs.
        /// </summary>
        protected virtual void RecoverMaterial()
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
            List<Renderer> lstRender = GetActiveRender();
            if (lstRender != null)
            {
                for (int i = 0; i < lstRender.Count; ++i)
                {
                    Renderer mr = lstRender[i];
                    if (!mOldMatDic.ContainsKey(mr))
                    {
                        continue;
                    }
                    mr.sharedMaterials = mOldMatDic[mr];
                }
            }
            mOldMatDic.Clear();
            // Subclasses and listeners run after the renderers already show their original
            // materials.
            OnSetMaterialRecoverFinished();
        }

        internal virtual void OnSetMaterialFinished()
        {

        }

        protected virtual void OnSetMaterialRecoverFinished()
        {
            if (null != OnRecoverCallBack)
            {
                OnRecoverCallBack(mParam);
            }
        }

        /// <summary>
        /// Restores first, then destroys the template and every material still held in either map,
        /// nulling each slot, and empties both maps. mParam is dropped here, so methods that read
        /// it must not run afterwards.
        /// </summary>
        public virtual void OnDestroy()
        {
            RecoverMaterial();
            mParam = null;
            mShader = null;
            if (null != mMaterial)
            {
                UEGameObjectUtil.Destroy(mMaterial);
                mMaterial = null;
            }
            var item = mOldMatDic.GetEnumerator();
            while (item.MoveNext())
            {
                int i = 0, len = item.Current.Value.Length;
                for (; i < len; i++)
                {
                    if (item.Current.Value[i] != null)
                    {
                        UEGameObjectUtil.Destroy(item.Current.Value[i]);
                        item.Current.Value[i] = null;
                    }
                }
            }
            mOldMatDic.Clear();
            item = mNewMatDic.GetEnumerator();
            while (item.MoveNext())
            {
                int i = 0, len = item.Current.Value.Length;
                for (; i < len; i++)
                {
                    if (item.Current.Value[i] != null)
                    {
                        UEGameObjectUtil.Destroy(item.Current.Value[i]);
                        item.Current.Value[i] = null;
                    }
                }
            }
            mNewMatDic.Clear();
        }

        /// <summary>
        /// Returns false for a null param. Setting Enable last matters: a change from false to true
        /// triggers OnEnabled, which applies the materials using the values copied just above. If
        /// Enable is already true, the setter does nothing and no materials are reapplied.
        /// </summary>
        public virtual bool Begin(MaterialParam param)
        {
            if (param == null)
            {
                return false;
            }
            mParam = param;
            CanPlay = param.CanPlay;
            mTime = param.TotalTime;
            mLasting = param.Continued;
            Enable = true;
            return true;
        }

        /// <summary>
        /// For a timed effect, lowers mTime by the real frame time and disables once mTime drops
        /// below zero. With TotalTime 2 and frames of 0.5 seconds, mTime reads 1.5, 1.0, 0.5, 0.0
        /// and then -0.5, so the effect ends on the fifth frame.
        /// </summary>
        public virtual void Update()
        {
            if (mLasting || !Enable)
            {
                return;
            }
            mTime -= BelraVexRoot.RealTime.DeltaTime;
            if (mTime < 0.0f)
            {
                Enable = false;
            }
        }

        /// <summary>
        /// An entity supplies its own active renderers. Otherwise the object and all its children
        /// are searched, inactive ones included. Objects on layers 9 and 8 (named here as render
        /// texture and shadow) are skipped, as is any renderer that is neither a MeshRenderer nor a
        /// SkinnedMeshRenderer. A missing object gives an empty list.
        /// </summary>
        protected List<Renderer> GetActiveRender()
        {
            if (mParam.Entity != null)
            {
                return mParam.Entity.GetActiveRenderer();
            }
            List<Renderer> lstRender = new List<Renderer>();
            if (null == mParam.MatObj)
            {
                return lstRender;
            }
            Renderer[] mrs = mParam.MatObj.GetComponentsInChildren<Renderer>(true);
            if (mrs == null)
            {
                return null;
            }
            int layer_RenderTexture = 9;
            int layer_shadow = 8;
            for (int i = 0; i < mrs.Length; ++i)
            {
                Renderer r = mrs[i];
                if (r.transform.gameObject.layer == layer_RenderTexture || r.transform.gameObject.layer == layer_shadow)
                    continue;
                if (!(r is MeshRenderer) && !(r is SkinnedMeshRenderer))
                    continue;
                lstRender.Add(r);
            }

            return lstRender;
        }

        /// <summary>
        /// Returns a clone of the template, not of the source. Only the source's main texture is
        /// copied across, plus its _AlphaTex when the source shader name ends in "_Android" and
        /// both materials have that property. A null source or a missing template yields null.
        /// </summary>
        protected Material InstantiateMaterial(Material mat)
        {
            if (null == mat)
            {
                return null;
            }
            Material newMat = null;
            if (mat.shader.name.EndsWith("_Android"))
            {
                if (null == mMaterial)
                {
                    return null;
                }
                newMat = UEGameObjectUtil.Instantiate(mMaterial) as Material;
                GameObject.DontDestroyOnLoad(newMat);
                if (newMat.HasProperty("_AlphaTex") && mat.HasProperty("_AlphaTex"))
                {
                    newMat.SetTexture("_AlphaTex", mat.GetTexture("_AlphaTex"));
                }
            }
            else
            {
                if (null == mMaterial)
                {
                    return null;
                }
                newMat = UEGameObjectUtil.Instantiate(mMaterial) as Material;
                GameObject.DontDestroyOnLoad(newMat);
            }
            newMat.SetTexture("_MainTex", mat.mainTexture);
            return newMat;
        }

        /// <summary>
        /// Empties mOldMatDic without touching the renderers and destroys every clone in
        /// mNewMatDic, so callers must restore renderers first if the clones are still assigned.
        /// </summary>
        protected void ClearMaterial()
        {
            mOldMatDic.Clear();
            var item = mNewMatDic.GetEnumerator();
            while (item.MoveNext())
            {
                int i = 0, len = item.Current.Value.Length;
                for (; i < len; i++)
                {
                    if (item.Current.Value[i] != null)
                    {
                        UEGameObjectUtil.Destroy(item.Current.Value[i]);
                        item.Current.Value[i] = null;
                    }
                }
            }
            mNewMatDic.Clear();
        }

        /// <summary>
        /// Ignores a value equal to the current one, so the hooks run only on a real change.
        /// </summary>
        private void SetEnable(bool bEnable)
        {
            if (mEnable == bEnable)
            {
                return;
            }
            mEnable = bEnable;
            if (mEnable)
            {
                OnEnabled();
            }
            else
            {
                OnDisabled();
            }
        }

        /// <summary>
        /// A missing object turns the flag back off directly; with CanPlay false the effect counts
        /// as enabled but no materials change.
        /// </summary>
        protected virtual void OnEnabled()
        {
            if (mParam.MatObj != null)
            {
                if (CanPlay)
                {
                    SetMaterial(mShaderName);
                }
            }
            else
            {
                mEnable = false;
            }
        }

        /// <summary>
        /// Restores the originals and lets the param hide the entity; a FadeParam with Hide set,
        /// for example, hides it.
        /// </summary>
        protected virtual void OnDisabled()
        {
            RecoverMaterial();
            mParam.HideEntity();
        }

        /// <summary>
        /// Returns null for any type not listed below.
        /// </summary>
        public static UEMaterial CreateMat(UEMaterialType type)
        {
            UEMaterial mat = null;
            switch (type)
            {
                case UEMaterialType.GoldSilverRank:
                    mat = new UEMaterialRank();
                    break;
                case UEMaterialType.Dissolve:
                    mat = new UEMaterialDissolve();
                    break;
                case UEMaterialType.Fade:
                    mat = new UEMaterialFade();
                    break;
                case UEMaterialType.Invincible:
                    mat = new UEMaterialInvincible();
                    break;
                case UEMaterialType.Transparent:
                    mat = new UEMaterialTransparent();
                    break;
                case UEMaterialType.Gray:
                    mat = new UEMaterialGray();
                    break;
                case UEMaterialType.HighLight:
                    mat = new UEMaterialHighLight();
                    break;
                case UEMaterialType.CHILL:
                    mat = new UEMaterialChill();
                    break;
                case UEMaterialType.Shield:
                    mat = new UEMaterialShield();
                    break;
                case UEMaterialType.Immune:
                    mat = new UEMaterialImmune();
                    break;
                case UEMaterialType.NoMaterialFade:
                    mat = new UENoMaterialFade();
                    break;
                case UEMaterialType.ReflectDamage:
                    mat = new UEMaterialReflectDamage();
                    break;
                case UEMaterialType.Blink:
                    mat = new UEMaterialBlink();
                    break;
            }
            return mat;
        }
    }
}
