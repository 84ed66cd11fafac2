/*
 * Represents one requested UI effect. It stores the target transform, callback and caller
 * parameter. Create runs once the prefab resource is available: it instantiates the prefab under
 * the bind transform, attaches a UIEffectSetting initialized with the effect name, and then calls
 * the callback with this effect.
 */
using UnityEngine;

public class UIEffect
{
    public string Name;
    public Transform Bind;
    public System.Object Param;
    protected DelegateAddEffect mCallback;
    protected UnityEngine.Object mRes;
    protected GameObject mInstance;

    public UIEffect(string name, Transform bind, DelegateAddEffect callback, System.Object param)
    {
        Name = name;
        Bind = bind;
        mCallback = callback;
        Param = param;
    }

    public void Create(UnityEngine.Object res)
    {
        mRes = res;

        // A null bind or null resource creates no instance, so IsLoadSuccess stays false and the
        // callback is never called.
        if (Bind != null && Bind.gameObject != null && mRes != null)
        {
            mInstance = UEMonoTools.CreateChild(Bind.gameObject, mRes as GameObject);
            UIEffectSetting setting = UEMonoTools.GetOrAddComponent<UIEffectSetting>(mInstance);

            if (setting != null)
            {
                setting.Init(Name);

                if (mCallback != null)
                {
                    mCallback(this);
                }
            }
        }
    }

    public void Destory()
    {
        // Does nothing if Create never made an instance.
        if (mInstance != null)
        {
            UEMonoTools.Destroy(mInstance, false);
        }
    }

    public void SetVisible(bool yesOrNo)
    {
        if (mInstance != null)
        {
            if (mInstance.activeSelf != yesOrNo)
            {
                mInstance.SetActive(yesOrNo);
            }
        }
    }

    public bool IsLoadSuccess()
    {
        return mInstance != null;
    }
}
