using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using Xunit;

/// <summary>
/// Dungeons, teams, arenas, leagues, league activities, chat, friends and mail: what the servers
/// send goes in through the game's own dispatch (ProtocolHandler.Process for link protocols,
/// UEGSCmd.CreateS2CCmd and UEGSCmdHandler for game-server commands), and the tests check the state
/// the host's managers keep, or the bytes the managers send, read on a local server socket.
/// </summary>
public class SocialTests
{
    /// <summary>
    /// A fresh UEGame with its host user under the main frame (a HostScope); Connect links its
    /// session to a server socket on this machine. Dispose puts back what it changed.
    /// </summary>
    private sealed class World : IDisposable
    {
        public readonly UEMainFrame frame;
        public readonly UEGame game;
        public readonly UEHostUser host;
        public readonly UESession session;
        public Socket server;

        private readonly HostScope scope;
        private TcpListener listener;
        private readonly List<byte> inbox = new List<byte>();
        private readonly ProtocolHandler handler = new ProtocolHandler();

        public World(params object[] managers)
        {
            scope = new HostScope(managers);
            frame = UEMainFrame.Get();
            game = scope.Game;
            host = scope.User;
            session = game.GameSession;
            handler.RegisterPrtHandler();
        }

        /// <summary>What UESession.ProcessProtocols does with one protocol.</summary>
        public int Handle(Protocol p)
        {
            return handler.Process(p);
        }

        /// <summary>
        /// A game-server command as On_Protocol_GameDataSend builds and dispatches it.
        /// </summary>
        public static int HandleGS(OctetsStreamLE data)
        {
            data.position(0);
            UEGSCmd cmd = UEGSCmd.CreateS2CCmd(data.unmarshal_ushort());
            Assert.NotNull(cmd);
            data.position(0);
            cmd.UnMarshal(data);
            return new UEGSCmdHandler().ProcessCmd(cmd);
        }

        /// <summary>
        /// The link the session sends on, connected to a local server socket and moved to the
        /// game stage (no key exchange, so nothing is ciphered).
        /// </summary>
        public void Connect()
        {
            ProtocolList.RegisterProtocols();
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            GLinkClient link = GLinkClient.GetInstance();
            Assert.True(link.Connect("127.0.0.1", (ushort)((IPEndPoint)listener.LocalEndpoint).Port));
            server = listener.AcceptSocket();
            Assert.True(SpinWait.SpinUntil(() => link.session != null && session.Connected, 5000));
            link.ChangeState(link.session, StateDef.State_DataExchgClient);
        }

        /// <summary>The bytes of the next whole message the client sent (at most 5 s).</summary>
        public byte[] NextMessage()
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 5000)
            {
                int pos = 0;
                uint type, size;
                if (ReadCompact(ref pos, out type) && ReadCompact(ref pos, out size) && pos + size <= inbox.Count)
                {
                    byte[] msg = inbox.GetRange(0, pos + (int)size).ToArray();
                    inbox.RemoveRange(0, msg.Length);
                    return msg;
                }
                if (server.Poll(5000, SelectMode.SelectRead))
                {
                    byte[] chunk = new byte[8192];
                    int n = server.Receive(chunk);
                    if (n <= 0)
                        return null;
                    for (int i = 0; i < n; i++)
                        inbox.Add(chunk[i]);
                }
            }
            return null;
        }

        private bool ReadCompact(ref int pos, out uint v)
        {
            v = 0;
            if (pos >= inbox.Count)
                return false;
            byte f = inbox[pos];
            int n = (f & 0x80) == 0 ? 1 : (f & 0x40) == 0 ? 2 : (f & 0x20) == 0 ? 4 : 5;
            if (pos + n > inbox.Count)
                return false;
            v = n == 5 ? 0u : (uint)(f & (0xFF >> n));
            for (int i = 1; i < n; i++)
                v = (v << 8) | inbox[pos + i];
            pos += n;
            return true;
        }

        public void Dispose()
        {
            GLinkClient link = GLinkClient.GetInstance();
            if (server != null)
            {
                server.Close();
                listener.Stop();
                Assert.True(SpinWait.SpinUntil(() => link.linkState == GLinkClient.LinkState.CLOSED, 5000));
            }
            scope.Dispose();
            if (frame.Game != null)
                link.Attach(frame.Game.GameSession.NetworkCallback);
        }
    }

    private static byte[] Encoded(Protocol p)
    {
        OctetsStream os = new OctetsStream();
        p.Encode(os);
        return os.getBytes();
    }

    /// <summary>
    /// A protocol as Protocol.Decode makes it from what arrived: the prototype of its type, read
    /// from the body.
    /// </summary>
    private static Protocol Arrived(int type, OctetsStream body)
    {
        ProtocolList.RegisterProtocols();
        Protocol p = Protocol.Create(type);
        p.unmarshal(new OctetsStream(new Octets(body)));
        return p;
    }

    /// <summary>A message the client sent, read back as the server reads it.</summary>
    private static Protocol Decoded(byte[] message)
    {
        OctetsStream os = new OctetsStream(new Octets(message));
        int type = (int)os.uncompact_uint32();
        Octets body = new Octets();
        os.unmarshal(body);
        return Arrived(type, new OctetsStream(body));
    }

    /// <summary>A protocol as it is framed on the link: type, then the body with its size.</summary>
    private static byte[] Framed(int type, OctetsStream body)
    {
        OctetsStream os = new OctetsStream();
        os.compact_uint32((uint)type);
        os.marshal(new Octets(body));
        return os.getBytes();
    }

    // Player ids carry no object flag and lie above the reserved id space.
    private const long ARIA = 0x10001;
    private const long BRAN = 0x10002;
    private const long CARA = 0x10003;

    [Fact]
    public void TeamInviteRequestWaitsInMessageCenterAndAgreeingAnswersTheRpc()
    {
        using (World w = new World())
        {
            w.Connect();
            UEMessageCenterMan center = w.host.MessageCenterMan;

            // The server asks (request bit set in the xid) whether the host joins Bran's team.
            TeamInviteRqstReq ask = new TeamInviteRqstReq();
            ask.inviter_id = BRAN;
            ask.name = Octets.wrap("Bran", "UNICODE");
            ask.prof = 2;
            ask.level = 30;
            const uint xid = 0x1234;
            OctetsStream request = new OctetsStream().marshal(xid | 0x80000000u).marshal(ask);
            Assert.Equal((int)H_RESULT.HR_NON_QUEUE, w.Handle(Arrived(606, request)));
            Assert.Single(center.InvitePropertyList);
            UEMessageCenterMan.UEMessageProperty invite = center.InvitePropertyList[0];
            var info = Assert.IsType<UEMessageCenterMan.InviteInfo>(invite.obj);
            Assert.Equal(BRAN, info.Roleid);
            Assert.Equal("Bran", info.Name);
            Assert.Equal(30, info.Level);
            Assert.Equal(UEMessageCenterMan.InviteType.TeamInvite, info.InvType);
            Assert.NotNull(w.session.GetRPC(1));

            // The same invite again is not shown twice; its request is dropped unanswered.
            w.Handle(Arrived(606, request));
            Assert.Null(w.session.GetRPC(2));
            Assert.NotNull(w.session.GetRPC(1));
            Assert.Single(center.InvitePropertyList);

            // An invite from a blacklisted player is never shown.
            BlackInfo black = new BlackInfo();
            black.roleid = CARA;
            black.name = Octets.wrap("Cara", "UNICODE");
            w.host.FriendMan.AddToBlackList(black);
            ask.inviter_id = CARA;
            ask.name = Octets.wrap("Cara", "UNICODE");
            w.Handle(Arrived(606, new OctetsStream().marshal(0x99u | 0x80000000u).marshal(ask)));
            Assert.Single(center.InvitePropertyList);

            // Agreeing answers the first request: the xid without the request bit, retcode 0.
            center.ClickProperty(invite, true);
            Assert.Equal(Framed(606, new OctetsStream().marshal(xid).marshal(new TeamInviteRqstRes())), w.NextMessage());
            Assert.Null(w.session.GetRPC(1));
            Assert.Empty(center.InvitePropertyList);
        }
    }

    [Fact]
    public void DungeonRunsCountAgainstTheShippedDailyLimitAndEnteringSendsTheTemplate()
    {
        using (World w = new World())
        {
            UEDungeon dungeon = w.host.Dungeon;
            // No run yet: the shipped Bandit Hideout (template 1903) allows one a day.
            Assert.Equal(0, dungeon.GetDailyCounter(1903).dailyCounter);
            Assert.Equal(1, dungeon.GetDailyCounter(1903).dailyMaxCounter);

            // Times: its one run, and one reset of normal runs; a later count replaces one.
            OctetsStreamLE times = new OctetsStreamLE();
            times.marshal((ushort)110).marshal((ushort)1).marshal((ushort)1)
                .marshal(1903u).marshal((ushort)1).marshal((byte)1).marshal((ushort)1);
            Assert.Equal(0, World.HandleGS(times));
            Assert.Equal(1, dungeon.GetDailyCounter(1903).dailyCounter);
            Assert.Equal(1, dungeon.GetDailyCounter(1903).dailyMaxCounter);
            Assert.Equal(1, dungeon.GetDifficultyResetTime(1));
            Assert.Equal(0, dungeon.GetDifficultyResetTime(2));

            // Grades: a count, then each template and its stars.
            OctetsStreamLE grades = new OctetsStreamLE();
            grades.marshal((ushort)109).marshal(1).marshal(1903u).marshal((byte)3);
            Assert.Equal(0, World.HandleGS(grades));
            Assert.Equal(3, dungeon.GetStarByInstanceID(1903));
            Assert.Equal(0, dungeon.GetStarByInstanceID(1901));

            // Entering the Wolf Den: the game-server command in a LineData, little-endian.
            w.Connect();
            UEC2SCmd.CmdCreateInstance(1901, 0, 0);
            OctetsStreamLE create = new OctetsStreamLE();
            create.marshal((ushort)40).marshal(1901).marshal(0L).marshal(0L);
            Assert.Equal(Encoded(new LineData { command_data = create }), w.NextMessage());
        }
    }

    [Fact]
    public void AcceptedTeamApplicationIsHandledWithoutAFormatError()
    {
        using (World w = new World())
        {
            // The host's application to Bran's team succeeded: its join line is formatted without an error.
            TeamApply_Re re = new TeamApply_Re();
            re.applyer_id = UEGlobal.GetHostPlayerID();
            re.dest_role_id = BRAN;
            Assert.Equal(0, w.Handle(re));
        }
    }

    [Fact]
    public void TeamListAndTheTeamDungeonsMatchReachTheTeamManagers()
    {
        using (World w = new World())
        {
            // The server's list of the team: its leader and members; the same list again adds nobody.
            TeamListNotify list = new TeamListNotify();
            list.team_id = 77;
            list.leader_id = BRAN;
            list.members.Add(new TeamMember { roleid = BRAN, name = Octets.wrap("Bran", "UNICODE"), level = 30, weapon = new RoleItem() });
            list.members.Add(new TeamMember { roleid = CARA, name = Octets.wrap("Cara", "UNICODE"), level = 12, weapon = new RoleItem() });
            w.Handle(list);
            w.Handle(list);
            UETeam team = w.host.TeamMan.GetTeam(77);
            Assert.Equal(new[] { BRAN, CARA }, team.memberList.ConvertAll(m => m.roleid));
            Assert.Equal(BRAN, team.GetLeaderId());

            // A failed leave changes nothing.
            TeamLeave_Re leave = new TeamLeave_Re();
            leave.retcode = 1;
            leave.team_id = 77;
            leave.leaver_id = BRAN;
            leave.new_leader_id = CARA;
            Assert.Equal(1, w.Handle(leave));
            Assert.True(team.IsContainMember(BRAN));

            // The shipped Wolf Den's team run (1902): queued, then matched with two others.
            UETeamDungeonMan dungeons = w.host.TeamDungeonMan;
            PlatformRegister_Re reg = new PlatformRegister_Re();
            reg.platform_type = (int)UETeamPlatformBaseMan.PlatformType.TEAM_INSTANCE;
            reg.tid = 1902;
            reg.pool_id = 1;
            w.Handle(reg);
            Assert.True(dungeons.IsRegisteDungeon(1902, UETeamPlatformBaseMan.ClientPlatformType.TEAM_INSTANCE));
            PlatformTeamInvite match = new PlatformTeamInvite();
            match.tid = 1902;
            match.platform_type = reg.platform_type;
            match.pool_id = 1;
            match.timeout = 30;
            match.member_list.Add(new PlatformMemberInfo { accountid = new Octets(), roleid = BRAN, name = Octets.wrap("Bran", "UNICODE") });
            match.member_list.Add(new PlatformMemberInfo { accountid = new Octets(), roleid = CARA, name = Octets.wrap("Cara", "UNICODE") });
            w.Handle(match);
            Assert.Equal(1902, dungeons.MatchOkInfo.instanceId);
            Assert.Equal(UETeamPlatformBaseMan.TeamPlatform_STATE.MatchOk, dungeons.MatchOkInfo.state);

            // The line change into its instance's world (192) drops the queue entry.
            w.Handle(new PlayerChangeLine_Re { line_id = 1, world_tid = 192 });
            Assert.False(dungeons.IsRegisteDungeon(1902, UETeamPlatformBaseMan.ClientPlatformType.TEAM_INSTANCE));

            // Queued again after the run: the new match is the one shown.
            w.Handle(reg);
            w.Handle(match);
            Assert.Same(dungeons.RegisterInfoList[0], dungeons.MatchOkInfo);
        }
    }

    [Fact]
    public void ArenaTicketIsBoughtWithinTheShippedOpenTimesAndQueueingReachesTheArenaManager()
    {
        using (World w = new World())
        {
            UEArenaMan arena = w.host.ArenaMan;
            // The shipped 3v3 arena is open all week.
            Assert.True(arena.ArenaTimeOpen(false));

            // No ticket yet; the record's counts.
            GetArenaInfo_Re info = new GetArenaInfo_Re();
            info.arena_rank = 17;
            info.arena_status = (int)UEArenaMan.TICKET_STATUS.TICKET_STATUS_NULL;
            info.arena_day_win = 3;
            info.arena_day_total = 5;
            Assert.Equal(0, w.Handle(info));
            Assert.Equal(UEArenaMan.TICKET_STATUS.TICKET_STATUS_NULL, arena.ArenaTicketStatus);
            Assert.Equal(17, arena.MyRank);
            Assert.Equal(2, arena.TodayFailNum);

            // A ticket bought with gold: command 75 with the ticket's kind; the server's record then holds it.
            w.Connect();
            UEC2SCmd.Arena3V3PayTicket(UEArenaMan.TICKET_TYPE.MONEY);
            OctetsStreamLE pay = new OctetsStreamLE();
            pay.marshal((ushort)75).marshal((sbyte)1);
            Assert.Equal(Encoded(new LineData { command_data = pay }), w.NextMessage());
            info.arena_status = (int)UEArenaMan.TICKET_STATUS.TICKET_STATUS_MONEY;
            Assert.Equal(0, w.Handle(info));
            Assert.Equal(UEArenaMan.TICKET_STATUS.TICKET_STATUS_MONEY, arena.ArenaTicketStatus);

            // Match queue: registered, then a cancel naming no instance cancels the arena's entry.
            Assert.Equal(UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister, arena.GetArenaState());
            PlatformRegister_Re reg = new PlatformRegister_Re();
            reg.platform_type = (int)UETeamPlatformBaseMan.PlatformType.ARENA_INSTANCE;
            reg.tid = UEArenaMan.ARENA3V3_INSTANCEID;
            reg.pool_id = 6;
            w.Handle(reg);
            Assert.Equal(UETeamPlatformBaseMan.TeamPlatform_STATE.Registered, arena.GetArenaState());
            PlatformCancel_Re cancel = new PlatformCancel_Re();
            cancel.platform_type = reg.platform_type;
            cancel.tid = 0;
            w.Handle(cancel);
            Assert.Equal(UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister, arena.GetArenaState());
        }
    }

    /// <summary>A fighter of an arena command: id, its name (UTF-16, by its byte count), side, level, profession, gender, server.</summary>
    private static OctetsStreamLE Fighter(OctetsStreamLE os, long id, string name, byte faction)
    {
        byte[] bytes = Encoding.Unicode.GetBytes(name);
        return os.marshal(id).marshal((uint)bytes.Length).marshal(bytes).marshal(faction).marshal((byte)10).marshal((byte)1).marshal((byte)0).marshal(101);
    }

    /// <summary>A fighter of BATTLE_RESULT: as above, then its rank, score, mines, kills, npc kills, deaths, damage, exp and award items.</summary>
    private static OctetsStreamLE BattleFighter(OctetsStreamLE os, long id, string name, byte faction, int score, byte kills)
    {
        return Fighter(os, id, name, faction).marshal((byte)1).marshal(score).marshal((byte)0).marshal(kills).marshal((byte)0).marshal((byte)0)
            .marshal(score * 100L).marshal(score * 2L).marshal(score / 20);
    }

    [Fact]
    public void ArenaMatchResultShowsTheHostsSideLostWithItsFightersByDamage()
    {
        using (World w = new World())
        {
            HostScope.Register<DlgArena3V3Result>();
            long host = UEGlobal.GetHostPlayerID();
            // ARENA_BATTLE_RESULT: side 1 won; the host's side (0) holds the host and Rowan.
            OctetsStreamLE result = new OctetsStreamLE();
            result.marshal((ushort)156).marshal((sbyte)1).marshal((sbyte)4);
            Fighter(result, host, "demo1", 0).marshal((byte)0).marshal(1000L);
            Fighter(result, 17001, "Rowan", 0).marshal((byte)0).marshal(3000L);
            Fighter(result, 19003, "Brannoc", 1).marshal((byte)1).marshal(8000L);
            Fighter(result, 19004, "Mira", 1).marshal((byte)1).marshal(2000L);
            Assert.Equal(0, World.HandleGS(result));
            DlgArena3V3Result dlg = UEGlobal.GetUIMan().GetDialog<DlgArena3V3Result>();
            Assert.NotNull(dlg);
            try
            {
                Assert.False(dlg.WinRoot.activeSelf);
                Assert.True(dlg.LostRoot.activeSelf);
                Assert.True(dlg.EnemyWinFlag.activeSelf);
                // each side by its damage, with its share of the side's
                DlgArena3V3ResultCell first = dlg.MemberView.GetCell(0).GetComponent<DlgArena3V3ResultCell>();
                Assert.Equal("Rowan", first.NameLabel.text);
                Assert.Equal("75%", first.PrecentLabel.text);
                Assert.Equal("Brannoc", dlg.EnemyView.GetCell(0).GetComponent<DlgArena3V3ResultCell>().NameLabel.text);
            }
            finally
            {
                dlg.Close();
            }
        }
    }

    [Fact]
    public void BattlefieldWonOpensTheResultWithTheHostsSideByScore()
    {
        using (World w = new World())
        {
            HostScope.Register<DlgBattleResult>();
            long host = UEGlobal.GetHostPlayerID();
            // BATTLE_RESULT: the attackers (0) won; the result lists the host's side only, by score.
            OctetsStreamLE result = new OctetsStreamLE();
            result.marshal((ushort)176).marshal((sbyte)BATTLE_INFO_FACTION.BATTLE_INFO_ATTACKER).marshal((byte)3);
            BattleFighter(result, 17001, "Rowan", 0, 50, 1);
            BattleFighter(result, host, "demo1", 0, 80, 1);
            BattleFighter(result, 19003, "Brannoc", 1, 90, 2);
            Assert.Equal(0, World.HandleGS(result));
            DlgBattleResult dlg = UEGlobal.GetUIMan().GetDialog<DlgBattleResult>();
            Assert.NotNull(dlg);
            try
            {
                Assert.True(dlg.WinRoot.activeSelf);
                Assert.False(dlg.LoseRoot.activeSelf);
                DlgBattleResultCell first = dlg.MemberView.GetCell(0).GetComponent<DlgBattleResultCell>();
                Assert.Equal("demo1", first.PlayerNameLabel.text);
                Assert.Equal("80", first.PointNumLabel.text);
                Assert.Equal("4", first.ReputationLabel.text);
                Assert.Equal("Rowan", dlg.MemberView.GetCell(1).GetComponent<DlgBattleResultCell>().PlayerNameLabel.text);
                Assert.Null(UEGlobal.GetUIMan().GetDialog<DlgBattleRank>());
            }
            finally
            {
                dlg.Close();
            }
        }
    }

    [Fact]
    public void BattlefieldDrawRefreshesTheRankingOfTheSideTheRecordOpened()
    {
        using (World w = new World())
        {
            HostScope.Register<DlgBattleRank>();
            HostScope.Register<DlgBattleResult>();
            long host = UEGlobal.GetHostPlayerID();
            // the HUD's battle record opens the ranking of the attack side (DlgBattleRecord's attack button)
            DlgBattleRank rank = UEGlobal.GetUIMan().OpenDialog<DlgBattleRank>();
            rank.SetFaction(UEBattleMan.BATTLE_FACTION.ATTACK);
            try
            {
                // BATTLE_RESULT of no winner (a draw): the ranking, not the result, with the attack side by score
                OctetsStreamLE result = new OctetsStreamLE();
                result.marshal((ushort)176).marshal((sbyte)BATTLE_RESULT_WIN_FACTION.BATTLE_RESULT_SAME).marshal((byte)3);
                BattleFighter(result, 17001, "Rowan", 0, 70, 2);
                BattleFighter(result, host, "demo1", 0, 50, 1);
                BattleFighter(result, 19003, "Brannoc", 1, 120, 3);
                Assert.Equal(0, World.HandleGS(result));
                Assert.Null(UEGlobal.GetUIMan().GetDialog<DlgBattleResult>());
                Assert.True(rank.Root.activeSelf);
                Assert.Equal(UEGlobal.GetString("BATTLE_MY_FACTION"), rank.NameLabel.text);
                Assert.Equal("2", rank.RankLabel.text);
                Assert.Equal("50", rank.ScoreLabel.text);
                Assert.Equal("Rowan", rank.ScrollView.GetCell(0).GetComponent<DlgBattleRankCell>().NameLabel.text);
                Assert.Equal("demo1", rank.ScrollView.GetCell(1).GetComponent<DlgBattleRankCell>().NameLabel.text);
            }
            finally
            {
                rank.Close();
            }
        }
    }

    [Fact]
    public void ChaosWarResultOpensAfterItsDelayWithTheRankAndItems()
    {
        using (World w = new World())
        {
            HostScope.Register<DlgChaosBattleResult>();
            // CHAOS_WAR_RESULT: the host out at rank 2, 3 crystals (7 left today) and 2 of a second item
            OctetsStreamLE result = new OctetsStreamLE();
            result.marshal((ushort)181).marshal(UEGlobal.GetHostPlayerID()).marshal((sbyte)2).marshal(19402).marshal(3).marshal(7).marshal(21002).marshal(2);
            Assert.Equal(0, World.HandleGS(result));
            UEChaorsWarMan chaos = w.host.ChaorsWarMan;
            Assert.Equal(7, chaos.todayGetItemRemain);
            Assert.Null(UEGlobal.GetUIMan().GetDialog<DlgChaosBattleResult>());
            // the result opens once the manager's delay (3 s) is out
            chaos.Tick(3100);
            DlgChaosBattleResult dlg = UEGlobal.GetUIMan().GetDialog<DlgChaosBattleResult>();
            Assert.NotNull(dlg);
            try
            {
                Assert.Equal(string.Format(UEGlobal.GetString("CHAOS_WAR_RESULT_LOSE"), 2), dlg.RankLabel.text);
                Assert.False(dlg.WinRoot.activeSelf);
                Assert.True(dlg.LoseRoot.activeSelf);
                Assert.Equal("3", dlg.itemMainNum.text);
                Assert.Equal("2", dlg.itemSeconaryNum.text);
                Assert.Equal("7", dlg.itemMainRemaining.text);
            }
            finally
            {
                dlg.Close();
            }
        }
    }

    private static LeagueBasicInfo League(long id, string name, int members)
    {
        LeagueBasicInfo l = new LeagueBasicInfo();
        l.league_id = id;
        l.league_name = Octets.wrap(name, "UNICODE");
        l.chairman_name = Octets.wrap("Chair", "UNICODE");
        l.level = 2;
        l.member_num = members;
        return l;
    }

    [Fact]
    public void LeagueListPageFillsTheLeagueManagerAndJoinRequestIsSentButNotFromCentralServer()
    {
        using (World w = new World())
        {
            w.Connect();
            UELeagueMan leagues = w.host.LeagueMan;
            GetLeagueBasicInfoList_Re page = new GetLeagueBasicInfoList_Re();
            page.page_num = 1;
            page.page_total = 3;
            page.leagues.Add(League(501, "Iron", 20));
            page.leagues.Add(League(502, "Oak", 8));
            Assert.Equal(0, w.Handle(page));
            Assert.Equal(2, leagues.GetLeagueList().Count);
            Assert.Equal(8, leagues.GetLeague(502).MemberCount);
            Assert.Equal("Iron", leagues.GetLeagueName(501));
            Assert.Equal(3u, leagues.PageTotal);

            // An empty page keeps what is shown; the next page replaces it.
            Assert.Equal(0, w.Handle(new GetLeagueBasicInfoList_Re()));
            Assert.Equal(2, leagues.GetLeagueList().Count);
            page.page_num = 2;
            page.leagues.Clear();
            page.leagues.Add(League(503, "Elm", 30));
            Assert.Equal(0, w.Handle(page));
            Assert.Equal(503, Assert.Single(leagues.GetLeagueList()).GetId());

            // From the central server the request is refused here; from the home server it goes.
            w.session.CharacterID = ARIA;
            w.game.OnlineType = UEGame.ONLINE_TYPE.CS_TO_CENTRALCS;
            leagues.RequestJoinLeague(503);
            w.game.OnlineType = UEGame.ONLINE_TYPE.NORMAL_LOCAL;
            leagues.RequestJoinLeague(501);
            Assert.Equal(Encoded(new ApplyJoinLeague { roleid = ARIA, league_id = 501 }), w.NextMessage());

            // Creating one goes to the game server as a league operation wrapping the request.
            UEC2SCmd.CreateLeague("Elm", true);
            CreateLeague create = new CreateLeague { roleid = ARIA, cost_type = 1, league_name = UEDataUtil.MarshalString("Elm", false) };
            byte[] inner = new OctetsStream().marshal(create).getBytes();
            OctetsStreamLE op = new OctetsStreamLE();
            op.marshal((ushort)63).marshal((uint)CreateLeague.PROTOCOL_TYPE).marshal((uint)inner.Length).marshal(inner);
            Assert.Equal(Encoded(new LineData { command_data = op }), w.NextMessage());
        }
    }

    [Fact]
    public void MembersTabOpenedBeforeTheLeaguesDetailCameIsFilledWhenTheMembersArrive()
    {
        using (World w = new World())
        {
            w.Connect();
            // Entering the world, the host's league is found in the league list (UEHostPlayer.Init);
            // its detail is asked for but has not come yet.
            GetLeagueBasicInfoList_Re page = new GetLeagueBasicInfoList_Re();
            page.page_num = 1;
            page.page_total = 1;
            page.leagues.Add(League(501, "Iron", 2));
            Assert.Equal(0, w.Handle(page));
            UEHostPlayer player = new UEHostPlayer(null);
            player.CID = ARIA;
            w.game.GameRun.HostPlayer = player;
            player.SetLeague(w.host.LeagueMan.GetLeague(501));
            Assert.Null(UEGlobal.GetHostLeague().GetDetail());

            // The league window's members tab: its first tab, the members, opens and asks for page 0.
            HostScope.Register<DlgLeagueMemberMain>();
            HostScope.Register<DlgLeagueMember>();
            DlgLeagueMemberMain main = UIManager.Instance.OpenDialog<DlgLeagueMemberMain>(false);
            try
            {
                DlgLeagueMember members = UEGlobal.GetUIMan().GetDialog<DlgLeagueMember>();
                Assert.NotNull(members);

                // The detail comes (LeagueGet_Re, the host's own entry first: a plain member), then
                // the page of members: the host may leave, not resign.
                LeagueInfo info = new LeagueInfo();
                info.league_id = 501;
                info.league_name = Octets.wrap("Iron", "UNICODE");
                info.chairman_id = BRAN;
                info.reputation = new Octets(new OctetsStream().marshal(0).marshal(0));
                info.members.Add(new LeagueMemberInfo { roleid = ARIA, name = Octets.wrap("Aria", "UNICODE"), caste = (byte)LEAGUE_CASTES.CASTE_MEMBER });
                info.members.Add(new LeagueMemberInfo { roleid = BRAN, name = Octets.wrap("Bran", "UNICODE"), caste = (byte)LEAGUE_CASTES.CASTE_CHAIRMAN });
                Assert.Equal(0, w.Handle(new LeagueGet_Re { roleid = ARIA, league_info = info }));
                GetLeagueMemberInfo_Re list = new GetLeagueMemberInfo_Re { roleid = ARIA, page = 0, page_total = 1 };
                list.members.Add(info.members[0]);
                list.members.Add(info.members[1]);
                Assert.Equal(0, w.Handle(list));
                Assert.Equal("1/1", members.PageLabel.text);
                Assert.True(members.QuitBtn.IsShow());
                Assert.False(members.ResignBtn.IsShow());
            }
            finally
            {
                main.Close();
            }
        }
    }

    [Fact]
    public void ABossWhoseGuideTaskCannotBeTakenYetIsNotShownFinished()
    {
        using (World w = new World())
        {
            // The chairman's view of a boss called once a week, neither called nor killed yet, whose
            // guide task (the league donation task 736) a new role cannot take yet: no state shows.
            UEHostPlayer player = new UEHostPlayer(null);
            player.LeagueCaste = LEAGUE_CASTES.CASTE_CHAIRMAN;
            w.game.GameRun.HostPlayer = player;
            UELeagueBoss boss = new UELeagueBoss(new LEAGUE_ACTIVITY_CONFIG.LeagueBoss { call_times_per_week = 1, guide_task_id = 736 }, null);
            Assert.Equal(UEHostTask.TaskState.NotOnSelf_Unacceptable_NotCompleted, UEGlobal.GetHostTaskMan().GetTaskState(736));
            Assert.Equal(UELeagueBoss.BossState.Invilid, boss.GetState());
        }
    }

    [Fact]
    public void LeagueActivityInfoAndExpFromTheGameServerBuildTheCurrentActivity()
    {
        using (World w = new World())
        {
            UELeagueActivityMan activities = w.host.LeagueActivityMan;
            // The dinner's state opens its dialog by name (registered as UIConfig.Register does, once
            // a process: a repeat throws).
            if (DlgPanelMapping.GetTypeByName("DlgLeagueDinner") == null)
            {
                if (UIStage.GetUIStage(UIStage.UIStageType.Game) == null)
                    UIStage.InitUIStage();
                UIManager.Register<DlgLeagueDinner>(UIStage.UIStageType.Game);
            }
            UIManager.Instance.ChangeStage(UIStage.UIStageType.None);
            // The war's scores open the war's dialog by name too, now that its view ships.
            HostScope.Register<DlgLeagueWar>();
            // The shipped league activity config: the banquet runs all day (here at noon), the war on
            // no day of the week (but the purgatory war's day, which no server has told here).
            Assert.True(activities.IsInActivityTime(UELeagueActivityMan.LeagueActivityType.Dinner, 12 * 3600));
            Assert.False(activities.IsInActivityTime(UELeagueActivityMan.LeagueActivityType.War, 20.5f * 3600));
            OctetsStreamLE dinner = new OctetsStreamLE();
            dinner.marshal((ushort)168).marshal(1000).marshal((short)2)
                .marshal(BRAN).marshal(300).marshal(CARA).marshal(50);
            Assert.Equal(0, World.HandleGS(dinner));
            UELeagueDinner feast = activities.GetLeagueDinner();
            Assert.NotNull(feast);
            Assert.Equal(new[] { 300, 50 }, feast.GetActivityInfos().ConvertAll(i => i.GetValue()));
            Assert.Equal(CARA, feast.GetActivityInfos()[1].GetID());

            // Exp sent for the dinner replaces what it had.
            OctetsStreamLE exp = new OctetsStreamLE();
            exp.marshal((ushort)167).marshal((byte)UELeagueActivityMan.LeagueActivityType.Dinner).marshal(400L);
            Assert.Equal(0, World.HandleGS(exp));
            Assert.Equal(0, World.HandleGS(exp));
            Assert.Equal(400L, feast.GetRalateTaskExp());

            // A war result does not end the dinner; war info replaces it with the war.
            OctetsStreamLE result = new OctetsStreamLE();
            result.marshal((ushort)164).marshal(501L).marshal(10L).marshal(5u).marshal(1u);
            World.HandleGS(result);
            Assert.Same(feast, activities.GetCurActivity());
            OctetsStreamLE war = new OctetsStreamLE();
            war.marshal((ushort)163).marshal((short)1).marshal(501L).marshal(90);
            Assert.Equal(0, World.HandleGS(war));
            Assert.NotNull(activities.GetLeagueWar());
            Assert.Null(activities.GetLeagueDinner());
        }
    }

    [Fact]
    public void TheLeagueWarsResultEndsTheWarAndShowsTheWinnerAndTheAward()
    {
        using (World w = new World())
        {
            UELeagueActivityMan activities = w.host.LeagueActivityMan;
            HostScope.Register<DlgLeagueWar>();
            HostScope.Register<DlgLeagueWarResult>();
            // The leagues the server listed, so the winner's name is known.
            GetLeagueBasicInfoList_Re page = new GetLeagueBasicInfoList_Re();
            page.leagues.Add(League(501, "Iron", 20));
            page.leagues.Add(League(502, "Oak", 8));
            Assert.Equal(0, w.Handle(page));
            // The war's scores make the war the current activity.
            OctetsStreamLE war = new OctetsStreamLE();
            war.marshal((ushort)163).marshal((short)2).marshal(501L).marshal(660).marshal(502L).marshal(10);
            Assert.Equal(0, World.HandleGS(war));
            Assert.NotNull(activities.GetLeagueWar());

            // The result (LEAGUE_FREE_WAR_RESULT): Iron won; the host gets 100 exp, its score 10 and 20 kill points.
            OctetsStreamLE result = new OctetsStreamLE();
            result.marshal((ushort)164).marshal(501L).marshal(100L).marshal(10u).marshal(20u);
            Assert.Equal(0, World.HandleGS(result));
            DlgLeagueWarResult dlg = UEGlobal.GetUIMan().GetDialog<DlgLeagueWarResult>();
            try
            {
                // The war is over, and its result is shown; the winner's name follows on the next frame.
                Assert.Null(activities.GetLeagueWar());
                Assert.Null(activities.GetCurActivity());
                Assert.NotNull(dlg);
                Assert.Equal("100", dlg.Exp.text);
                Assert.Equal("10", dlg.Score.text);
                Assert.Equal("20", dlg.Kp.text);
                UnityEngine.PlayerLoop.RunFrame(1f / 30f);
                Assert.Equal("Iron", dlg.LeagueName.text);
            }
            finally
            {
                if (dlg != null)
                    dlg.Close();
            }
        }
    }

    [Fact]
    public void TheBanquetTasksExpDeliveriesAddUpInTheDinner()
    {
        using (World w = new World())
        {
            // RECEIVE_EXP for a task (reason 4) with the league activity config's banquet task: each
            // delivery is the dinner's, and they add up.
            OctetsStreamLE exp = new OctetsStreamLE();
            exp.marshal((ushort)31).marshal(6).marshal((byte)4)
                .marshal((int)UELeagueActivityMan.GetLeagueRelateTaskID(UELeagueActivityMan.LeagueActivityType.Dinner));
            Assert.Equal(0, World.HandleGS(exp));
            Assert.Equal(0, World.HandleGS(exp));
            Assert.Equal(12L, w.host.LeagueActivityMan.GetLeagueDinner().GetRalateTaskExp());
        }
    }

    [Fact]
    public void AnAltarChosenByATapIsTheOneSacrificedAt()
    {
        UEHostPackSet packs = new UEHostPackSet();
        Assert.True(packs.Init());
        using (World w = new World(packs))
        {
            w.Connect();
            packs.NormalPack.Resize(48);
            Assert.True(packs.NormalPack.MergeItem(18003, 0, false, 4, 0));
            HostScope.Register<DlgLeagueSacrifice>();
            DlgLeagueSacrifice altars = UIManager.Instance.OpenDialog<DlgLeagueSacrifice>(false);
            try
            {
                // Opened, it asks for the altars (GET_SACRIFICE_DATA); they come with the first done,
                // so the second is chosen.
                Assert.Equal(Encoded(new LineData { command_data = new OctetsStreamLE().marshal((ushort)85) }), w.NextMessage());
                OctetsStreamLE data = new OctetsStreamLE();
                data.marshal((ushort)178);
                for (int i = 0; i < 5; i++)
                    data.marshal(20021 + i).marshal((byte)(i == 0 ? 1 : 0)).marshal(0L);
                data.marshal((byte)0).marshal(0L).marshal((byte)0);
                Assert.Equal(0, World.HandleGS(data));

                // A tap on the fourth altar chooses it (the shipped altar configs, in grid order), and
                // Sacrifice asks for that one (SACRIFICE with its index).
                altars.AltarView.GetCell(3).OnClickCell();
                altars.SacrificeBtn.SimulateClick();
                Assert.Equal(Encoded(new LineData { command_data = new OctetsStreamLE().marshal((ushort)86).marshal(3) }), w.NextMessage());
            }
            finally
            {
                altars.Close();
            }
        }
    }

    [Fact]
    public void PrivateChatsBackButtonReopensTheFriendList()
    {
        using (World w = new World())
        {
            HostScope.Register<DlgChatNormal>();
            HostScope.Register<DlgChatFriend>();
            // The private chat with Cara, as the friend list's cell opens it; a tap on its back button.
            DlgChatNormal chat = UEGlobal.GetUIMan().OpenDialog<DlgChatNormal>(false);
            chat.Init(new UEFriendMan.FRIEND { id = CARA, name = "Cara" });
            chat.BackButton.gameObject.SendMessage("OnClick", UnityEngine.SendMessageOptions.DontRequireReceiver);
            Assert.True(chat.IsClosed());
            DlgChatFriend list = UEGlobal.GetUIMan().GetDialog<DlgChatFriend>();
            Assert.NotNull(list);
            Assert.False(list.IsClosed());
            list.Close();
        }
    }

    [Fact]
    public void ChatFromAnUnknownPlayerWaitsForTheNameAndPrivateChatIsCached()
    {
        using (World w = new World())
        {
            w.Connect();
            ChatMessage chat = new ChatMessage();
            chat.channel = (byte)UENetDef.ChatChannel.WORLD;
            chat.src_roleid = BRAN;
            chat.msg = Octets.wrap("hi all", "UNICODE");
            // The name is not known: the message is postponed and the name asked for.
            Assert.Equal(2, w.Handle(chat));
            w.session.ProcessProtocols();
            GetPlayerBriefInfo ask = Assert.IsType<GetPlayerBriefInfo>(Decoded(w.NextMessage()));
            Assert.Equal(new object[] { BRAN }, ask.playerlist.ToArray());

            // A rename notice (source 1) carries the role id, a short and the name.
            OctetsStreamLE rename = new OctetsStreamLE();
            byte[] name = Encoding.Unicode.GetBytes("Bran");
            rename.marshal(BRAN).marshal((short)0).marshal((uint)name.Length).marshal(name);
            ChatMessage notice = new ChatMessage();
            notice.src_roleid = (long)CHAT_SRC_TYPE.MSG_RENAME;
            notice.data = new Octets(rename.getBytes());
            Assert.Equal(0, w.Handle(notice));
            Assert.Equal("Bran", UEGlobal.GetPlayerName(BRAN));
            Assert.Equal(0, w.Handle(chat));
            // The world channel's own protocol (what the servers send for WORLD) is shown at once now.
            WorldChat world = new WorldChat();
            world.channel = (byte)UENetDef.ChatChannel.WORLD;
            world.roleid = BRAN;
            world.msg = Octets.wrap("hello again", "UNICODE");
            Assert.Equal(0, w.Handle(world));

            // A private message while not talking with the sender is kept as her new message.
            PrivateChat pm = new PrivateChat();
            pm.src_roleid = CARA;
            pm.src_name = Octets.wrap("Cara", "UNICODE");
            pm.msg = Octets.wrap("psst", "UNICODE");
            Assert.Equal(0, w.Handle(pm));
            Assert.Equal("psst", w.host.ChatMan.GetCachedNewMsg(CARA));
        }
    }

    [Fact]
    public void BlacklistedPlayersFriendRequestIsDroppedAndAcceptingAnotherSendsTheResponse()
    {
        using (World w = new World())
        {
            w.Connect();
            w.session.CharacterID = ARIA;
            UEFriendMan friends = w.host.FriendMan;
            // The friend list: Cara, a two-way friend, left a message while the host was away. The
            // client then asks for the account's invitations, which names the account.
            w.session.AccountID = "aria";
            GetMailAndFriend_Re list = new GetMailAndFriend_Re();
            list.friend_ver = 1;
            list.black_count = 0;
            list.friends.Add(new FriendInfo { roleid = CARA, name = Octets.wrap("Cara", "UNICODE"), bltwoway = 1 });
            list.messages.Add(new MessageInfo { roleid = CARA, msg = Octets.wrap("call me", "UNICODE") });
            Assert.Equal(0, w.Handle(list));
            Assert.Equal("call me", friends.GetFriendByID(CARA).newMsg);
            Assert.Equal(1, w.host.ChatMan.GetSavedFriendNewMsgNum());
            Assert.NotNull(w.NextMessage());
            AddFriend_Re added = new AddFriend_Re();
            added.friendinfo.roleid = BRAN;
            added.friendinfo.name = Octets.wrap("Bran", "UNICODE");
            Assert.Equal(0, w.Handle(added));
            Assert.NotNull(friends.GetFriendByID(BRAN));

            // Blacklisting a friend removes the friend.
            AddToBlackList_Re black = new AddToBlackList_Re();
            black.blackinfo.roleid = BRAN;
            black.blackinfo.name = Octets.wrap("Bran", "UNICODE");
            Assert.Equal(0, w.Handle(black));
            Assert.True(friends.IsInBlackList(BRAN));
            Assert.Null(friends.GetFriendByID(BRAN));

            FriendStatus request = new FriendStatus();
            request.status = (int)UENetDef.FRIEND_STATUS.FRIEND_ST_ISADDREQUESTOR;
            request.roleid = BRAN;
            request.name = Octets.wrap("Bran", "UNICODE");
            Assert.Equal(0, w.Handle(request));
            Assert.Empty(w.host.MessageCenterMan.InvitePropertyList);

            request.roleid = CARA;
            request.name = Octets.wrap("Cara", "UNICODE");
            w.Handle(request);
            w.Handle(request);
            UEMessageCenterMan.UEMessageProperty invite = Assert.Single(w.host.MessageCenterMan.InvitePropertyList);
            w.host.MessageCenterMan.ClickProperty(invite, true);
            Assert.Equal(Encoded(new AddFriendResponse { src_roleid = ARIA, dst_roleid = CARA }), w.NextMessage());
        }
    }

    private static MailHeader Header(ushort id, byte attribute, string title)
    {
        MailHeader h = new MailHeader();
        h.id = id;
        h.attribute = attribute;
        h.title = Octets.wrap(title, "UNICODE");
        return h;
    }

    [Fact]
    public void MailListDetailAndAttachmentRepliesKeepTheMailboxCounts()
    {
        using (World w = new World())
        {
            w.Connect();
            w.session.CharacterID = ARIA;
            UEMailMan mail = w.host.MailMan;
            GetMailList_Re list = new GetMailList_Re();
            list.mail_list.Add(Header(1, MAIL_ATTRIBUTE.UNREAD, "a"));
            list.mail_list.Add(Header(2, (byte)(MAIL_ATTRIBUTE.UNREAD | MAIL_ATTRIBUTE.ATTACH_OBJ), "b"));
            list.mail_list.Add(Header(3, 0, "c"));
            Assert.Equal(0, w.Handle(list));
            Assert.Equal(3, mail.GetMailList().Count);
            Assert.Equal(2, mail.GetNewMailNum());
            Assert.Equal(1, mail.GetAttachUngetedMailNum());

            // A later list updates a mail in place.
            GetMailList_Re again = new GetMailList_Re();
            again.mail_list.Add(Header(3, MAIL_ATTRIBUTE.UNREAD, "c"));
            w.Handle(again);
            Assert.Equal(3, mail.GetMailList().Count);
            Assert.Equal(3, mail.GetNewMailNum());

            // Reading a mail clears its unread flag.
            GetMail_Re read = new GetMail_Re();
            read.mail.header = Header(1, MAIL_ATTRIBUTE.UNREAD, "a");
            read.mail.context = Octets.wrap("body", "UNICODE");
            Assert.Equal(0, w.Handle(read));
            Assert.False(mail.GetMailInfo(1).IsUnread());
            Assert.True(mail.GetMailInfo(1).isGetDetail);
            Assert.Equal(2, mail.GetNewMailNum());

            // Taking an attachment goes to the game server as a mail operation wrapping the
            // request's own bytes.
            mail.RequestMailAttach(2);
            byte[] inner = new OctetsStream().marshal(ARIA).marshal(0u).marshal((ushort)2).marshal(new VitalRoleData()).getBytes();
            OctetsStreamLE op = new OctetsStreamLE();
            op.marshal((ushort)58).marshal(406u).marshal((uint)inner.Length).marshal(inner);
            Assert.Equal(Encoded(new LineData { command_data = op }), w.NextMessage());

            // A failed attachment take keeps the mail; a taken one is removed.
            GetMailAttach_Re take = new GetMailAttach_Re();
            take.mail_id = 2;
            take.retcode = 1;
            Assert.Equal(1, w.Handle(take));
            Assert.NotNull(mail.GetMailInfo(2));
            take.retcode = 0;
            w.Handle(take);
            Assert.Null(mail.GetMailInfo(2));
            Assert.Equal(0, mail.GetAttachUngetedMailNum());

            // A new mail announced asks for the list again, as a mail operation.
            AnnounceNewMail news = new AnnounceNewMail();
            news.mail_ids.Add((ushort)20002);
            Assert.Equal(0, w.Handle(news));
            byte[] again2 = new OctetsStream().marshal(ARIA).marshal(0u).getBytes();
            OctetsStreamLE listOp = new OctetsStreamLE();
            listOp.marshal((ushort)58).marshal(402u).marshal((uint)again2.Length).marshal(again2);
            Assert.Equal(Encoded(new LineData { command_data = listOp }), w.NextMessage());
        }
    }
}
