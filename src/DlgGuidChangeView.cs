/*
 * Lets the player pick between two camera views. Each tab shows a preview texture loaded on open,
 * and choosing a tab switches the game camera's 2D mode and closes the panel. Textures are
 * requested only when the UITexture is empty. In OnClose they are cleared and released with the
 * same path and callback that were used to load them.
 */
using UnityEngine;
using BelraVex;

public class DlgGuidChangeView : DlgPanel
{
    public static string LOGIN_TEXTURE_PATH_2_5D = "Interface&Atlas&Textures&Texture_Guid&guid_viewchange_pic25D";
    public static string LOGIN_TEXTURE_PATH_3D = "Interface&Atlas&Textures&Texture_Guid&guid_viewchange_pic3D";

    public DlgSimpleTabView _Tab;
    public UITexture Pic2_5;
    public UITexture Pic3;

    public override void OnInit()
    {
        base.OnInit();

        _Tab.Init(SelectCell);

        UEGameCamCtrl gameCamCtrl = (UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null);
        _Tab.UpdateView(-1);

        if (null != Pic2_5 && null == Pic2_5.mainTexture)
        {
            UEGlobal.GetUIAsset(LOGIN_TEXTURE_PATH_2_5D, OnTextureLoaded2_5D);
        }

        if (null != Pic3 && null == Pic3.mainTexture)
        {
            UEGlobal.GetUIAsset(LOGIN_TEXTURE_PATH_3D, OnTextureLoaded3D);
        }
    }

    private void OnTextureLoaded2_5D(string str, object obj)
    {
        // A null result leaves the texture empty; a result that is not a Texture also ends up as
        // null through the as cast.
        if (obj == null)
        {
            return;
        }

        if (null != Pic2_5)
        {
            Pic2_5.mainTexture = obj as Texture;
        }
    }

    private void OnTextureLoaded3D(string str, object obj)
    {
        if (obj == null)
        {
            return;
        }

        if (null != Pic3)
        {
            Pic3.mainTexture = obj as Texture;
        }
    }

    private void SelectCell(DlgGridCell cell, int index)
    {
        UEGameCamCtrl gameCamCtrl = (UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsGame() : null);
        // Index 0 turns 2D mode on and any other index turns it off; without a game camera
        // controller, nothing changes and the panel stays open.
        if (gameCamCtrl != null)
        {
            if (index == 0)
            {
                gameCamCtrl.Set2DMode(true);
                Close();
            }
            else
            {
                gameCamCtrl.Set2DMode(false);
                Close();
            }
        }
    }

    public override void OnClose()
    {
        base.OnClose();

        if (null != Pic2_5)
        {
            // The texture is cleared before the release so the widget holds no reference to the
            // released asset.
            Pic2_5.mainTexture = null;
            UEUITools.ReleaseAsset(LOGIN_TEXTURE_PATH_2_5D, OnTextureLoaded2_5D);
        }

        if (null != Pic3)
        {
            Pic3.mainTexture = null;
            UEUITools.ReleaseAsset(LOGIN_TEXTURE_PATH_3D, OnTextureLoaded3D);
        }
    }
}
