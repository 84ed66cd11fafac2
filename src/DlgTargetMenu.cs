/*
 * Popup of actions on one selected player: observe, friend invite or message, league and team
 * invite, deselect, hug, mail and engagement. SetPlayer must be called after opening, as DlgTarget
 * does. It stores the id and name that every handler uses and picks the friend invite or friend
 * message button. Tick re-evaluates the engagement button each time it runs. Most actions send a
 * request or open another dialog and then hide the menu. Several are refused on the central server
 * with a notice.
 */
using System;
using System.Text;
using UnityEngine;


public class DlgTargetMenu : DlgPanel
{
    public DlgButton _observeBtn;
    public DlgButton _friendInviteBtn;
    public DlgButton _friendMsgBtn;
    public DlgButton _leagueInviteBtn;
    public DlgButton _teamInviteBtn;
    public DlgButton _unSelectBtn;
    public DlgButton _hugBtn;
    public DlgButton _mailBtn;
    public DlgButton _engagedBtn;

    long mPlayerID;
    string mPlayerName;

    /// <summary>
    /// The first seven buttons are wired unconditionally; the engagement and mail buttons are
    /// optional.
    /// </summary>
    override public void OnInit()
    {
        base.OnInit();
        _observeBtn.SetOnClickCallback(OnObserverClick);
        _friendInviteBtn.SetOnClickCallback(OnFriendInviteClick);
        _friendMsgBtn.SetOnClickCallback(OnFriendMsgClick);
        _leagueInviteBtn.SetOnClickCallback(OnLeagueInviteClick);
        _teamInviteBtn.SetOnClickCallback(OnTeamInviteClick);
        _unSelectBtn.SetOnClickCallback(OnUnselectClick);
        _hugBtn.SetOnClickCallback(OnHugClick);

        if (_engagedBtn != null)
        {
            _engagedBtn.SetOnClickCallback(OnEngagedClick);
        }

        if (_mailBtn != null)
        {
            _mailBtn.SetOnClickCallback(MailBtnOnClick);
        }
    }

    protected override void Tick()
    {
        base.Tick();

        // Re-checked on every tick, so the engagement button follows marriage state while the menu
        // stays open.
        UEHostMarry hostMarry = UEGlobal.GetHostMerry();
        if (_engagedBtn != null && hostMarry != null)
        {
            _engagedBtn.Show(hostMarry.CanShowEngaged(mPlayerID, false));
        }
    }

    void MailBtnOnClick()
    {
        DlgMailEdit mailEdit = UEGlobal.GetUIMan().OpenDialog<DlgMailEdit>();
        if (mailEdit != null)
        {
            mailEdit.SetReceiver(mPlayerID,mPlayerName);
        }

        this.Hide();
    }

    /// <summary>
    /// The name is looked up once here. Without a friend manager, the player is treated as not a
    /// friend and the invite button is shown.
    /// </summary>
    public void SetPlayer(long playerID)
    {
        mPlayerID = playerID;
        mPlayerName = UEGlobal.GetPlayerName(playerID, false);
        UEFriendMan.FRIEND friend = null;
        if (UEGlobal.GetFriendMan() != null)
        {
            friend = UEGlobal.GetFriendMan().GetFriendByID(mPlayerID);
        }
        if (friend != null)
        {
            _friendInviteBtn.Show(false);
            _friendMsgBtn.Show(true);
        }
        else
        {
            _friendInviteBtn.Show(true);
            _friendMsgBtn.Show(false);
        }
    }

    /// <summary>
    /// Records the player on UEObserveMan before requesting that player's equipment detail.
    /// </summary>
    void OnObserverClick()
    {
        Hide();
        UEObserveMan.Get().Name = mPlayerName;
        UEObserveMan.Get().ObservePlayerId = mPlayerID;
        UEC2SCmd.CmdPlayerEquipDetail(mPlayerID);
    }

    void OnFriendInviteClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"));
            return;
        }

        UEC2SDlv.AddFriend(mPlayerID);
        Hide();
    }

    void OnFriendMsgClick()
    {
        DlgChatMain.ChatWithFriend(mPlayerID);
        Hide();
    }

    /// <summary>
    /// The host must be in a league (non-null, id non-zero). If the player info cache is missing,
    /// nothing is sent and the menu stays open. A player whose cached leagueID is positive gets the
    /// already-in-league notice instead of an invite.
    /// </summary>
    void OnLeagueInviteClick()
    {
        UELeague league = UEGlobal.GetHostLeague();
        if (league == null || league.GetId() == 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("LEAGUE_NO_LEAGUE"));
        }
        else
        {
            // 由于战盟功能依赖战盟服务器, 这里必须先检查玩家战盟ID缓存
            if (UEGlobal.GetPlayerInfoCache() != null)
            {
                UEPlayerInfo playerInfo = UEGlobal.GetPlayerInfoCache().GetPlayerInfo(mPlayerID);
                string playerName = UEGlobal.GetPlayerInfoCache().GetPlayerName(mPlayerID, false);
                if (playerInfo != null && playerInfo.leagueID > 0)
                {
                    string chatMsg = String.Format(UEGlobal.GetString("LEAGUE_ALREADY_IN"), playerName);
                    UEGlobal.ShowNotify(chatMsg);
                    return;
                }
                if (UEGlobal.GetLeagueMan() != null)
                {
                    UEGlobal.GetLeagueMan().RequestLeagueInvite(mPlayerID);
                }
                Hide();
            }
        }
    }

    void OnTeamInviteClick()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"));
            return;
        }

        UEC2SDlv.TeamInvite(mPlayerID);
        Hide();
    }

    void OnUnselectClick()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            hostPlayer.UNSelectTarget();
        }
        Hide();
    }

    /// <summary>
    /// Checks the host first, then the target, in a fixed order. The first failing check shows its
    /// notice and returns, leaving the menu open. A missing host or target returns silently. Both
    /// sides must be at least level 28, and the target must be within 5.0 horizontally. The host is
    /// checked with PrepareFighting and the target with Fighting.
    /// </summary>
    void OnHugClick()
    {
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return;
        }

        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"));
            return;
        }

        if (hostPlayer.Level < 28)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_LOWLEVEL"));
            return;
        }

        if (hostPlayer.IsDead())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_DEAD"));
            return;
        }

        if (hostPlayer.IsPathMoving())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_PATHMOVING"));
            return;
        }

        if (hostPlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG
            || hostPlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_HUGGING"));
            return;
        }

        if (hostPlayer.PrepareFighting)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_FIGHING"));
            return;
        }

        if (hostPlayer.ChangedShapeConf != null
            && hostPlayer.ChangedShapeConf.transform_type != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_SELF_CHANGING"));
            return;
        }

        UEPlayer elsePlayer = UEGlobal.GetElsePlayer(mPlayerID);
        if (elsePlayer == null)
        {
            return;
        }

        if (elsePlayer.Level < 28)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_LOWLEVEL"));
            return;
        }

        if (elsePlayer.IsDead())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_DEAD"));
            return;
        }

        if (elsePlayer.IsPathMoving())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_PATHMOVING"));
            return;
        }

        if (elsePlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUG
            || elsePlayer.BindMode == UEPlayerDef.BIND_MODE.BIND_HUGGED)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_HUGGING"));
            return;
        }

        if (elsePlayer.Fighting)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_FIGHING"));
            return;
        }

        if (elsePlayer.ChangedShapeConf != null
            && elsePlayer.ChangedShapeConf.transform_type != 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TARGET_CHANGING"));
            return;
        }

        if (elsePlayer.DistToHostH > 5.0f)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("HUG_CANNOT_TOO_FAR"));
            return;
        }

        // On success the invite is sent, and the same formatted message goes to both the notice
        // and the system chat channel before the menu hides.
        UEC2SCmd.CmdBindPlayerInvite(mPlayerID);
        string content = String.Format(UEGlobal.GetString("HUG_REQUEST_SEND"), UEGlobal.GetPlayerName(mPlayerID, true));
        UEGlobal.ShowNotify(content);
        UEGlobal.AddChatMessage(content, UENetDef.ChatChannel.SYSTEM, -1, null, 0, 0, null);

        Hide();
    }

    /// <summary>
    /// Opens the engagement dialog only when a marriage manager exists and allows both the
    /// operation and this player. The menu is not hidden here.
    /// </summary>
    void OnEngagedClick()
    {
        UEHostMarry hostMarry = UEGlobal.GetHostMerry();
        if (hostMarry != null && !hostMarry.CanDoMarryOp())
        {
            return;
        }

        if (hostMarry != null && hostMarry.CanShowEngaged(mPlayerID))
        {
            DlgMarryEngaged engaged = UEGlobal.GetUIMan().OpenDialog<DlgMarryEngaged>();
            if (engaged != null)
            {
                engaged.SetInfo(true, mPlayerID, 0);
            }
        }
        
    }
}
