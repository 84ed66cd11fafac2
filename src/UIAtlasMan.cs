/*
 * Loads NGUI atlases and bitmap fonts on demand from prefab paths, caches them by enum slot or by
 * sprite name, and prepares UI prefabs by detaching their atlas references. The AtlasType and
 * BitmapFontType enums give the array slots, and their names are formatted into the resource
 * paths. GetAtlasBySpriteName works through the same per-type cache by trying each AtlasType in
 * turn. The static RemoveUIPrefabAtlasAndFont works on a prefab instead: each sprite, popup list
 * and rich label that uses an atlas gets an entry in the prefab's UIResConfig, and its atlas field
 * is set to null.
 */
using System;
using System.Collections.Generic;
using BelraVex;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIAtlasMan
{
    public enum AtlasType
    {
        Emotion = 0,
        Skill,
        Dungeon,
        Guide,
        Item,
        Main,
        ServantSkill,
        /// <summary>
        /// Count is a sentinel, not an atlas: it sizes mAtlases and bounds the loop in
        /// SerchAtlasBySpriteName, so new atlas types must be added before it.
        /// </summary>
        Count,
    }

    public enum BitmapFontType
    {
        number1 = 0,
        number3,
        Count,
    }

    /// <summary>
    /// The enum name fills both {0} slots, so AtlasType.Skill gives
    /// "Interface&amp;Atlas&amp;Atlas_Skill&amp;Atlas_Skill".
    /// </summary>
    public const string ALTAS_PATH = "Interface&Atlas&Atlas_{0}&Atlas_{0}";
    /// <summary>
    /// Used for atlases known only by their object name: an atlas named X maps to
    /// "Interface&amp;Atlas&amp;X&amp;X".
    /// </summary>
    public const string ALTAS_NAME_PATH = "Interface&Atlas&{0}&{0}";
    public const string COMMON_FONT_PATH = "Update&Common";
    /// <summary>
    /// BitmapFontType.number1 formats to "Interface&amp;Font&amp;number1&amp;font_number1".
    /// </summary>
    public const string BITMAP_FONT_PATH = "Interface&Font&{0}&font_{0}";

    /// <summary>
    /// Maps a sprite name to the atlas that holds it; a value may be null when no atlas held the
    /// sprite at lookup time.
    /// </summary>
    Dictionary<string, UIAtlas> mTypeNameDic = new Dictionary<string, UIAtlas>();
    private Object mCommonFont;

    private static UIAtlasMan msInstance;

    /// <summary>
    /// Indexed by (int)AtlasType and (int)BitmapFontType; each slot stays null until first
    /// requested.
    /// </summary>
    UIAtlas[] mAtlases;
    UIFont[] mBitmapFonts;

    public UIAtlasMan()
    {
        mAtlases = new UIAtlas[(int)AtlasType.Count];
        mBitmapFonts = new UIFont[(int)BitmapFontType.Count];
    }

    public static UIAtlasMan Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new UIAtlasMan();
            }
            return msInstance;
        }
    }

    /// <summary>
    /// A failed load leaves the slot null, so the next call for that type tries to load it again.
    /// </summary>
    public UIAtlas GetAltas(AtlasType atlasType)
    {
        if (mAtlases[(int) atlasType] == null)
        {
            mAtlases[(int) atlasType] = GetAltas(GetAltasPath(atlasType));
        }
        return mAtlases[(int) atlasType];
    }

    public UIFont GetFont(BitmapFontType fontType)
    {
        if (mBitmapFonts[(int)fontType] == null)
        {
            mBitmapFonts[(int) fontType] = GetFont(GetFontPath(fontType));
        }
        return mBitmapFonts[(int)fontType];
    }

    string GetFontPath(BitmapFontType atlasType)
    {
        return string.Format(BITMAP_FONT_PATH, atlasType.ToString());
    }

    /// <summary>
    /// In multi-language mode the localized path is used only if the resource manager has that
    /// asset; otherwise the default path is returned.
    /// </summary>
    string GetAltasPath(AtlasType atlasType)
    {
        string path = string.Format(ALTAS_PATH, atlasType.ToString());

        if(UEDistrictConf.IsMultiLanguage()){
            string localizefile = UELanguage.Get ().GetLocalizeFilePath(path);
            if(BelraVex.BelraVexRoot.ResMgr.HasAsset(localizefile))
            {
                return localizefile;
            }
            else
            {
                return path;
            }
        }
        else
        {
            return path;
        }
    }

    /// <summary>
    /// Static, unlike GetAltasPath, because the static prefab-stripping method needs it, and it has
    /// no localization step.
    /// </summary>
    static string GetAtlasPath(string atlasname)
    {
        return string.Format(ALTAS_NAME_PATH, atlasname);
    }

    /// <summary>
    /// Returns null when the prefab is missing or has no UIAtlas component.
    /// </summary>
    UIAtlas GetAltas(string altlasPath)
    {
        GameObject atlas = UEUITools.GetPrefab(altlasPath);
        if (atlas != null)
        {
            return atlas.GetComponent<UIAtlas>();
        }
        return null;
    }

    UIFont GetFont(string fontPath)
    {
        GameObject font = UEUITools.GetPrefab(fontPath);
        if (font != null)
        {
            return font.GetComponent<UIFont>();
        }
        return null;
    }

    /// <summary>
    /// A cached null is searched again, so a sprite that no atlas holds costs a full search on
    /// every call.
    /// </summary>
    public UIAtlas GetAtlasBySpriteName(string spriteName)
    {
        if (mTypeNameDic.ContainsKey(spriteName))
        {
            if (null == mTypeNameDic[spriteName] )
            {
                mTypeNameDic[spriteName] = SerchAtlasBySpriteName(spriteName);
            }
            return mTypeNameDic[spriteName];
        }
        
        UIAtlas att = SerchAtlasBySpriteName(spriteName);
        mTypeNameDic.Add(spriteName, att);
        return att;
    }

    /// <summary>
    /// Tries atlases in enum order from Emotion to ServantSkill and returns the first one holding
    /// the sprite, loading each atlas it passes on the way.
    /// </summary>
    UIAtlas SerchAtlasBySpriteName(string spriteName)
    {
        for (AtlasType i = AtlasType.Emotion; i < AtlasType.Count; ++i)
        {
            UIAtlas atlas = GetAltas(i);
            if (atlas != null && atlas.GetSprite(spriteName)  != null)
            {
                return atlas;
            }
        }
        return null;
    }

    /// <summary>
    /// Retried on every call until the asset loads as non-null.
    /// </summary>
    public Object GetCommonFont()
    {
        if (mCommonFont == null)
        {
			mCommonFont = CommonUtility.GetAsset(UIAtlasMan.COMMON_FONT_PATH);
        }
        return mCommonFont;
    }

    public static void RemoveUIPrefabAtlasAndFont(GameObject ui)
    {
        if (null == ui)
        {
            Debug.Log("RemoveUIPrefabAtlasAndFont load obj error: ");
            return;
        }

        // An existing config is cleared, so running this again on the same prefab does not
        // duplicate entries.
        UIResConfig config = ui.GetComponent<UIResConfig>();
        if (null == config)
        {
            config = ui.AddComponent<UIResConfig>();
        }
        else
        {
            config.RefArray.Clear();
        }

        // Textures that already have a main texture are only logged as errors; they are not
        // detached or recorded.
        UITexture[] textures = UEMonoTools.GetComponentsInChildren<UITexture>(ui, true, true);
        if (textures != null)
        {
            for (int i = 0; i < textures.Length; ++i)
            {
                if (null != textures[i].mainTexture)
                {
                    UELogMan.LogError("has texture in : " + UEUITools.GetHierarchy(textures[i].gameObject) + " prefab: " + ui.name);
                }
            }
        }

        UISprite[] sprites = UEMonoTools.GetComponentsInChildren<UISprite>(ui, true, true);

        if (sprites != null)
        {
            for (int i = 0; i < sprites.Length; ++i)
            {
                UISprite sprite = sprites[i];
                if (null == sprite)
                {
                    continue;
                }

                UIAtlas atlas = sprite.atlas;
                if (null == atlas)
                {
                    UELogMan.LogMsg("atlas is null in sprite: " + UEUITools.GetHierarchy(sprite.gameObject) + " prefab: " + ui.name);
                    continue;
                }

                // The path comes from the atlas object's name, so an atlas named X is recorded as
                // "Interface&Atlas&X&X".
                string atlasPath = GetAtlasPath(atlas.name);
                UIResConfig.UIResRef res = new UIResConfig.UIResRef();
                res.altlasPath = atlasPath;
                res.sprite = sprite;
                config.RefArray.Add(res);

                // The reference is cleared only after it has been recorded in the config.
                sprite.atlas = null;
            }
        }

        UIPopupList[] popLists = UEMonoTools.GetComponentsInChildren<UIPopupList>(ui, true, true);

        if (popLists != null)
        {
            for (int i = 0; i < popLists.Length; ++i)
            {
                UIPopupList popList = popLists[i];
                if (null == popList)
                {
                    continue;
                }

                UIAtlas atlas = popList.atlas;
                if (null == atlas)
                {
                    continue;
                }

                string atlasPath = GetAtlasPath(atlas.name);
                UIResConfig.UIResRef res = new UIResConfig.UIResRef();
                res.altlasPath = atlasPath;
                res.popList = popList;
                popList.atlas = null;

                config.RefArray.Add(res);
            }
        }

        DlgRichLabel[] richLabels = UEMonoTools.GetComponentsInChildren<DlgRichLabel>(ui, true, true);

        if (richLabels != null)
        {
            for (int i = 0; i < richLabels.Length; ++i)
            {
                DlgRichLabel richLabel = richLabels[i];
                if (null == richLabel)
                {
                    continue;
                }

                UIAtlas atlas = richLabel.atlas;
                if (null == atlas)
                {
                    UELogMan.LogMsg("atlas is null in richLabel: " + UEUITools.GetHierarchy(richLabel.gameObject) + " prefab: " + ui.name);
                    continue;
                }

                string atlasPath = GetAtlasPath(atlas.name);
                UIResConfig.UIResRef res = new UIResConfig.UIResRef();
                res.altlasPath = atlasPath;
                res.richLabel = richLabel;
                richLabel.atlas = null;
                // Only rich-label entries set refType here; sprite and popup-list entries leave it
                // at its default.
                res.refType = UIResConfig.RefType.RichLabel;
                config.RefArray.Add(res);
            }
        }
    }
}
