/*
 * Base for "what's new" pages. InitActivity takes a UIDataWhatsNew record and fills five textures,
 * a description, five link buttons and twenty common labels from it. Textures load asynchronously,
 * and each slot has its own callback so the loaded asset lands in the right UITexture and the same
 * callback pair can release it. OnClose and OnDestroy release the textures, and button clicks pass
 * the record's link string to the link-operation manager.
 */
using System;
using UnityEngine;
using BelraVex;

public class DlgNewsBase : DlgPanel
{
    public UITexture Texture1;
    public UITexture Texture2;
    public UITexture Texture3;
    public UITexture Texture4;
    public UITexture Texture5;
    public UILabel DescLabel;
   
    public DlgButton Button1;
    public UILabel ButtonText1;
    public DlgButton Button2;
    public UILabel ButtonText2;
    public DlgButton Button3;
    public UILabel ButtonText3;
    public DlgButton Button4;
    public UILabel ButtonText4;
    public DlgButton Button5;
    public UILabel ButtonText5;
    /// <summary>
    /// Matched index by index with the record's commondesc entries in OnInitActivity.
    /// </summary>
    public UILabel[] CommonLabel = new UILabel[20];

    private UIDataWhatsNew mWhatsNew;
    /// <summary>
    /// A null record is stored as null and nothing is filled, so a later ClearTexture does nothing.
    /// </summary>
    public void InitActivity(UIDataWhatsNew whatsnew)
    {
        mWhatsNew = whatsnew;
        if (mWhatsNew == null)
        {
            return;
        }
        OnInitActivity();
    }

    /// <summary>
    /// Virtual so a page type can change how the record is applied.
    /// </summary>
    protected virtual void OnInitActivity()
    {
        if (mWhatsNew == null)
        {
            return;
        }
        
        SetTexture(Texture1, mWhatsNew.Texture1);
        SetTexture(Texture2, mWhatsNew.Texture2);
        SetTexture(Texture3, mWhatsNew.Texture3);
        SetTexture(Texture4, mWhatsNew.Texture4);
        SetTexture(Texture5, mWhatsNew.Texture5);
        if (null != DescLabel)
        {
            DescLabel.text = mWhatsNew.desc;
        }
        SetButton(Button1, OnClickButton1, ButtonText1, mWhatsNew.buttonText1); 
        SetButton(Button2, OnClickButton2, ButtonText2, mWhatsNew.buttonText2);
        SetButton(Button3, OnClickButton3, ButtonText3, mWhatsNew.buttonText3);
        SetButton(Button4, OnClickButton4, ButtonText4, mWhatsNew.buttonText4);
        SetButton(Button5, OnClickButton5, ButtonText5, mWhatsNew.buttonText5);
        // Reads commondesc[0] to commondesc[19], so the record must supply at least twenty
        // entries; a null label slot is skipped.
        for (int i = 0; i < 20; ++i)
        {
            SetCommonText(CommonLabel[i], mWhatsNew.commondesc[i]);
        }
    }

    private void SetTexture(UITexture texture, string pathname)
    {
        // A slot that already holds a texture is not reloaded. ClearTexture nulls the slots, so
        // the next init after a close loads them again.
        if (null == texture || texture.mainTexture != null || string.IsNullOrEmpty(pathname))
        {
            return;
        }
        // The callback is chosen by which slot was passed, so the result is written back to that
        // same slot.
        Action<string, System.Object> callback = null;
        
        if (texture == Texture1)
        {
            callback = OnTextureLoaded1;
        }
        else if (texture == Texture2)
        {
            callback = OnTextureLoaded2;
        }
        else if (texture == Texture3)
        {
            callback = OnTextureLoaded3;
        }
        else if (texture == Texture4)
        {
            callback = OnTextureLoaded4;
        }
        else if (texture == Texture5)
        {
            callback = OnTextureLoaded5;
        }
        UEGlobal.GetUIAsset(pathname, callback);
    }

    /// <summary>
    /// Releases each asset by the record's path and slot callback, then clears the slot.
    /// </summary>
    private void ClearTexture()
    {
        if (mWhatsNew == null)
        {
            return;
        }
        if (Texture1 != null)
        {
            UEUITools.ReleaseAsset(mWhatsNew.Texture1, OnTextureLoaded1, true);
            Texture1.mainTexture = null;
        }
        if (Texture2 != null)
        {
            UEUITools.ReleaseAsset(mWhatsNew.Texture2, OnTextureLoaded2, true);
            Texture2.mainTexture = null;
        }
        if (Texture3 != null)
        {
            UEUITools.ReleaseAsset(mWhatsNew.Texture3, OnTextureLoaded3, true);
            Texture3.mainTexture = null;
        }
        if (Texture4 != null)
        {
            UEUITools.ReleaseAsset(mWhatsNew.Texture4, OnTextureLoaded4, true);
            Texture4.mainTexture = null;
        }
        if (Texture5 != null)
        {
            UEUITools.ReleaseAsset(mWhatsNew.Texture5, OnTextureLoaded5, true);
            Texture5.mainTexture = null;
        }
    }

    /// <summary>
    /// Registers the click callback on each init and sets the label even when the text is null.
    /// </summary>
    private void SetButton(DlgButton button, DlgButton.ButtonDelegate callback, UILabel buttontext, string text)
    {
        if (null != button)
        {
            button.SetOnClickCallback(callback);
        }
        if (null != buttontext)
        {
            buttontext.text = text;
        }
    }

    private void SetCommonText(UILabel label, string text)
    {
        if (null == label)
        {
            return;
        }
        label.text = text;
    }

    public override void OnClose()
    {
        base.OnClose();
        ClearTexture();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        ClearTexture();
        mWhatsNew = null;
        // Cleared after ClearTexture has run, since ClearTexture reads only mWhatsNew and the
        // texture slots.
        CommonLabel = null;
    }



    #region 按钮功能

    private void OnClickButton1()
    {
        if (mWhatsNew == null)
        {
            return;
        }
        UELinkOperateMan linkoperate = UEGlobal.GetLinkOperateMan();
        if (linkoperate == null)
        {
            return;
        }
        // The button's link string goes to the link manager with an empty extra argument. Buttons
        // 2 to 5 do the same with their own link strings.
        linkoperate.LinkOperate(mWhatsNew.button1, string.Empty);
    }

    private void OnClickButton2()
    {
        if (mWhatsNew == null)
        {
            return;
        }
        UELinkOperateMan linkoperate = UEGlobal.GetLinkOperateMan();
        if (linkoperate == null)
        {
            return;
        }
        linkoperate.LinkOperate(mWhatsNew.button2, string.Empty);
    }

    private void OnClickButton3()
    {
        if (mWhatsNew == null)
        {
            return;
        }
        UELinkOperateMan linkoperate = UEGlobal.GetLinkOperateMan();
        if (linkoperate == null)
        {
            return;
        }
        linkoperate.LinkOperate(mWhatsNew.button3, string.Empty);
    }

    private void OnClickButton4()
    {
        if (mWhatsNew == null)
        {
            return;
        }
        UELinkOperateMan linkoperate = UEGlobal.GetLinkOperateMan();
        if (linkoperate == null)
        {
            return;
        }
        linkoperate.LinkOperate(mWhatsNew.button4, string.Empty);
    }

    private void OnClickButton5()
    {
        if (mWhatsNew == null)
        {
            return;
        }
        UELinkOperateMan linkoperate = UEGlobal.GetLinkOperateMan();
        if (linkoperate == null)
        {
            return;
        }
        linkoperate.LinkOperate(mWhatsNew.button5, string.Empty);
    }

    #endregion

    #region 加载纹理
    private void OnTextureLoaded1(string str, System.Object obj)
    {
        // On a failed load the path is logged and the slot stays empty. The other four callbacks
        // behave the same way.
        if (obj == null)
        {
            UELogMan.LogError("DlgNewsBase-OnTextureLoaded1 load texture error obj == null: " + str, LoggerFile.LF_DEFAULT);
            return;
        }

        // Guards against the slot reference being unset when the asset arrives.
        if (Texture1 != null)
        {
            Texture1.mainTexture = obj as Texture;
        }
    }

    private void OnTextureLoaded2(string str, System.Object obj)
    {
        if (obj == null)
        {
            UELogMan.LogError("DlgNewsBase-OnTextureLoaded2 load texture error obj == null: " + str, LoggerFile.LF_DEFAULT);
            return;
        }

        if (Texture2 != null)
        {
            Texture2.mainTexture = obj as Texture;
        }
    }

    private void OnTextureLoaded3(string str, System.Object obj)
    {
        if (obj == null)
        {
            UELogMan.LogError("DlgNewsBase-OnTextureLoaded3 load texture error obj == null: " + str, LoggerFile.LF_DEFAULT);
            return;
        }

        if (Texture3 != null)
        {
            Texture3.mainTexture = obj as Texture;
        }
    }

    private void OnTextureLoaded4(string str, System.Object obj)
    {
        if (obj == null)
        {
            UELogMan.LogError("DlgNewsBase-OnTextureLoaded4 load texture error obj == null: " + str, LoggerFile.LF_DEFAULT);
            return;
        }

        if (Texture4 != null)
        {
            Texture4.mainTexture = obj as Texture;
        }
    }

    private void OnTextureLoaded5(string str, System.Object obj)
    {
        if (obj == null)
        {
            UELogMan.LogError("DlgNewsBase-OnTextureLoaded5 load texture error obj == null: " + str, LoggerFile.LF_DEFAULT);
            return;
        }

        if (Texture5 != null)
        {
            Texture5.mainTexture = obj as Texture;
        }
    }

    #endregion
}
