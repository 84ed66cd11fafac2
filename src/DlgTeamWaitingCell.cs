/*
 * Shows one pending matchmaking registration with a name, an icon, the time spent waiting and a
 * cancel button. UpdataInfo stores the entry and looks up a dungeon config, using a fixed id for
 * arena, battle and chaos war and the entry's instanceId for everything else. It then sets the
 * label and icon from the config's type. Tick keeps the elapsed time current, and
 * CancelMatchHandler sends the cancel to the manager that matches the config type. If no config is
 * found, the text is left unchanged and cancel does nothing.
 */
using UnityEngine;
using BelraVex;

public class DlgTeamWaitingCell : DlgChild
{
    public UILabel NameLabel;

    public UILabel TimeLabel;

    public DlgButton CancelBtn;

    public UISprite Icon;

    /// <summary>
    /// The sprite names on this and the next fields are picked in UpdataInfo by category. For task
    /// and team dungeons, a random registration uses RandomIconStr instead of the task or team
    /// icon.
    /// </summary>
    public string RandomIconStr;

    public string TaskIconStr;

    public string TeamIconStr;

    public string ArenaIconStr;

    public string BattleIconStr;

    public string ChaosWarIconStr;

    private UETeamPlatformBaseMan.RegisterInfo mDungeonInfo;
    /// <summary>
    /// Set in UpdataInfo and read again by CancelMatchHandler to choose a manager, so the label and
    /// the cancel route always follow the same type.
    /// </summary>
    private DYNAMIC_INSTANCE_CONFIG config;

    /// <summary>
    /// The last elapsed value written to TimeLabel. It starts at -1, so the first elapsed value
    /// (unless it is -1) is written.
    /// </summary>
    private int mCacheTime = -1;

    public void UpdataInfo(UETeamPlatformBaseMan.RegisterInfo dungeonInfo)
    {
        // The callback is set again on each call, which keeps it tied to the current entry.
        CancelBtn.SetOnClickCallback(CancelMatchHandler);
        mDungeonInfo = dungeonInfo;       
        // Arena, battle and chaos war rows look up a fixed config rather than the entry's
        // instanceId.
        if (dungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.ARENA_INSTANCE)
        {
            config = UEDataUtil.GetDungeonConfig(UEArenaMan.ARENA3V3_INSTANCEID);
        }
        else if (dungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.Battle_INSTANCE) 
        {
            config = UEDataUtil.GetDungeonConfig(6779);
        }
        else if (dungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.CHAORS_WAR_INSTANCE) 
        {
            config = UEDataUtil.GetDungeonConfig(7250);
        }
        else 
        {
            config = UEDataUtil.GetDungeonConfig((uint)dungeonInfo.instanceId);
        }
        

        if (config == null)
        {
            return;
        }

        // For task and team dungeons, a random row gets the random text. Other rows get the config
        // name, formatted together with the difficulty text when there is any, or the bare name
        // when the difficulty is empty or there is no dungeon object.
        if (config.type == (int)UEDungeon.DUNGEON_TYPE.TASK
            || config.type == (int)UEDungeon.DUNGEON_TYPE.TEAM)//世界任务,小队
        {
            if (NameLabel != null)
            {
                if (mDungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE)
                {
                    NameLabel.text = UEGlobal.GetString("DUNGEON_RANDOM");
                }
                else
                {
                    string difficultStr = UEGlobal.GetDungeon() != null?UEGlobal.GetDungeon().GetDifficultyStr((UEDungeon.DUNGEON_GRADE)config.difficulty):string.Empty;
                    if (string.IsNullOrEmpty(difficultStr))
                    {
                        NameLabel.text = config.name;
                    }
                    else
                    {
                        NameLabel.text = string.Format(UEGlobal.GetString("TEAM_MATCH_DIFFICULT_NAME"), config.name, difficultStr);
                    }
                }              
            }

            if (Icon != null)
            {
                if (mDungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE)
                {
                    UEUITools.SetSpriteName(Icon, RandomIconStr);
                }
                else
                {
                    // Only one of these two checks can match, since config.type is TASK or TEAM in
                    // this branch.
                    if (config.type == (int)UEDungeon.DUNGEON_TYPE.TASK)
                    {
                        UEUITools.SetSpriteName(Icon, TaskIconStr);
                    }
                    if (config.type == (int)UEDungeon.DUNGEON_TYPE.TEAM)
                    {
                        UEUITools.SetSpriteName(Icon, TeamIconStr);
                    }
                }
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.ARENA3V3) 
        {
            if (NameLabel != null)
            {
                NameLabel.text = UEGlobal.GetString("ARENA_3V3");
            }

            if (Icon != null)
            {
                UEUITools.SetSpriteName(Icon, ArenaIconStr);
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.BATTLE)
        {
            if (NameLabel != null)
            {
                NameLabel.text = UEGlobal.GetString("BATTLE");
            }

            if (Icon != null)
            {
                UEUITools.SetSpriteName(Icon, BattleIconStr);
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
        {
            if (NameLabel != null)
            {
                NameLabel.text = UEGlobal.GetString("CHAOS_WAR");
            }

            if (Icon != null)
            {
                UEUITools.SetSpriteName(Icon, ChaosWarIconStr);
            }
        }
    }

    /// <summary>
    /// The elapsed time is now minus BeginTime, and the label is rewritten only when that value
    /// changes. For example, BeginTime 1000 and a current time of 1065 give 65, formatted by
    /// TimeToString.
    /// </summary>
    protected override void Tick()
    {
        base.Tick();
        if (TimeLabel != null)
        {
            int diffTime = UETimeUtil.GetTime() - mDungeonInfo.BeginTime;
            if (mCacheTime != diffTime)
            {
                TimeLabel.text = UIUtility.TimeToString(UETimeUtil.GetTime() - mDungeonInfo.BeginTime);
                mCacheTime = diffTime;
            }
        }
    }

    /// <summary>
    /// Sends the cancel to the manager that matches the config type. Random task or team rows and
    /// all arena rows cancel with 0. The other rows pass the entry's instanceId.
    /// </summary>
    private void CancelMatchHandler()
    {
        if (config == null)
        {
            return;
        }

        if (config.type == (int)UEDungeon.DUNGEON_TYPE.TASK
            || config.type == (int)UEDungeon.DUNGEON_TYPE.TEAM)//世界任务,小队
        {
            UETeamDungeonMan team = UEGlobal.GetTeamDungeonMan();
            if (team != null)
            {
                if (mDungeonInfo.type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE)
                {
                    team.DoRegisterCancel(0);
                }
                else
                {
                    team.DoRegisterCancel(mDungeonInfo.instanceId);
                }
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.ARENA3V3)
        {
            UEArenaMan arena = UEGlobal.GetArenaMan();
            if (arena != null)
            {
                arena.DoRegisterCancel(0);
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.BATTLE)
        {
            UEBattleMan battle = UEGlobal.GetBattleMan();
            if (battle != null)
            {
                battle.DoRegisterCancel(mDungeonInfo.instanceId);
            }
        }
        else if (config.type == (int)UEDungeon.DUNGEON_TYPE.CHAOS_WAR)
        {
            UEChaorsWarMan chaosWar = UEGlobal.GetChaorsWarMan();
            if (chaosWar != null) 
            {
                chaosWar.DoRegisterCancel(mDungeonInfo.instanceId);
            }
        }
    }
}
