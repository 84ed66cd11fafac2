/*
 * Fetches the game notice text and shows it in DlgNotice before the login flow moves to server
 * selection. StartLoadNotice either goes straight to the SELSERVER state, reads a copy stored in
 * Resources, or synchronously downloads notice.txt into the persistent data folder and reads it
 * whole into NoticeContent. Unlike the login notice, this text is not parsed. Each branch ends by
 * calling SetServerListState, either directly or by handing it to the dialog as a callback.
 */
using UnityEngine;
using System;
using System.Text;
using BelraVex;
using Update;

public class UENoticeMan
{
    private const string NOTICE_FILE_NAME = "notice";

    /// <summary>
    /// Resources.Load paths carry no extension, unlike the ".txt" name used for the download.
    /// </summary>
    private const string RESOURCES_NOTICE_PATHNAME = "ServerList/" + NOTICE_FILE_NAME;

    private UEHttpDownLoadMan mDownloader = null;
    private string mServerPath = null;
    private string mServerURL = null;
    
    // 公告
    private static string NOTICE_LOCAL_DIRECTORY = BelraVexRoot.PersistentDataPath + "/";
    public string NoticeContent
    {
        get;
        set;
    }

    public void Release()
    {
        if (null != mDownloader)
        {
            mDownloader.Release();
            mDownloader = null;
        }
    }

    public void StartLoadNotice()
    {
        // Clearing first stops a failed load from showing an earlier notice.
        NoticeContent = string.Empty;

        // In these cases, and for the SPECIAL game id below, no notice is shown and the flow goes
        // straight to server selection.
        if(UEDistrictConf.IsSouthEastMobileControl())
        {
            SetServerListState();
            return;
        }

        if(UEPlatform.Platform.GameID == UEPlatform.GAME_ID.SPECIAL)
        {
            SetServerListState();
            return;
        }

        if (UESkipGrabCtrl.Get().SkipGrabFileFromServer)
        {
            LoadNoticeFromResources();
            return;
        }

        mServerPath = NOTICE_LOCAL_DIRECTORY + GetNoticeName();
        mServerURL = UEUpdate.GetNoticeAndServerListPath();

        if(null == mDownloader)
        {
            mDownloader = new UEHttpDownLoadMan(NOTICE_LOCAL_DIRECTORY);
        }

        string url = mServerURL + GetNoticeName();
        UEDownLoadParam p = new UEDownLoadParam();
        p.URL = url;
        p.FilePathName = mServerPath;
        // Only one attempt is made. The call blocks, so LoadNoticeData reads the file as soon as
        // the call returns.
        p.MaxTry = 1;

        mDownloader.DownLoadSynchronous(p);
        
        LoadNoticeData();
    }

    private void LoadNoticeFromResources()
    {
        TextAsset text = UnityEngine.Resources.Load(RESOURCES_NOTICE_PATHNAME) as TextAsset;
        if (null == text)
        {
            SetServerListState();
            return;
        }
        // The whole stored text becomes the notice, with no parsing.
        NoticeContent = System.Text.Encoding.UTF8.GetString(text.bytes);
        // If the dialog does not accept the notice, the state advances at once so that login does
        // not stall.
        if(!ShowNoticeDlg(SetServerListState))
        {
            SetServerListState();
        }
    }

    private void LoadNoticeData()
    {
        if(!ReadNotice())
        {
            SetServerListState();
            return;
        }
        
        if (!ShowNoticeDlg(SetServerListState))
        {
            // 公告未显示，重置serverlist状态
            SetServerListState();
        }
    }

    public bool ShowNoticeDlg(System.Action callback = null)
    {
        // OpenDialog creates or opens the dialog, whereas the login manager only looks one up. A
        // null result means the caller must advance the state itself.
        DlgNotice dlg = UEGlobal.GetUIMan().OpenDialog<DlgNotice>(false);
        if (null == dlg)
        {
            return false;
        }
        // SetNotice's result tells the caller whether the callback was handed over or the state
        // must be set now.
        return dlg.SetNotice(NoticeContent, callback);
    }

    private void SetServerListState()
    {
        // The downloader is freed once the notice stage ends, before the state changes to
        // SELSERVER.
        Release();
        UELogin.Get().SetLoginState(UELogin.LoginState.SELSERVER);
    }

    private bool ReadNotice()
    {
        UETextFile txtFile = new UETextFile(System.Text.Encoding.UTF8);

        if (!txtFile.OpenRead(mServerPath))
        {
            txtFile.Close();
            return false;
        }

        bool bRet = true;
        try
        {
            // The whole file becomes NoticeContent. An empty file leaves the notice empty but
            // still returns true.
            NoticeContent = txtFile.Reader.ReadToEnd();
        }
        catch (Exception e)
        {
            UELogMan.LogError("Load server list error:" + e.ToString());
            return false;
        }
        finally
        {
            txtFile.Close();
        }
        return bRet;
    }

    private string GetNoticeName()
    {
        string fileName = NOTICE_FILE_NAME + ".txt";

        return fileName;
    }
}
