/*
 * Keeps one process-wide language choice for a Unity game. The choice is read from PlayerPrefs the
 * first time it is asked for, and written back on every change. The list of supported languages is
 * parsed from a UTF-8 text file of LANGUAGE names, and UEDistrictConf supplies the list when the
 * file yields none. For any language other than def, the current choice also localizes file paths
 * by putting the language name and an underscore in front of the file name. Read the choice
 * through GetCurLanguage, because the field's initial value is replaced there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BelraVex;
using Object = System.Object;

public class UELanguage
{
    private const string LANGUAGE_SELECTION_KEY = "LanguageSelect";
    /// <summary>
    /// This initial value is never returned as is: GetCurLanguage overwrites it on its first call
    /// unless SetCurLanguage has run first.
    /// </summary>
    LANGUAGE mCurLanguage = LANGUAGE.zh_CN;
    /// <summary>
    /// Set by either GetCurLanguage or SetCurLanguage, so the stored preference is read at most
    /// once and never overrides an explicit choice.
    /// </summary>
    private bool mSelectionLoaded = false;    
	List<LANGUAGE> mLstSupportLanguage = new List<LANGUAGE>();
	/// <summary>
	/// Created eagerly when the type loads and shared by all callers through Get.
	/// </summary>
	static UELanguage mInstance = new UELanguage();

	public static UELanguage Get()
	{
		return mInstance;
	}

	public List<LANGUAGE> GetSupportLanguages()
	{
		return mLstSupportLanguage;
	}

	public LANGUAGE GetCurLanguage()
	{
		if (!mSelectionLoaded)
		{
            string strSelection = UnityEngine.PlayerPrefs.GetString(LANGUAGE_SELECTION_KEY);
            if (string.IsNullOrEmpty(strSelection))
            {
				mCurLanguage = LANGUAGE.def;
            }
            else
            {				
                try
                {
					mCurLanguage = (LANGUAGE)Enum.Parse(typeof(LANGUAGE), strSelection);
                }
                catch (Exception luaE)
                {
					// The bad string stays in PlayerPrefs, so it is logged again on each run until
					// SetCurLanguage overwrites it.
					mCurLanguage = LANGUAGE.def;
                    UELogMan.LogError(luaE.ToString() + "\n", LoggerFile.LF_DEFAULT);
                }
            }
            mSelectionLoaded = true;
		}
        return mCurLanguage;
	}

	public void SetCurLanguage(LANGUAGE lan)
	{
        mCurLanguage = lan;
        if (!mSelectionLoaded)
        {
            // Without this flag, a later GetCurLanguage would replace this choice with the stored
            // one.
            mSelectionLoaded = true;
        }
        // Stores the enum name, the same form GetCurLanguage parses back.
        UnityEngine.PlayerPrefs.SetString(LANGUAGE_SELECTION_KEY, mCurLanguage.ToString());
	}
    
	public bool LoadSupportLanguageList(string filePath)
	{
		bool bRet = false;
		// Clearing first makes a reload replace the previous list rather than append to it.
		mLstSupportLanguage.Clear();

        //特别注意，此处使用utf8，不然出现文件的起始部分是按照ANSI读取导致结果出现问题
        UEEditTextFile txtFile = new UEEditTextFile(System.Text.Encoding.UTF8);
		if (txtFile.OpenRead(filePath))
		{
			string strText = txtFile.Reader.ReadToEnd();
			// Splitting on both characters with empty entries removed handles LF, CRLF and CR
			// endings; e.g. "en\r\nru" gives ["en", "ru"].
			string[] sLine = strText.Split(new string[] { "\n", "\r" },StringSplitOptions.RemoveEmptyEntries);
			if (sLine == null || sLine.Length < 1)
			{
				txtFile.Close();
			}

			for (int i = 0; i < sLine.Length; ++i)
			{
                if (!string.IsNullOrEmpty(sLine[i]))
                {
                    try
                    {
                        // A line that names no LANGUAGE member is logged and skipped, and the
                        // parsed lines keep the file's order.
                        mLstSupportLanguage.Add((LANGUAGE)Enum.Parse(typeof(LANGUAGE), sLine[i]));
                    }
                    catch (Exception e)
                    {
                        UELogMan.LogError(e.ToString() + "\n", LoggerFile.LF_DEFAULT);
                    }					
                }
			}
            txtFile.Close();
            // The load counts as a success only if at least one line parsed.
            bRet = mLstSupportLanguage.Count > 0;
		}
        else
        {
            txtFile.Close();
        }
        if (!bRet)
        {
            //文件未找到的个读取失败的情况作为备用信息，基本上不可能
            mLstSupportLanguage = UEDistrictConf.GetSupportLanguageList();
            bRet = true;
        }
        // Always true at this point, so callers cannot tell a file load from the fallback.
        return bRet;
    }

	/// <summary>
	/// 获得本地化语言的资源文件路径。
	/// </summary>
	/// <param name="path">The path.</param>
	/// <returns>System.String.</returns>
	public string GetLocalizeFilePath(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return String.Empty;
		}
		// Under def the path is returned unchanged.
		if (LANGUAGE.def != GetCurLanguage())
		{			
			string strDir = string.Empty;
			string strFileName = string.Empty;
			string strExt = string.Empty;
			BelraVex.BelraVexFileUtil.SplitPathName(path, ref strDir, ref strFileName, ref strExt);
			// Only the file name gets the prefix, and the directory and extension are rejoined as
			// SplitPathName returned them; e.g. under en, the file name main becomes en_main.
			strFileName = GetCurLanguage().ToString() + "_" + strFileName;
			path = strDir + strFileName + strExt;
		}
		return path;
	}

    public string GetLanguageName(LANGUAGE lan)
    {
        string strLanguageName = string.Empty;
        switch (lan)
        {
            // The def value and any unlisted value give an empty string.
            case LANGUAGE.def: strLanguageName = string.Empty; break;
            case LANGUAGE.zh_CN: strLanguageName = "简体中文"; break;
            case LANGUAGE.zh_TW: strLanguageName = "繁体中文"; break;
            case LANGUAGE.ar: strLanguageName = "عربية\u200E لغة"; break;
            case LANGUAGE.th: strLanguageName = "ภาษาไทย"; break;
            case LANGUAGE.id: strLanguageName = "Bahasa Indonesia"; break;
            case LANGUAGE.en: strLanguageName = "English"; break;
            case LANGUAGE.ru: strLanguageName = "Русский язык"; break;
            default: break;
        }
        return strLanguageName;
    }

    public string GetOKText(LANGUAGE lan)
    {
        string strLanguageName = string.Empty;
        switch (lan)
        {
            case LANGUAGE.def: strLanguageName = string.Empty; break;
            case LANGUAGE.zh_CN: strLanguageName = "确定"; break;
            case LANGUAGE.zh_TW: strLanguageName = "確定"; break;
            case LANGUAGE.ar: strLanguageName = "\u00A0تأكيد"; break;
            case LANGUAGE.th: strLanguageName = "การยืนยัน"; break;
            case LANGUAGE.id: strLanguageName = "menentukan"; break;
            case LANGUAGE.en: strLanguageName = "OK"; break;
            case LANGUAGE.ru: strLanguageName = "подтвердить"; break;
            default: break;
        }
        return strLanguageName;
    }

    public bool IsCurLanguageLocalizeFilePath(string filepath)
	{
        if(string.IsNullOrEmpty(filepath))
        {
            return false;
        }
        // Under def, every non-empty path counts as matching.
        if (LANGUAGE.def != GetCurLanguage())
        {
            string strDir = string.Empty;
            string strFileName = string.Empty;
            string strExt = string.Empty;
            BelraVex.BelraVexFileUtil.SplitPathName(filepath, ref strDir, ref strFileName, ref strExt);

            // Tests only the enum name, without the underscore that GetLocalizeFilePath adds.
            if (strFileName.StartsWith(GetCurLanguage().ToString()))            
                return true;                       
            else
                return false;
        }
        return true;
	}

    public bool IsMultiLanguageFileName(string filename)
    {
        if (string.IsNullOrEmpty(filename))
        {
            return false;
        }
        // Only the LANGUAGE values numbered 1 through 6 are tested, cast by number, so names of
        // members at other values are never matched.
        for (int i = 1; i < 7; ++i)
        {
            string languagePre = ((LANGUAGE)i).ToString();
            if (filename.StartsWith(languagePre))
            {
                return true;
            }
        }
        return false;
    }
}
