/*
 * Loads the localization data. Init reads the static-label string table from the language-specific
 * path and the localize_conf table. It parses CUR_LANGUAGE into DlgLocalize.Language and builds
 * one LabelSetting per bitmap font type from prefixed config keys. GetString, GetGlobalSetting and
 * GetCurLanguage serve these results to DlgLocalize.Translate, so Init must succeed before they
 * return loaded data.
 */
using BelraVex;
using UnityEngine;

public class DlgLocalizeMan
{
    private StringsMap mStaticLableMap;
    private StringsMap mLocalizeConf;
    private DlgLocalize.LabelSetting[] mGlobalSettings;
    private DlgLocalize.Language mCurLanguage;

    public DlgLocalizeMan()
    {
        mStaticLableMap = new StringsMap();
        mLocalizeConf = new StringsMap();
        // There are two slots. Init treats each index as a UIAtlasMan.BitmapFontType value, and
        // GetGlobalSetting returns null for any font type outside 0 and 1.
        mGlobalSettings = new DlgLocalize.LabelSetting[2];
    }

    public bool Init()
    {
        string staticLablePath = UELanguage.Get().GetLocalizeFilePath("Config&Language&static_label");

        // A failed load returns false at once, keeping the language and global settings from any
        // earlier successful Init.
        if (!mStaticLableMap.LoadData(staticLablePath))
        {
            UELogMan.LogError("file load error! path=" + staticLablePath);
            return false;
        }

        if (!mLocalizeConf.LoadData("Config&Language&localize_conf"))
        {
            UELogMan.LogError("localize_conf load error!");
            return false;
        }

        string curLanguage = mLocalizeConf.GetString("CUR_LANGUAGE");
        // Enum.Parse throws when the CUR_LANGUAGE value is not one of the Language member names.
        mCurLanguage = (DlgLocalize.Language)System.Enum.Parse(typeof(DlgLocalize.Language), curLanguage);

        for (int i = 0; i < mGlobalSettings.Length; ++i)
        {
            mGlobalSettings[i] = new DlgLocalize.LabelSetting();
            // Each prefix is the language name, an underscore, then the font type name in
            // capitals. For example, with CUR_LANGUAGE EN, index 0 gives EN_ plus that type's
            // upper-cased name, and its size is read from that prefix plus _SIZE.
            string prefix = curLanguage + "_" + ((UIAtlasMan.BitmapFontType)i).ToString().ToUpper();
            mGlobalSettings[i].enableSetting = CommonUtility.GetBool(mLocalizeConf.GetString(prefix + "_ENABLE_SETTING"));
            mGlobalSettings[i].applyColor = CommonUtility.GetBool(mLocalizeConf.GetString(prefix + "_COLOR_APPLY"));
            mGlobalSettings[i].applySize = CommonUtility.GetBool(mLocalizeConf.GetString(prefix + "_SIZE_APPLY"));
            mGlobalSettings[i].applyEffect = CommonUtility.GetBool(mLocalizeConf.GetString(prefix + "_EFFECT_APPLY"));
            mGlobalSettings[i].applySpacing = CommonUtility.GetBool(mLocalizeConf.GetString(prefix + "_SPACING_APPLY"));
            mGlobalSettings[i].applyfontStyle = CommonUtility.GetBool(mLocalizeConf.GetString(prefix + "_FONT_STYLE_APPLY"));

            mGlobalSettings[i].labelColor = (Color)UEUITools.CovertStringToColor(mLocalizeConf.GetString(prefix + "_COLOR"));
            mGlobalSettings[i].fontSize = CommonUtility.GetInt(mLocalizeConf.GetString(prefix + "_SIZE"));

            string effectStyle = mLocalizeConf.GetString(prefix + "_EFFECT");
            // Effect and font style are parsed by enum name, case-sensitively, so the config
            // values must match UILabel.Effect and FontStyle names exactly.
            mGlobalSettings[i].effectStyle = (UILabel.Effect)System.Enum.Parse(typeof(UILabel.Effect), effectStyle);

            mGlobalSettings[i].effectColor = (Color)UEUITools.CovertStringToColor(mLocalizeConf.GetString(prefix + "_EFFECT_COLOR"));
            mGlobalSettings[i].effectDistance = (Vector2)CommonUtility.GetVector(mLocalizeConf.GetString(prefix + "_EFFECT_DISTANCE"));

            mGlobalSettings[i].spacing = (Vector2)CommonUtility.GetVector(mLocalizeConf.GetString(prefix + "_SPACING"));

            string fontStyle = mLocalizeConf.GetString(prefix + "_FONT_STYLE");
            mGlobalSettings[i].fontStyle = (FontStyle)System.Enum.Parse(typeof(FontStyle), fontStyle);
        }

        return true;
    }

    public string GetString(string key)
    {
        string result = null;

        if (mStaticLableMap != null)
        {
            result = mStaticLableMap.GetString(key);
            // The looked-up text is passed through the platform-specific text conversion before it
            // is returned.
            result = UEUITools.GetTextByPlatfrom(result);
        }

        return result;
    }

    public DlgLocalize.LabelSetting GetGlobalSetting(UIAtlasMan.BitmapFontType fontType)
    {
        int v = (int)fontType;
        if (mGlobalSettings != null && v >= 0 && v < mGlobalSettings.Length)
        {
            return mGlobalSettings[v];
        }

        return null;
    }

    public DlgLocalize.Language GetCurLanguage()
    {
        return mCurLanguage;
    }
}
