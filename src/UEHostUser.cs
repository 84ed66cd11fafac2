/*
 * Owns the host user's per-feature subsystem objects and drives their lifecycle. The constructor
 * creates every subsystem. Init then calls Init on a subset, logging any failure and moving on to
 * the next. Tick passes the same delTime to a subset in a fixed order, and Release calls Release
 * on a few subsystems and drops every reference. Tick checks each member for null, so it keeps
 * running after Release, while Init and Release use members directly and expect the objects the
 * constructor created.
 */
using BelraVex;

public class UEHostUser
{
    /// <summary>
    /// Every property is set here, so each getter returns a live object from construction until
    /// Release clears it, unless outside code replaces one of the members that has a public setter.
    /// </summary>
    public UEHostUser()
    {
        UserSkillMan = new UEHostUserSkill();
        CoolTimeMan = new UEHostCoolTime();
        PackSet = new UEHostPackSet();
        UserSkin = new UEHostUserSkin();
        Dungeon = new UEDungeon();
        SkillRuneMan = new UESkillRuneMan();
        PassiveSkillMan = new UEPassiveSkillMan();
        UserTask = new UEHostTask();
        UITask = new UETaskUIMan();
        ChatMan = new UEChatMan();
        FriendMan = new UEFriendMan();
        MailMan = new UEMailMan();
        HostServant = new UEHostServant();
        LuckyDraw = new UELottery();
        HelpHintMan = new UEHelpHintMan();
        AutoMoveAgent = new UEAutoMoveAgent();
        Robot = new UERobot();
        HangupTick = new UEHangUpTick();
        HostMount = new UEHostMount();
        InteratorMan = new UEHostInteratorMan();
        LeagueMan = new UELeagueMan();
        TeamMan = new UETeamMan();
  		// HostTreasure gets no Init or Tick call from this class; its balances keep their -1
  		// defaults until they are set elsewhere.
  		HostTreasure = new UEHostTreasure();
        ArenaMan= new UEArenaMan();
        BattleMan = new UEBattleMan();
        ChaorsWarMan = new UEChaorsWarMan();
        TeamDungeonMan = new UETeamDungeonMan();
        RedPointMan = new UERedPointMan();
        QuickActionMan = new UEQuickActionMan();
        LinkOperateMan = new UELinkOperateMan();
        TipTweenMan = new UETipTweenMan();
        HostWing = new UEHostWing();
        WelfareMan = new UEWelfareMan();
        ActivityMan = new UEActivityMan();
        LeagueActivityMan = new UELeagueActivityMan();
        SceneInfoMan = new UESceneInfoMan();
        VipInfo = new UEHostVip();
        FightPower = new UEFightPowerMan();
        PlayerInfoCache = new UEPlayerInfoCache();
        DemoPlayerMan = new UEDemoPlayerMan();
        MessageCenterMan = new UEMessageCenterMan();
        TimeEvent = new UETimeEvent();
        AuctionMan = new UEAuctionMan();
        ExpCompensation = new UEExpCompensationMan();
        LeagueBossMan = new UELeagueBossMan();
        HostSpread = new UeHostSpread();
        SkillBloodMan = new UESkillBloodMan();
        SacrificeMan = new UESacrificeMan();
        HostMarry = new UEHostMarry();
        LatestGame = new UELatestGame();
        ExchangeRandomMan = new UEExchangeRandomMan();
    }

    public UEHostUserSkill UserSkillMan
    {
        get;
        set;
    }

    public UEHostCoolTime CoolTimeMan
    {
        get;
        set;
    }

    public UEHostPackSet PackSet
    {
        get;
        set;
    }

    public UEHostUserSkin UserSkin
    {
        get;
        set;
    }

    /// <summary>
    /// Dungeon has a public setter, but Init and Release call it without a null check, so outside
    /// code must not leave it null before either of those runs; only Tick skips a null Dungeon.
    /// </summary>
    public UEDungeon Dungeon
    {
        get;
        set;
    }

    public UESkillRuneMan SkillRuneMan
    {
        get;
        set;
    }

    public UEPassiveSkillMan PassiveSkillMan
    {
        get;
        set;
    }

    public UEHostTask UserTask
    {
        get;
        set;
    }

    public UETaskUIMan UITask
    {
        get;
        set;
    }

    /// <summary>
    /// Members with a private setter are set only by the constructor and by Release, so outside
    /// code cannot swap them between Init and Release.
    /// </summary>
    public UEChatMan ChatMan
    {
        get;
        private set;
    }

    public UEFriendMan FriendMan
    {
        get;
        private set;
    }

    public UEMailMan MailMan
    {
        get;
        private set;
    }

    public UEHostServant HostServant
    {
        get;
        private set;
    }

    public UELottery LuckyDraw
    {
        get;
        private set;
    }

    public UEHelpHintMan HelpHintMan
    {
        get;
        private set;
    }

    public UEAutoMoveAgent AutoMoveAgent
    {
        get;
        set;
    }

    public UERobot Robot
    {
        get;
        set;
    }

    public UEHangUpTick HangupTick
    {
        get;
        set;
    }

    public UEHostMount HostMount
    {
        get;
        private set;
    }

    public UEHostInteratorMan InteratorMan
    {
        get;
        private set;
    }

    public UELeagueMan LeagueMan
    {
        get;
        private set;
    }

    public UETeamMan TeamMan
    {
        get;
        private set;
    }

    public UEHostTreasure HostTreasure
    {
        get;
        private set;
    }

    public UEArenaMan ArenaMan
    {
        get;
        private set;
    }

    public UETeamDungeonMan TeamDungeonMan
    {
        get;
        private set;
    }

    public UEBattleMan BattleMan
    {
        get;
        private set;
    }

    public UEChaorsWarMan ChaorsWarMan
    {
        get;
        private set;
    }

    public UERedPointMan RedPointMan
    {
        get;
        private set;
    }

    public UEQuickActionMan QuickActionMan
    {
        get;
        private set;
    }

    public UELinkOperateMan LinkOperateMan
    {
        get;
        private set;
    }

    public UETipTweenMan TipTweenMan
    {
        get;
        private set;
    }

    public UEHostWing HostWing
    {
        get;
        private set;
    }

    public UEWelfareMan WelfareMan
    {
        get;
        private set;
    }

    public UEActivityMan ActivityMan
    {
        get;
        private set;
    }

    public UELeagueActivityMan LeagueActivityMan
    {
        get;
        private set;
    }

    public UESceneInfoMan SceneInfoMan
    {
        get;
        private set;
    }

    public UEHostVip VipInfo
    {
        get;
        private set;
    }

    public UEFightPowerMan FightPower
    {
        get;
        private set;
    }

    public UEPlayerInfoCache PlayerInfoCache
    {
        get;
        private set;
    }

    public UEDemoPlayerMan DemoPlayerMan
    {
        get;
        private set;
    }

    public UEMessageCenterMan MessageCenterMan
    {
        get;
        private set;
    }

    public UETimeEvent TimeEvent
    {
        get;
        private set;
    }

    public UEAuctionMan AuctionMan
    {
        get;
        private set;
    }

    public UEExpCompensationMan ExpCompensation
    {
        get;
        private set;
    }

    public UELeagueBossMan LeagueBossMan
    {
        get;
        private set;
    }

    public UeHostSpread HostSpread
    {
        get;
        private set;
    }

    public UESkillBloodMan SkillBloodMan
    {
        get;
        private set;
    }

    public UESacrificeMan SacrificeMan
    {
        get;
        private set;
    }

    public UEHostMarry HostMarry
    {
        get;
        private set;
    }

    public UELatestGame LatestGame
    {
        get;
        private set;
    }

    public UEExchangeRandomMan ExchangeRandomMan
    {
        get;
        private set;
    }

    private bool mHasDone = false;

    /// <summary>
    /// Must run after construction and before Release, because every member is used directly here.
    /// A false result from a subsystem's Init is logged and the remaining subsystems still
    /// initialise, so the user can end up partly initialised without the caller being told. Members
    /// missing from this list, such as TeamMan or ArenaMan, get no Init call from this class.
    /// </summary>
    public void Init()
    {
        if (!Dungeon.Init())
        {
            UELogMan.LogError("Failed to create host's dungeon");
        }

        if (!SkillRuneMan.Init())
        {
            UELogMan.LogError("Failed to create host's skillRune");
        }

        if (!PassiveSkillMan.Init())
        {
            UELogMan.LogError("Failed to create host's passiveSkill");
        }

        if(!PackSet.Init())
        {
            UELogMan.LogError("Failed to create host's inventoies");
        }

        if(!HostServant.Init())
        {
            UELogMan.LogError("Failed to create host's servant info");
        }

        if(!HelpHintMan.Init())
        {
            UELogMan.LogError("Failed to create helphint manager");
        }

        if (!WelfareMan.Init())
        {
            UELogMan.LogError("Failed to create Welfare manager");
        }

        if (!ActivityMan.Init())
        {
            UELogMan.LogError("Failed to create Activity manager");
        }

        if (!LeagueActivityMan.Init())
        {
            UELogMan.LogError("Failed to create Activity manager");
        }

        if (!LeagueBossMan.Init())
        {
            UELogMan.LogError("Failed to create LeagueBossMan");
        }

        if (!FightPower.Init())
        {
            UELogMan.LogError("Failed to create FightPower manager");
        }

        if (!PlayerInfoCache.Init())
        {
            UELogMan.LogError("Failed to create PlayerInfoCache");
        }

        if (!TimeEvent.Init())
        {
            UELogMan.LogError("Failed to create TimeEvent");
        }

        if (!ChatMan.Init())
        {
            UELogMan.LogError("Failed to create ChatMan");
        }

        if (!ExpCompensation.Init())
        {
            UELogMan.LogError("Failed to create ExpCompensation");
        }

        if (!SkillBloodMan.Init())
        {
            UELogMan.LogError("Failed to create SkillBloodMan");
        }

        if (!SacrificeMan.Init())
        {
            UELogMan.LogError("Failed to create SacrificeMan");
        }

        if (!LatestGame.Init())
        {
            UELogMan.LogError("Failed to create LatestGame");
        }

        if (!ExchangeRandomMan.Init())
        {
            UELogMan.LogError("Failed to create ExchangeRandomMan");
        }
    }

    /// <summary>
    /// Passes delTime unchanged to each subsystem listed here, in order from top to bottom, so a
    /// subsystem ticked earlier has not yet seen the updates that later ones make in the same call.
    /// </summary>
    public bool Tick(uint delTime)
    {
        // The null checks let Tick run without throwing after Release, or after a public setter
        // has cleared a member; a null subsystem is simply skipped.
        if (CoolTimeMan != null)
        {
            CoolTimeMan.Tick(delTime);
        }

        if(Dungeon != null)
        {
            Dungeon.Tick(delTime);
        }

        if(ChatMan != null)
        {
            ChatMan.Tick(delTime);
        }

        if(HelpHintMan != null)
        {
            HelpHintMan.Tick(delTime);
        }

        // AutoMoveAgent is the only subsystem ticked without the delTime argument.
        if (AutoMoveAgent != null)
        {
           AutoMoveAgent.Tick();
        }

        if (Robot != null)
        {
            Robot.Tick(delTime);
        }

        if (HangupTick != null)
        {
            HangupTick.Tick(delTime);
        }

        if(SkillRuneMan != null)
        {
            SkillRuneMan.Tick(delTime);
        }

        if(LuckyDraw != null)
        {
            LuckyDraw.Tick(delTime);
        }

        if (TeamDungeonMan != null)
        {
            TeamDungeonMan.Tick(delTime);
        }
        if (ArenaMan != null)
        {
            ArenaMan.Tick(delTime);
        }
        if (BattleMan != null)
        {
            BattleMan.Tick(delTime);
        }
        if (ChaorsWarMan != null)
        {
            ChaorsWarMan.Tick(delTime);
        }
        if (RedPointMan != null)
        {
            RedPointMan.Tick(delTime);
        }
        if (QuickActionMan != null)
        {
            QuickActionMan.Tick(delTime);
        }
        if(LinkOperateMan != null)
        {
            LinkOperateMan.Tick(delTime);
        }

        if(TipTweenMan != null)
        {
            TipTweenMan.Tick(delTime);
        }

       if(UserSkin != null)
        {
            UserSkin.Tick(delTime);
        }

        if (LeagueMan != null)
        {
            LeagueMan.Tick(delTime);
        }

        if (LeagueActivityMan != null)
        {
            LeagueActivityMan.Tick(delTime);
        }

        if (LeagueBossMan != null)
        {
            LeagueBossMan.Tick(delTime);
        }

        if (FightPower != null)
        {
            FightPower.Tick(delTime);
        }

        if (PlayerInfoCache != null)
        {
            PlayerInfoCache.Tick(delTime);
        }

        if (DemoPlayerMan != null)
        {
            DemoPlayerMan.Tick(delTime);
        }

        if (MessageCenterMan != null)
        {
            MessageCenterMan.Tick(delTime);
        }

        if (TimeEvent != null)
        {
            TimeEvent.Tick(delTime);
        }

        if (WelfareMan != null)
        {
            WelfareMan.Tick(delTime);
        }

        if (ExpCompensation != null)
        {
            ExpCompensation.Tick(delTime);
        }

        if (SkillBloodMan != null)
        {
            SkillBloodMan.Tick(delTime);
        }

        if (SacrificeMan != null)
        {
            SacrificeMan.Tick(delTime);
        }

        if (LatestGame != null)
        {
            LatestGame.Tick(delTime);
        }

        if (ExchangeRandomMan != null)
        {
            ExchangeRandomMan.Tick(delTime);
        }

        if (HostMarry != null)
        {
            HostMarry.Tick(delTime);
        }

        // The result is always true, so callers cannot learn from it whether any subsystem did
        // work; members not named above, such as PackSet, UserSkillMan or HostTreasure, are never
        // advanced here.
        return true;
    }

    /// <summary>
    /// Calls Release only on PackSet, Dungeon, ChatMan, LatestGame, DemoPlayerMan and TeamMan;
    /// every other member is just dropped by setting it to null.
    /// </summary>
    public void Release()
    {
        // UserSkillMan and CoolTimeMan are cleared without any release call, so whatever they hold
        // is left to the garbage collector.
        UserSkillMan = null;
        CoolTimeMan = null;
        // Each released member is released before its reference is cleared, because once the
        // property is null the object can no longer be reached to release it.
        PackSet.Release();
        PackSet = null;
        UserSkin = null;
        Dungeon.Release();
        Dungeon = null;
        SkillRuneMan = null;
        PassiveSkillMan = null;
        UserTask = null;
        UITask = null;
        ChatMan.Release();
        ChatMan = null;
        FriendMan = null;
        MailMan = null;
        HostServant = null;
        LuckyDraw = null;
        HelpHintMan = null;
        AutoMoveAgent = null;
        Robot = null;
        HangupTick = null;
        HostMount = null;
        InteratorMan = null;
        LeagueMan = null;
        HostTreasure = null;
        ArenaMan = null;
        BattleMan = null;
        ChaorsWarMan = null;
        TeamDungeonMan = null;
        RedPointMan = null;
        QuickActionMan = null;
        LinkOperateMan = null;
        TipTweenMan = null;
        HostWing = null;
        WelfareMan = null;
        ActivityMan = null;
        LeagueActivityMan = null;
        SceneInfoMan = null;
        VipInfo = null;
        FightPower = null;
        PlayerInfoCache = null;
        MessageCenterMan = null;
        TimeEvent = null;
        AuctionMan = null;
        ExpCompensation = null;
        LeagueBossMan = null;
        HostSpread = null;
        SkillBloodMan = null;
        SacrificeMan = null;
        HostMarry = null;        
        // Like PackSet, Dungeon and ChatMan, LatestGame is used without a null check, so Release
        // expects these members to be non-null, which holds from construction until the first
        // Release.
        LatestGame.Release();
        LatestGame = null;
        ExchangeRandomMan = null;

        // DemoPlayerMan and TeamMan are checked for null first, so their release steps are skipped
        // if either is already null.
        if (DemoPlayerMan != null)
        {
            DemoPlayerMan.Release();
            DemoPlayerMan = null;
        }

        // TeamMan is never ticked by Tick and gets no Init call from this class, so this is the
        // only lifecycle call this class makes on it.
        if (TeamMan != null)
        {
            TeamMan.Release();
            TeamMan = null;
        }



    }
}
