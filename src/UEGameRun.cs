/*
 * Owns one play session's objects (world, host player, host user and the input, camera, dialog and
 * message managers) and drives their lifecycle. Tick runs the message manager first, then the
 * world and host player once the world has loaded, then camera, host user, dialogs and keyboard.
 * JumpToInstance releases the current world, clears camera, robot, dialog and voice state and
 * builds a new world. OnLoadingFinished then creates the host player or rebinds the existing one.
 * Posted messages are queued in the message manager, and ProcessMessage routes them by id with the
 * host player as fallback.
 */
using UnityEngine;
using System.Collections.Generic;
using LANRAREL;

public class UEGameRun
{ 
    private UEKeybordInput KeyboardInput = new UEKeybordInput();
	public Dictionary<int, LANRAREL.Rpcdata.MapOwnerLeague> MapIDLeagugeOccupationID = new Dictionary<int, LANRAREL.Rpcdata.MapOwnerLeague>(); 
    public UEGameRun()
    {
        this.InputHandler = new UEInputHandlers();
        this.CamCtrlMan = new UECamCtrlMan();
        this.DialogMan = new UEDialogMan();
        this.MessageMan = new UEMessageManager(this);
    }

    public LANRAREL.Rpcdata.NetRoleInfo SelRoleInfo { get; set; }
    public UEHostPlayer HostPlayer { get; set; }
    public UEMessageManager MessageMan { get; set; }
    public UEInputHandlers InputHandler { get; set; }
    public UEHostUser HostUser { get; set; }
    public UECamCtrlMan CamCtrlMan { get; set; }
    public bool ShowLoadingDlg { get; set; }
    public UEWorld GameWorld { get; set; }
    public DlgConsole ConsoleUI { get; private set; }
    public UEDialogMan DialogMan { get; private set; }

    public bool Init()
    {
        this.InputHandler.Register();
        return true;
    }

    /// <summary>
    /// Ends game state before login state, unregisters input, then drops the world with resetdata
    /// false.
    /// </summary>
    public void Release()
    {
        this.OnEndGameState();
        this.OnEndLoginState();
        this.InputHandler.UnRegister();

        this.ReleaseGameWorld(0, false);
    }

    public void Tick(uint deltime)
    {
        if (this.MessageMan != null)
        {
            this.MessageMan.Tick(deltime);
        }

        this.TickGameWorld(deltime);

        if (this.CamCtrlMan != null)
        {
            this.CamCtrlMan.Tick(deltime);
        }
        
        if (this.HostUser != null)
        {
            this.HostUser.Tick(deltime);
        }

        if (this.DialogMan != null)
        {
            this.DialogMan.Tick(deltime);
        }

		if (this.KeyboardInput != null)
		{
			KeyboardInput.Tick(deltime);
		}
    }

    public void OnEndLoginState()
    {
        UELogin.Get().OnEndLoginState();
    }

    public void OnEndGameState(UEMainFrame.LOGOUT_TYPE type = UEMainFrame.LOGOUT_TYPE.NONE)
    {
        // Restores default game configs first, then releases and nulls the host player and host
        // user so CreateHostPlayer builds fresh ones next session.
        UEGlobal.GetConfig().DefaultGameConfigs();

        if (this.HostPlayer != null)
        {
            this.HostPlayer.Release();
            this.HostPlayer = null;
        }

        if (this.HostUser != null)
        {
            this.HostUser.Release();
            this.HostUser = null;
        }

        // Effect and precache cleanup runs only while a world still exists.
        if (this.GameWorld != null)
        {
            this.ReleaseEffectMan(type);
        }
    }

    public bool JumpToInstance(int instid)
    {
        // Re-entering the current instance skips reloading, unless the load is a line change,
        // which forces a full rebuild even for the same id; the host player is told via
        // OnJumpToInst(false).
        if (this.GameWorld != null && this.GameWorld.InstanceID == instid && this.HostPlayer != null
			&& UEGlobal.GetGame().LoadType != UEGame.LOADING_TYPE.CHANGE_LINE)
        {
            this.HostPlayer.OnJumpToInst(false);
            return true;
        }

        bool bsameresdir = false;
        this.ShowLoadingDlg = true;

        if (this.GameWorld != null)
        {
            UEInstance conf           = UEGlobal.GetInsanceConf();
            InstanceInfo tarinstinfo  = conf != null ? conf.GetInstanceInfo(instid) : null;

            // Two instances sharing a resource path count as the same resource directory; the flag
            // goes both to the old world's release and to the new world's load. Without a current
            // world it stays false.
            if (tarinstinfo != null && this.GameWorld.InstInfo != null && string.Equals(tarinstinfo.Path, this.GameWorld.InstInfo.Path))
            {
                bsameresdir = true;
            }

            if (bsameresdir)
            {
                // The loading dialog is suppressed for same-path jumps when either instance is
                // marked NoLoading or the client is reconnecting; a jump between two instances on
                // one path whose target has NoLoading opens no loading dialog.
                bool condition = (this.GameWorld.InstInfo.NoLoading || tarinstinfo.NoLoading);
                condition     |= UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.RECONNECT;

                if (condition)
                {
                    this.ShowLoadingDlg = false;
                }
            }

            this.ReleaseGameWorld(instid, bsameresdir);
            UEHeadDlgManPool.GetInstance().OnLoadNewLevel();
        }

        // Cleanup runs after the old world is gone and before the new one is created; the host
        // player survives the jump and is notified with OnJumpToInst(true).
        this.DoCleanJob();
        if (this.HostPlayer != null)
        {
            this.HostPlayer.OnJumpToInst(true);
        }

        if (this.CreateGameWorld(instid, bsameresdir, this.ShowLoadingDlg) == false)
        {
            BelraVex.UELogMan.LogError("JumpToInstance error, instanceId = " + instid, BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }

        return true;
    }

    private void DoCleanJob()
    {
        UEMainFrame.Get().ResetEasyTouch();

        if (UEGlobal.GetCamCtrlMan() != null)
        {
            UEGlobal.GetCamCtrlMan().OnJumpToInstance();
        }

        UERobot rb = UEGlobal.GetRobot();
        if (rb != null)
        {
            rb.SetRun(false, UERobot.RobotSourceType.SOURCE_MANNUAL);
        }

        // Every dialog is closed except those listed as kept across loads for the host player's
        // level.
        UEGlobal.GetUIMan().CloseAllDialogBut(UIDataUtil.GetDlgsSavedOnLoad(UEGlobal.GetHostPlayerLevel()));
        if (UEGlobal.GetGameRun() != null && UEGlobal.GetGameRun().DialogMan != null)
        {
            UEGlobal.GetGameRun().DialogMan.OnJumpToInstance();
        }

        UEGlobal.StopRecordVoice();
    }

    private void ReleaseEffectMan(UEMainFrame.LOGOUT_TYPE type)
    {
        // The effect manager is released only when logging out to role selection or back to login;
        // the game precache is released for every logout type.
        if (type == UEMainFrame.LOGOUT_TYPE.RESELROLE || type == UEMainFrame.LOGOUT_TYPE.BACKLOGIN)
        {
            BelraVex.BelraVexRoot.EffectMan.Release();
        }

        UEPreCacheMan.ReleaseGamePreCache();
    }

    private void ReleaseGameWorld(int instid, bool resetdata)
    {
        if (this.GameWorld != null)
        {
            this.GameWorld.Release(resetdata);
            this.GameWorld = null;
        }
    }

    private bool CreateGameWorld(int instid, bool resetdata, bool showloadingdlg)
    {
        // The loading dialog is opened before the world object exists, so it is already up during
        // Init and LoadWorld.
        if (showloadingdlg)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgLoading>(false);
        }

        this.GameWorld = new UEWorld(UEWorld.WorldType.Scene, this);
        if (this.GameWorld.Init(instid) == false)
        {
            BelraVex.UELogMan.LogError("init world error!", BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }

        if (this.GameWorld.LoadWorld(resetdata) == false)
        {
            BelraVex.UELogMan.LogError("load world res error!", BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Builds a message and queues it; returns true whether or not a message manager exists to take
    /// it.
    /// </summary>
    public bool PostMessage(int id, int subID = 0, int p1 = 0, int p2 = 0, int p3 = 0, int p4 = 0)
    {
        UEMsg msg = new UEMsg();
        msg.id = id;
        msg.subID = subID;
        msg.param1 = p1;
        msg.param2 = p2;
        msg.param3 = p3;
        msg.param4 = p4;

		if (this.MessageMan != null)
        {
            this.MessageMan.AddMessage(msg);
        }

        return true;
    }

    public bool ProcessMessage(UEMsg msg)
    {
        bool bProcessed = false;

        switch (msg.id)
        {
            // Opening the console leaves the message unprocessed, so the host player also receives
            // it.
            case UEMsgType.MSG_ONPENCONSOLE:
                if (UEPlatform.Platform.UseDebugSet)
                {
                    UEGlobal.GetUIMan().OpenDialog<DlgConsole>(false);
                }
                break;
            // Exit and server-time messages are marked handled here, which keeps them from
            // reaching the host player.
            case UEMsgType.MSG_EXITGAME:
                bProcessed = true;
                break;
            case UEMsgType.MSG_SERVERTIME:
                bProcessed = true;
                break;
            case UEMsgType.MSG_CAM_ZOOMING:// UITouchPad
            case UEMsgType.MSG_CAM_QUICKRECOVER:// UITouchPad
            case UEMsgType.MSG_CAM_PUSH:// UITouchPad
                if (this.CamCtrlMan != null)
                {
                    bProcessed = this.CamCtrlMan.ProcessMessage(msg);
                }

                break;
            case UEMsgType.MSG_CAM_ROTATE:// Touch- Release
                // Rotation goes to the login screen while in the GAMELOGIN state and to the camera
                // otherwise.
                if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMELOGIN)
                {
                    bProcessed = UELogin.Get().ProcessMessage(msg);
                }
                else if (this.CamCtrlMan != null)
                {
                    bProcessed = this.CamCtrlMan.ProcessMessage(msg);              
                }

                break;      
        }

        // Any message not handled above, including unknown ids, is offered to the host player if
        // one exists.
        if (bProcessed == false)
        {
            if (this.HostPlayer != null)
            {
                bProcessed = this.HostPlayer.ProcessMessage(msg);
            }
        }

        return bProcessed;
    }

    private bool CreateHostPlayer()
    {
        if (this.HostUser == null)
        {
            this.HostUser = new UEHostUser();
            this.HostUser.Init();
        }
        else if (this.HostUser.AutoMoveAgent != null)  // if jump inst is same as map id, it must notify agent to goto newrun.
        {
            this.HostUser.AutoMoveAgent.FinishedOnLoadWorld();
        }

        // An existing host player is kept across instance jumps and only has its player manager
        // rebound; a new one takes the world's player manager and the session's character id.
        if (this.HostPlayer != null)
        {
            this.HostPlayer.PlayerMan = UEGlobal.GetPlayerMan();	// 登陆的时候往这里set过
        }
        else
        {
            UEPlayerMan pPlayerMan = this.GameWorld.GetPlayerMan();
            this.HostPlayer = new UEHostPlayer(pPlayerMan);

			this.HostPlayer.CID = UEGlobal.GetSession().CharacterID;
        }
       
        return true;
    }

    private bool TickGameWorld(uint deltime)
    {
        // Nothing here ticks until the world reports loaded, so the host player is idle during
        // loading.
        if (this.GameWorld == null || this.GameWorld.WorldLoaded == false)
        {
            return true;
        }

        if (this.HostPlayer != null)
        {
            this.HostPlayer.Tick(deltime);
        }

        this.GameWorld.Tick(deltime);

        return true;
    }

    public bool OnLoadingFinished()
    {
        if (this.CreateHostPlayer() == false)
        {
            BelraVex.UELogMan.LogError("Failed to create hostplayer!", BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }

        // Only after first initialisation: a visible loading dialog is scheduled to close through
        // DelayClose, otherwise the host player enters the world right away.
        if (this.HostPlayer.mFirstInited == true)
        {
            DlgLoading dlg = UEGlobal.GetUIMan().GetDialog<DlgLoading>();
            if (dlg != null && dlg.IsShow())
            {
                dlg.DelayClose(1f);
            }
            else if (this.HostPlayer != null)
            {
                this.HostPlayer.OnEnterWorld();
            }
        }

        return true;
    }

    public void OnCmdHstGoto(UEGSS2CNotifyHostPos cmd)
    {
        if (this.HostPlayer == null)
        {
            return;
        }

        if (this.JumpToInstance(cmd.inst_id) == false)
        {
            BelraVex.UELogMan.LogError("UEGameRun.OnCmdHstGoto failed to jump to inst: " + cmd.inst_id, BelraVex.LoggerFile.LF_DEFAULT);
            return;
        }

		// The load type is set after JumpToInstance returns, so the line-change check inside that
		// call sees the previous load type.
		UEGlobal.GetGame().LoadType = UEGame.LOADING_TYPE.HOST_GOTO;

		// Position and the decompressed horizontal direction are applied after the jump, to the
		// same host player object.
		Vector3 dir = BelraVex.UEMathUtil.DecompressDirH(cmd.dir);
		this.HostPlayer.OnResetHostPosDir(cmd.pos, dir);

        BelraVex.UELogMan.LogError("hostgoto pos=" + cmd.pos + " reason=" + cmd.reason, BelraVex.LoggerFile.LF_DEFAULT);
    }
}
