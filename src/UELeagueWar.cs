/*
 * Holds the league free-war ranking as ScoreInfo rows built from a server command, plus a separate
 * row for the host player's own league score. SetCmd replaces the ranking rows whenever a ranking
 * command arrives. SetSelfScore updates one reused self row on its own. GetActivityInfos merges
 * the two for display. A static, lazily built list also collects the instance configs that have a
 * positive leagueWarLine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LANRAREL;
using LANRAREL.Rpcdata;

public class UELeagueWar : UELeagueActivityBase
{
    UEGSS2CLeagueFreeWarInfo mGsCmd;
    ScoreInfo mSelfScoreInfo;

    /// <summary>
    /// Shared by all instances; filled on the first GetWarInstanceInfos call and never rebuilt
    /// afterwards.
    /// </summary>
    static List<InstanceInfo> msWarInstnaceInfos = null;

    public UELeagueWar(UELeagueActivityMan.LeagueActivityType type) : base(type)
    {
    }

    public override void SetCmd(UEGSCmd gsCmd)
    {
        mGsCmd = gsCmd as UEGSS2CLeagueFreeWarInfo;
        // Rows are rebuilt from scratch, so a command with null infos leaves the ranking empty.
        mInfos.Clear();
        if (mGsCmd.infos != null)
        {
            for (int i = 0; i < mGsCmd.infos.Length; ++i)
            {
                // One row per server entry, in the server's order, because the first
                // GetShowMaxCount rows are treated as the visible top.
                ScoreInfo scoreInfo = new ScoreInfo(this);
                scoreInfo.SetCmdData(mGsCmd.infos[i]);
                mInfos.Add(scoreInfo);
            }
        }
    }

    /// <summary>
    /// Only league_id and score are copied into a fresh WarInfo; the same ScoreInfo object is kept
    /// and repointed on each update.
    /// </summary>
    public void SetSelfScore(UEGSS2CLEAGUE_FREEWAR_SELF cmd)
    {
        if (mSelfScoreInfo == null)
        {
            mSelfScoreInfo = new ScoreInfo(this);
        }

        UEGSS2CLeagueFreeWarInfo.WarInfo info = new UEGSS2CLeagueFreeWarInfo.WarInfo();
        info.league_id = cmd.league_id;
        info.score = cmd.score;
        mSelfScoreInfo.SetCmdData(info);
    }

    public ScoreInfo GetSelfScore()
    {
        return mSelfScoreInfo;
    }

    public override uint GetRelateTaskID()
    {
        return UELeagueActivityMan.GetLeagueRelateTaskID(UELeagueActivityMan.LeagueActivityType.War);
    }

    protected override WEEKDAY_TIME GetEndTime()
    {
        return UELeagueActivityMan.GetEndTime(UELeagueActivityMan.LeagueActivityType.War);
    }
    protected override WEEKDAY_TIME GetStartTime()
    {
        return UELeagueActivityMan.GetStartTime(UELeagueActivityMan.LeagueActivityType.War);
    }

    public override long GetSelfID()
    {
        if (UEGlobal.GetHostPlayer() != null && UEGlobal.GetHostPlayer().GetLeague() != null)
        {
            return UEGlobal.GetHostPlayer().GetLeagueID();
        }
        // Returns -1 when there is no host player or the player belongs to no league.
        return -1;
    }

    public override String GetDlgName()
    {
        return "DlgLeagueWar";
    }

    protected override int GetShowMaxCount()
    {
        return 3;
    }

    public override List<UELeagueActivityBase.ActivityInfoBase> GetActivityInfos()
    {
        if (mInfos != null)
        {
            for (int i = 0; i < mInfos.Count; ++i)
            {
                // Only the first three rows (GetShowMaxCount) are checked. If the host league is
                // among them, the live mInfos list itself is returned, not a copy, and no self row
                // is added.
                if (i >= GetShowMaxCount())
                {
                    break;
                }

                ActivityInfoBase infoTmp = mInfos[i];
                if (infoTmp != null && infoTmp.GetID() == GetSelfID())
                {
                    return mInfos;
                }
            }

            // The copy means appending the self row never changes mInfos. Example: with five
            // ranked leagues and the self league at index 4, the result is the five rows
            // unchanged; if the self league is absent from all five, the result has six rows.
            List<UELeagueActivityBase.ActivityInfoBase> ret = new List<UELeagueActivityBase.ActivityInfoBase>(mInfos);
            if (mSelfScoreInfo != null)
            {
                bool found = false;
                for (int i = 0; i < mInfos.Count; ++i)
                {
                    ActivityInfoBase infoTmp = mInfos[i];
                    // This search covers every row and compares against the self row's league_id
                    // rather than GetSelfID.
                    if (infoTmp != null && infoTmp.GetID() == mSelfScoreInfo.GetID())
                    {
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    ret.Add(mSelfScoreInfo);
                }
            }
            return ret;
        }
        // Null only when mInfos itself is null.
        return null;
    }

    public static List<InstanceInfo> GetWarInstanceInfos()
    {
        if (msWarInstnaceInfos == null)
        {
            msWarInstnaceInfos = new List<InstanceInfo>();

            UEInstance instancconf = UEGlobal.GetInsanceConf();
            if (instancconf != null && instancconf._instanceContainer != null)
            {
                var itor = instancconf._instanceContainer.GetEnumerator();
                while (itor.MoveNext())
                {
                    InstanceInfo info = itor.Current.Value;
                    // Collected in the container's enumeration order; if the config is unavailable
                    // on the first call, the cached list stays empty.
                    if (info.leagueWarLine > 0)
                    {
                        msWarInstnaceInfos.Add(info);
                    }
                }
            }
        }

        return msWarInstnaceInfos;
    }

    public override String GetPushDlgName()
    {
        return "DlgLeagueWarPush";
    }

    /// <summary>
    /// One display row backed by a WarInfo; before SetCmdData it reports ID 0, value 0 and a null
    /// name.
    /// </summary>
    public class ScoreInfo : ActivityInfoBase
    {
        UEGSS2CLeagueFreeWarInfo.WarInfo mWarInfo;

        public ScoreInfo(UELeagueActivityBase activity)
        {
            mLeagueActivity = activity;
        }

        public void SetCmdData(UEGSS2CLeagueFreeWarInfo.WarInfo warInfo)
        {
            mWarInfo = warInfo;
        }
        public override String GetName()
        {
            if (mWarInfo != null && UEGlobal.GetLeagueMan() != null)
            {
                // The name is looked up by league id through the league manager at call time, not
                // stored in the row.
                return UEGlobal.GetLeagueMan().GetLeagueName(mWarInfo.league_id);
            }
            return null;
        }
        public override long GetID()
        {
            if (mWarInfo != null)
            {
                return mWarInfo.league_id;
            }
            return 0;
        }
        public override int GetValue()
        {
            if (mWarInfo != null)
            {
                return mWarInfo.score;
            }
            return 0;
        }
    }
}
