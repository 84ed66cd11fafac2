/*
 * Tests that link protocols survive an encode and decode round trip, that a client session in the
 * role-selection stage delivers replies arriving on a loopback socket, and that a game-server
 * command carried in LineData is rebuilt as its handler's class. EncodeAndReadBack splits an
 * encoded protocol into its compact type id and size-prefixed body, then fills a fresh instance
 * made from the registered prototype. LinkManager stands in for the client manager: it keeps the
 * session it is given and queues each protocol it receives, so the test thread can wait on them.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.IO;
using LANRAREL.Rpcdata;
using Xunit;

public class ProtocolTests
{
    /// <summary>
    /// A manager as GLinkClient is one: it keeps its session and collects what it receives.
    /// </summary>
    private class LinkManager : Manager
    {
        /// <summary>
        /// Null until OnAddSession runs; the network test reads it after Protocol.Client to move
        /// the session to another stage.
        /// </summary>
        public Session session;
        /// <summary>
        /// TryTake with a timeout lets the test thread wait for protocols that OnRecvProtocol adds.
        /// </summary>
        public readonly BlockingCollection<Protocol> received = new BlockingCollection<Protocol>();

        protected override void OnAddSession(Session s) { session = s; }
        public override string Identification() { return "ProtocolTests"; }
        public override void Update() { }
        public override void OnRecvProtocol(Session s, Protocol p) { received.Add(p); }
    }

    /// <summary>
    /// Encodes the protocol, then reads it back as Protocol.Decode does: the type id, the body,
    /// and a fresh object that Protocol.Create makes from the registered prototype of that id.
    /// </summary>
    private static Protocol EncodeAndReadBack(Protocol sent)
    {
        // Registration lets Protocol.Create find a prototype for the id; each caller runs it, so
        // no test depends on another having done it first.
        ProtocolList.RegisterProtocols();
        OctetsStream os = new OctetsStream();
        sent.Encode(os);
        // The frame holds the type as a compact integer, then the body with its size in front.
        int type = (int)os.uncompact_uint32();
        Octets body = new Octets();
        os.unmarshal(body);
        // Nothing may follow the body, so the encoding holds exactly one protocol.
        Assert.True(os.eos());
        Protocol p = Protocol.Create(type);
        Assert.NotNull(p);
        // The body gets its own stream, so unmarshal cannot read past the end of this protocol.
        p.unmarshal(new OctetsStream(body));
        return p;
    }

    private static RoleList_Re MakeRoleListRe()
    {
        RoleList_Re r = new RoleList_Re();
        r.result = 0;
        r.handle = 3;
        r.accountid = new Octets("acc-0001");
        // The id needs more than 32 bits, so a truncated 64-bit field would fail the comparison.
        r.roleinfo.id = 4503599627370497L;
        r.roleinfo.name = Octets.wrap("Aria", "UNICODE");
        r.roleinfo.level = 42;
        r.roleinfo.prof = 2;
        r.roleinfo.create_time = 1765600000;
        r.roleinfo.rename_time = 1;
        return r;
    }

    private static SelectRole_Re MakeSelectRoleRe()
    {
        SelectRole_Re s = new SelectRole_Re();
        s.result = 0;
        s.line_id = 7;
        s.world_tid = 1001;
        s.x = 12.5f;
        s.y = -3.25f;
        s.z = 800f;
        return s;
    }

    private static void AssertSame(RoleList_Re a, RoleList_Re b)
    {
        Assert.Equal(a.result, b.result);
        Assert.Equal(a.handle, b.handle);
        Assert.Equal(a.accountid.ToString(), b.accountid.ToString());
        Assert.Equal(a.roleinfo.id, b.roleinfo.id);
        // Names are compared as decoded strings, so the round trip must keep the UNICODE bytes
        // exactly.
        Assert.Equal(a.roleinfo.name.getString("UNICODE"), b.roleinfo.name.getString("UNICODE"));
        Assert.Equal(a.roleinfo.level, b.roleinfo.level);
        Assert.Equal(a.roleinfo.prof, b.roleinfo.prof);
        Assert.Equal(a.roleinfo.create_time, b.roleinfo.create_time);
        Assert.Equal(a.roleinfo.rename_time, b.roleinfo.rename_time);
    }

    private static void AssertSame(SelectRole_Re a, SelectRole_Re b)
    {
        Assert.Equal(a.result, b.result);
        Assert.Equal(a.line_id, b.line_id);
        Assert.Equal(a.world_tid, b.world_tid);
        // 12.5, -3.25 and 800 are exact in binary floating point, so exact equality is a fair
        // check.
        Assert.Equal(a.x, b.x);
        Assert.Equal(a.y, b.y);
        Assert.Equal(a.z, b.z);
    }

    [Fact]
    public void LoginProtocolsAreCreatedFromTheirIdsAndReadBackEqual()
    {
        Response response = new Response();
        response.accountname = new Octets("demo_user");
        response.response = new Octets(new byte[] { 0x10, 0x32, 0x54, 0x76, 0x98, 0xBA, 0xDC, 0xFE });
        response.mac = new Octets("DEVICE IDENTIFY");
        Response r = Assert.IsType<Response>(EncodeAndReadBack(response));
        Assert.Equal(2, r.getProtocolType());
        Assert.Equal("demo_user", r.accountname.ToString());
        // The raw bytes are compared as arrays, since they need not form readable text.
        Assert.Equal(response.response.getBytes(), r.response.getBytes());
        Assert.Equal("DEVICE IDENTIFY", r.mac.ToString());

        RoleList_Re roles = MakeRoleListRe();
        AssertSame(roles, Assert.IsType<RoleList_Re>(EncodeAndReadBack(roles)));

        SelectRole_Re select = MakeSelectRoleRe();
        AssertSame(select, Assert.IsType<SelectRole_Re>(EncodeAndReadBack(select)));
    }

    [Fact]
    public void RoleRepliesReachTheSessionInTheSelectRoleStage()
    {
        ProtocolList.RegisterProtocols();
        // Port 0 lets the system choose a free port, which is then read back for the client.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        LinkManager m = new LinkManager();
        m.HostName = "127.0.0.1";
        m.Port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
        ActiveIO io = Protocol.Client(m);
        Assert.True(io.IsNetSessionValid());
        PollIO.Init();
        // AcceptSocket blocks until the client connects; the listener stops afterwards because
        // only one connection is needed.
        Socket server = listener.AcceptSocket();
        listener.Stop();
        try
        {
            // UEPrtclLogin moves the session to this stage when OnlineAnnounce arrives.
            m.ChangeState(m.session, StateDef.State_SelectRoleClient);
            RoleList_Re roles = MakeRoleListRe();
            SelectRole_Re select = MakeSelectRoleRe();
            // Both replies go out in one Send, so the client must split two frames from one buffer
            // and deliver them in order.
            OctetsStream os = new OctetsStream();
            roles.Encode(os);
            select.Encode(os);
            server.Send(os.getBytes());
            Protocol p;
            // After 5000 ms TryTake returns false, so a lost reply fails the test instead of
            // hanging it.
            Assert.True(m.received.TryTake(out p, 5000));
            AssertSame(roles, Assert.IsType<RoleList_Re>(p));
            Assert.True(m.received.TryTake(out p, 5000));
            AssertSame(select, Assert.IsType<SelectRole_Re>(p));
        }
        finally
        {
            // The server socket closes even when an assertion fails.
            server.Close();
        }
    }

    [Fact]
    public void GameServerCommandInLineDataIsBuiltAsItsHandlersClass()
    {
        // A title gained, as the game server sends it: the command id, then the title and its
        // timeout, little-endian.
        OctetsStreamLE cmd = new OctetsStreamLE();
        // The id comes first as a ushort because the dispatch reads it to choose the command
        // class.
        cmd.marshal((ushort)UENetDef.S2C_PLAYER.ADD_TITLE);
        cmd.marshal(17);
        cmd.marshal(1765700000L);
        LineData sent = new LineData();
        sent.command_data = cmd;

        LineData got = Assert.IsType<LineData>(EncodeAndReadBack(sent));

        // What ProtocolHandler.On_Protocol_GameDataSend does with it.
        got.command_data.position(0);
        ushort id = got.command_data.unmarshal_ushort();
        UEGSCmd gsCmd = UEGSCmd.CreateS2CCmd(id);
        UEGSS2CPlayerAddTitle title = Assert.IsType<UEGSS2CPlayerAddTitle>(gsCmd);
        // Rewinding again lets UnMarshal read the id itself, which idCmd then confirms.
        got.command_data.position(0);
        title.UnMarshal(got.command_data);
        Assert.Equal((int)UENetDef.S2C_PLAYER.ADD_TITLE, (int)title.idCmd);
        Assert.Equal(17, title.title);
        Assert.Equal(1765700000L, title.timeout);
    }
}
