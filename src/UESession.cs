/*
 * Drives one client network session on top of GLinkClient. The constructor registers
 * NetworkCallback, and Open starts a background thread that connects and then waits; the callback
 * sets the Connected, Broken and mExitConnect flags that tell that thread and Tick what happened.
 * AddNewProtocol queues incoming protocols under mQueueLocker, and ProcessProtocols runs them,
 * moving any handler result of 2 into a delay queue for a later call. Tick runs a single countdown
 * record, and a timeout or a Broken flag leads to LinkBroken, which closes the link and then
 * either reconnects, up to 15 times, or shows a dialog.
 */
using System.Collections;
using System.Collections.Generic;
using System.Threading;

using BelraVex;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;

/// <summary>
/// The state shared between threads here is the plain Connected, Broken and mExitConnect fields and
/// the two protocol queues; only the queues are guarded by a lock.
/// </summary>
public class UESession
{
    /// <summary>
    /// Countdown record read by Tick: while check is true, curCnt grows by each tick delta until it
    /// reaches totalCnt, and idCheck picks the action OnOvertimeHappen takes.
    /// </summary>
    public class OvertimeCheck
    {
        public const int OT_CHALLENGE = 0;
        public const int OT_ENTERGAME = 1;
        public int idCheck;
        public bool check;
        public uint totalCnt;
        public uint curCnt;
    }

    /// <summary>
    /// Queue entry wrapping a received protocol; AddNewProtocol sets receiveTime to 0.
    /// </summary>
    private class ProtocolData
    {
        public Protocol protocal { get; set; }
        public uint receiveTime { get; set; }
    }

    private const uint MAX_RECONNECT_TIME = 15;  // 最大重连次数
    private const uint MAX_PROCL_DELAY_CNT = 30000;  // 协议处理最大延迟次数
    
    /// <summary>
    /// Attaches NetworkCallback to the client from GLinkClient.GetInstance() so link events update
    /// this session's flags, then resets the zone, the server and the reconnect count.
    /// </summary>
    public UESession()
    {
        NetManager = GLinkClient.GetInstance();
        NetManager.idZone = 0;
		GLinkClient netManager = NetManager;
        netManager.Attach(new GLinkClient.IOCallback(this.NetworkCallback));
        curSever = null;
        ReconnectTimes = 0;
    }
    
    public GLinkClient NetManager { get; set; }
    public bool Connected { get; set; }
    public bool Broken { get; set; }
    public Octets AccountName { get; set; }
    public Octets Password { get; set; }
    public string AccountID { get; set; }
    public long CharacterID { get; set; }
    public UEServerInfo curSever { get; private set; }
    public uint ReconnectTimes { get; set; }
    
    /// <summary>
    /// Connects only from the CLOSED link state; any other state returns false without touching the
    /// link. Connect returns as soon as its thread starts, so true means an attempt began, not that
    /// the link is up.
    /// </summary>
    public bool Open()
    {
        UELogMan.LogMsg("Session Open!", LoggerFile.LF_DEFAULT);
        if (NetManager.linkState == GLinkClient.LinkState.CLOSED)
            return Connect();
        return false;
    }

    /// <summary>
    /// Order matters for Tick: Broken is reset here, so after Tick calls LinkBroken(true), which
    /// calls Close, the next Tick does not report the same break again. Stopping the countdown also
    /// keeps a pending timeout from firing after the link is gone.
    /// </summary>
    public bool Close()
    {
        NetManager.Disconnect();
        LANRAREL.IO.PollIO.CloseIO();
        Broken = false;
        Connected = false;
        // 更新连网倒计时
        DoOvertimeCheck(false, 0, 0);
        // 清除网络协议
        CleanUnHandledProtocols();
        return true;
    }

    /// <summary>
    /// Always returns 0. Connection events set Connected, which ends the wait loop in the connect
    /// thread. DELSESSION sets Broken for the next Tick and sets mExitConnect so that wait loop
    /// stops too, then drops queued protocols. Other events are ignored.
    /// </summary>
    public int NetworkCallback(LANRAREL.IO.Session Session, int evt)
    {
        switch (evt)
        {
            // GLinkClient reports the connected socket as ADDSESSION.
            case LanraRelDef.EVENT_ADDSESSION:
            case LanraRelDef.EVENT_CONNECTED:
                Connected = true;
                Broken = false;
                break;

            case LanraRelDef.EVENT_DELSESSION:
                UELogMan.LogMsg("NetworkCallback ---- LanraRelDef.EVENT_DELSESSION:", LoggerFile.LF_DEFAULT);
                Broken = true;
                Connected = false;
                mExitConnect = true;
                // 清除网络协议
                CleanUnHandledProtocols();
                break;

            case LanraRelDef.EVENT_REMOVESESSION:
                break;

            case LanraRelDef.EVENT_RESOLVEIPFAIL:
                break;

            default:
                break;
        }
        return 0;
    }

    /// <summary>
    /// Runs on the thread Connect starts. In NORMAL_LOCAL mode the server is the server list's
    /// selection; otherwise it is reconnectInfo.changeServerInfo. If the server list manager is
    /// null, curSever keeps its previous value. The connection goes through the game's GameSession
    /// rather than through this instance.
    /// </summary>
    private void ConnectThreadRun()
    {
        UESession Session = null;
        UEGame Game = UEMainFrame.Get() == null ? null : UEMainFrame.Get().Game;
        if (Game != null)
        {
            Session = Game.GameSession;
            if (Game.OnlineType == UEGame.ONLINE_TYPE.NORMAL_LOCAL) // 不是连接跳转地址
            {
                UEServerMan smMan = UEGlobal.GetServerListMan();
                if (smMan != null)
                    curSever = smMan.GetSelectServer();
            }
            else // 是连接你跳转地址
            {
                curSever = Game.reconnectInfo.changeServerInfo;
            }
        }
        else
        {
            UELogMan.LogError("ConnectThreadReturn: game is null", LoggerFile.LF_DEFAULT);
            return;
        }

        if (Session == null)
        {
            UELogMan.LogError("ConnectThreadReturn: session is null", LoggerFile.LF_DEFAULT);
            return;
        }
        if (curSever == null)
        {
            UELogMan.LogError("ConnectThreadReturn: curserver is null", LoggerFile.LF_DEFAULT);
            return;
        }

        // Cleared before connecting so that a leftover true from an earlier DELSESSION or
        // challenge timeout does not end the wait below at once.
        mExitConnect = false;
        if (!Session.NetManager.Connect(curSever.ServerAddress, curSever.RadomPort()))
        {
            UELogMan.LogError("ConnectThreadReturn: addr " + curSever.ServerAddress + ":" + curSever.RadomPort(), LoggerFile.LF_DEFAULT);
            // Marks the link CLOSED after a failed connect so that Open and IsDisconnect treat the
            // session as closed again.
            Session.NetManager.linkState = GLinkClient.LinkState.CLOSED;
            return;
        }
        // Polls every 100 ms until NetworkCallback sets Connected or something sets mExitConnect;
        // with neither, the thread keeps waiting, and the challenge timeout is one path that sets
        // mExitConnect.
        while (!Connected && !mExitConnect)
            Thread.Sleep(100);
    }

    /// <summary>
    /// Same server choice, flag reset and wait as ConnectThreadRun, but it connects through this
    /// instance's NetManager and skips the GameSession lookup.
    /// </summary>
    private void ConnectThreadRunLS()
    {
        UEGame Game = UEMainFrame.Get() == null ? null : UEMainFrame.Get().Game;
        if (Game != null)
        {
            if (Game.OnlineType == UEGame.ONLINE_TYPE.NORMAL_LOCAL) // 不是连接跳转地址
            {
                UEServerMan smMan = UEGlobal.GetServerListMan();
                if (smMan != null)
                    curSever = smMan.GetSelectServer();
            }
            else // 是连接你跳转地址
            {
                curSever = Game.reconnectInfo.changeServerInfo;
            }
        }
        else
        {
            UELogMan.LogError("ConnectThreadReturn: game is null", LoggerFile.LF_DEFAULT);
            return;
        }

        if (curSever == null)
        {
            UELogMan.LogError("ConnectThreadReturn: curserver is null", LoggerFile.LF_DEFAULT);
            return;
        }

        mExitConnect = false;
        if (!NetManager.Connect(curSever.ServerAddress, curSever.RadomPort()))
        {
            UELogMan.LogError("ConnectThreadReturn: addr " + curSever.ServerAddress + ":" + curSever.RadomPort(), LoggerFile.LF_DEFAULT);
            NetManager.linkState = GLinkClient.LinkState.CLOSED;
            return;
        }
        while (!Connected && !mExitConnect)
            Thread.Sleep(100);
    }

    private bool Connect()
    {
        // 先注册协议，以免错过无账号战网关回调
        ProtocolList.RegisterProtocols();
        mPrtclHander.RegisterPrtHandler();

        // 检查连接倒计时
        uint tempCnt;
        uint tempTotal;
        // A 20000-unit challenge countdown starts only when none is running, so a repeated Connect
        // during an active countdown keeps its accumulated count. The units are whatever deltas
        // Tick receives.
        if (!GetOvertimeCnt(out tempCnt, out tempTotal))
        {
            DoOvertimeCheck(true, UESession.OvertimeCheck.OT_CHALLENGE, 20000);
        }

        if (NetManager != null)
            NetManager.ChangeState(NetManager.session, StateDef.State_LoginClient);

        Thread WorkThread = new Thread(ConnectThreadRun);
        WorkThread.Start();
        return true;
    }

    /// <summary>
    /// Runs handlers on the calling thread. Delayed protocols are retried before new ones, so a
    /// protocol that asked to wait stays ahead of later arrivals; a handler result of 2 means try
    /// again on a later call.
    /// </summary>
    public void ProcessProtocols()
    {
        if (NetManager.linkState == GLinkClient.LinkState.CLOSED)
        {
            CleanUnHandledProtocols();
        }
        else
        {
            lock (mQueueLocker)
            {
                if (mQueDelayProtocol.Count > 0)
                {
                    // Count is taken once so that entries re-enqueued in this pass are not retried
                    // again in the same pass, which would loop forever on a protocol that keeps
                    // returning 2. Example: with A and B queued and both returning 2, the loop
                    // runs twice and leaves A, B in the queue again.
                    int Count = mQueDelayProtocol.Count;
                    for (int i = 0; i < Count; i++)
                    {
                        ProtocolData temp = mQueDelayProtocol.Dequeue() as ProtocolData;
                        if (mPrtclHander.Process(temp.protocal) == 2)
                            mQueDelayProtocol.Enqueue(temp);
                    }
                }
            }
            lock (mQueueLocker)
            {
                // The lock is held while handlers run, so AddNewProtocol on another thread waits
                // until this loop ends. A handler on this thread that enqueues re-enters the lock,
                // and its protocol is processed in this same loop.
                while (mQueNewProtocol.Count > 0)
                {
                    ProtocolData temp = mQueNewProtocol.Dequeue() as ProtocolData;
                    int iRet = mPrtclHander.Process(temp.protocal);
                    if (iRet == 2)
                        mQueDelayProtocol.Enqueue(temp);
                }
            }

            // 更新请求玩家头顶信息
            TickRequestPlayerBriefInfo();
        }
    }

    /// <summary>
    /// Both queues can be cleared from the network thread while the main thread drains them, so
    /// both are cleared under the lock.
    /// </summary>
    private void CleanUnHandledProtocols()
    {
        // Called from Close, from NetworkCallback on DELSESSION and from ProcessProtocols when the
        // link is closed.
        lock (mQueueLocker)
        {
            // delay queue
            if (mQueDelayProtocol.Count > 0)
                mQueDelayProtocol.Clear();

            // new queue
            if (mQueNewProtocol.Count > 0)
                mQueNewProtocol.Clear();
        }
    }

    #region 抛离额外协议处理后保存下来的数据

    /// <summary>
    /// Id 0 is ignored. An id is queued only if it is neither pending nor requested within the
    /// recent interval; the dictionary acts as a set, and its bool value is always true.
    /// </summary>
    public void RequestPlayerBriefInfo(long id)
    {
        if (id == 0)
            return;
        if (!mPlayerBriefInfoLastGetTimeDic.ContainsKey(id) && !mPlayerBriefInfosDic.ContainsKey(id))
        {
            mPlayerBriefInfosDic.Add(id, true);
        }
    }

    /// <summary>
    /// Called from ProcessProtocols. It first forgets request times older than
    /// GET_PBI_SECONDS_INTERVAL of server time. It then sends one request for every pending id the
    /// player info cache does not hold yet, and clears the pending set.
    /// </summary>
    private void TickRequestPlayerBriefInfo()
    {
        // remove old
        int CurrentTime = UEGlobal.GetGame() != null ? UEGlobal.GetGame().GetServGMTTime() : 0;
        if (UEGlobal.GetGame() != null && mPlayerBriefInfoLastGetTimeDic.Count > 0)
        {
            List<long> removeids = new List<long>();
            Dictionary<long, int>.Enumerator removeitor = mPlayerBriefInfoLastGetTimeDic.GetEnumerator();
            while (removeitor.MoveNext())
            {
                // Example: an id stamped at 1000 is kept at time 1010 (delta 10) and removed at
                // 1011 (delta 11); a negative delta also removes it.
                int deltatime = CurrentTime - removeitor.Current.Value;
                if (deltatime > GET_PBI_SECONDS_INTERVAL || deltatime < 0)
                {
                    removeids.Add(removeitor.Current.Key);
                }
            }
            // Ids are collected first and removed afterwards because a Dictionary cannot be
            // changed while it is being enumerated.
            for (int i = 0; i < removeids.Count; i++)
            {
                mPlayerBriefInfoLastGetTimeDic.Remove(removeids[i]);
            }
        }

        // add new
        if (mPlayerBriefInfosDic.Count > 0)
        {
            LongVector ids = new LongVector();
            Dictionary<long, bool>.Enumerator itor = mPlayerBriefInfosDic.GetEnumerator();
            while (itor.MoveNext())
            {
                long key = itor.Current.Key;
                // Ids already in the cache are dropped without a request, and if the cache is null
                // nothing is requested; either way the pending set is cleared below.
                if (UEGlobal.GetPlayerInfoCache() != null && UEGlobal.GetPlayerInfoCache().GetPlayerInfo(key) == null)
                {
                    ids.Add(key);
                    // Stamping the id makes RequestPlayerBriefInfo ignore it until the entry
                    // expires.
                    mPlayerBriefInfoLastGetTimeDic.Add(key, CurrentTime);
                }
            }
        
            if (ids.Count > 0)
            {
                UEC2SDlv.GetPlayerBriefInfo(ids);
            }
            mPlayerBriefInfosDic.Clear();
        }
    }

    /// <summary>
    /// Pending ids for the next tick; only the keys matter.
    /// </summary>
    protected Dictionary<long, bool> mPlayerBriefInfosDic = new Dictionary<long, bool>();
    protected const int GET_PBI_SECONDS_INTERVAL = 10;
    /// <summary>
    /// Server time of the last request for each id, used to throttle repeats.
    /// </summary>
    protected Dictionary<long, int> mPlayerBriefInfoLastGetTimeDic = new Dictionary<long, int>();
    #endregion
    
    #region 网络连接异常处理
    // 连接断开
    public void LinkBroken(bool disconnect)
    {
        UELogMan.LogError("LinkBroken disconnect:" + disconnect, LoggerFile.LF_DEFAULT);
        Close();
        if (!disconnect)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("FAILED_TO_CONNECT"), string.Empty, null, null, null, null, false, true, false);
        }
        else
        {
            bool can_reconnect = CanDoReconnect();
            if (can_reconnect)
            {
                // DoReconnect increments ReconnectTimes, so at 14 it reconnects and counts to 15,
                // and the next break shows the dialog instead.
                if (ReconnectTimes < MAX_RECONNECT_TIME)
                {
                    DoReconnect();
                }
                else
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("FAILED_TO_RECONNECT"), string.Empty, ContinueReconnectCallback, null, null, null, false, true, false);
                }
            }
            else
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("LINK_BROKEN_NOTIFY"), string.Empty, BackToLoginCallback, null, null, null, false, true, false);
            }
        }
    }

    /// <summary>
    /// Whatever button was pressed, the counter resets and a new round of automatic attempts begins
    /// with this one.
    /// </summary>
    private void ContinueReconnectCallback(DlgMsgBox.MB_BUTTON witchBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        ReconnectTimes = 0;
        DoReconnect();
    }

    /// <summary>
    /// Closes the waiting dialog before logging out.
    /// </summary>
    private void BackToLoginCallback(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
    {
        UEGlobal.GetUIMan().CloseDialog<DlgWaitingForLogin>();
        DoBackToLogin();
    }

    /// <summary>
    /// Requires a running, unpaused main frame, a game whose reconnect role id is positive, a
    /// client state of GAMEGAME or RECONNECT, and not being inside a NEWBIE dungeon; anything else
    /// returns false.
    /// </summary>
    private bool CanDoReconnect()
    {
        if (UEMainFrame.Get() != null && !UEMainFrame.Get().AppPaused
            && UEGlobal.GetGame() != null && UEGlobal.GetGame().reconnectInfo.roleId > 0)
        {
            if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMEGAME // 没有异步处理中
                    || UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.RECONNECT)
            {
                if (UEGlobal.GetDungeon() != null && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.NEWBIE)
                {
                    return false;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Resets the attempt counter, logs out with BACKLOGIN and clears the server list manager's
    /// change-line data.
    /// </summary>
    public void DoBackToLogin()
    {
        ReconnectTimes = 0;
        UEMainFrame.Get().LogoutGame(UEMainFrame.LOGOUT_TYPE.BACKLOGIN);
        UEServerMan sman = UEGlobal.GetServerListMan();
        sman.ResetChangeLineInfo();
    }

    public bool IsDisconnect()
    {
        return NetManager.linkState == GLinkClient.LinkState.CLOSED;
    }

    /// <summary>
    /// Forcing NORMAL_LOCAL makes the next ConnectThreadRun pick the server list's selected server
    /// instead of reconnectInfo.changeServerInfo.
    /// </summary>
    private void DoReconnect()
    {
        UEGame game = UEGlobal.GetGame();
        if (game != null) 
        {
            game.OnlineType = UEGame.ONLINE_TYPE.NORMAL_LOCAL;
            game.reconnectInfo.flag = 0;
        }
        UELogMan.LogMsg("DoReconnect,set OnlineType=" + UEGlobal.GetGame().OnlineType + " time=" + UEGlobal.GetGame().GetServGMTTime(), LoggerFile.LF_DEFAULT);

        // The attempt is counted before StartReconnect, so LinkBroken sees the updated count if
        // this attempt fails too.
        UEMainFrame.Get().LogoutGame(UEMainFrame.LOGOUT_TYPE.RECONNECT);
        ReconnectTimes++;

        // 启动登录 （先发协议缓存队列连接,收到连接成功回调再发起网络连接）
        UELogin.Get().StartReconnect();
        UELogMan.LogMsg("Do Reconnect: " + ReconnectTimes, LoggerFile.LF_DEFAULT);
    }

    /// <summary>
    /// Does nothing while connected or while the link is in any state other than CLOSED. Otherwise
    /// it grants a fresh set of attempts and reconnects if allowed. If not allowed, it shows the
    /// back-to-login dialog only in the GAMEGAME or RECONNECT state; in other states it just logs.
    /// </summary>
    public void DoReconnectWhenBackToGame()
    {
        if (Connected || NetManager.linkState != GLinkClient.LinkState.CLOSED)
        {
            UELogMan.LogMsg("DoReconnectWhenBackToGame--retrun: Connected: " + Connected + " linkState: " + NetManager.linkState, LoggerFile.LF_DEFAULT);
            return;
        }

        ReconnectTimes = 0;
        bool can_reconnect = CanDoReconnect();
        if (can_reconnect)
        {
            DoReconnect();
            UELogMan.LogMsg("DoReconnectWhenBackToGame--doreconnect: canreconnect: " + can_reconnect + " linkState: " + NetManager.linkState, LoggerFile.LF_DEFAULT);
        }
        else if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMEGAME // 没有异步处理中
                 || UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.RECONNECT)
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, UEGlobal.GetString("LINK_BROKEN_NOTIFY"), string.Empty, BackToLoginCallback, null, null, null, false, true, false);
            UELogMan.LogError("DoReconnectWhenBackToGame-popup: CannotDoReconnectBroken", LoggerFile.LF_DEFAULT);
        }
        else
        {
            string roleid = string.Empty;
            if (UEGlobal.GetGame() != null)
                roleid = UEGlobal.GetGame().reconnectInfo.roleId.ToString();
            UELogMan.LogMsg("DoReconnectWhenBackToGame-notpopup: canreconnect: " + can_reconnect + " ClientState: " + UEMainFrame.Get().ClientState + " roleid: " + roleid, LoggerFile.LF_DEFAULT);
        }
    }
    #endregion

    #region 连接倒计时处理
    /// <summary>
    /// Starting resets curCnt to 0 and sets the action and the total. Stopping only clears check,
    /// leaves idCheck and the counts as they were, and ignores the other two arguments.
    /// </summary>
    public void DoOvertimeCheck(bool start, int idCheck, uint time)
    {
        if (start)
        {
            mOvertimeCheck.check = true;
            mOvertimeCheck.idCheck = idCheck;
            mOvertimeCheck.totalCnt = time;
            mOvertimeCheck.curCnt = 0;
        }
        else
        {
            mOvertimeCheck.check = false;
        }
    }

    /// <summary>
    /// Both known ids end in LinkBroken(true). OT_CHALLENGE also sets mExitConnect so the connect
    /// thread stops waiting for a connection that never came.
    /// </summary>
    private void OnOvertimeHappen()
    {
        switch (mOvertimeCheck.idCheck)
        {
            case OvertimeCheck.OT_CHALLENGE:
                mExitConnect = true;
                LinkBroken(true);
                break;

            case OvertimeCheck.OT_ENTERGAME:
                LinkBroken(true);
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Outputs the running counts and returns true only while a countdown is active; otherwise both
    /// outputs are 0.
    /// </summary>
    private bool GetOvertimeCnt(out uint cnt, out uint total)
    {
        cnt = 0;
        total = 0;
        if (mOvertimeCheck.check)
        {
            cnt = mOvertimeCheck.curCnt;
            total = mOvertimeCheck.totalCnt;
            return true;
        }
        return false;
    }

    #endregion

    /// <summary>
    /// Example: with a total of 20000 and deltas of 33, curCnt is 19998 after 606 ticks and 20031
    /// after 607, which fires the timeout.
    /// </summary>
    public void Tick(uint reldeltime)
    {
        // 检查连接倒计时
        if (mOvertimeCheck.check)
        {
            mOvertimeCheck.curCnt += reldeltime;
            if (mOvertimeCheck.curCnt >= mOvertimeCheck.totalCnt)
            {
                // check is cleared before the action so the timeout fires once. The early return
                // skips the command cache tick and the Broken check for this call, since for both
                // known ids LinkBroken has already run.
                mOvertimeCheck.check = false;
                OnOvertimeHappen();
                return;
            }
        }

        // 心跳客户端指令缓存
        UEC2SCmd.GetCmdCache().Tick(reldeltime);
        
        // LinkBroken closes the link, and Close resets Broken, so each break is handled once.
        if (Broken == true)
        {
            LinkBroken(true);
        }

    }

    #region 数据发送
    /// <summary>
    /// Unless the FUNC_GSCMD_NO_STATE_CHECK switch is on, sending is refused with false outside
    /// State_DataExchgClient. The command's marshaled bytes travel inside a LineData protocol.
    /// </summary>
    public bool SendGameData(UEGSCmd gsCmd)
    {
        if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_GSCMD_NO_STATE_CHECK) && !IsSessionGameState())
            return false;
        
        LineData LD = new LineData();
        LD.command_data = gsCmd.Marshal();
        return SendNetData(LD);
    }

    /// <summary>
    /// Returns false without a NetManager; otherwise returns the client's SendProtocol result.
    /// </summary>
    public bool SendNetData(Protocol protocol)
    {
        if (NetManager == null)
            return false;
        return NetManager.SendProtocol(protocol);
    }
    #endregion
    
    #region 协议处理
    /// <summary>
    /// Locked so an enqueue cannot interleave with a drain in ProcessProtocols or a clear in
    /// CleanUnHandledProtocols.
    /// </summary>
    public void AddNewProtocol(Protocol protocol)
    {
        lock (mQueueLocker)
        {
            ProtocolData newProtocol = new ProtocolData();
            newProtocol.protocal = protocol;
            newProtocol.receiveTime = 0;
            mQueNewProtocol.Enqueue(newProtocol);
        }
    }

    /// <summary>
    /// The cast throws InvalidCastException for any protocol that is not an ErrorInfo. Locked
    /// account, multiple login and no available line go through LinkBroken(true), which may
    /// reconnect; every other code closes the link and offers only a return to login.
    /// </summary>
    public void OnPrtcErrorInfo(Protocol protocol)
    {
        ErrorInfo errorInfo = (ErrorInfo)protocol;
        UELogMan.LogError("error code: " + (NET_ERROR)errorInfo.errcode + "(" + errorInfo.errcode + ")", LoggerFile.LF_DEFAULT);
        UELogMan.LogError("error des: " + errorInfo.info, LoggerFile.LF_DEFAULT);
        NET_ERROR ret = (NET_ERROR)errorInfo.errcode;
        if (ret == NET_ERROR.ERR_ACCOUNT_LOCKED || ret == NET_ERROR.ERR_MULTI_LOGIN || ret == NET_ERROR.ERR_NO_LINE_AVALIABLE)
        {
            LinkBroken(true);
        }
        else
        {
            Close();
            string message = UEGlobal.GetNetErrorMsg((NET_ERROR)errorInfo.errcode) + UEGlobal.GetString("COMMA") + UEGlobal.GetString("CLICK_BACK_TO_LOGIN");
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK, message, string.Empty, BackToLoginCallback, null, null, null, false, true, false);
        }
    }

    /// <summary>
    /// Returns 0 for null. An instance already registered, found by reference in a linear scan,
    /// gets its existing handle back. Otherwise the counter advances, so handles start at 1 and are
    /// not reused after DeleteRPC. Example: adding P then Q gives 1 and 2, and adding P again gives
    /// 1.
    /// </summary>
    public int AddRPC(Protocol rpcPrtcl)
    {
        if (rpcPrtcl == null)
            return 0;
        Dictionary<int, Protocol>.Enumerator itor = mDictRPC.GetEnumerator();
        while (itor.MoveNext())
        {
            if (itor.Current.Value == rpcPrtcl)
                return itor.Current.Key;
        }

        // 请求记录号自动+1
        mCurRPC++;
        mDictRPC[mCurRPC] = rpcPrtcl;
        return mCurRPC;
    }

    /// <summary>
    /// Null for an unknown or deleted handle.
    /// </summary>
    public Protocol GetRPC(int hRPC)
    {
        Protocol value = null;
        mDictRPC.TryGetValue(hRPC, out value);
        return value;
    }

    /// <summary>
    /// An unknown handle is a no-op.
    /// </summary>
    public void DeleteRPC(int hRPC)
    {
        mDictRPC.Remove(hRPC);
    }

    /// <summary>
    /// False when there is no client or no session object.
    /// </summary>
    public bool IsSessionGameState()
    {
        if (NetManager != null && NetManager.session != null)
        {
            return NetManager.session.GetCurState() == StateDef.State_DataExchgClient;
        }
        return false;
    }

    /// <summary>
    /// False when no server has been chosen or the server list manager is missing; otherwise the
    /// manager decides from the current server's OrigClusterId.
    /// </summary>
    public bool IsCrossingServer()
    {
        if (curSever == null)
            return false;

        UEServerMan smMan = UEGlobal.GetServerListMan();
        if (smMan == null)
            return false;

        // 在非原服
        return smMan.IsCrossServer(curSever.OrigClusterId);
    }
    #endregion

    /// <summary>
    /// Non-generic queues, hence the as casts back to ProtocolData when dequeuing.
    /// </summary>
    private Queue mQueNewProtocol = new Queue();
    private Queue mQueDelayProtocol = new Queue();
    private ProtocolHandler mPrtclHander = new ProtocolHandler();
    /// <summary>
    /// Guards both protocol queues; the connection flags are not covered by it.
    /// </summary>
    private object mQueueLocker = new object();
    
    /// <summary>
    /// Pending RPC protocols by handle, filled by AddRPC.
    /// </summary>
    private Dictionary<int, Protocol> mDictRPC = new Dictionary<int, Protocol>();
    /// <summary>
    /// Last handle issued.
    /// </summary>
    private int mCurRPC = 0;

    /// <summary>
    /// A single countdown, so starting a new one replaces whichever was running.
    /// </summary>
    private OvertimeCheck mOvertimeCheck = new OvertimeCheck();
    /// <summary>
    /// Set by DELSESSION and by the challenge timeout, and cleared by each connect thread before it
    /// connects; it ends the wait loop.
    /// </summary>
    private bool mExitConnect = false;
    private UECounter mCntReconnectWait = null;
}
