/*
 * Gatherable mines configured by a MINE_CONFIG looked up by tid, which supplies the name, model,
 * gather distances and gather rules. Status and GatheringPlayer are set from outside and read by
 * GatherCheck, which tests the selected conditions in a fixed order and reports the first failure.
 * CanTouch is a plain distance test, and the born action plays once the model loads.
 */
using BelraVex;

public class UEMatterMine : UEMatter
{
    public UEMatterMine(UEMatterMan man) 
        : base(man)
    { }

    public MINE_CONFIG MineConf { get; set; }

    public enum MINE_STATUS
    {
        STATUS_UNLOCK   = 0,            //  可采集  
		STATUS_LOCKED   = 1,            //  采集中,被别人占领了
		STATUS_COOLING  = 2,            //  已被采，冷却中，不可采集
    };
    public MINE_STATUS Status { get; set; }

	/// <summary>
	/// A nonzero value makes CHECK_OCCUPY fail.
	/// </summary>
	public long GatheringPlayer
	{
		set; get;
	}

    /// <summary>
    /// A missing config still returns true. The mine then has no name, CanTouch is false and
    /// GatherCheck returns uint.MaxValue (CHECK_NO).
    /// </summary>
    public override bool InitDataConfig(uint tid, long mid)
    {
        if (!base.InitDataConfig(tid, mid))
        {
            return false;
        }
        DATA_TYPE retDT;
        MineConf = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out retDT) as MINE_CONFIG;
        if (MineConf != null)
        {
            mMatterName = MineConf.name;
            if (string.IsNullOrEmpty(mMatterModelPath))
            {
                mMatterModelPath = UEGlobal.GetDataMan().GetPathByID(MineConf.file_matter);
            }
        }
        return true;

    }

    /// <summary>
    /// PlayAction ignores the call until the entity has loaded, so partial load notifications play
    /// nothing.
    /// </summary>
    protected override void OnMatterModelLoaded(BelraVex.UEEntityMessageParam param)
    {
        base.OnMatterModelLoaded(param);
        PlayAction(UEMatterDef.MATTER_ACTION.ACT_BORN);
    }

	/// <summary>
	/// Touchable strictly inside start_gather_dist; at exactly that distance it is not.
	/// </summary>
	public override bool CanTouch()
	{
		if (MineConf == null)
        {
            return false;
        }

        float rad = MineConf.start_gather_dist;
        if (DistToHost >= rad)
        {
            return false;
        }
        return true;
	}


	/// <summary>
	/// Checks run in this order, and the first failure returns its flag: distance, status,
	/// occupation, task, league, team and leader, then camp. Only checks whose bit is in checkmask
	/// run, but a missing dungeon config for instance_tid_when_success returns uint.MaxValue
	/// whatever the mask. For example, mask 3 (CHECK_DIST plus CHECK_STATUS) with the host in range
	/// and Status COOLING returns CHECK_STATUS (2).
	/// </summary>
	public override uint GatherCheck(bool keeping = false, uint checkmask = 0xffffffff)
	{
        if (MineConf == null)
        {
            return uint.MaxValue;
        }
        if ((checkmask & GATHER_CHECK.CHECK_DIST) > 0)
        {
            // While already gathering, the allowed range is twice stop_gather_dist (3 gives 6). To
            // start gathering, start_gather_dist applies.
            float fGatherDist = keeping ? MineConf.stop_gather_dist * 2f : MineConf.start_gather_dist;
            if (DistToHost >= fGatherDist)
            {
                return GATHER_CHECK.CHECK_DIST;
            }
        }

        if ((checkmask & GATHER_CHECK.CHECK_STATUS) > 0)
        {
            if (Status != MINE_STATUS.STATUS_UNLOCK)
            {
                return GATHER_CHECK.CHECK_STATUS;
            }
        }

        if ((checkmask & GATHER_CHECK.CHECK_OCCUPY) > 0)
        {
            if (GatheringPlayer != 0)
            {
                return GATHER_CHECK.CHECK_OCCUPY;
            }
        }

        if ((checkmask & GATHER_CHECK.CHECK_TASK) > 0)
        {
            // Having either taskID or a set taskID2 active is enough; the check fails only if
            // neither is active.
            if (MineConf.taskID > 0)
            {
                bool hasGetTask = true;
                bool hasGetTask2 = false;
                var taskman = UEGlobal.GetHostTaskMan();
                if (taskman == null || taskman.GetActiveTaskByID(MineConf.taskID) == null)
                {
                    hasGetTask = false;
                }

                if (MineConf.taskID2 > 0)
                {
                    hasGetTask2 = true;
                    if (taskman == null || taskman.GetActiveTaskByID(MineConf.taskID2) == null)
                    {
                        hasGetTask2 = false;
                    }
                }
                
                if (!hasGetTask && !hasGetTask2)
                {
                    return GATHER_CHECK.CHECK_TASK;                    
                }
            }
        }

        if ((checkmask & GATHER_CHECK.CHECK_LEAGUE) > 0)
        {
            // A host in a league must be chairman or vice-chairman. A host with no league, or no
            // host at all, passes.
            if (MineConf.is_league_mine != 0)
            {
                if (UEGlobal.GetHostPlayer() != null
                    && UEGlobal.GetHostPlayer().GetLeague() != null)
                {
                    if (UEGlobal.GetHostPlayer().LeagueCaste != LEAGUE_CASTES.CASTE_CHAIRMAN
                        && UEGlobal.GetHostPlayer().LeagueCaste != LEAGUE_CASTES.CASTE_VICECHAIRMAN)
                    {
                        return GATHER_CHECK.CHECK_LEAGUE;
                    }
                }
            }
        }

        if (MineConf.instance_tid_when_success != 0)
        {
            UEHostPlayer hostplayer = UEGlobal.GetHostPlayer();
            DYNAMIC_INSTANCE_CONFIG dynconf = UEDataUtil.GetDungeonConfig((uint)MineConf.instance_tid_when_success);
            if (dynconf == null)
            {
                return uint.MaxValue;
            }
            // Only team dungeons need a team, and CHECK_TEAM_LEADER also needs the host to be its
            // leader.
            if (dynconf.type == (int)UEDungeon.DUNGEON_TYPE.TEAM)
            {
                if ((checkmask & GATHER_CHECK.CHECK_TEAM) > 0)
                {
                    if (hostplayer == null || hostplayer.Team == null)
                    {
                        return GATHER_CHECK.CHECK_TEAM;
                    }
                }
                if ((checkmask & GATHER_CHECK.CHECK_TEAM_LEADER) > 0)
                {
                    if (hostplayer == null || hostplayer.Team == null || hostplayer.Team.GetLeaderId() != hostplayer.CID)
                    {
                        return GATHER_CHECK.CHECK_TEAM_LEADER;
                    }
                }
            }
        }

        if (MineConf.is_faction_limited > 0)
        {
            if ((checkmask & GATHER_CHECK.CHECK_BATTLE_CAMP) > 0)
            {
                bool hasfaction = false;
                UEHostPlayer host = UEGlobal.GetHostPlayer();
                // A missing host player has no faction; any faction mask overlapping
                // the camp mask passes.
                for (int i = 0; host != null && i < MineConf.faction_conf.Length; ++i)
                {
                    if ((host.CampMask & MineConf.faction_conf[i].faction_mask) > 0)
                    {
                        hasfaction = true;
                        break;
                    }
                }
                if (!hasfaction)
                {
                    return GATHER_CHECK.CHECK_BATTLE_CAMP;
                }
            }
        }

        return GATHER_CHECK.CHECK_OK;
	}
}
