/*
 * Shows a tabbed information page with three textures. Selecting a tab activates the matching
 * entry in Nodes and hides the others. OnInit requests each texture by its path, with a callback
 * that assigns it once loaded. OnDestroy clears each texture and releases the asset using the same
 * path and callback pair that requested it.
 */
using UnityEngine;

public class DlgMarriageInfoSingle : DlgPanel
{
    public DlgSimpleTabView TabView;

    /// <summary>
    /// Indexed in step with the tab view: selecting tab i shows Nodes[i] and hides every other
    /// entry.
    /// </summary>
    public CellStateSetting[] Nodes;

    public string Path1;

    public string Path2;

    public string Path3;

    public UITexture Texture1;

    public UITexture Texture2;

    public UITexture Texture3;

    public override void OnInit()
    {
        base.OnInit();

        if (TabView != null)
        {
            TabView.Init(TabSelect);
            TabView.UpdateView();
        }

        if (Texture1 != null)
        {
            // Loading completes through a callback, so the texture appears only when
            // TextureLoaded1 receives the asset; a null result leaves it blank.
            UEGlobal.GetUIAsset(Path1, TextureLoaded1);
        }
        if (Texture2 != null)
        {
            UEGlobal.GetUIAsset(Path2, TextureLoaded2);
        }
        if (Texture3 != null)
        {
            UEGlobal.GetUIAsset(Path3, TextureLoaded3);
        }
    }

    void TextureLoaded1(string str, object obj)
    {
        if (obj == null)
        {
            return;
        }

        // A loaded object that is not a Texture becomes null through the as cast.
        Texture1.mainTexture = obj as Texture;
    }
    void TextureLoaded2(string str, object obj)
    {
        if (obj == null)
        {
            return;
        }

        Texture2.mainTexture = obj as Texture;
    }
    void TextureLoaded3(string str, object obj)
    {
        if (obj == null)
        {
            return;
        }

        Texture3.mainTexture = obj as Texture;
    }

    void TabSelect(DlgGridCell cell, int index)
    {
        if (Nodes != null)
        {
            for (int i = 0; i < Nodes.Length; ++i)
            {
                if (Nodes[i] != null)
                {
                    if (i == index)
                    {
                        Nodes[i].Show();
                    }
                    else
                    {
                        Nodes[i].Hide();
                    }
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (Texture1 != null)
        {
            Texture1.mainTexture = null;
            // Release passes the same path and callback that OnInit used for the request.
            UEUITools.ReleaseAsset(Path1, TextureLoaded1);
        }

        if (Texture2 != null)
        {
            Texture2.mainTexture = null;
            UEUITools.ReleaseAsset(Path2, TextureLoaded2);
        }

        if (Texture3 != null)
        {
            Texture3.mainTexture = null;
            UEUITools.ReleaseAsset(Path3, TextureLoaded3);
        }
    }

    [System.Serializable]
    public class CellStateSetting
    {
        public DlgContainer Node;

        public void Hide()
        {
            if (Node != null)
            {
                Node.gameObject.SetActive(false);
            }
        }

        public void Show()
        {
            if (Node != null)
            {
                // The tween plays only when the node was inactive, so reselecting the already
                // visible tab does not replay it.
                if (!Node.gameObject.activeSelf)
                {
                    Node.gameObject.SetActive(true);
                    UEUITools.PlayTween(Node, 1, true);
                }
            }
        }
    }
}
