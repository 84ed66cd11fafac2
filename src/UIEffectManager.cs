/*
 * Loads UI effect prefabs and shares each load across requests. Entries are keyed by the full
 * resource name. Requests made before the resource arrives queue in that entry's EffectRes, and
 * OnEffectLoaded creates them all at once. Later requests for a loaded name are created at once
 * from the cached resource.
 */
using System.Collections.Generic;

public class UIEffectManager
{
    protected Dictionary<string, EffectRes> mEffectResDic;

    public UIEffectManager()
    {
        mEffectResDic = new Dictionary<string, EffectRes>();
    }

    public class EffectRes
    {
        private List<UIEffect> mEffects;
        public UnityEngine.Object Res;

        public EffectRes()
        {
            mEffects = new List<UIEffect>();
        }

        public void AddEffect(UIEffect effect)
        {
            if (mEffects != null)
            {
                mEffects.Add(effect);
            }
        }

        public void Clear()
        {
            if (mEffects != null)
            {
                mEffects.Clear();
            }
        }

        public void CreateAll(UnityEngine.Object res)
        {
            if (mEffects != null)
            {
                Res = res;

                for (int i = 0; i < mEffects.Count; ++i)
                {
                    mEffects[i].Create(res);
                }

                // The queue is emptied after creating, while Res keeps the resource for later
                // immediate creates.
                Clear();
            }
        }

        public int GetEffectCount()
        {
            if (mEffects != null)
            {
                return mEffects.Count;
            }

            return 0;
        }
    };

    public void AddEffect(string name, UnityEngine.Transform bind, DelegateAddEffect callback, object param)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        // Short names get the effect prefab folder prefix, so "Fire" and the full prefixed path
        // share one entry.
        if (!name.StartsWith("Effect&UI&Prefabs&"))
        {
            name = "Effect&UI&Prefabs&" + name;
        }

        UIEffect uiEffect = new UIEffect(name, bind, callback, param);

        EffectRes effectRes;
        mEffectResDic.TryGetValue(name, out effectRes);

        if (effectRes != null)
        {
            // If the entry exists but the resource has not arrived yet, the request joins the
            // queue and another load is started.
            if (effectRes.Res != null)
            {
                uiEffect.Create(effectRes.Res);

                return;
            }
        }
        else
        {
            effectRes = new EffectRes();
            mEffectResDic.Add(name, effectRes);
        }

        effectRes.AddEffect(uiEffect);

        // In the fallback branch of GetResource the callback runs synchronously, so the effect is
        // created before AddEffect returns.
        GetResource(name, OnEffectLoaded);
    }

    void OnEffectLoaded(string name, object res)
    {
        EffectRes effectRes;

        if (mEffectResDic.TryGetValue(name, out effectRes))
        {
            effectRes.CreateAll(res as UnityEngine.Object);
        }
    }

    void GetResource(string name, System.Action<string, object> callback)
    {
        if (BelraVex.BelraVexRoot.Root != null && BelraVex.BelraVexRoot.ResMgrImp != null)
        {
            BelraVex.BelraVexRoot.ResMgrImp.GetAsset(name, callback, BelraVex.LOADPRIORITY.LOW, BelraVex.ASSET_STAY_TYPE.USE_LIFE);
        }
        else
        {
            System.Object asset = CommonUtility.GetAsset(name, false);

            if (callback != null)
            {
                callback(name, asset);
            }
        }
    }

    /// <summary>
    /// The asset is released only when no requests are pending. The entry is removed either way, so
    /// the next AddEffect for that name loads it again.
    /// </summary>
    public void OnEffectDestory(string resName)
    {
        EffectRes effectRes;

        if (mEffectResDic.TryGetValue(resName, out effectRes))
        {
            if (effectRes != null)
            {
                if (effectRes.GetEffectCount() <= 0)
                {
                    if (BelraVex.BelraVexRoot.Root != null && BelraVex.BelraVexRoot.ResMgrImp != null)
                    {
                        BelraVex.BelraVexRoot.ResMgrImp.ReleaseAsset(resName, false);
                    }
                }
            }

            mEffectResDic.Remove(resName);
        }
    }

    public void Release()
    {
        // Empties every pending queue and forgets all entries without releasing any asset.
        if (mEffectResDic != null)
        {
            var enumerator = mEffectResDic.GetEnumerator();

            while (enumerator.MoveNext())
            {
                enumerator.Current.Value.Clear();
            }

            mEffectResDic.Clear();
        }
    }
}
