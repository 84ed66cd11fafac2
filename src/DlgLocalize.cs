/*
 * Translates a dialog's labels when the panel is created. Static labels get their text from the
 * DlgLocalizeMan string table by trimmed key. Bitmap-font labels get the manager's global style
 * for their font type, switch to the common font, and then take any per-language override on top.
 * LabelSetting holds optional style fields, and each is applied only when its apply flag is set.
 */
using UnityEngine;

public class DlgLocalize : MonoBehaviour
{
    public enum Language	//影响配置 localize_conf.cfg,文本编码不能改变
    {
        /// <summary>
        /// DlgLocalizeMan parses CUR_LANGUAGE by these member names and builds config keys from
        /// them, so renaming a member changes which keys are read.
        /// </summary>
        ZH_CN,
        ZH_TW,
        KOREAN,
        EN,
    }

    [System.Serializable]
    public class LableLocalize
    {
        public UILabel label;
        public string key;
    }

    [System.Serializable]
    public class LabelSetting
    {
        public bool enableSetting;    //是否应用到Label上

        public bool applyColor;
        public Color labelColor;

        public bool applySize;
        public int fontSize;

        public bool applyEffect;
        public UILabel.Effect effectStyle;
        public Color effectColor;
        public Vector2 effectDistance;

        public bool applySpacing;
        public Vector2 spacing;

        public bool applyfontStyle;
        public FontStyle fontStyle;

        /// <summary>
        /// Returns false for a null label or a disabled setting, without touching the label.
        /// Translate uses that false result to leave the label's bitmap font in place.
        /// </summary>
        public bool ApplySetting(UILabel label)
        {
            if (label == null)
            {
                return false;
            }

            if (!enableSetting)
            {
                return false;
            }

            if (applyColor)
            {
                label.color = labelColor;
            }

            if (applySize)
            {
                label.fontSize = fontSize;
            }

            if (applyEffect)
            {
                label.effectStyle = effectStyle;
                label.effectColor = effectColor;
                label.effectDistance = effectDistance;
            }

            if (applySpacing)
            {
                // Spacing is truncated toward zero. For example, (2.7, -1.5) gives spacingX 2 and
                // spacingY -1.
                label.spacingX = (int)spacing.x;
                label.spacingY = (int)spacing.y;
            }

            if (applyfontStyle)
            {
                label.fontStyle = fontStyle;
            }

            return true;
        }
    }

    [System.Serializable]
    public class FontLocalize
    {
        public UILabel label;
        public UIAtlasMan.BitmapFontType fontType;
        public LanguageSetting[] languageSettings;  // 语言独立字号其他属性，以便于设置某些语言下做特殊处理

        public bool UseLanguageSetting()
        {
            return languageSettings != null && languageSettings.Length > 0;
        }

        /// <summary>
        /// Null entries are skipped and the first entry for the language wins. If none matches, the
        /// result is null, so no override is applied.
        /// </summary>
        public LabelSetting GetCustomSetting(Language language)
        {
            if (languageSettings != null)
            {
                for (int i = 0; i < languageSettings.Length; ++i )
                {
                    if (languageSettings[i] != null && languageSettings[i].language == language)
                    {
                        return languageSettings[i].labelSetting;
                    }
                }
            }

            return null;
        }
    }

    [System.Serializable]
    public class LanguageSetting
    {
        public Language language;
        public LabelSetting labelSetting;
    }

    public LableLocalize[] StaticLabels;
    public FontLocalize[] BitmapLabels; //字体固化的文本，切换语言时将会按语言切换字库

    public void Translate(bool reload = false)
    {
        DlgLocalizeMan lm = UIManager.Instance.GetLocalizeMan();

        if (lm == null)
        {
            return;
        }

        // reload re-runs DlgLocalizeMan.Init, which reloads both config tables before any label is
        // touched.
        if (reload)
        {
            lm.Init();
        }

        if (StaticLabels != null)
        {
            for (int i = 0; i < StaticLabels.Length; ++i)
            {
                // Keys that are null, empty or only whitespace are skipped, so the label keeps its
                // current text.
                if (StaticLabels[i] != null && StaticLabels[i].label != null
                    && !string.IsNullOrEmpty(StaticLabels[i].key) && !string.IsNullOrEmpty(StaticLabels[i].key.Trim()))
                {
                    StaticLabels[i].label.text = lm.GetString(StaticLabels[i].key.Trim());
                }
            }
        }

        if (BitmapLabels != null)
        {
            for (int i = 0; i < BitmapLabels.Length; ++i)
            {
                // Labels with no language settings still get the global setting; overrides are optional.
                if (BitmapLabels[i] != null && BitmapLabels[i].label != null)
                {
                    LabelSetting setting = lm.GetGlobalSetting(BitmapLabels[i].fontType);
                    // The font swap and the language override happen only when the global setting
                    // exists and is enabled. A disabled global setting leaves the label untouched,
                    // even if it has its own overrides.
                    if (setting != null && setting.ApplySetting(BitmapLabels[i].label))
                    {
                        BitmapLabels[i].label.bitmapFont = null;
                        BitmapLabels[i].label.ambigiousFont = UIAtlasMan.Instance.GetCommonFont();

                        // set custom
                        LabelSetting customSetting = BitmapLabels[i].GetCustomSetting(lm.GetCurLanguage());
                        if (customSetting != null)
                        {
                            // The override is applied after the global setting, so any field it
                            // enables replaces the global value.
                            customSetting.ApplySetting(BitmapLabels[i].label);
                        }
                    }
                }
            }
        }
    }
}
