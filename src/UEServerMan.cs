/*
 * Loads a tab-separated server list and groups its servers into zones. It also tracks the selected
 * server and keeps a history of up to five recent servers in PlayerPrefs. StartLoadServerList
 * chooses the source: a bundled resource, a local copy, or a download that is then read from disk.
 * LoadFromBytes passes each line to CreateServerList, which files servers into UEServerZoneInfo
 * objects by zone id, and ProcessInShow then picks the visible zones. On success the code either
 * advances login or rebuilds the selection dialog through LoadServerSelectRecord. On failure,
 * pressing OK in a message box sets a flag that makes Tick start loading again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using BelraVex;
using Update;
using UnityEngine;

/// <summary>
/// Holds one zone's servers in two lists: shown servers, whose indices are the server positions
/// UEServerMan hands out, and hidden servers, which only lookups with includehide and
/// IsCrossServerInfo search.
/// </summary>
public class UEServerZoneInfo
{
	List<UEServerInfo> mLstServerInfo = new List<UEServerInfo>();

	/// <summary>
	/// Receives servers flagged hidden or inter-service; AddHideInfo does no duplicate check.
	/// </summary>
	List<UEServerInfo> mLstHideInfo = new List<UEServerInfo>();

	public int ZoneID
	{
		get;
		set;
	}

	public string ZoneName
	{
		get;
		set;
	}

	public bool Hide
	{
		get;
		set;
	}

	public bool IsRecommand
	{
		get;
		set;
	}

	public List<UEServerInfo> LstServerInfo
	{
		get
		{
			return this.mLstServerInfo;
		}
	}

	public void Release()
	{
		this.mLstHideInfo.Clear();
		this.mLstServerInfo.Clear();
		this.ZoneName = string.Empty;
		this.Hide = true;
	}

	/// <summary>
	/// The recommended zone is never hidden; any other zone is hidden when no shown server has
	/// IsHide false, and an empty shown list also gives true because the loop never runs.
	/// </summary>
	public bool CanHide()
	{
		if (this.IsRecommand)
		{
			return false;
		}
		bool result = true;
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			if (!this.mLstServerInfo[i].IsHide)
			{
				result = false;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// True when a hidden-list server has the given original cluster id; shown servers are not
	/// checked.
	/// </summary>
	public bool IsCrossServerInfo(int origClusterId)
	{
		if (this.mLstHideInfo.Count == 0)
		{
			return false;
		}
		for (int i = 0; i < this.mLstHideInfo.Count; i++)
		{
			if (this.mLstHideInfo[i].OrigClusterId == origClusterId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An entry already present per List.Contains is skipped, so a server that is both recent and
	/// recommended is listed once in the recent zone.
	/// </summary>
	public void AddServerInfo(UEServerInfo info)
	{
		if (this.mLstServerInfo.Contains(info))
		{
			return;
		}
		this.mLstServerInfo.Add(info);
	}

	public void AddHideInfo(UEServerInfo info)
	{
		this.mLstHideInfo.Add(info);
	}

	/// <summary>
	/// Returns the shown-list index matching the original cluster id, or -1 when none matches.
	/// </summary>
	public int GetSelectIndex(int origClusterId)
	{
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			if (this.mLstServerInfo[i].OrigClusterId == origClusterId)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Appends this zone's recommended shown servers to another zone; LoadServerSelectRecord uses
	/// it to fill the recent zone.
	/// </summary>
	public void AddServerInfoToRecommend(UEServerZoneInfo info)
	{
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			if (this.mLstServerInfo[i].Recommand)
			{
				info.AddServerInfo(this.mLstServerInfo[i]);
			}
		}
	}

	public void RemoveRecent()
	{
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			this.mLstServerInfo[i].IsResentServer = false;
		}
	}

	/// <summary>
	/// The shown list is searched first, then the hidden list only when includehide is set; the
	/// first match wins.
	/// </summary>
	public UEServerInfo GetServerInfoByClusterID(int cluserid, bool includehide)
	{
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			if (this.mLstServerInfo[i].ServerClusterId == cluserid)
			{
				return this.mLstServerInfo[i];
			}
		}
		if (includehide)
		{
			for (int i = 0; i < this.mLstHideInfo.Count; i++)
			{
				if (this.mLstHideInfo[i].ServerClusterId == cluserid)
				{
					return this.mLstHideInfo[i];
				}
			}
		}
		return null;
	}

	public UEServerInfo GetServerInfoByOriginalClusterID(int origclusterid, bool includehide)
	{
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			if (this.mLstServerInfo[i].OrigClusterId == origclusterid)
			{
				return this.mLstServerInfo[i];
			}
		}
		if (includehide)
		{
			for (int i = 0; i < this.mLstHideInfo.Count; i++)
			{
				if (this.mLstHideInfo[i].OrigClusterId == origclusterid)
				{
					return this.mLstHideInfo[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Matches by original cluster id rather than by object, and leaves serveridx untouched when
	/// nothing matches.
	/// </summary>
	public bool GetServerInfoIndexInShow(UEServerInfo info, ref int serveridx)
	{
		if (info == null)
		{
			return false;
		}
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			if (this.mLstServerInfo[i].OrigClusterId == info.OrigClusterId)
			{
				serveridx = i;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Out-of-range indices, including -1 from a failed lookup, give null instead of throwing.
	/// </summary>
	public UEServerInfo GetServerInfo(int index)
	{
		if (index < 0 || index >= this.mLstServerInfo.Count)
		{
			return null;
		}
		return this.mLstServerInfo[index];
	}

	public static int SortByID(UEServerZoneInfo leftinfo, UEServerZoneInfo rightinfo)
	{
		if (leftinfo.ZoneID < rightinfo.ZoneID)
		{
			return -1;
		}
		if (leftinfo.ZoneID == rightinfo.ZoneID)
		{
			return 0;
		}
		return 1;
	}
}

public class UEServerMan
{
	public class ServerRecordInfo
	{
		public int ClusterID;

		public int OrigClusterID;

		public string ServerName;
	}

	/// <summary>
	/// History size; the load and save loops use the literal 5 with the same meaning.
	/// </summary>
	private const int SERVER_RECORD_MAX = 5;

	private UEHttpDownLoadMan mDownloader;

	private string mServerPath;

	private string mServerURL;

	private bool mReLoading;

	/// <summary>
	/// These key formats must match the "ServerID_" + j style keys written in
	/// SaveServerSelectRecord, or saved history will not load.
	/// </summary>
	private const string RECORD_FORMAT_CLUSTER_ID = "ServerID_{0}";

	private const string RECORD_FORMAT_ORIG_CLUSTER_ID = "ServerOrigID_{0}";

	private const string RECORD_FORMAT_SERVER_NAME = "ServerName_{0}";

	/// <summary>
	/// Set by CreateServerList when a server named BILLING_NAME is parsed; ClearListInfo resets it
	/// on every reload.
	/// </summary>
	private UEServerInfo mBillingServer;

	/// <summary>
	/// Every parsed zone, sorted by ZoneID after loading; id lookups search all of them.
	/// </summary>
	private List<UEServerZoneInfo> mLstServerInfo = new List<UEServerZoneInfo>();

	/// <summary>
	/// Subset of zones that CanHide keeps, also sorted by ZoneID; zone and server positions index
	/// into this list.
	/// </summary>
	private List<UEServerZoneInfo> mLstInShow = new List<UEServerZoneInfo>();

	/// <summary>
	/// Recent-server history ordered oldest first, newest last.
	/// </summary>
	private List<UEServerMan.ServerRecordInfo> mLstSaveInfo = new List<UEServerMan.ServerRecordInfo>();

	private static string SERVERLIST_LOCAL_DIRECTORY = BelraVex.BelraVexRoot.PersistentDataPath + "/";

	private static string RESOURCES_SERVERLIST_PATHNAME = "ServerList/jymf";

	private static int RECOMMAND_ZONE_ID = 1;

	private static string BILLING_NAME = "billing";

	public int ServerVersion
	{
		get;
		set;
	}

	public string ServerAnnounce
	{
		get;
		set;
	}

	public int SelectServerZone
	{
		get;
		set;
	}

	public int SelectServerIdx
	{
		get;
		set;
	}

	public UEServerInfo SelectInfo
	{
		get;
		set;
	}

	public int CurLineID
	{
		get;
		set;
	}

	public bool ChangeLine
	{
		get;
		set;
	}

	public int ChangeLineID
	{
		get;
		set;
	}

	public long ChangeCharID
	{
		get;
		set;
	}

	public bool Logout
	{
		get;
		set;
	}

	public bool RefreshDlg
	{
		get;
		set;
	}

	public SERVER_LINK_LOAD_TYPE LoadingType
	{
		get;
		set;
	}

	public bool NeedOpenDlgServer
	{
		get;
		set;
	}

	public UEServerMan()
	{
		this.LoadingType = SERVER_LINK_LOAD_TYPE.INIT;
	}

	/// <summary>
	/// Also clears mReLoading, so a pending retry request is consumed when a new load starts.
	/// </summary>
	public void Release()
	{
		this.LoadingType = SERVER_LINK_LOAD_TYPE.FINISHED;
		this.mReLoading = false;
		if (this.mDownloader != null)
		{
			this.mDownloader.Release();
			this.mDownloader = null;
		}
	}

	/// <summary>
	/// Refresh is allowed only after a load has finished or failed, not while one is running.
	/// </summary>
	public bool CanRefresh()
	{
		return this.LoadingType == SERVER_LINK_LOAD_TYPE.FINISHED || this.LoadingType == SERVER_LINK_LOAD_TYPE.ERROR;
	}

	public void ResetChangeLineInfo()
	{
		this.ChangeLine = false;
		this.ChangeLineID = -1;
		this.ChangeCharID = 0L;
		this.Logout = false;
	}

	public List<UEServerZoneInfo> GetShowZoneLst()
	{
		return this.mLstInShow;
	}

	public UEServerZoneInfo GetZoneInfoByIndexInShow(int index)
	{
		if (this.mLstInShow.Count == 0)
		{
			return null;
		}
		if (index < 0 || index >= this.mLstInShow.Count)
		{
			return null;
		}
		return this.mLstInShow[index];
	}

	public UEServerZoneInfo GetZoneInfoByZoneID(int id)
	{
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			if (this.mLstServerInfo[i].ZoneID == id)
			{
				return this.mLstServerInfo[i];
			}
		}
		return null;
	}

	public bool IsCrossServer(int origClusterID)
	{
		if (this.mLstServerInfo.Count == 0)
		{
			return false;
		}
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			if (this.mLstServerInfo[i].IsCrossServerInfo(origClusterID))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null whenever no zone is shown, even if SelectInfo still holds a server from before.
	/// </summary>
	public UEServerInfo GetSelectServer()
	{
		if (this.mLstInShow.Count == 0)
		{
			return null;
		}
		return this.SelectInfo;
	}

	public string GetBillingUrl()
	{
		if (this.mBillingServer == null || this.mBillingServer.Parent == null)
		{
			return string.Empty;
		}
		return string.Concat(new object[]
		{
			"http://",
			this.mBillingServer.ServerAddress,
			":",
			this.mBillingServer.RadomPort(),
			"/",
			this.mBillingServer.Parent.ZoneName
		});
	}

	/// <summary>
	/// Zones are tried in sorted order and the first match is returned.
	/// </summary>
	public UEServerInfo GetServerInfoByClusterID(int clusterid, bool includehide)
	{
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			UEServerInfo serverInfoByClusterID = this.mLstServerInfo[i].GetServerInfoByClusterID(clusterid, includehide);
			if (serverInfoByClusterID != null)
			{
				return serverInfoByClusterID;
			}
		}
		return null;
	}

	public UEServerInfo GetServerInfoByOriginalClusterID(int origclusterid, bool includehide)
	{
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			UEServerInfo serverInfoByOriginalClusterID = this.mLstServerInfo[i].GetServerInfoByOriginalClusterID(origclusterid, includehide);
			if (serverInfoByOriginalClusterID != null)
			{
				return serverInfoByOriginalClusterID;
			}
		}
		return null;
	}

	/// <summary>
	/// zoneidx indexes the shown zones and serveridx indexes that zone's shown servers.
	/// </summary>
	public UEServerInfo GetServerInfoByPosition(int zoneidx, int serveridx)
	{
		if (zoneidx < 0 || zoneidx >= this.mLstInShow.Count)
		{
			return null;
		}
		return this.mLstInShow[zoneidx].GetServerInfo(serveridx);
	}

	/// <summary>
	/// zoneidx is written only on success; serveridx is written by whichever zone matches.
	/// </summary>
	public bool GetServerInfoIndex(UEServerInfo info, ref int zoneidx, ref int serveridx)
	{
		for (int i = 0; i < this.mLstInShow.Count; i++)
		{
			if (this.mLstInShow[i].GetServerInfoIndexInShow(info, ref serveridx))
			{
				zoneidx = i;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// An invalid position is logged, and the previous selection stays as it was.
	/// </summary>
	public void SetSelectID(int zoneidx, int serveridx)
	{
		UEServerInfo serverInfoByPosition = this.GetServerInfoByPosition(zoneidx, serveridx);
		if (serverInfoByPosition == null)
		{
			UELogMan.LogError(string.Concat(new object[]
			{
				"select server error! zoneindex: ",
				zoneidx,
				" serverindex: ",
				serveridx
			}), LoggerFile.LF_DEFAULT);
			return;
		}
		this.SelectServerZone = zoneidx;
		this.SelectServerIdx = serveridx;
		this.SelectInfo = serverInfoByPosition;
	}

	/// <summary>
	/// Rebuilds the first shown zone, after the ZoneID sort, as a recent list followed by
	/// recommended servers, then fixes the selection to match. It returns false if no saved server
	/// could be found, though recommended servers are still added.
	/// </summary>
	public bool LoadServerSelectRecord()
	{
		if (this.mLstInShow.Count == 0)
		{
			return false;
		}
		this.mLstSaveInfo.Clear();
		// Slot indices 0 to 4 are read, and a slot is kept only when all three keys exist; gaps
		// are skipped.
		for (int i = 0; i < 5; i++)
		{
			if (PlayerPrefs.HasKey(string.Format("ServerID_{0}", i)) && PlayerPrefs.HasKey(string.Format("ServerOrigID_{0}", i)) && PlayerPrefs.HasKey(string.Format("ServerName_{0}", i)))
			{
				UEServerMan.ServerRecordInfo item = new UEServerMan.ServerRecordInfo();
				item.ClusterID = PlayerPrefs.GetInt(string.Format("ServerID_{0}", i));
				item.OrigClusterID = PlayerPrefs.GetInt(string.Format("ServerOrigID_{0}", i));
				item.ServerName = PlayerPrefs.GetString(string.Format("ServerName_{0}", i));
				this.mLstSaveInfo.Add(item);
			}
		}
		// Used when no full records exist: "curServer" keys hold only an original id, and a slot
		// is kept only if that server is currently shown.
		if (this.mLstSaveInfo.Count == 0)
		{
			for (int i = 0; i < 5; i++)
			{
				if (PlayerPrefs.HasKey("curServer" + i))
				{
					int origId = PlayerPrefs.GetInt("curServer" + i);
					UEServerInfo serverInfoByOriginalClusterID = this.GetServerInfoByOriginalClusterID(origId, false);
					if (serverInfoByOriginalClusterID != null)
					{
						UEServerMan.ServerRecordInfo item = new UEServerMan.ServerRecordInfo();
						item.ClusterID = serverInfoByOriginalClusterID.ServerClusterId;
						item.OrigClusterID = origId;
						item.ServerName = serverInfoByOriginalClusterID.ServerName;
						this.mLstSaveInfo.Add(item);
					}
				}
			}
		}
		// Clears recent flags in every shown zone so servers from an earlier call lose the mark
		// before it is set again.
		for (int i = 0; i < this.mLstInShow.Count; i++)
		{
			this.mLstInShow[i].RemoveRecent();
		}
		bool result = false;
		UEServerZoneInfo ueserverZoneInfo = this.mLstInShow[0];
		// The zone's own shown servers are dropped, so it holds only what the next loops add.
		ueserverZoneInfo.LstServerInfo.Clear();
		// Walks from the newest record to the oldest so the newest appears first; saved [A, B, C]
		// with C latest yields C, B, A.
		for (int i = this.mLstSaveInfo.Count - 1; i >= 0; i--)
		{
			UEServerInfo savedServer = this.GetServerInfoByOriginalClusterID(this.mLstSaveInfo[i].OrigClusterID, false);
			if (savedServer != null)
			{
				savedServer.IsResentServer = true;
				ueserverZoneInfo.AddServerInfo(savedServer);
				result = true;
			}
		}
		// Starts at 1 to skip the recent zone itself; duplicates already added are skipped by
		// AddServerInfo.
		for (int i = 1; i < this.mLstInShow.Count; i++)
		{
			this.mLstInShow[i].AddServerInfoToRecommend(ueserverZoneInfo);
		}
		if (!result)
		{
			return false;
		}
		// If the selected server is still shown, its new position is stored. If not, the old
		// position is reused and SetSelectID resolves whatever server now sits there.
		if (this.SelectInfo != null)
		{
			int serverZone = 0;
			int serverIdx = 0;
			if (this.GetServerInfoIndex(this.SelectInfo, ref serverZone, ref serverIdx))
			{
				this.SelectServerZone = serverZone;
				this.SelectServerIdx = serverIdx;
			}
			this.SetSelectID(this.SelectServerZone, this.SelectServerIdx);
		}
		else
		{
			this.SetSelectID(0, 0);
		}
		return true;
	}

	/// <summary>
	/// Moves the selected server to the end of the history and writes it out. With [A, B, C, D, E],
	/// selecting C gives [A, B, D, E, C]. Selecting a new F instead drops A first, giving [B, C, D,
	/// E, F].
	/// </summary>
	public void SaveServerSelectRecord()
	{
		if (this.SelectInfo == null)
		{
			UELogMan.LogError("SaveInfoInLogin error SelectInfo null!", LoggerFile.LF_DEFAULT);
			return;
		}
		int i = 0;
		while (i < this.mLstSaveInfo.Count)
		{
			UEServerMan.ServerRecordInfo serverRecordInfo = this.mLstSaveInfo[i];
			if(serverRecordInfo == null)
				continue;
			if (serverRecordInfo.OrigClusterID == this.SelectInfo.OrigClusterId)
			{
				this.mLstSaveInfo.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
		// Trims from the oldest end until there is room for the new entry, keeping at most five.
		while (this.mLstSaveInfo.Count >= 5)
		{
			this.mLstSaveInfo.RemoveAt(0);
		}
		UEServerMan.ServerRecordInfo item = new UEServerMan.ServerRecordInfo();
		item.ClusterID = this.SelectInfo.ServerClusterId;
		item.OrigClusterID = this.SelectInfo.OrigClusterId;
		item.ServerName = this.SelectInfo.ServerName;
		this.mLstSaveInfo.Add(item);
		// Writes slots 0 to Count-1 in order, so slot 0 is the oldest; slots beyond Count keep
		// whatever values they had.
		for (int j = 0; j < this.mLstSaveInfo.Count; j++)
		{
			PlayerPrefs.SetInt("ServerID_" + j, this.mLstSaveInfo[j].ClusterID);
			PlayerPrefs.SetInt("ServerOrigID_" + j, this.mLstSaveInfo[j].OrigClusterID);
			PlayerPrefs.SetString("ServerName_" + j, this.mLstSaveInfo[j].ServerName);
			PlayerPrefs.Save();
		}
	}

	private void ClearListInfo()
	{
		this.mLstServerInfo.Clear();
		this.mLstInShow.Clear();
		this.mBillingServer = null;
	}

	/// <summary>
	/// With no selection it searches for original cluster id 0, so the result is usually -1.
	/// </summary>
	public int GetSelectIndex(int zoneidx)
	{
		UEServerZoneInfo ueserverZoneInfo = this.GetZoneInfoByIndexInShow(zoneidx);
		if (ueserverZoneInfo == null)
		{
			return -1;
		}
		int origClusterId = 0;
		if (this.SelectInfo != null)
		{
			origClusterId = this.SelectInfo.OrigClusterId;
		}
		return ueserverZoneInfo.GetSelectIndex(origClusterId);
	}

	/// <summary>
	/// RefreshDlg makes the load update the selection dialog instead of changing login state, and
	/// limits the download to one try.
	/// </summary>
	public void StartDownLoadServerLst()
	{
		this.RefreshDlg = true;
		this.StartLoadServerList();
	}

	/// <summary>
	/// Release runs first to discard any earlier downloader and clear the retry flag. Then loading
	/// is marked as running so CanRefresh refuses while it works.
	/// </summary>
	public void StartLoadServerList()
	{
		this.Release();
		this.LoadingType = SERVER_LINK_LOAD_TYPE.LOADING;
		// Both of these cases read the bundled resource and never touch mServerPath.
		if (UEPlatform.Platform.GameID == UEPlatform.GAME_ID.SPECIAL)
		{
			this.LoadServerListFromLocal(false, true);
			return;
		}
		if (UESkipGrabCtrl.Get().SkipGrabFileFromServer)
		{
			this.LoadServerListFromLocal(false, true);
			return;
		}
		string serverListName = this.GetServerListName();
		// mServerPath must be set before the local read below, because ReadServerList reads from
		// it.
		this.mServerPath = UEServerMan.SERVERLIST_LOCAL_DIRECTORY + serverListName;
		this.mServerURL = UEUpdate.GetNoticeAndServerListPath();
		if (UEPlatform.Platform.SkipAccessServerList)
		{
			// Reads the existing local copy without signature verification and without
			// downloading.
			this.LoadServerListFromLocal(true, false);
			return;
		}
		if (this.mDownloader == null)
		{
			this.mDownloader = new UEHttpDownLoadMan(UEServerMan.SERVERLIST_LOCAL_DIRECTORY);
		}
		string url = this.mServerURL + serverListName;
		// Allows 20 tries when a local copy already exists and -1 otherwise; a dialog refresh
		// overrides this to 1.
		int maxtry = File.Exists(this.mServerPath) ? 20 : -1;
		if (this.RefreshDlg)
		{
			maxtry = 1;
		}
		UEDownLoadParam downloadparam = new UEDownLoadParam();
		downloadparam.URL = url;
		downloadparam.FilePathName = this.mServerPath;
		downloadparam.MaxTry = maxtry;
		// A failed download only sends an SDK event; the local file is still read afterwards, so
		// an earlier copy can load.
		if (!this.mDownloader.DownLoadSynchronous(downloadparam))
		{
			SDKMan.GetInstance().DataBreakPoint("Game_Get_Server_List_Error", null);
		}
		this.LoadServerListFromLocal(false, false);
	}

	/// <summary>
	/// While the retry flag is set, a call starts a new load; that load's Release clears the flag,
	/// so one OK press gives one retry.
	/// </summary>
	public void Tick()
	{
		if (!this.mReLoading)
		{
			return;
		}
		this.StartLoadServerList();
	}

	/// <summary>
	/// Reads the resource or the local file, then sets the final state. On success it either
	/// switches login to LOGIN or, in refresh mode, rebuilds the recent list and an open dialog.
	/// </summary>
	private void LoadServerListFromLocal(bool skipverify = false, bool fromres = false)
	{
		bool loaded = false;
		if (fromres)
		{
			loaded = this.ReadServerListInRes();
		}
		else
		{
			loaded = this.ReadServerList(skipverify);
		}
		if (loaded)
		{
			this.LoadingType = SERVER_LINK_LOAD_TYPE.FINISHED;
			if (!this.RefreshDlg)
			{
				UELogin.Get().SetLoginState(UELogin.LoginState.LOGIN);
			}
			else
			{
				this.LoadServerSelectRecord();
				DlgServerSelect dialog = UEGlobal.GetUIMan().GetDialog<DlgServerSelect>();
				if (null != dialog && dialog.IsShow())
				{
					dialog.SetInfo();
				}
			}
			return;
		}
		// On failure the dialog is still refreshed from whatever lists remain. A message box then
		// asks for OK to retry through Tick.
		this.LoadingType = SERVER_LINK_LOAD_TYPE.ERROR;
		if (this.RefreshDlg)
		{
			this.LoadServerSelectRecord();
			DlgServerSelect serverSelectDlg = UEGlobal.GetUIMan().GetDialog<DlgServerSelect>();
			if (null != serverSelectDlg && serverSelectDlg.IsShow())
			{
				serverSelectDlg.SetInfo();
			}
		}
		// The ERROR_EMOTION text is split on ";" into parts for the message box; it stays null
		// when the string is missing.
		object emotionParts = null;
		string emotion = UEGlobal.GetString("ERROR_EMOTION");
		if (emotion != null)
		{
			emotionParts = emotion.Split(new string[]
			{
				";"
			}, StringSplitOptions.RemoveEmptyEntries);
		}
		UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("ERROR_SERVER_LIST_TEXT"), UEGlobal.GetString("ERROR_SERVER_LIST_TITLE"), new DlgMsgBox.DelegateMsgBox(this.OnClickErrMessage), emotionParts, null, null, false, false, false);
	}

	/// <summary>
	/// Same success path as LoadServerListFromLocal but for the bundled resource only, with its own
	/// error text and callback.
	/// </summary>
	private void LoadServerListFromResources()
	{
		if (this.ReadServerListInRes())
		{
			this.LoadingType = SERVER_LINK_LOAD_TYPE.FINISHED;
			if (!this.RefreshDlg)
			{
				UELogin.Get().SetLoginState(UELogin.LoginState.LOGIN);
			}
			else
			{
				this.LoadServerSelectRecord();
				DlgServerSelect dialog = UEGlobal.GetUIMan().GetDialog<DlgServerSelect>();
				if (null != dialog && dialog.IsShow())
				{
					dialog.SetInfo();
				}
			}
			return;
		}
		this.LoadingType = SERVER_LINK_LOAD_TYPE.ERROR;
		UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("ERROR_SERVER_LIST_SEPECIAL_TEXT"), UEGlobal.GetString("ERROR_SERVER_LIST_SEPECIAL_TITLE"), new DlgMsgBox.DelegateMsgBox(this.OnLoadErrorFromRes), null, null, null, false, false, false);
	}

	/// <summary>
	/// Clears the lists first, so a missing asset leaves no zones. Text from the signature marker
	/// onward is cut before parsing, and the resource is not verified.
	/// </summary>
	private bool ReadServerListInRes()
	{
		this.ClearListInfo();
		TextAsset textAsset = UnityEngine.Resources.Load(UEServerMan.RESOURCES_SERVERLIST_PATHNAME) as TextAsset;
		if (null == textAsset)
		{
			return false;
		}
		string listText = System.Text.Encoding.UTF8.GetString(textAsset.bytes);
		if (!string.IsNullOrEmpty(listText))
		{
			int signIndex = listText.IndexOf("-----BEGIN ELEMENT SIGNATURE-----\n");
			if (signIndex != -1)
			{
				listText = listText.Substring(0, signIndex);
			}
		}
		return this.LoadFromBytes(System.Text.Encoding.UTF8.GetBytes(listText));
	}

	private bool ReadServerList(bool skipverify = false)
	{
		if (!File.Exists(this.mServerPath))
		{
			UELogMan.LogError("ReadServerList error no serverlist file in local! " + this.mServerPath, LoggerFile.LF_DEFAULT);
			return false;
		}
		// The whole file, signature included, is verified before the marker and everything after
		// it are removed for parsing.
		if (!skipverify && !UESignature.VerifyFile(this.mServerPath))
		{
			UELogMan.LogError("VerifyFile server list error! " + this.mServerPath, LoggerFile.LF_DEFAULT);
			return false;
		}
		string listText = File.ReadAllText(this.mServerPath, System.Text.Encoding.UTF8);
		int signIndex = listText.IndexOf("-----BEGIN ELEMENT SIGNATURE-----\n");
		if (signIndex != -1)
		{
			listText = listText.Substring(0, signIndex);
		}
		return this.LoadFromBytes(System.Text.Encoding.UTF8.GetBytes(listText));
	}

	/// <summary>
	/// The first two lines are skipped, and every later line goes to CreateServerList. A bad line
	/// makes the result false, but later lines are still parsed and the lists are still built. Any
	/// exception returns false.
	/// </summary>
	private bool LoadFromBytes(byte[] bytes)
	{
		this.ClearListInfo();
		if (bytes == null)
		{
			return false;
		}
		bool result = true;
		UETextFile uetextFile = new UETextFile(System.Text.Encoding.UTF8);
		if (!uetextFile.OpenMem(bytes, OPEN_MODE.OPEN_READ))
		{
			uetextFile.Close();
			return false;
		}
		try
		{
			uetextFile.ReadLine(null);
			uetextFile.ReadLine(null);
			string data = uetextFile.ReadLine(null);
			while (data != null)
			{
				result &= this.CreateServerList(data);
				data = uetextFile.ReadLine(null);
			}
			// The shown list is built before sorting, so it copies the unsorted order and has to
			// be sorted on its own.
			this.ProcessInShow();
			this.mLstServerInfo.Sort(new Comparison<UEServerZoneInfo>(UEServerZoneInfo.SortByID));
			this.mLstInShow.Sort(new Comparison<UEServerZoneInfo>(UEServerZoneInfo.SortByID));
		}
		catch (Exception ex)
		{
			UELogMan.LogError("Load server list error:" + ex.ToString(), LoggerFile.LF_DEFAULT);
			return false;
		}
		finally
		{
			uetextFile.Close();
		}
		return result;
	}

	private void ProcessInShow()
	{
		for (int i = 0; i < this.mLstServerInfo.Count; i++)
		{
			if (!this.mLstServerInfo[i].CanHide())
			{
				this.mLstInShow.Add(this.mLstServerInfo[i]);
			}
		}
	}

	/// <summary>
	/// Tab-separated columns: 0 is ignored; then name, cluster id, original cluster id, zone id,
	/// zone name, [inter-service flag], hidden flag, state, new flag, recommend flag, address,
	/// ports. The inter-service column exists only when there are more than 12 columns, and it
	/// shifts the columns after it. Example: 12 columns use indices 1 to 11, while 13 columns use 1
	/// to 12.
	/// </summary>
	private bool CreateServerList(string data)
	{
		// Tab split keeps empty columns, so column positions stay fixed even when a field is
		// blank.
		string[] columns = data.Split(new string[]
		{
			"\t"
		}, StringSplitOptions.None);
		// An 11-column line passes this check, but reading the ports at index 11 throws, and the
		// catch below turns that into false.
		if (columns == null || columns.Length < 11)
		{
			UELogMan.LogError("add serverlist error CreateServerList error null == serstr || serstr.Length < 10 :" + data, LoggerFile.LF_DEFAULT);
			return false;
		}
		try
		{
			int index = 1;
			string servername = columns[index++];
			int serverId = 0;
			if (!int.TryParse(columns[index++], out serverId))
			{
				UELogMan.LogError("load serverlist error serverid is not int in " + data, LoggerFile.LF_DEFAULT);
				return false;
			}
			int origServerId = 0;
			if (!int.TryParse(columns[index++], out origServerId))
			{
				UELogMan.LogError("load serverlist error orig_serverid is not int in " + data, LoggerFile.LF_DEFAULT);
				return false;
			}
			int zoneId = 0;
			if (!int.TryParse(columns[index++], out zoneId))
			{
				UELogMan.LogError("load serverlist error zoneid is not int in " + data, LoggerFile.LF_DEFAULT);
				return false;
			}
			string zonename = columns[index++];
			bool isInterService = false;
			// Short-circuit evaluation advances index only when the column exists; with 12 or
			// fewer columns the flag stays false.
			if (columns.Length > 12 && !bool.TryParse(columns[index++], out isInterService))
			{
				UELogMan.LogError("load serverlist error isinterservice is not bool in " + data, LoggerFile.LF_DEFAULT);
				return false;
			}
			bool isHide = false;
			if (!bool.TryParse(columns[index++], out isHide))
			{
				UELogMan.LogError("load serverlist error sevhide is not bool in " + data, LoggerFile.LF_DEFAULT);
				return false;
			}
			// int.Parse throws on a bad state value, and the catch below logs it and returns
			// false.
			int state = int.Parse(columns[index++]);
			bool isNew = false;
			if (!bool.TryParse(columns[index++], out isNew))
			{
				UELogMan.LogError("load serverlist error servernew is not bool in " + data, LoggerFile.LF_DEFAULT);
				return false;
			}
			bool recommand = false;
			if (!bool.TryParse(columns[index++], out recommand))
			{
				UELogMan.LogError("load serverlist error recommand is not bool in " + data, LoggerFile.LF_DEFAULT);
				return false;
			}
			string ip = columns[index++];
			string portsStr = columns[index++];
			// The first line seen for a zone id sets its name and recommend flag; names on later
			// lines for that zone are ignored.
			UEServerZoneInfo zoneInfoByZoneID = this.GetZoneInfoByZoneID(zoneId);
			if (zoneInfoByZoneID == null)
			{
				zoneInfoByZoneID = new UEServerZoneInfo();
				zoneInfoByZoneID.ZoneID = zoneId;
				zoneInfoByZoneID.ZoneName = zonename;
				zoneInfoByZoneID.IsRecommand = (zoneId == UEServerMan.RECOMMAND_ZONE_ID);
				this.mLstServerInfo.Add(zoneInfoByZoneID);
			}
			// Lines with a server id of 0 or less create the zone if needed but add no server.
			if (serverId > 0)
			{
				UEServerInfo ueserverInfo = new UEServerInfo(zoneInfoByZoneID);
				ueserverInfo.ServerName = servername;
				ueserverInfo.IsNew = isNew;
				ueserverInfo.SevState = (SERVER_STATE)state;
				ueserverInfo.Recommand = recommand;
				ueserverInfo.ServerAddress = ip;
				ueserverInfo.IsHide = isHide;
				ueserverInfo.IsInterService = isInterService;
				// A ports failure returns false, but a zone created above stays in the list.
				if (!ueserverInfo.SetPorts(portsStr))
				{
					return false;
				}
				ueserverInfo.ServerClusterId = serverId;
				ueserverInfo.OrigClusterId = origServerId;
				// Inter-service or hidden servers go only to the hidden list, so they never appear
				// in shown positions.
				if (isInterService || isHide)
				{
					zoneInfoByZoneID.AddHideInfo(ueserverInfo);
				}
				else
				{
					zoneInfoByZoneID.AddServerInfo(ueserverInfo);
				}
				// Case-sensitive match; if several servers carry this name, the last one parsed is
				// kept.
				if (ueserverInfo.ServerName.Equals(UEServerMan.BILLING_NAME))
				{
					this.mBillingServer = ueserverInfo;
				}
			}
		}
		catch (Exception ex)
		{
			UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
			return false;
		}
		return true;
	}

	/// <summary>
	/// Only OK requests a retry; other buttons leave loading in the error state.
	/// </summary>
	private void OnClickErrMessage(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
	{
		if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
		{
			this.mReLoading = true;
		}
	}

	private void OnLoadErrorFromRes(DlgMsgBox.MB_BUTTON whickBtn, object info1 = null, object info2 = null, object info3 = null)
	{
		if (whickBtn == DlgMsgBox.MB_BUTTON.OK)
		{
			this.mReLoading = true;
		}
	}

	/// <summary>
	/// The same name is used for the local file path and appended to the download URL, so both stay
	/// in step.
	/// </summary>
	private string GetServerListName()
	{
		string fileName = UEUpdate.GameName;
		fileName += ".txt";
		return fileName;
	}
}
