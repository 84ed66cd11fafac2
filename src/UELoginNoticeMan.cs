/*
 * Loads the login notice, a small key:value text file, and pushes its values toward the login
 * dialog. StartLoadLoginNotice first clears earlier values. It then reads a copy stored in
 * Resources, or it synchronously downloads loginnotice.txt into the persistent data folder and
 * reads that copy. The parsed lines set NoticeContent and CanShowLocalVersion, and only the
 * download path asks DlgLogin to refresh afterwards. GetVersionFromLocal fills SevVersion on its
 * own from the version file. Release drops the downloader, which StartLoadLoginNotice creates
 * again when needed.
 */
using UnityEngine;
using System;
using System.Text;
using BelraVex;
using Update;

public class UELoginNoticeMan
{
    /// <summary>
    /// The Resources path uses this name bare, while the downloaded file gets ".txt" appended by
    /// GetLoginNoticeName.
    /// </summary>
    private const string NOTICE_FILE_NAME = "loginnotice";

    /// <summary>
    /// These are the keys recognised at the start of a notice line; lines with any other key are
    /// ignored.
    /// </summary>
    private const string LOCAL_NOTICE_SHOW_VERSION = "showlocalversion";
    private const string LOCAL_NOTICE_NOTICE = "localnotice";

    // 是否直接从本地文件加载serverlist
    private const string LOAD_SERVERLIST_FROM_LOCAL = "loadserverlistfromlocal";

    /// <summary>
    /// Resources.Load takes paths without an extension, so this path has no ".txt".
    /// </summary>
    private const string RESOURCES_LOGIN_NOTICE_PATHNAME = "ServerList/" + NOTICE_FILE_NAME;
    
    private UEHttpDownLoadMan mDownloader = null;
    private string mServerPath = null;
    private string mServerURL = null;

    // 登录公告
    private static string NOTICE_LOCAL_DIRECTORY = BelraVexRoot.PersistentDataPath + "/";
    public string NoticeContent
    {
        get;
        set;
    }

    public bool CanShowLocalVersion
    {
        get;
        set;
    }

    public string SevVersion
    {
        get;
        set;
    }

    /// <summary>
    /// After this the downloader field is null, and StartLoadLoginNotice builds a new one on its
    /// next download.
    /// </summary>
    public void Release()
    {
        if (null != mDownloader)
        {
            mDownloader.Release();
            mDownloader = null;
        }
    }

    /// <summary>
    /// Restoring defaults keeps an earlier load's values from lingering when the new load is
    /// skipped or fails.
    /// </summary>
    public void Reset()
    {
        NoticeContent = string.Empty;
        CanShowLocalVersion = false;
        SevVersion = string.Empty;
    }

    public void StartLoadLoginNotice()
    {
        Reset();

        // For this game id nothing is loaded, and all values stay at their Reset defaults.
        if(UEPlatform.Platform.GameID == UEPlatform.GAME_ID.SPECIAL)
        {
            return;
        }

        // With this switch set, the stored copy is parsed and nothing is downloaded. The login
        // dialog is not refreshed on this path.
        if (UESkipGrabCtrl.Get().SkipGrabFileFromServer)
        {
            LoadLoginNoticeFromRes();
            return;
        }

        mServerPath = NOTICE_LOCAL_DIRECTORY + GetLoginNoticeName();
        mServerURL = UEUpdate.GetNoticeAndServerListPath();

        if (null == mDownloader)
        {
            mDownloader = new UEHttpDownLoadMan(NOTICE_LOCAL_DIRECTORY);
        }

        string url = mServerURL + GetLoginNoticeName();
        UEDownLoadParam p = new UEDownLoadParam();
        p.URL = url;
        p.FilePathName = mServerPath;
        // Only one attempt is made. The call blocks, so LoadLoginNoticeData reads the local file
        // as soon as the call returns.
        p.MaxTry = 1;

        mDownloader.DownLoadSynchronous(p);

        LoadLoginNoticeData();
    }

    private void LoadLoginNoticeData()
    {
        // If the local file cannot be read, the dialog is not touched.
        if(!ReadNotice())
        {
            return;
        }

        // 只显示，不改变状态
        ShowNoticeDlg();
    }

    public void ShowNoticeDlg()
    {
        // GetDialog only looks up an existing login dialog; when none is open, nothing is
        // refreshed.
        DlgLogin dlg = UEGlobal.GetUIMan().GetDialog<DlgLogin>();
        if (null == dlg)
        {
            return;
        }
        dlg.SetLocalVersionAndLoginNotice();
    }

    private bool LoadLoginNoticeFromRes()
    {
        TextAsset text = UnityEngine.Resources.Load(RESOURCES_LOGIN_NOTICE_PATHNAME) as TextAsset;
        if (null == text)
        {
            return false;
        }

        // The stored asset's bytes are decoded as UTF-8 before parsing.
        return LoadLoginNoticeFileInfo(System.Text.Encoding.UTF8.GetString(text.bytes));
    }

    private bool ReadNotice()
    {
        UETextFile txtFile = new UETextFile(System.Text.Encoding.UTF8);

        // The file is closed on this early return as well as in the finally block below.
        if (!txtFile.OpenRead(mServerPath))
        {
            txtFile.Close();
            return false;
        }

        bool bRet = true;
        try
        {
            // The parse result is discarded. ReadNotice returns true whenever the file opened and
            // reading did not throw, even if no line parsed.
            LoadLoginNoticeFileInfo(txtFile.Reader.ReadToEnd());
        }
        catch (Exception e)
        {
            UELogMan.LogError("Load login notice error:" + e.ToString());
            return false;
        }
        finally
        {
            txtFile.Close();
        }
        return bRet;
    }

    private bool LoadLoginNoticeFileInfo(string content)
    {
        if (string.IsNullOrEmpty(content))
        {
            return false;
        }

        // Splitting on both "\n" and "\r" with RemoveEmptyEntries handles CRLF and drops blank
        // lines: "a\r\n\r\nb" yields ["a","b"].
        string[] strLines = content.Split(new string[] { "\n", "\r" }, System.StringSplitOptions.RemoveEmptyEntries);
        if (null == strLines || strLines.Length < 1)
        {
            return false;
        }

        bool bRet = true;
        for (int i = 0; i < strLines.Length; i++)
        {
            // &= always evaluates its right side, so every line is applied even after a bad one.
            // The total is false if any line lacked a key and value.
            bRet &= SetLoginNoticeInfo(strLines[i]);
        }

        return bRet;
    }

    private bool SetLoginNoticeInfo(string line)
    {
        if (string.IsNullOrEmpty(line))
        {
            return false;
        }

        // The separators are tried in order at each position. So "showlocalversion : true" splits
        // at " : " into ["showlocalversion","true"], and "localnotice:hi" gives
        // ["localnotice","hi"].
        string[] values = line.Split(new string[] { ":", " : " }, System.StringSplitOptions.RemoveEmptyEntries);
        // A line with no separator, or with nothing after it, counts as a failure.
        if (null == values || values.Length <= 1)
        {
            return false;
        }

        switch (values[0])
        {
            case LOCAL_NOTICE_SHOW_VERSION:
                CanShowLocalVersion = UEEditTextFile.ParseValueByStr<bool>(values[1]);
                break;

            case LOCAL_NOTICE_NOTICE:
                // Only the text between the first and second separator is kept: "localnotice:a:b"
                // stores "a".
                NoticeContent = values[1];
                break;

            default:
                break;
        }
        // Unknown keys still count as success.
        return true;
    }

    private void SetNoticeState()
    {
        // The downloader is released before the login state moves to NOTICE.
        Release();
        UELogin.Get().SetLoginState(UELogin.LoginState.NOTICE);
    }

    private string GetLoginNoticeName()
    {
        return NOTICE_FILE_NAME + ".txt";
    }

    // 获取本地版本
    public string GetVersionFromLocal()
    {
        AssetVersion version = new AssetVersion();
        // The version file is looked up under BUNDLE_DIRECTORY using UEUpdate.VersionName.
        if (version.LoadVersionForCheck(BelraVexFileUtil.BUNDLE_DIRECTORY + UEUpdate.VersionName))
        {
            // With SepVersion 3 and Version 12, the text "3.12" is placed into the localized
            // LOCAL_VERSION format.
            SevVersion = string.Format(UEGlobal.GetString("LOCAL_VERSION"), version.SepVersion + "." + version.Version);
        }
        // If the load fails, the previous SevVersion is returned; after Reset that is an empty
        // string.
        return SevVersion;
    }
}
