/*
 * Base for welfare activity panels: binds one activity, fills name, titles, first description and
 * background from it, and re-reads four more descriptions every tick. InitActivity stores the
 * activity, fills fields through the virtual OnInitActivity and registers for info changes, which
 * rerun OnInitActivity; subclasses override these hooks. The background texture is loaded by the
 * activity's background icon name and released in OnClose.
 */
using UnityEngine;
using System;

using BelraVex;

public class DlgWelfareBase : DlgPanel
{
    public UILabel  ActivityName;
    public UILabel  ActivityTitle1;
    public UILabel  ActivityTitle2;
    public UILabel  ActivityDesc1;
    public UILabel  ActivityDesc2;
    public UILabel  ActivityDesc3;
    public UILabel  ActivityDesc4;
    public UILabel  ActivityDesc5;
    public UISprite ActivityBg;
    public UITexture ActivityBgTexture;

    protected UEWelfareActivity mActivity;
    

    #region public

    /// <summary>
    /// A null activity is stored, but nothing is filled or registered, and Tick then leaves every
    /// label unchanged.
    /// </summary>
    public void InitActivity(UEWelfareActivity activity)
    {
        mActivity = activity;

        if (mActivity == null)
        {
            return;
        }

        OnInitActivity();
        mActivity.SetOnInfoChangeCallback(OnActivityInfoChanged, true);
    }

    protected virtual void OnInitActivity()
    {
        if (mActivity != null)
        {
            if (ActivityName != null)
            {
                ActivityName.text = mActivity.GetName();
            }

            if (ActivityTitle1 != null)
            {
                ActivityTitle1.text = mActivity.GetTitle1();
            }

            if (ActivityTitle2 != null)
            {
                ActivityTitle2.text = mActivity.GetTitle2();
            }

            if (ActivityDesc1 != null)
            {
                ActivityDesc1.text = mActivity.GetDesc1();
            }

            if (ActivityBg != null)
            {
                // The same icon name is used as the sprite name and, below, as the texture asset
                // path.
                ActivityBg.spriteName = mActivity.GetBgIcon();              
            }

            // Skipped once a texture is set, so later info changes do not load it again.
            if (ActivityBgTexture != null&& ActivityBgTexture.mainTexture==null&&!string.IsNullOrEmpty(mActivity.GetBgIcon()))
            {
                UEGlobal.GetUIAsset(mActivity.GetBgIcon(), OnTextureLoaded);
            }
        }
    }

    public override void OnClose()
    {
        base.OnClose();

        // Releases with the same path and callback used to load, then clears the texture so a
        // later InitActivity loads it again.
        if (ActivityBgTexture != null && mActivity!=null&&!string.IsNullOrEmpty(mActivity.GetBgIcon()))
        {
            UEUITools.ReleaseAsset(mActivity.GetBgIcon(), OnTextureLoaded, true);
            ActivityBgTexture.mainTexture = null;
        }
    }

    private void OnTextureLoaded(string str, System.Object obj)
    {
        if (obj == null)
        {
            return;
        }

        if (null != ActivityBgTexture)
        {
            ActivityBgTexture.mainTexture = obj as Texture;
        }
    }

    protected virtual void OnActivityInfoChanged()
    {
        OnInitActivity();
    }

    public UEWelfareActivity GetActivity()
    {
        return mActivity;
    }
    #endregion


    #region inherit

    protected override void Tick()
    {
        base.Tick();
        RefreshTimeDesc();
    }

    /// <summary>
    /// Desc2 to Desc5 are re-read on every tick, unlike the fields set in OnInitActivity, so their
    /// text can change without an info-change callback.
    /// </summary>
    protected void RefreshTimeDesc()
    {
        if (mActivity != null)
        {
            if (ActivityDesc2 != null)
            {
                ActivityDesc2.text = mActivity.GetDesc2();
            }

            if (ActivityDesc3 != null)
            {
                ActivityDesc3.text = mActivity.GetDesc3();
            }

            if (ActivityDesc4 != null)
            {
                ActivityDesc4.text = mActivity.GetDesc4();
            }

            if (ActivityDesc5 != null)
            {
                ActivityDesc5.text = mActivity.GetDesc5();
            }
        }
    }

    #endregion
}
