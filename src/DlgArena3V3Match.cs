/*
 * Runs the match-found screen: a countdown, ready and cancel buttons, and ready flags for both
 * sides. OnShow clears every flag, then calls UpdataReadyInfo. That method finds each accepted
 * player's position in the match member list; the first positions map to team flags and the
 * following ones to enemy flags. Tick recomputes the seconds left from MatchOkInfo. Both buttons
 * send DoMatchEnter with the match's instance, team and pool ids, true to accept and false to
 * decline.
 */
using UnityEngine;
using LANRAREL.Common;
using LANRAREL.Rpcdata;


/// <summary>
/// 3V3竞技场匹配成功界面
/// </summary>
public class DlgArena3V3Match : DlgPanel
{
    //剩余时间
    public UILabel LeftTimelabel;
    //取消按钮
    public DlgButton CancelBtn;
    //准备按钮
    public DlgButton ReadyBtn;
    //已准备显示
    public GameObject Readyed;
    //队友准备标志
    public GameObject[] TeamReadyFlags;
    //敌方准备标志
    public GameObject[] EnemyReadyFlags;

    public override void OnInit()
    {
        base.OnInit();

        if (CancelBtn != null)
        {
            CancelBtn.SetOnClickCallback(CancelHandler);
        }
        if (ReadyBtn != null)
        {
            ReadyBtn.SetOnClickCallback(ReadyHandler);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        // Every flag is switched off first, so the activeSelf checks in UpdataReadyInfo will turn
        // on and animate players already accepted.
        if (TeamReadyFlags != null)
        {
            for (int i = 0; i < TeamReadyFlags.Length; i++)
            {
                TeamReadyFlags[i].SetActive(false);
            }
        }
        if (EnemyReadyFlags != null)
        {
            for (int i = 0; i < EnemyReadyFlags.Length; i++)
            {
                EnemyReadyFlags[i].SetActive(false);
            }
        }
        UpdataReadyInfo();
    }

    public void UpdataReadyInfo()
    {
        if (TeamReadyFlags == null || EnemyReadyFlags == null
            || UEGlobal.GetArenaMan() == null || UEGlobal.GetArenaMan().MatchOkInfo == null)
        {
            return;
        }

        // Acceptlist holds players who are ready. Memberlist fixes each player's slot, and its
        // order decides which side and flag a player gets.
        RpcDataVector<PlatformMemberInfo> acceptlist = UEGlobal.GetArenaMan().MatchOkInfo.Acceptlist;
        RpcDataVector<PlatformMemberInfo> memberlist = UEGlobal.GetArenaMan().MatchOkInfo.Memberlist;
        if (acceptlist != null)
        {
            for (int i = 0; i < acceptlist.Count; i++)
            {
                PlatformMemberInfo info = acceptlist[i] as PlatformMemberInfo;
                int index = -1;
                for (int j = 0; j < memberlist.Count; j++)
                {
                    if (info.roleid == (memberlist[j] as PlatformMemberInfo).roleid)
                    {
                        index = j;
                        break;
                    }
                }
                // The member position picks the side. With 3 team and 3 enemy flags, position 1
                // lights team flag 1, position 4 lights enemy flag 1, and -1 or 6 and above light
                // nothing.
                if (index >= 0 && index < TeamReadyFlags.Length)
                {
                    // Only a flag that is still off is turned on and has its tweens restarted.
                    // Repeated calls therefore don't replay the animation for players already
                    // shown as ready.
                    if(TeamReadyFlags[index].activeSelf == false)
                    {
                        TeamReadyFlags[index].SetActive(true);

                        UITweener[] uis = TeamReadyFlags[index].GetComponentsInChildren<UITweener>();
                        for (int j = 0; j < uis.Length; j++)
                        {
                            uis[j].ResetToBeginning();
                            uis[j].PlayForward();
                        }
                    }
                }
                if (index >= TeamReadyFlags.Length && index < TeamReadyFlags.Length + EnemyReadyFlags.Length)
                {
                    index -= TeamReadyFlags.Length;
                    if (EnemyReadyFlags[index].activeSelf == false)
                    {
                        EnemyReadyFlags[index].SetActive(true);

                        UITweener[] uis = EnemyReadyFlags[index].GetComponentsInChildren<UITweener>();
                        for (int j = 0; j < uis.Length; j++)
                        {
                            uis[j].ResetToBeginning();
                            uis[j].PlayForward();
                        }
                    }
                }
            }
        }

        // Before this player is Ready or AllReady, both buttons show. After that they hide and the
        // ready marker shows instead.
        if (UEGlobal.GetArenaMan().GetArenaState() != UETeamPlatformBaseMan.TeamPlatform_STATE.Ready
            && UEGlobal.GetArenaMan().GetArenaState() != UETeamPlatformBaseMan.TeamPlatform_STATE.AllReady)
        {
            CancelBtn.Show(true);
            ReadyBtn.Show(true);
            Readyed.SetActive(false);
        }
        else
        {
            CancelBtn.Show(false);
            ReadyBtn.Show(false);
            Readyed.SetActive(true);
        }
    }

    protected override void Tick()
    {
        base.Tick();

        if (UEGlobal.GetArenaMan() != null && UEGlobal.GetArenaMan().MatchOkInfo != null)
        {
            // MatchBeginTime is compared with the millisecond clock, so delt is seconds elapsed.
            // With TimeOut 30 and 12500 ms passed, delt is 12.5 and the label shows (int)17.5 =
            // 17. Negative results are clamped to 0.
            float delt = (UETimeUtil.GetMilliSecond() - UEGlobal.GetArenaMan().MatchOkInfo.MatchBeginTime) / 1000.0f;
            int time = (int)(UEGlobal.GetArenaMan().MatchOkInfo.TimeOut - delt);
            if (time < 0)
            {
                time = 0;
            }
            LeftTimelabel.text = time.ToString();
        }
    }

    //取消报名
    private void CancelHandler()
    {
        if (UEGlobal.GetArenaMan() != null && UEGlobal.GetArenaMan().MatchOkInfo != null)
        {
            int instanceId = UEGlobal.GetArenaMan().MatchOkInfo.instanceId;
            long teamId = UEGlobal.GetArenaMan().MatchOkInfo.TeamId;
            int poolId = UEGlobal.GetArenaMan().MatchOkInfo.PoolId;
            // Declines the match by sending false with the same ids ReadyHandler uses.
            UEGlobal.GetArenaMan().DoMatchEnter(false, instanceId, teamId, poolId);
        }
    }

    //报名准备
    private void ReadyHandler()
    {
        if (UEGlobal.GetArenaMan() != null && UEGlobal.GetArenaMan().MatchOkInfo != null)
        {
            int instanceId = UEGlobal.GetArenaMan().MatchOkInfo.instanceId;
            long teamId = UEGlobal.GetArenaMan().MatchOkInfo.TeamId;
            int poolId = UEGlobal.GetArenaMan().MatchOkInfo.PoolId;
            UEGlobal.GetArenaMan().DoMatchEnter(true, instanceId, teamId, poolId);
        }
    }
}
