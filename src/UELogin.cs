/*
 * Singleton that runs the client's pre-game login flow. It tracks the current screen state, the
 * account's role list, the selected role, and the 3D demo characters shown on the role-select and
 * role-create screens. SetLoginState switches dialogs and the login camera for each state, and
 * Tick drives server-list polling and demo animation. Demo characters are created on demand,
 * parented under one persistent root object, and released by OnEndLoginState. Init must load the
 * role config before the LOGIN, SELECT or CREATE states or WatchCreateDemo are used, because those
 * paths call into the config directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANRAREL;
using LANRAREL.Rpcdata;

public class UELogin
{
    /// <summary>
    /// Screen states accepted by SetLoginState and stored in CurState; Tick polls the server list
    /// only in SELSERVER and LOGIN.
    /// </summary>
    public class LoginState
    {
        public const int NONE = 0;
        public const int NOTICE = 1;
        public const int SELSERVER = 2;
        public const int LOGIN = 3;
        public const int CREATE = 4;
        public const int SELECT = 5;
    }
    /// <summary>
    /// Bit flags that can be combined in a role's status. IsStatusNormal is true if DEFAULT or
    /// NEWRETURN is set, even alongside other bits: 17 (DEFAULT and NEWRETURN) and 3 (DEFAULT and
    /// DELETING) both count as normal, while 2 (DELETING alone) does not.
    /// </summary>
    public class RoleStatus
    {
        public const int DEFAULT = 1;
        public const int DELETING = 2;
        public const int DELETED = 4;
        public const int BACKED = 8;
        public const int NEWRETURN = 16;
        public const int FROZEN = 32;
        public static bool IsStatusNormal(int status)
        {
            return (status & DEFAULT) != 0 || (status & NEWRETURN) != 0;
        }

        public static bool IsStatusDeleting(int status)
        {
            return (status & DELETING) != 0;
        }
    }

    /// <summary>
    /// Number of select-screen demo slots; role positions at or beyond this are ignored by
    /// DeleteRole, UndoDeleteRole and OnSelectDemoPlayer.
    /// </summary>
    public const int ROLE_NUM_MAX = 3;
    private List<NetRoleInfo> mSelectRoleInfos = new List<NetRoleInfo>(); // 玩家角色列表
    /// <summary>
    /// Role to highlight on the select screen; -1 means none, and GetValideRole supplies a
    /// replacement when the selected role is deleted.
    /// </summary>
    private long mSelectedRoleID;
    private UEDemoPlayer[] mArraySelectDemos = new UEDemoPlayer[ROLE_NUM_MAX];
    private UEDemoPlayer[,] mArrayCreateDemos = new UEDemoPlayer[6, 2]; // 职业(6)、性别(2)

    private static UELogin mInstance;

    /// <summary>
    /// Slot of the currently shown select demo, -1 when none; SetSelPlayerDir does nothing outside
    /// 0 to ROLE_NUM_MAX-1.
    /// </summary>
    private int mCurSelIndex = -1;
    /// <summary>
    /// Yaw in degrees applied to the selected demo, kept within 0 to 360 by OnMsgRotate.
    /// </summary>
    private float mPlayerYaw;

    private UELoginRoleConf mLoginConf;

    public LANRAREL.Common.Octets osKey = new LANRAREL.Common.Octets();
    public LANRAREL.Common.Octets isKey = new LANRAREL.Common.Octets();

    public UELoginRoleConf LoginConf
    {
        get { return mLoginConf; }
    }

    public UENoticeMan NoticeMan { get; private set; }      // 公告管理

    public UEServerMan ServerListMan { get; private set; }  // 服务器列表管理

    public UELoginNoticeMan LoginNoticeMan { get; private set; } // 登陆界面公告管理

    // 登陆状态
    public int CurState { get; private set; }

    GameObject ManObj { get; set; }

    private UELogin()
    {
        // Restores the last selected role from PlayerPrefs. A stored value that fails to parse
        // leaves the ID at 0, because TryParse writes 0 on failure.
        string selectRoleIdStr = PlayerPrefs.GetString("selectedRoleId", "-1");
        Int64.TryParse(selectRoleIdStr, out mSelectedRoleID);
        ServerListMan = new UEServerMan();
        NoticeMan = new UENoticeMan();
        LoginNoticeMan = new UELoginNoticeMan();
    }

    public static UELogin Get()
    {
        if(mInstance == null)
        {
            mInstance = new UELogin();
        }
        return mInstance;
    }

    public void SetOriginalLinesInfo(LineList lineList)
    {

    }

    /// <summary>
    /// 展示人物角色demo
    /// </summary>
    /// <param name="prof">职业</param>
    /// <param name="gender">性别</param>
    public void ShowCreateDemoPlayer(int prof, int gender)
    {
        // Only the cell matching both profession and gender becomes visible and all others are
        // hidden; out-of-range arguments such as (-1, -1) hide every create demo.
        for (int i = 0; i < 6; ++i)
        {
            for (int j = 0; j < 2; ++j )
            {
                bool show = (prof == i && gender == j);
                UEDemoPlayer demoPlayer = mArrayCreateDemos[i, j];
                if(demoPlayer != null)
                {
                    demoPlayer.Visible = show;
                }
            }
        }
    }

    public void ShowSelectDemoPlayers(bool show)
    {
        for(int i = 0; i < ROLE_NUM_MAX; ++i)
        {
            UEDemoPlayer demoPlayer = mArraySelectDemos[i];
            if(demoPlayer != null)
            {
                demoPlayer.Visible = show;
            }
        }
    }

    // 返回指定职业，指定性别的 demo 角色对象, 等待创建界面使用
    // 釆用延迟加载
    private UEDemoPlayer GetRoleCreatePlayer(int prof, int gender)
    {
        // Cached per profession and gender, so each demo is built at most once until
        // OnEndLoginState releases it. prof must be 0 to 5 and gender 0 to 1, since the array
        // index is unchecked.
        if (mArrayCreateDemos[prof, gender] != null)
        {
            return mArrayCreateDemos[prof, gender];
        }

        if (mLoginConf == null)
        {
            return null;
        }

        // A missing config entry returns null without caching anything, so a later call tries
        // again.
        var createInfo = mLoginConf.GetCreateRoleInfo(prof, gender);
        if(createInfo != null)
        {
            // 创建demo角色对象
            DemoPlayerInfo demoinfo = new DemoPlayerInfo();
            demoinfo.profession = createInfo.prof;
            demoinfo.gender = createInfo.gender;
            demoinfo.skinId = createInfo.skin;
            demoinfo.weaponId = createInfo.weapon;
            demoinfo.createrole = true;

            UEDemoPlayer demoPlay = new UEDemoPlayer(null);
            demoPlay.Init(demoinfo, true);
            demoPlay.SetPos(createInfo.pos);
            demoPlay.SetDir(createInfo.dir);
            // Parents the demo under the shared root so OnEndLoginState can destroy it along with
            // the other children.
            SetChild(demoPlay);
            mArrayCreateDemos[prof, gender] = demoPlay;

            return mArrayCreateDemos[prof, gender];
        }

        return null;
    }

    /// <summary>
    /// 设置登陆状态 
    ///0 none 
    ///1 公告界面 
    ///2 选服务器界面 
    ///3 登陆界面 
    ///4 创建角色界面 
    ///5 选择角色界面
    /// </summary>
    public int SetLoginState(int state)
    {
        // Always returns 0. CurState is updated first even for unknown states, which do nothing
        // else. Every handled state switches the UI to the Login stage before changing dialogs.
        CurState = state;
        UECamCtrlMan camMan = UEGlobal.GetCamCtrlMan();
        // A missing camera manager or a non-login camera controller yields null, and the camera
        // placement steps below are then skipped.
        UELoginCamCtrl loginCtrl = camMan != null ? camMan.GetCurCtrlAsLogin() : null;
        
        switch (state)
        {
            case LoginState.NOTICE:
                UEGlobal.GetUIMan().ChangeStage(UIStage.UIStageType.Login);
                LoginNoticeMan.StartLoadLoginNotice();
                NoticeMan.StartLoadNotice();
                break;
            case LoginState.SELSERVER:
                UEGlobal.GetUIMan().ChangeStage(UIStage.UIStageType.Login);
                UEGlobal.GetUIMan().CloseDialog<DlgNotice>();

                ServerListMan.StartLoadServerList();
                break;
            case LoginState.LOGIN:
                UEGlobal.GetUIMan().ChangeStage(UIStage.UIStageType.Login);

                UEGlobal.GetUIMan().CloseDialog<DlgSelectRole>();
                UEGlobal.GetUIMan().CloseDialog<DlgCreateRole>();
                DlgLogin login_dlg = UEGlobal.GetUIMan().OpenDialog<DlgLogin>(false);
                if (null != login_dlg)
                {
                    login_dlg.EnableLoginOp(true);
                }
                // Returning to login releases the select demos rather than just hiding them, so
                // OnSelectDemoPlayer rebuilds them for the next role list.
                for (int i = 0; i < ROLE_NUM_MAX; ++i)
                {
                    if (mArraySelectDemos[i] != null)
                    {
                        mArraySelectDemos[i].Release();
                        mArraySelectDemos[i] = null;
                    }
                }
                if(loginCtrl != null && mLoginConf.GetSelectRoleInfo() != null)
                {
                    loginCtrl.FixPosDir(
                        mLoginConf.GetSelectRoleInfo().camPos,
                        mLoginConf.GetSelectRoleInfo().camDir);
                }
                
                for(int i = 0; i < ROLE_NUM_MAX; ++i)
                {
                    if (mArraySelectDemos[i] != null)
                    {
                        mArraySelectDemos[i].Visible = false;
                    }
                }
                break;
            case LoginState.SELECT:
                UEGlobal.GetUIMan().ChangeStage(UIStage.UIStageType.Login);

                UEGlobal.GetUIMan().CloseDialog<DlgLogin>();
                UEGlobal.GetUIMan().CloseDialog<DlgCreateRole>();
                // (-1, -1) matches no cell, so this hides every create demo.
                ShowCreateDemoPlayer(-1, -1);
                DlgSelectRole select_dlg = UEGlobal.GetUIMan().OpenDialog<DlgSelectRole>(false);
                if(select_dlg != null)
                {
                    select_dlg.UpdateView();
                    // Preselects the remembered role after the list view has been refreshed.
                    select_dlg.SelectRole(mSelectedRoleID);
                }
                if(loginCtrl != null && mLoginConf.GetSelectRoleInfo() != null)
                {
                    loginCtrl.FixPosDir(
                        mLoginConf.GetSelectRoleInfo().camPos,
                        mLoginConf.GetSelectRoleInfo().camDir);
                }
                break;
            case LoginState.CREATE:
                UEGlobal.GetUIMan().ChangeStage(UIStage.UIStageType.Login);

                UEGlobal.GetUIMan().CloseDialog<DlgLogin>();
                UEGlobal.GetUIMan().CloseDialog<DlgSelectRole>();
                UEGlobal.GetUIMan().OpenDialog<DlgCreateRole>(false);
                for (int i = 0; i < ROLE_NUM_MAX; ++i)
                {
                    if (mArraySelectDemos[i] != null)
                    {
                        mArraySelectDemos[i].Visible = false;
                    }
                }
                ShowSelectDemoPlayers(false);
                // The create screen opens focused on profession 1, gender 0.
                WatchCreateDemo(1, 0);
                break;
            default:
                break;
        }
        return 0;
    }

    public void WatchCreateDemo(int prof, int gender)
    {
        UELoginCamCtrl loginCtrl = UEGlobal.GetCamCtrlMan() != null ? UEGlobal.GetCamCtrlMan().GetCurCtrlAsLogin() : null;
        UELoginRoleConf.CreateRoleInfo createInfo = mLoginConf.GetCreateRoleInfo(prof, gender);
        // Does nothing, not even a visibility change, when there is no login camera controller or
        // no create entry for this pair.
        if (loginCtrl != null && createInfo != null)
        {
            UELoginCamCtrl.WatchParam watchParam = new UELoginCamCtrl.WatchParam();
            watchParam.CamPos = createInfo.camPos;
            watchParam.CamDir = createInfo.camDir;
            watchParam.CamAnim = new UECamAnimPlay();
            watchParam.CamAnim.AnimPathName = createInfo.camAnimPath;
            // The camera animation plays relative to the demo, which this call builds on first
            // use.
            watchParam.CamAnim.RelativeObject = GetRoleCreatePlayer(prof, gender);
            loginCtrl.StartWatch(watchParam);

            ShowCreateDemoPlayer(prof, gender);
        }

    }

    // 开始一个登陆等待
    public void StartLoginWait()
    {
        UIManager uiMan = UEGlobal.GetUIMan();
        if (uiMan == null)
        {
            return;
        }

        DlgWaitingForLogin waitDlg = uiMan.OpenDialog<DlgWaitingForLogin>(false);
        if (waitDlg != null)
        {
            waitDlg.SetWaitState(DlgWaitingForLogin.WAIT_STATE.LOGIN_WAIT);
            waitDlg.SetVIPWait(false);
            waitDlg.ChangeDepth(UIDepthType.Top9);
            waitDlg.SetReconnect(false);
        }

        DlgLogin loginDlg = uiMan.GetDialog<DlgLogin>();
        if(loginDlg != null)
        {
            // Login operations stay disabled while waiting; entering the LOGIN state enables them
            // again.
            loginDlg.EnableLoginOp(false);
        }
    }

    // 结束一个登陆等待
    public void EndLoginWait()
    {
        UIManager uiMan = UEGlobal.GetUIMan();
        if (uiMan == null)
        {
            return;
        }

        DlgWaitingForLogin waitDlg = uiMan.GetDialog<DlgWaitingForLogin>();

        // Returns quietly if the wait dialog was never opened or is already hidden.
        if (waitDlg == null || !waitDlg.IsShow())
        {
            return;
        }

        // Leaving the state at LOGIN_WAIT means the next SetLoginQueueInfo sees a non-QUEUE state
        // and calls Reset.
        waitDlg.SetWaitState(DlgWaitingForLogin.WAIT_STATE.LOGIN_WAIT);
        waitDlg.Close();
    }

    // 开始一个重连过程
    public void StartReconnect()
    {
        UIManager uiMan = UEGlobal.GetUIMan();
        if (uiMan == null)
        {
            return;
        }

        DlgWaitingForLogin waitDlg = UEGlobal.GetUIMan().OpenDialog<DlgWaitingForLogin>(false);
        if(waitDlg != null)
        {
            waitDlg.SetWaitState(DlgWaitingForLogin.WAIT_STATE.LOGIN_WAIT);
            waitDlg.SetReconnect(true);
            waitDlg.Reconnect(2000);
        }
    }

    // 更新队列状态
    public void SetLoginQueueInfo(bool vip, int position)
    {
        // 如果连接已关闭，则跳出
        UESession sess = UEGlobal.GetSession();
        if (sess == null || sess.NetManager == null
            || sess.NetManager.linkState == GLinkClient.LinkState.CLOSED)
        {
            return;
        }

        UIManager uiMan = UEGlobal.GetUIMan();
        if (uiMan == null)
        {
            return;
        }

        DlgWaitingForLogin waitDlg = uiMan.GetDialog<DlgWaitingForLogin>();

        if (waitDlg == null)
        {
            waitDlg = uiMan.OpenDialog<DlgWaitingForLogin>(false);
        }
        
        if (waitDlg != null)
        {
            if(!waitDlg.IsShow())
            {
                waitDlg.Show();
            }
            // The first queue update resets the dialog with the VIP flag and starting position;
            // later updates only move the position. Example: calls (false, 120) then (true, 80)
            // reset the dialog at 120 in non-VIP mode, then show 80 and ignore the second VIP
            // flag.
            if(waitDlg.GetWaitState() != DlgWaitingForLogin.WAIT_STATE.QUEUE)
            {
                waitDlg.Reset(vip, position);
                waitDlg.SetWaitState(DlgWaitingForLogin.WAIT_STATE.QUEUE);
                waitDlg.SetCurPosition(position);
            }
            else 
            {
                waitDlg.SetCurPosition(position);
            }
        }
    }

    public void OnEndLoginState()
    {
        NoticeMan.Release();
        LoginNoticeMan.Release();
        ServerListMan.Release();
        for (int i = 0; i < ROLE_NUM_MAX; ++i )
        {
            if(mArraySelectDemos[i] != null)
            {
                mArraySelectDemos[i].Release();
                mArraySelectDemos[i] = null;
            }
        }
        for (int i = 0; i < 6; ++i )
        {
            for(int j = 0; j < 2; ++j)
            {
                if (mArrayCreateDemos[i, j] != null)
                {
                    mArrayCreateDemos[i, j].Release();
                    mArrayCreateDemos[i, j] = null;
                }
            }
        }

        // Destroys the remaining children of the root object; the root itself is kept and reused
        // by SetChild.
        UEMonoTools.DestroyAllChildren(ManObj, true);
    }

    public void AddRole(NetRoleInfo roleinfo, bool rolelist)
    {
        if (roleinfo == null)
        {
            return;
        }
        BelraVex.UELogMan.LogWarning("AddRole" + roleinfo.name, BelraVex.LoggerFile.LF_DEFAULT);
        NetRoleInfo oldrole = null;
        // Roles are matched by id; a duplicate id is ignored and leaves the selection untouched.
        for (var i = 0; i < mSelectRoleInfos.Count; i++)
        {
            if (roleinfo.id == mSelectRoleInfos[i].id)
            {
                oldrole = mSelectRoleInfos[i];
                break;
            }
        }

        if (oldrole != null)
        {
            return;
        }

        mSelectRoleInfos.Add(roleinfo);
        // Only a role added with rolelist false and a normal status becomes the selected role.
        if (!rolelist && RoleStatus.IsStatusNormal(roleinfo.status))
        {
            mSelectedRoleID = roleinfo.id;
        }
    }

    public void Init()
    {
        // Loads the role config once; later calls keep the first instance.
        if(mLoginConf == null)
        {
            mLoginConf = UEXmlConfigMan.GetInstance().GetConfig<UELoginRoleConf>(UEXmlConfigMan.ConfigType.LoginRole);
        }
    }

    public void Tick(uint deltime)
    {
        // 有些相隔比较远的请求机制
        if (CurState == LoginState.SELSERVER || CurState == LoginState.LOGIN)
        {
            ServerListMan.Tick();
        }
        // Demos are ticked whether or not they are visible.
        for(var i = 0; i < mArraySelectDemos.Length; i++)
        {
            UEDemoPlayer demo = mArraySelectDemos[i];
            if (demo != null)
            {
                demo.Tick(deltime);
            }
        }

        // 职业: 0(战士), 1(刺客), 2(烈焰法师), 3(牧师), 4(驯兽师), 5(唤灵师);
        // 性别: 0(男), 1(女);
        for (int prof = 0; prof < 6; ++prof )
        {
            for (int gender = 0; gender < 2; ++gender)
            {
                UEDemoPlayer demo = mArrayCreateDemos[prof, gender];
                if (demo != null)
                {
                    demo.Tick(deltime);
                }
            }
        }
    }

    public void ClearRoleInfo()
    {
        // Only the list is cleared; the selected ID and the demo objects are left as they are.
        mSelectRoleInfos.Clear();
    }

    public void UndoDeleteRole(long roleid)
    {
        int idx = -1;
        for (var i = 0; i < mSelectRoleInfos.Count; i++)
        {
            if (roleid == mSelectRoleInfos[i].id)
            {
                idx = i;
                break;
            }
        }

        // Only a role found within the first ROLE_NUM_MAX entries is restored.
        if (idx >= 0 && idx < ROLE_NUM_MAX)
        {
            if (mSelectRoleInfos[idx] != null)
            {
                // Replaces the whole status with DEFAULT, so flags such as NEWRETURN are dropped.
                mSelectRoleInfos[idx].status = RoleStatus.DEFAULT;
            }
            mSelectedRoleID = roleid;
        }
    }

    public void DeleteRole(long roleid)
    {
        int idx = -1;
        for (var i = 0; i < mSelectRoleInfos.Count; i++)
        {
            if (roleid == mSelectRoleInfos[i].id)
            {
                idx = i;
                break;
            }
        }

        if (idx >= 0 && idx < ROLE_NUM_MAX)
        {
            if (mSelectRoleInfos[idx] != null)
            {
                // The status becomes DELETING alone, so IsStatusNormal is false for it and
                // GetValideRole skips it; delete_time records the server clock.
                mSelectRoleInfos[idx].status = RoleStatus.DELETING;
                mSelectRoleInfos[idx].delete_time = UEGlobal.GetGame().GetServGMTTime();
            }
            if (mSelectedRoleID == roleid)
            {
                // Example: with roles A (normal) and B (selected), deleting B selects A; deleting
                // the only normal role leaves -1.
                mSelectedRoleID = GetValideRole();
            }
        }
    }

    public NetRoleInfo GetRoleInfo(long roleid)
    {
        for (var i = 0; i < mSelectRoleInfos.Count; i++)
        {
            if (roleid == mSelectRoleInfos[i].id)
            {
                return mSelectRoleInfos[i];
            }
        }
        return null;
    }

    public List<NetRoleInfo> GetRoleInfos()
    {
        // Returns the live list, so changes made by callers affect this object.
        return mSelectRoleInfos;
    }

    public long GetValideRole()
    {
        for (var i = 0; i < mSelectRoleInfos.Count; i++)
        {
            // Picks the first normal role in list order, or -1 when none qualifies.
            if (mSelectRoleInfos[i] != null && RoleStatus.IsStatusNormal(mSelectRoleInfos[i].status))
            {
                return mSelectRoleInfos[i].id;
            }
        }

        return -1;
    }

    public void OnSelectDemoPlayer(int idx, DemoPlayerInfo info)
    {
        if(idx < 0 || idx >= ROLE_NUM_MAX 
            || mLoginConf == null || mLoginConf.GetSelectRoleInfo() == null)
        {
            return;
        }
        // Hides all select demos first so that only the chosen slot is visible.
        ShowSelectDemoPlayers(false);
        UEDemoPlayer demoPlayer = mArraySelectDemos[idx];
        if(demoPlayer == null)
        {
            // A slot keeps its first demo; later calls for the same slot reuse it and ignore the
            // new info except for its pid.
            demoPlayer = new UEDemoPlayer(null);
            demoPlayer.Init(info, true);
            demoPlayer.SetPos(mLoginConf.GetSelectRoleInfo().pos);
            SetChild(demoPlayer);
            mArraySelectDemos[idx] = demoPlayer;
        }
        if (demoPlayer != null)
        {
            // The selected ID comes from info.pid, or 0 if info is null, even when the slot demo
            // already existed.
            mSelectedRoleID = info != null ? info.pid : 0;
            mCurSelIndex = idx;
            demoPlayer.Visible = true;
            // Each selection resets the yaw to the configured facing direction, discarding any
            // earlier rotation.
            Quaternion quat= Quaternion.LookRotation(mLoginConf.GetSelectRoleInfo().dir);
            mPlayerYaw = quat.eulerAngles.y;
        }
        SetSelPlayerDir();
    }

    public bool ProcessMessage(UEMsg msg)
    {
        int id = msg.id;
        switch(id)
        {
            case 300:
                OnMsgRotate(msg);
                break;
        }
        // Returns true for every message, handled or not; only id 300 is acted on.
        return true;
    }

    private void OnMsgRotate(UEMsg msg)
    {
        float deltaYaw = msg.param1;
        // The drag is scaled by 0.4, divided by the screen scale, and then wrapped into 0 to 360.
        // Example: yaw 10, delta 50 and scale 1 give 10 - 20 = -10, which wraps to 350.
        mPlayerYaw -= deltaYaw * 0.4f / UEMainFrame.Get().ScreenScale;
        while (mPlayerYaw < 0) mPlayerYaw += 360;
        while (mPlayerYaw > 360) mPlayerYaw -= 360;

        SetSelPlayerDir();
    }

    private void SetSelPlayerDir()
    {
        if (mCurSelIndex < 0 || mCurSelIndex >= ROLE_NUM_MAX)
        {
            return;
        }

        UEDemoPlayer demoPlayer = mArraySelectDemos[mCurSelIndex];
        if (demoPlayer == null)
        {
            return;
        }
        // Rotates the forward vector about the vertical axis by the yaw to get the facing
        // direction.
        Quaternion quat = Quaternion.Euler(new Vector3(0, mPlayerYaw, 0));
        demoPlayer.SetDir(quat * Vector3.forward);
    }

    private void SetChild(UEDemoPlayer demoPlayer)
    {
        // The root is created on first use and survives scene loads, so demos persist across scene
        // changes until they are released.
        if (ManObj == null)
        {
            ManObj = UEMonoTools.NewGameObject("LoginDemoPlayers");
            UnityEngine.Object.DontDestroyOnLoad(ManObj);
        }
        if (demoPlayer != null && ManObj != null)
        {
            demoPlayer.SetParent(ManObj.transform);
        }
    }
}
