/*
 * Tab cell that loads a background texture whose path is built from a wedding spec index, and
 * marks which of two wedding options the couple has.
 */
using UnityEngine;

public class DlgMarrySpecCell : DlgTabCell
{
    public UITexture TextureBg;
    public GameObject GotNode1;
    public GameObject GotNode2;
    public string mBasePath = "Interface&Atlas&Textures&Texture_Map&";

    private int mWedSpecIndex;
    private string mTexturePath;

    public void SetWedSpecIndex(int index)
    {
        mWedSpecIndex = index;
        if (TextureBg != null)
        {
            // The path is the base plus the index, e.g. index 2 gives mBasePath + "2". OnDestroy
            // releases the same path with the same callback.
            mTexturePath = mBasePath + index;
            UEGlobal.GetUIAsset(mTexturePath, TextureLoaded);
        }
    }

    private void TextureLoaded(string str, object obj)
    {
        if (obj == null)
        {
            return;
        }
        // A loaded object that is not a Texture becomes null through "as".
        TextureBg.mainTexture = obj as Texture;
    }

    public void Refresh()
    {
        UEHostMarry hostMarry = UEGlobal.GetHostMerry();
        if (hostMarry == null || hostMarry.CoupleInfo == null)
        {
            return;
        }

        if (GotNode1 != null)
        {
            // Marks come from the couple's wedding_index, 0 or 1; any other value shows neither
            // mark.
            GotNode1.SetActive(hostMarry.CoupleInfo.wedding_index == 0);
        }

        if (GotNode2 != null)
        {
            GotNode2.SetActive(hostMarry.CoupleInfo.wedding_index == 1);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (TextureBg != null)
        {
            TextureBg.mainTexture = null;
            UEUITools.ReleaseAsset(mTexturePath, TextureLoaded, true);
        }
    }

}
