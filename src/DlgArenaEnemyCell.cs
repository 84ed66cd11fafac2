/*
 * Renders one opponent card in the offline arena and forwards a challenge click to the owning
 * panel. Init finds its child widgets by path under the card, fills them from an
 * ArenaOffLineParam, and keeps both the param and the callback. On a click, ClickChallengeCallBack
 * checks the bind mode and team-activity registration. It then either calls the callback with the
 * opponent's role id and rank, or asks for confirmation through a message box whose answer arrives
 * in _challenge.
 */
using LANRAREL;
using LANRAREL.Rpcdata;
using System;
using UnityEngine;

public class DlgArenaEnemyCell : DlgGridCell
{
    public UILabel _rank;
    public UILabel _name;
    public UILabel _leagueName;
    public UISprite _prof;
    public UILabel _lv;
    public UILabel _fightPower;
    public UISprite _icon;
    public DlgButton _challengeBtn;
    public UILabel _rewardLabel;

    private Action<long, int> _challengeCallBack;
    private DlgArenaOffLine.ArenaOffLineParam _data;

    public void Init(DlgArenaOffLine.ArenaOffLineParam param, Action<long, int> challengeCallBack)
    {
        // The public fields are overwritten from these child paths on every Init, so the prefab
        // hierarchy decides which widgets are used. A missing path leaves the field null, and that
        // widget is skipped below.
        _rank = UEMonoTools.GetComponentInChildrenByName<UILabel>(this.gameObject, "Competitor/Rank/RankVal", false);
        _name = UEMonoTools.GetComponentInChildrenByName<UILabel>(this.gameObject, "Competitor/Name", false);
        _leagueName = UEMonoTools.GetComponentInChildrenByName<UILabel>(this.gameObject, "Competitor/LeagueName", false);
        _prof = UEMonoTools.GetComponentInChildrenByName<UISprite>(this.gameObject, "Competitor/Prof", false);
        _lv = UEMonoTools.GetComponentInChildrenByName<UILabel>(this.gameObject, "Competitor/Level/LevelVal", false);
        _fightPower = UEMonoTools.GetComponentInChildrenByName<UILabel>(this.gameObject, "Competitor/FightPoint/FightPointVal", false);
        _icon = UEMonoTools.GetComponentInChildrenByName<UISprite>(this.gameObject, "Competitor/Ico", false);
        _challengeBtn = UEMonoTools.GetComponentInChildrenByName<DlgButton>(this.gameObject, "Competitor/DlgButtonChallenge", false);
        _rewardLabel = UEMonoTools.GetComponentInChildrenByName<UILabel>(this.gameObject, "Competitor/Reward/ScrollItem1/CellLabel", false);

        // With a null param, the previous _data and callback stay in place.
        if (param == null)
            return;

        _data = param;
        _challengeCallBack = challengeCallBack;

        if (_name != null)
            _name.text = _data.name;

        if (_leagueName != null)
            _leagueName.text = _data.leagueName;

        if (_rank != null)
            _rank.text = _data.rank.ToString();

        if (_prof != null)
            _prof.spriteName = UEPlayerUtil.GetProfIcon(_data.prof);

        if (_lv != null)
            _lv.text = _data.lv.ToString();

        if (_fightPower != null)
            _fightPower.text = _data.fightPower.ToString();

        if (_icon != null)
            _icon.spriteName = UEPlayerUtil.GetHeadIcon(_data.prof, _data.gender);

        if (_challengeBtn != null)
            _challengeBtn.SetOnClickCallback(ClickChallengeCallBack);

        if (_rewardLabel != null)
        {
            // The reward box is the label's parent. It is hidden entirely when there is no reward
            // and shown with the count otherwise.
            if (_data.rewardCount < 1)
            {
                _rewardLabel.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                _rewardLabel.transform.parent.gameObject.SetActive(true);
                _rewardLabel.text = _data.rewardCount.ToString();
            }
        }
    }

    private void ClickChallengeCallBack()
    {
        // Both role id and rank must be positive, so an opponent whose rank stayed 0 cannot start
        // a challenge.
        if (_data != null && _challengeCallBack != null && _data.roleID > 0 && _data.rank > 0)
        {
            UEHostPlayer Player = UEGlobal.GetHostPlayer();
            // Any bind mode other than none blocks the challenge with an error notice.
            if (Player != null && Player.BindMode != UEPlayerDef.BIND_MODE.BIND_NONE)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_BIND_MODE_ERROR"), DlgTipMan.MessageType.ERROR);
                return;
            }

            if ((UEGlobal.GetArenaMan() != null && UEGlobal.GetArenaMan().GetArenaState() != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister) ||
                (UEGlobal.GetTeamDungeonMan() != null && !UEGlobal.GetTeamDungeonMan().IsAllUnRegister()))
            {
                // The card's own param is passed as the message-box payload and comes back as
                // Areadata in _challenge.
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("IN_TEAM_PLAY_SINGGLE_HINT"), string.Empty, _challenge, _data);
                return;
            }

            _challengeCallBack(_data.roleID, _data.rank);
        }
    }

    /// <summary>
    /// Runs when the confirmation box closes, and only the OK button continues. It casts the
    /// payload back to the param and repeats the id, rank and bind-mode checks against the current
    /// host player before reaching the callback.
    /// </summary>
    private void _challenge(DlgMsgBox.MB_BUTTON whichBtn, object Areadata = null, object info2 = null, object info3 = null)
    {
        if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
        {
            DlgArenaOffLine.ArenaOffLineParam param = (DlgArenaOffLine.ArenaOffLineParam)Areadata;
            if (param != null && param.roleID > 0 && param.rank > 0)
            {
                UEHostPlayer Player = UEGlobal.GetHostPlayer();
                if (Player != null && Player.BindMode != UEPlayerDef.BIND_MODE.BIND_NONE)
                {
                    UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_BIND_MODE_ERROR"), DlgTipMan.MessageType.ERROR);
                    return;
                }

                if ((UEGlobal.GetArenaMan() != null && UEGlobal.GetArenaMan().GetArenaState() != UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister) ||
                (UEGlobal.GetTeamDungeonMan() != null && !UEGlobal.GetTeamDungeonMan().IsAllUnRegister()))
                {
                    _challengeCallBack(param.roleID, param.rank);
                    return;
                }      
            }
        }
    }
}
