using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.Rpcdata;
using UnityEngine;
using Xunit;

/// <summary>
/// Login, role selection, entering the world, line lists, the debug console and the session's
/// dispatch, driven through the game's own session: the client connects (UESession.Open) to a
/// server socket on this machine named in the server list, and what the server sends is handled by
/// the game's protocol handlers.
/// </summary>
public class LoginWorldTests
{
    /// <summary>
    /// A fresh UEGame under the main frame, a server list naming a local server socket, and that
    /// socket's side of the link. Dispose puts back what it changed.
    /// </summary>
    private sealed class Link : IDisposable
    {
        public readonly UEMainFrame frame;
        public readonly UEGame game;
        public readonly UESession session;
        public readonly UEServerMan servers;
        public readonly UELogin login;
        public Socket server;
        /// <summary>Deciphers what the client sends, once the key exchange has set a cipher.</summary>
        public Security clientCipher;
        /// <summary>The bytes of the last message taken by Next, as they were before deciphering.</summary>
        public byte[] lastMessage;

        private readonly TcpListener listener;
        private readonly UEGame prevGame;
        private readonly UEMainFrame.CLIENT_STATE prevState;
        private readonly bool prevForceNoSDK;
        private readonly bool prevSkipList;
        private readonly ulong prevFuncMask;
        private readonly string listPath;
        private readonly byte[] prevList;
        private readonly List<byte> inbox = new List<byte>();

        public Link()
        {
            // What UEMainFrame.Awake sets up first, where no test has started the frame yet.
            UEMainFrame.CreateInstance();
            SDKMan.CreateInstance();
            if (!BelraVex.BelraVexRoot.IsRunning)
                BelraVex.BelraVexRoot.InitRoot();
            frame = UEMainFrame.Get();
            prevGame = frame.Game;
            prevState = frame.ClientState;
            // Account and password login (no channel SDK), and the cached server list read as it is.
            prevForceNoSDK = UEPlatform.Platform.ForceNoSDK;
            prevSkipList = UEPlatform.Platform.SkipAccessServerList;
            UEPlatform.Platform.ForceNoSDK = true;
            UEPlatform.Platform.SkipAccessServerList = true;
            prevFuncMask = UEFunctionSwtich.Get().FuncMask;
            UEFunctionSwtich.Get().FuncMask = 0;

            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;

            // Two header lines, then: (unused), name, cluster id, original id, zone id, zone name,
            // inter-service, hidden, state, new, recommended, address, ports.
            listPath = Path.Combine(BelraVex.BelraVexRoot.PersistentDataPath, Update.UEUpdate.GameName + ".txt");
            prevList = File.Exists(listPath) ? File.ReadAllBytes(listPath) : null;
            File.WriteAllText(listPath,
                "server list\nheader\n" +
                "1\tLocal\t101\t11\t1\tAlpha\tfalse\tfalse\t1\ttrue\tfalse\t127.0.0.1\t" + port + "\n" +
                "2\tHidden\t102\t12\t2\tBeta\tfalse\ttrue\t1\tfalse\tfalse\t127.0.0.2\t1\n",
                new UTF8Encoding(false));

            game = new UEGame();
            frame.Game = game;
            session = game.GameSession;
            login = UELogin.Get();
            login.ClearRoleInfo();
            servers = login.ServerListMan;
            servers.ResetChangeLineInfo();
            servers.RefreshDlg = false;
            servers.SelectInfo = null;
        }

        /// <summary>
        /// What the login dialog does: the list is loaded, the first shown server picked, the
        /// account set and the session opened; the server socket then accepts the client.
        /// </summary>
        public void Open()
        {
            servers.StartLoadServerList();
            servers.SetSelectID(0, 0);
            session.AccountName = new Octets("demo_user");
            session.Password = new Octets("secret-pass");
            Assert.True(session.Open());
            Task<Socket> accepted = listener.AcceptSocketAsync();
            Assert.True(accepted.Wait(5000));
            server = accepted.Result;
            Assert.True(SpinWait.SpinUntil(() => session.Connected, 5000));
        }

        public void Send(Protocol p)
        {
            server.Send(Encoded(p));
        }

        /// <summary>
        /// The next message the client sent, read from the server socket while the main thread
        /// keeps handling what the client received; null if none comes within 5 s.
        /// </summary>
        public Protocol Next()
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (clock.ElapsedMilliseconds < 5000)
            {
                Protocol p = Take();
                if (p != null)
                    return p;
                session.ProcessProtocols();
                if (server.Poll(5000, SelectMode.SelectRead))
                {
                    byte[] chunk = new byte[8192];
                    int n = server.Receive(chunk);
                    if (n <= 0)
                        return null;
                    Array.Resize(ref chunk, n);
                    if (clientCipher != null)
                        chunk = clientCipher.Update(new Octets(chunk)).getBytes();
                    inbox.AddRange(chunk);
                }
            }
            return null;
        }

        /// <summary>Handles what the client received until the condition holds (at most 5 s).</summary>
        public bool HandleUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.ElapsedMilliseconds > 5000)
                    return false;
                session.ProcessProtocols();
                Thread.Yield();
            }
            return true;
        }

        private static bool ReadCompact(List<byte> b, ref int pos, out uint v)
        {
            v = 0;
            if (pos >= b.Count)
                return false;
            byte f = b[pos];
            int n = (f & 0x80) == 0 ? 1 : (f & 0x40) == 0 ? 2 : (f & 0x20) == 0 ? 4 : 5;
            if (pos + n > b.Count)
                return false;
            v = n == 5 ? 0u : (uint)(f & (0xFF >> n));
            for (int i = 1; i < n; i++)
                v = (v << 8) | b[pos + i];
            pos += n;
            return true;
        }

        private Protocol Take()
        {
            int pos = 0;
            uint type, size;
            if (!ReadCompact(inbox, ref pos, out type) || !ReadCompact(inbox, ref pos, out size) || pos + size > inbox.Count)
                return null;
            byte[] body = inbox.GetRange(pos, (int)size).ToArray();
            lastMessage = inbox.GetRange(0, pos + (int)size).ToArray();
            inbox.RemoveRange(0, pos + (int)size);
            Protocol p = Protocol.Create((int)type);
            Assert.NotNull(p);
            p.unmarshal(new OctetsStream(new Octets(body)));
            return p;
        }

        /// <summary>
        /// Commits a client state the way UEMainFrame.Update does; without a game, entering a
        /// state only records it.
        /// </summary>
        public void EnterClientState(UEMainFrame.CLIENT_STATE state, UEGame keep)
        {
            frame.Game = null;
            frame.SetClientState(state);
            try
            {
                frame.Update();
            }
            catch (NullReferenceException) when (state == UEMainFrame.CLIENT_STATE.UPDATE && frame.ClientState == state)
            {
                // The update screen's tick stops at the missing DlgUpdate prefab (as the start
                // does, see StartTests); the state was committed before it.
            }
            Assert.Equal(state, frame.ClientState);
            frame.Game = keep;
        }

        public void Dispose()
        {
            if (server != null)
                server.Close();
            listener.Stop();
            GLinkClient link = GLinkClient.GetInstance();
            if (!SpinWait.SpinUntil(() => link.linkState == GLinkClient.LinkState.CLOSED, 5000))
                session.Close();
            if (frame.ClientState != prevState)
                EnterClientState(prevState, prevGame);
            // A state asked for by a handler (StartGame) is not left pending.
            frame.SetClientState(frame.ClientState);
            frame.Game = prevGame;
            if (prevGame != null)
                link.Attach(prevGame.GameSession.NetworkCallback);
            login.ClearRoleInfo();
            servers.ResetChangeLineInfo();
            servers.SelectInfo = null;
            UEFunctionSwtich.Get().FuncMask = prevFuncMask;
            UEPlatform.Platform.ForceNoSDK = prevForceNoSDK;
            UEPlatform.Platform.SkipAccessServerList = prevSkipList;
            if (prevList != null)
                File.WriteAllBytes(listPath, prevList);
            else
                File.Delete(listPath);
        }
    }

    private static byte[] Encoded(Protocol p)
    {
        OctetsStream os = new OctetsStream();
        p.Encode(os);
        return os.getBytes();
    }

    private static NetRoleInfo Role(long id, string name, int level)
    {
        NetRoleInfo r = new NetRoleInfo();
        r.id = id;
        r.name = Octets.wrap(name, "UNICODE");
        r.level = (byte)level;
        r.status = (sbyte)UELogin.RoleStatus.DEFAULT;
        return r;
    }

    private static RoleList_Re RolePage(int handle, NetRoleInfo role)
    {
        RoleList_Re r = new RoleList_Re();
        r.result = 0;
        r.handle = handle;
        r.accountid = new Octets("acc-0001");
        if (role != null)
            r.roleinfo = role;
        return r;
    }

    private static LineData GsData(OctetsStreamLE cmd)
    {
        LineData d = new LineData();
        d.command_data = cmd;
        return d;
    }

    private static byte[] Hmac(byte[] key, byte[] data)
    {
        using (HMACMD5 h = new HMACMD5(key))
            return h.ComputeHash(data);
    }

    [Fact]
    public void LoginConnectsToListedServerAnswersChallengeAndExchangesKeys()
    {
        using (Link w = new Link())
        {
            w.Open();
            // The list: the hidden server's zone is not shown, and the session went to the picked one.
            Assert.Equal(SERVER_LINK_LOAD_TYPE.FINISHED, w.servers.LoadingType);
            Assert.Equal(UELogin.LoginState.LOGIN, w.login.CurState);
            Assert.Single(w.servers.GetShowZoneLst());
            Assert.Equal("Alpha", w.servers.GetShowZoneLst()[0].ZoneName);
            Assert.Null(w.servers.GetServerInfoByClusterID(102, false));
            Assert.Equal("Hidden", w.servers.GetServerInfoByClusterID(102, true).ServerName);
            Assert.Equal(101, w.session.curSever.ServerClusterId);

            // Challenge: the client answers with HMAC-MD5(MD5(account + password), nonce).
            byte[] nonce = { 9, 1, 200, 3, 77, 0, 5, 18 };
            Challenge challenge = new Challenge();
            challenge.nonce = new Octets(nonce);
            challenge.server_time = 1765600000;
            challenge.timezone_bias = -480;
            challenge.version = 7;
            challenge.func_mask = 0x5L;
            w.Send(challenge);
            Response response = Assert.IsType<Response>(w.Next());
            byte[] passKey = MD5.HashData(Encoding.ASCII.GetBytes("demo_usersecret-pass"));
            byte[] proof = Hmac(passKey, nonce);
            Response expected = new Response();
            expected.accountname = new Octets("demo_user");
            expected.response = new Octets(proof);
            expected.mac = new Octets("DEVICE IDENTIFY");
            Assert.Equal(Encoded(expected), w.lastMessage);
            Assert.Equal(0x5UL, UEFunctionSwtich.Get().FuncMask);
            Assert.InRange(w.game.GetServGMTTime() - 1765600000, -5, 5);

            // Key exchange: the out key is HMAC-MD5(proof, server nonce) and ciphers the reply,
            // which carries the client's nonce for the in key.
            byte[] serverNonce = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
            KeyExchange kx = new KeyExchange();
            kx.nonce = new Octets(serverNonce);
            w.Send(kx);
            byte[] osKey = Hmac(proof, serverNonce);
            w.clientCipher = Security.Create("ARCFOURSECURITY");
            w.clientCipher.SetParameter(new Octets(osKey));
            KeyExchange reply = Assert.IsType<KeyExchange>(w.Next());
            Assert.Equal(16, reply.nonce.size());
            Assert.Equal(osKey, w.login.osKey.getBytes());
            Assert.Equal(Hmac(proof, reply.nonce.getBytes()), w.login.isKey.getBytes());

            // Online announce (as the link hands it over): the account and zone are kept, the link
            // moves to role selection and the role list is asked for from the start.
            OnlineAnnounce announce = new OnlineAnnounce();
            announce.accountid = new Octets("acc-0001");
            announce.cluster_id = 11;
            w.session.AddNewProtocol(announce);
            // once the keys are exchanged the link pings (and keeps alive) at each second's turn (WatchDog), which may come first
            Protocol next = w.Next();
            while (next is PingCounter || next is KeepAlive)
                next = w.Next();
            RoleList ask = Assert.IsType<RoleList>(next);
            Assert.Equal("acc-0001", ask.accountid.ToString());
            Assert.Equal(-1, ask.handle);
            Assert.Equal("acc-0001", w.session.AccountID);
            Assert.Equal(11, GLinkClient.GetInstance().idZone);
            Assert.Equal(GLinkClient.LinkState.KEEPING, GLinkClient.GetInstance().linkState);
        }
    }

    [Fact]
    public void ChallengeFromNewerServerVersionClosesTheLinkWithoutAnswer()
    {
        using (Link w = new Link())
        {
            w.Open();
            Challenge challenge = new Challenge();
            challenge.nonce = new Octets(new byte[] { 1, 2, 3, 4 });
            challenge.server_time = 1765600000;
            challenge.version = 8;
            w.Send(challenge);
            Assert.True(w.HandleUntil(() => GLinkClient.GetInstance().linkState == GLinkClient.LinkState.CLOSED));
            // The client closed its side: the server reads the end of the stream, no Response.
            w.server.ReceiveTimeout = 5000;
            Assert.Equal(0, w.server.Receive(new byte[64]));
            Assert.False(w.session.Connected);
        }
    }

    [Fact]
    public void WrongPasswordShowsTheNetErrorsOwnMessageAndClosesTheLink()
    {
        using (Link w = new Link())
        {
            try
            {
                w.Open();
                // The strings from the app package (UEGame.Init at GAMELOGIN), the message boxes
                // registered as UIConfig.Register does (once a process).
                HostScope.LoadResources();
                Assert.True(w.game.Init());
                if (DlgPanelMapping.GetTypeByName("DlgMsgBox") == null)
                {
                    UIStage.InitUIStage();
                    UIManager.Register<DlgMsgBox>(UIStage.UIStageType.Special);
                    UIManager.Register<DlgMsgBoxManager>(UIStage.UIStageType.Special);
                }
                // The link server refuses the Response's proof and leaves the close to the client.
                ErrorInfo error = new ErrorInfo();
                error.errcode = (int)NET_ERROR.ERR_INVALID_PASSWORD;
                error.info = new Octets("wrong password");
                w.Send(error);
                Assert.True(w.HandleUntil(() => GLinkClient.GetInstance().linkState == GLinkClient.LinkState.CLOSED));
                // No stage is pending (a test before may have left one), and each tick opens one queued box.
                UIManager.Instance.ChangeStage(UIStage.UIStageType.None);
                for (int i = 0; i < 5; i++)
                    UEMsgBoxMan.Instance.Tick(0f);
                Assert.Contains(UnityEngine.Object.FindObjectsOfType<DlgMsgBox>(),
                    b => b._text.text == "The account or password is wrong., press OK to return to the login screen.");
            }
            finally
            {
                BelraVex.BelraVexRoot.Reset();
            }
        }
    }

    [Fact]
    public void RoleDeletedAtTheChallengesServerTimeCountsDownSevenDays()
    {
        FieldInfo clockStart = typeof(UETimeUtil).GetField("_startTime", BindingFlags.NonPublic | BindingFlags.Static);
        object prevStart = clockStart.GetValue(null);
        using (Link w = new Link())
        {
            try
            {
                w.Open();
                // As at a start, the Challenge's server time is taken while the local clock
                // (UETimeUtil.GetMilliSecond) still reads 0.
                clockStart.SetValue(null, DateTime.Now.AddSeconds(5));
                Challenge challenge = new Challenge();
                challenge.nonce = new Octets(new byte[] { 1, 2, 3, 4 });
                challenge.server_time = 1765600000;
                challenge.version = 7;
                w.Send(challenge);
                Assert.IsType<Response>(w.Next());
                DlgSelectRoleCell cell = new GameObject("RoleCell").AddComponent<DlgSelectRoleCell>();
                Assert.Equal(DlgSelectRoleCell.ROLE_DELETE_TIME, cell.GetDeleteRemainTime(1765600000));
                UnityEngine.Object.Destroy(cell.gameObject);
            }
            finally
            {
                clockStart.SetValue(null, prevStart);
            }
        }
    }

    [Fact]
    public void RoleListPagesFillTheSelectScreenAndSelectedRoleEntersTheWorld()
    {
        using (Link w = new Link())
        {
            w.Open();
            OnlineAnnounce announce = new OnlineAnnounce();
            announce.accountid = new Octets("acc-0001");
            announce.cluster_id = 11;
            w.Send(announce);
            Assert.Equal(-1, Assert.IsType<RoleList>(w.Next()).handle);

            // One role per reply; the client echoes each handle until the server sends -1.
            NetRoleInfo aria = Role(4503599627370497L, "Aria", 42);
            NetRoleInfo bran = Role(4503599627370498L, "Bran", 7);
            w.Send(RolePage(0, aria));
            Assert.Equal(0, Assert.IsType<RoleList>(w.Next()).handle);
            w.Send(RolePage(5, bran));
            RoleList next = Assert.IsType<RoleList>(w.Next());
            Assert.Equal(5, next.handle);
            Assert.Equal("acc-0001", next.accountid.ToString());
            w.Send(RolePage(-1, null));
            Assert.True(w.HandleUntil(() => w.login.CurState == UELogin.LoginState.SELECT));
            Assert.Equal(new[] { aria.id, bran.id }, w.login.GetRoleInfos().ConvertAll(r => r.id));

            // A deleted role stays listed as deleting; the select screen stays.
            DeleteRole_Re deleted = new DeleteRole_Re();
            deleted.result = 0;
            deleted.roleid = aria.id;
            w.Send(deleted);
            Assert.True(w.HandleUntil(() => UELogin.RoleStatus.IsStatusDeleting(w.login.GetRoleInfo(aria.id).status)));
            Assert.Equal(UELogin.LoginState.SELECT, w.login.CurState);
            Assert.Equal(bran.id, w.login.GetValideRole());

            // Selecting a role; the reply puts the player on its line.
            UEC2SDlv.SelectRole(bran.id, 0);
            Assert.IsType<SelectRole>(w.Next());
            Assert.Equal(Encoded(new SelectRole { roleid = bran.id, line_id = 0, flag = 0 }), w.lastMessage);
            Assert.Equal(bran.id, w.session.CharacterID);
            Assert.Equal(bran.id, w.game.reconnectInfo.roleId);
            SelectRole_Re selected = new SelectRole_Re();
            selected.result = 0;
            selected.line_id = 7;
            selected.world_tid = 1001;
            selected.x = 12.5f;
            selected.z = 800f;
            w.Send(selected);
            Assert.True(w.HandleUntil(() => w.servers.CurLineID == 7));

            // Entering the world switches the link to game data and sends EnterWorld.
            UEC2SDlv.StartGame();
            Assert.IsType<EnterWorld>(w.Next());
            Assert.Equal(Encoded(new EnterWorld { roleid = bran.id }), w.lastMessage);
            Assert.True(w.session.IsSessionGameState());
        }
    }

    [Fact]
    public void CreatedRoleIsAddedSelectedAndRememberedButARefusedOneIsNot()
    {
        string prevSelected = PlayerPrefs.GetString("selectedRoleId", "-1");
        using (Link w = new Link())
        {
            try
            {
                w.Open();
                OnlineAnnounce announce = new OnlineAnnounce();
                announce.accountid = new Octets("acc-0001");
                announce.cluster_id = 11;
                w.Send(announce);
                Assert.Equal(-1, Assert.IsType<RoleList>(w.Next()).handle);

                CreateRoleInfo info = new CreateRoleInfo();
                info.prof = 2;
                info.gender = 1;
                UEC2SDlv.CreateRole(info);
                Assert.IsType<CreateRole>(w.Next());
                CreateRole expected = new CreateRole();
                expected.accountid = new Octets("acc-0001");
                expected.roleinfo = info;
                Assert.Equal(Encoded(expected), w.lastMessage);

                // A refused creation adds nothing and selects nothing; an accepted one is added,
                // kept as the selected role for the next start, and selected on the server.
                CreateRole_Re refused = new CreateRole_Re();
                refused.result = (int)NET_ERROR.ERR_ROLE_FORBID;
                refused.roleinfo = Role(4503599627370501L, "Refused", 1);
                w.Send(refused);
                CreateRole_Re created = new CreateRole_Re();
                created.result = 0;
                created.roleinfo = Role(4503599627370502L, "Cora", 1);
                w.Send(created);
                SelectRole select = Assert.IsType<SelectRole>(w.Next());
                Assert.Equal(4503599627370502L, select.roleid);
                Assert.Equal(4503599627370502L, Assert.Single(w.login.GetRoleInfos()).id);
                Assert.Equal(4503599627370502L, w.game.GameRun.SelRoleInfo.id);
                Assert.Equal("4503599627370502", PlayerPrefs.GetString("selectedRoleId"));
            }
            finally
            {
                PlayerPrefs.SetString("selectedRoleId", prevSelected);
            }
        }
    }

    [Fact]
    public void HandlersRunOnlyInTheClientStatesTheyAreRegisteredFor()
    {
        using (Link w = new Link())
        {
            w.Open();
            OnlineAnnounce announce = new OnlineAnnounce();
            announce.accountid = new Octets("acc-0001");
            announce.cluster_id = 11;
            w.Send(announce);
            Assert.Equal(-1, Assert.IsType<RoleList>(w.Next()).handle);
            OctetsStreamLE stamp = new OctetsStreamLE();
            stamp.marshal((ushort)GS_CMD.GS_S2C_SERVER_TIMESTAMP);
            stamp.marshal(1500000000).marshal(0).marshal(0).marshal(0);

            // In game: a role list reply (login only) is dropped, a game-server command is handled.
            w.EnterClientState(UEMainFrame.CLIENT_STATE.GAMEGAME, w.game);
            w.session.AddNewProtocol(RolePage(0, Role(1001L, "Aria", 1)));
            w.session.AddNewProtocol(GsData(stamp));
            w.session.ProcessProtocols();
            Assert.Empty(w.login.GetRoleInfos());
            Assert.InRange(w.game.GetServGMTTime() - 1500000000, -5, 5);

            // Reconnecting counts as login: the role reply is handled, game commands are not.
            w.EnterClientState(UEMainFrame.CLIENT_STATE.RECONNECT, w.game);
            OctetsStreamLE later = new OctetsStreamLE();
            later.marshal((ushort)GS_CMD.GS_S2C_SERVER_TIMESTAMP);
            later.marshal(1700000000).marshal(0).marshal(0).marshal(0);
            w.session.AddNewProtocol(GsData(later));
            w.session.AddNewProtocol(RolePage(0, Role(1001L, "Aria", 1)));
            Assert.Equal(0, Assert.IsType<RoleList>(w.Next()).handle);
            Assert.Equal(1001L, Assert.Single(w.login.GetRoleInfos()).id);
            Assert.InRange(w.game.GetServGMTTime() - 1500000000, -5, 5);
        }
    }

    [Fact]
    public void ReconnectSelectsTheRememberedRoleWhenTheRoleListEnds()
    {
        using (Link w = new Link())
        {
            w.Open();
            UEC2SDlv.SelectRole(4503599627370498L, 0);
            Assert.IsType<SelectRole>(w.Next());
            // The link was lost and the client logged in again: the end of the role list selects
            // the role it was in, by its whole id.
            w.EnterClientState(UEMainFrame.CLIENT_STATE.RECONNECT, w.game);
            w.session.AddNewProtocol(RolePage(-1, null));
            Assert.Equal(4503599627370498L, Assert.IsType<SelectRole>(w.Next()).roleid);
        }
    }

    [Fact]
    public void TargetAndMoveGoOutAsGameCommandsAndRepeatedTargetWaitsForItsCounter()
    {
        using (Link w = new Link())
        {
            w.Open();
            UEC2SDlv.StartGame();
            Assert.IsType<EnterWorld>(w.Next());

            // A new target goes out at once; the same target again only after 100 ms of ticks.
            long target = 0x7E57000000A1L;
            Assert.True(UEC2SCmd.CmdSelectTarget(target));
            Assert.False(UEC2SCmd.CmdSelectTarget(target));
            w.game.RealTickTime = 100;
            w.session.Tick(100);
            Assert.True(UEC2SCmd.CmdSelectTarget(target));
            OctetsStreamLE select = new OctetsStreamLE();
            select.marshal((ushort)UEGSCmdC2S.SELECT_TARGET).marshal(target);
            byte[] selectBytes = Encoded(GsData(select));
            Assert.IsType<LineData>(w.Next());
            Assert.Equal(selectBytes, w.lastMessage);
            Assert.IsType<LineData>(w.Next());
            Assert.Equal(selectBytes, w.lastMessage);

            // A move: position, instance (no world yet: 0), flags, the low 16 bits of the time,
            // speed in 1/256 units and the facing as one byte (+z is 192).
            UEC2SCmd.CmdPlayerMove(new Vector3(1.5f, -2f, 300f), new Vector3(0f, 0f, 1f), 70000, 6.5f, 3);
            OctetsStreamLE move = new OctetsStreamLE();
            move.marshal((ushort)UEGSCmdC2S.PLAYER_MOVE).marshal(1.5f).marshal(-2f).marshal(300f).marshal(0)
                .marshal((ushort)3).marshal((ushort)4464).marshal((short)1664).marshal((byte)192);
            Assert.IsType<LineData>(w.Next());
            Assert.Equal(Encoded(GsData(move)), w.lastMessage);
        }
    }

    [Fact]
    public void ServerSwitchLetsGameCommandsOutBeforeTheWorldAndAnErrorInfoClosesTheLink()
    {
        using (Link w = new Link())
        {
            w.Open();
            // Bit 9 lifts the rule that game commands wait for the game data stage.
            FunctionSwitchNotify functions = new FunctionSwitchNotify();
            functions.func_mask = 1L << (int)UEFunctionSwtich.FUNC_TYPE.FUNC_GSCMD_NO_STATE_CHECK;
            w.Send(functions);
            Assert.True(w.HandleUntil(() => UEFunctionSwtich.Get().FuncMask == (ulong)functions.func_mask));
            UEC2SCmd.CmdUnselect();
            Assert.IsType<LineData>(w.Next());
            OctetsStreamLE unselect = new OctetsStreamLE();
            unselect.marshal((ushort)UEGSCmdC2S.UNSELECT);
            Assert.Equal(Encoded(GsData(unselect)), w.lastMessage);

            // An error the client cannot reconnect from closes its side of the link.
            ErrorInfo error = new ErrorInfo();
            error.errcode = (int)NET_ERROR.ERR_INSTANCE_CREATE_FAILED;
            error.info = new Octets("no instance");
            w.Send(error);
            Assert.True(w.HandleUntil(() => GLinkClient.GetInstance().linkState == GLinkClient.LinkState.CLOSED));
            w.server.ReceiveTimeout = 5000;
            Assert.Equal(0, w.server.Receive(new byte[64]));
        }
    }

    [Fact]
    public void LineListIsAcknowledgedAndTransportGoesOutAsGameData()
    {
        using (Link w = new Link())
        {
            w.Open();
            LineList lines = new LineList();
            LineInfo line = new LineInfo();
            line.id = 3;
            lines.linelist.Add(line);
            w.Send(lines);
            Assert.IsType<LineList_Re>(w.Next());
            Assert.Equal(Encoded(new LineList_Re()), w.lastMessage);

            // A game command waits for the game data stage; then it is sent inside LineData.
            UEC2SCmd.UEGSC2STransport(1001, 4);
            UEC2SDlv.StartGame();
            Assert.IsType<EnterWorld>(w.Next());
            UEC2SCmd.UEGSC2STransport(1002, 5);
            LineData sent = Assert.IsType<LineData>(w.Next());
            OctetsStreamLE cmd = new OctetsStreamLE();
            cmd.marshal((ushort)UEGSCmdC2S.TRANSPORT).marshal(1002).marshal(5);
            Assert.Equal(Encoded(GsData(cmd)), w.lastMessage);
        }
    }

    [Fact]
    public void ChangingRoleSavesTheSettingsToTheServerAtOnceAndTheNextLoginReadsThemBack()
    {
        using (Link w = new Link())
        {
            w.Open();
            UEC2SDlv.StartGame();
            Assert.IsType<EnterWorld>(w.Next());

            // The 2.5D view and the push notices off, then the settings' change of role, confirmed
            // (the callback its message box calls): the settings go to the server before the logout,
            // though the 3-minute save counter has not run.
            UEConfig config = UEGlobal.GetConfig();
            config.DefaultGameSetting(ref config.GameSet);
            config.GameSet.isGameCam2DMode = true;
            config.GameSet.isReceivePush = false;
            byte[] saved = config.MarshalGameConfig().getBytes();
            typeof(DlgGameSetting).GetMethod("OnChangeRoleCallBack", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { DlgMsgBox.MB_BUTTON.OK, null, null, null });
            SetGameConfig set = Assert.IsType<SetGameConfig>(w.Next());
            Assert.Equal(saved, set.game_config.getBytes());
            Assert.IsType<LineData>(w.Next());
            OctetsStreamLE logout = new OctetsStreamLE();
            logout.marshal((ushort)UEGSCmdC2S.LOGOUT).marshal((ushort)1);
            Assert.Equal(Encoded(GsData(logout)), w.lastMessage);

            // The next login's GetGameConfig answer puts them back.
            config.DefaultGameSetting(ref config.GameSet);
            Assert.False(config.GameSet.isGameCam2DMode);
            GetGameConfig_Re back = new GetGameConfig_Re();
            back.game_config = new OctetsStreamLE(new Octets(saved));
            w.Send(back);
            Assert.True(w.HandleUntil(() => config.GameSet.isGameCam2DMode));
            Assert.False(config.GameSet.isReceivePush);
        }
    }

    [Fact]
    public void MainMenusSkillButtonIsLockedBelowLevelTwoByTheShippedUnlockTable()
    {
        using (HostScope host = new HostScope())
        {
            // The main menu's view from the app package, checked as UIUnlockMan checks a panel it
            // shows: the skill button's row (GeneralLimit 1702: level 2) locks it while the host is
            // below level 2, with the row's tip for a tap; the other buttons stay free.
            UIUnlockMan unlock = UIUnlockMan.GetInstance();
            unlock.InitData();
            GameObject menu = UnityEngine.Object.Instantiate(UEUITools.GetPanelPrefab("Interface&Dialog&Pad&DlgMainMenu", true)) as GameObject;
            DlgMainMenu panel = menu.GetComponent<DlgMainMenu>();
            panel.PanelName = "DlgMainMenu";
            try
            {
                unlock.CheckLock(panel);
                Assert.True(menu.transform.Find("Buttons/Skill").GetComponent<DlgButton>().IsLocked());
                Assert.False(menu.transform.Find("Buttons/Map").GetComponent<DlgButton>().IsLocked());
                UIDataUnLock row = Assert.Single(unlock.GetUnLockInfo("DlgMainMenu"));
                Assert.Equal("The skills open at level 2.", row.errorTip);
                Assert.Equal(2, UIDataUtil.GetGeneralLimit(row.limitId).limitLv);
            }
            finally
            {
                UnityEngine.Object.Destroy(menu);
            }
        }
    }

    [Fact]
    public void ConsoleCommandsAreParsedIntoDebugGameCommands()
    {
        using (Link w = new Link())
        {
            w.Open();
            UEC2SDlv.StartGame();
            Assert.IsType<EnterWorld>(w.Next());
            DlgConsole console = new GameObject("Console").AddComponent<DlgConsole>();

            // Unknown names and a "gs" without its id send nothing.
            console.ApplyCommand("nosuchcmd 1 2");
            console.ApplyCommand("gs");
            console.ApplyCommand("gs 2013 5 -7");
            OctetsStreamLE gs = new OctetsStreamLE();
            gs.marshal((ushort)2013).marshal(5).marshal(-7);
            Assert.IsType<LineData>(w.Next());
            Assert.Equal(Encoded(GsData(gs)), w.lastMessage);

            // "cmd" takes exactly an id and one word, sent as one ushort per character.
            console.ApplyCommand("cmd 9 a b");
            console.ApplyCommand("cmd 9 ab");
            OctetsStreamLE raw = new OctetsStreamLE();
            raw.marshal((ushort)9).marshal((ushort)'a').marshal((ushort)'b');
            Assert.IsType<LineData>(w.Next());
            Assert.Equal(Encoded(GsData(raw)), w.lastMessage);

            // A named GS command: "money N" is the GM command 1987 with N.
            console.ApplyCommand("money 500");
            OctetsStreamLE money = new OctetsStreamLE();
            money.marshal((ushort)1987).marshal(500);
            Assert.IsType<LineData>(w.Next());
            Assert.Equal(Encoded(GsData(money)), w.lastMessage);
        }
    }
}
