/*
 * Attaches fonts and atlases to UI widgets from resource paths at run time and releases them when
 * the object is destroyed. Each UIResRef entry names the widgets it feeds and the font and atlas
 * paths it uses. Its Load fetches the assets through the resource manager and assigns them, and
 * its ReleaseAsset releases the same paths and clears the widget fields. Atlas paths go through
 * GetAtlasPathByLanguage, which prefers a localized file when several languages are enabled and
 * that file exists. UIResConfig.Load runs every entry in order, and OnDestroy releases every entry
 * and then empties the list.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIResConfig : MonoBehaviour
{
    /// <summary>
    /// In the shown code only DynamicFontLabel changes behaviour: it selects the dynamic font slot,
    /// and every other value takes the bitmap font path.
    /// </summary>
    public enum RefType
    {
        DynamicFontLabel,
        BMFontLabel,
        Sprite,
        Texture,
        PopupList,
        RichLabel,
    }

    [System.Serializable]
    public class UIResRef
    {
        public RefType refType;
        public UILabel label;
        public UISprite sprite;
        public UITexture texture;
        public UIPopupList popList;
        public DlgRichLabel richLabel;
        public string fontPath;
        public string altlasPath;

        /// <summary>
        /// Each widget is handled on its own: every non-null field loads what it needs. A missing
        /// asset is logged with its path and the widget name, and that widget is left unchanged.
        /// </summary>
        public void Load()
        {
            if (null != label)
            {
                Object font = BelraVex.BelraVexRoot.ResMgr.GetAsset(fontPath) as Object;
                if (null == font)
                {
                    BelraVex.UELogMan.LogError("load font error : fontpath: "+fontPath+" gameobj:"+label.name);
                }
                else
                {
                    if (refType == RefType.DynamicFontLabel)
                    {
                        // A dynamic font is assigned as the loaded object itself.
                        label.ambigiousFont = font;
                    }
                    else
                    {
                        // A bitmap font must load as a GameObject carrying UIFont; if the cast
                        // fails, nothing is assigned and nothing is logged.
                        GameObject fontObj = font as GameObject;
                        if (null != fontObj)
                        {
                            label.bitmapFont = fontObj.GetComponent<UIFont>();
                        }
                    }
                }
            }
            if (null != sprite)
            {
                GameObject atlas = BelraVex.BelraVexRoot.ResMgr.GetAsset(GetAtlasPathByLanguage()) as GameObject;

                if (null == atlas)
                {
                    BelraVex.UELogMan.LogError("load sprite error : spritepath: " + GetAtlasPathByLanguage() + " gameobj:" + sprite.name);
                }
                else
                {
                    sprite.atlas = atlas.GetComponent<UIAtlas>();
                }
            }

            // A popup list needs both a font, chosen by refType as for labels, and an atlas; the
            // two loads succeed or fail separately.
            if (null != popList)
            {
                Object font = BelraVex.BelraVexRoot.ResMgr.GetAsset(fontPath) as Object;
                if (null == font)
                {
                    BelraVex.UELogMan.LogError("load poplist error : fontpath: " + fontPath + " gameobj:" + popList.name);
                }
                else
                {
                    if (refType == RefType.DynamicFontLabel)
                    {
                        popList.ambigiousFont = font;
                    }
                    else
                    {
                        GameObject fontObj = font as GameObject;
                        if (null != fontObj)
                        {
                            popList.bitmapFont = fontObj.GetComponent<UIFont>();
                        }
                    }
                }
                GameObject atlas = BelraVex.BelraVexRoot.ResMgr.GetAsset(GetAtlasPathByLanguage()) as GameObject;
                if (null == atlas)
                {
                    BelraVex.UELogMan.LogError("load font error : fontpath: " + GetAtlasPathByLanguage() + " gameobj:" + popList.name);
                }
                else
                {
                    popList.atlas = atlas.GetComponent<UIAtlas>();
                }

            }

            if (null != richLabel)
            {
                GameObject atlas = BelraVex.BelraVexRoot.ResMgr.GetAsset(GetAtlasPathByLanguage()) as GameObject;

                if (null == atlas)
                {
                    BelraVex.UELogMan.LogError("load richLabel error : fontpath: " + GetAtlasPathByLanguage() + " gameobj:" + richLabel.name);
                }
                else
                {
                    richLabel.atlas = atlas.GetComponent<UIAtlas>();
                }
            }

        }

        /// <summary>
        /// Mirrors Load field by field and releases each path once for each widget that used it.
        /// Releasing depends on GetAtlasPathByLanguage returning the same path it returned at load
        /// time.
        /// </summary>
        public void ReleaseAsset()
        {
            if (null != label)
            {
                BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(fontPath,false);
                if (refType == RefType.DynamicFontLabel)
                {
                    label.ambigiousFont = null;
                }
                else
                {
                    label.bitmapFont = null;
                }
            }
            if (null != sprite)
            {

                BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(GetAtlasPathByLanguage(), false);
                sprite.atlas = null;
            }
            if (null != popList)
            {
                BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(fontPath, false);
                BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(GetAtlasPathByLanguage(), false);
                if (refType == RefType.DynamicFontLabel)
                {
                    popList.ambigiousFont = null;
                }
                else
                {
                    popList.bitmapFont = null;
                }
                popList.atlas = null;
            }
            if (null != richLabel)
            {
                BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(GetAtlasPathByLanguage(), false);
                richLabel.atlas = null;
            }
        }

        /// <summary>
        /// With a single language this returns altlasPath unchanged. Otherwise it asks UELanguage
        /// for the localized path and uses it only if the resource manager has that asset, falling
        /// back to altlasPath.
        /// </summary>
        public string GetAtlasPathByLanguage()
        {

            if (!UEDistrictConf.IsMultiLanguage())
            {
                return altlasPath;
            }
            
            string path = UELanguage.Get().GetLocalizeFilePath(altlasPath);

            if(BelraVex.BelraVexRoot.ResMgr.HasAsset(path))
            {
                return path;
            }
            
            return altlasPath;
        }

    }

    [SerializeField]
    public List<UIResRef> RefArray;

    /// <summary>
    /// Starts with an empty list, so Load and OnDestroy have a list to check even before any
    /// entries are added.
    /// </summary>
    public UIResConfig()
    {
        RefArray = new List<UIResRef>();
    }

    public void Load()
    {
        // With no entries there is nothing to load.
        if (null == RefArray || 0 == RefArray.Count)
        {
            return;
        }
        for (int i = 0;i<RefArray.Count;i++)
        {
            RefArray[i].Load();
        }
    }

    void OnDestroy()
    {
        if (null == RefArray || 0 == RefArray.Count)
        {
            return;
        }
        // Without a resource manager the releases are skipped, but the list is still cleared.
        if (BelraVex.BelraVexRoot.ResMgr != null)
        {
            for (int i = 0; i < RefArray.Count; i++)
            {
                RefArray[i].ReleaseAsset();
            }
        }
        RefArray.Clear();
    }
}
