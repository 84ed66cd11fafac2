/*
 * Shows the host and the chosen opponent before an arena fight, asks the server to enter PvP
 * combat after a delay, then closes. OnInit fills the names and head icons and starts two
 * counters; Tick advances both each frame by the frame time in milliseconds.
 */
using UnityEngine;

public class DlgArenaStart : DlgPanel
{
    [SerializeField]
    public UILabel _hostName;

    [SerializeField]
    public UILabel _enemyName;

    [SerializeField]
    public UISprite _hostProfIcon;

    [SerializeField]
    public UISprite _enemyProfIcon;

    [SerializeField]
    public int _time_send_milisec = 3000;

    [SerializeField]
    public int _time_close_milisec = 4000;

    private UECounter _sendCnt = new UECounter();

    private UECounter _closeCnt = new UECounter();

    public override void OnInit()
    {
        base.OnInit();
        _sendCnt.period = (uint)_time_send_milisec;
        _sendCnt.Reset();
        // The close period is the larger of the two settings, so the dialog never closes before
        // the enter-combat command is due; e.g. close 2000 and send 3000 give a close period of
        // 3000.
        _closeCnt.period = (uint)((_time_close_milisec > _time_send_milisec) ? _time_close_milisec : _time_send_milisec);
        _closeCnt.Reset();

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            if (_hostName != null)
            {
                _hostName.text = host.Name;
            }
            if (_hostProfIcon != null)
            {
                _hostProfIcon.spriteName = UEPlayerUtil.GetHeadIcon(host.Profession, host.Gender);
            }
        }

        // Opponent data comes from the static field on DlgArenaOffLine; if it is null the enemy
        // labels stay as they are.
        if (DlgArenaOffLine._lastChoosedEnemyInfo != null)
        {
            if (_enemyName != null)
            {
                _enemyName.text = DlgArenaOffLine._lastChoosedEnemyInfo.name;
            }
            if (_enemyProfIcon != null)
            {
                _enemyProfIcon.spriteName = UEPlayerUtil.GetHeadIcon(DlgArenaOffLine._lastChoosedEnemyInfo.prof, DlgArenaOffLine._lastChoosedEnemyInfo.gender);
            }
        }
    }

    protected override void Tick()
    {
        base.Tick();
        uint deltaTime = (uint)(Time.deltaTime * 1000f);
        // The IsFull check stops advancing the send counter once it has filled, so the command
        // goes out once per OnInit.
        if (!_sendCnt.IsFull())
        {
            if (_sendCnt.IncCounter(deltaTime))
            {
                UEC2SCmd.CmdPlayerEnterPvPCombat();
            }
        }

        if (_closeCnt.IncCounter(deltaTime))
        {
            this.Close();
        }
    }
}
