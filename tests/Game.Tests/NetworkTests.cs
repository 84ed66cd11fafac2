/*
 * Tests the link layer: compact integer sizes, marshalling of octets and game-server commands, the
 * ARC4 cipher and its decompressing variant, and a client link talking to a real loopback socket.
 * The socket tests share Connect, which registers the protocols, opens a listener on a free port,
 * starts the client's active IO and PollIO, and then accepts the one connection. LinkManager
 * collects each decoded protocol in a blocking queue and signals when its session is deleted.
 * Encoded gives the exact bytes a protocol writes, so messages in either direction are compared
 * byte for byte.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Common.Security;
using LANRAREL.IO;
using Xunit;

public class NetworkTests
{
    /// <summary>
    /// A manager as GLinkClient is one: it keeps its session and collects what it receives.
    /// </summary>
    private class LinkManager : Manager
    {
        /// <summary>
        /// Set by OnAddSession once the link is up; tests pass it to Send.
        /// </summary>
        public Session session;
        /// <summary>
        /// Filled by OnRecvProtocol as protocols are decoded; tests wait on it with TryTake and a
        /// timeout.
        /// </summary>
        public readonly BlockingCollection<Protocol> received = new BlockingCollection<Protocol>();
        /// <summary>
        /// Set by OnDelSession, so a test can wait for the link to drop.
        /// </summary>
        public readonly ManualResetEventSlim closed = new ManualResetEventSlim();

        protected override void OnAddSession(Session s) { session = s; }
        protected override void OnDelSession(Session s) { closed.Set(); }
        public override string Identification() { return "NetworkTests"; }
        public override void Update() { }
        public override void OnRecvProtocol(Session s, Protocol p) { received.Add(p); }
    }

    /// <summary>
    /// Connects a manager to a local server socket the way GLinkClient.ConnectTo does.
    /// </summary>
    private static LinkManager Connect(out Socket server)
    {
        ProtocolList.RegisterProtocols();
        // Port 0 lets the system choose a free port, which is read back from LocalEndpoint below.
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        LinkManager m = new LinkManager();
        m.HostName = "127.0.0.1";
        m.Port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
        ActiveIO io = Protocol.Client(m);
        Assert.True(io.IsNetSessionValid());
        PollIO.Init();
        server = listener.AcceptSocket();
        // Stopping the listener after the single accept leaves the accepted socket open but takes
        // no further clients.
        listener.Stop();
        return m;
    }

    private static Challenge MakeChallenge()
    {
        Challenge c = new Challenge();
        c.nonce = new Octets(new byte[] { 1, 2, 3, 250, 0, 77 });
        c.server_time = 1765600000;
        c.timezone_bias = -480;
        c.version = 3;
        c.task_struct_version = 0x12345678;
        // -2 sets every bit but the lowest, so the signed 64-bit field must keep its sign when
        // read back.
        c.func_mask = -2L;
        return c;
    }

    private static void AssertSame(Challenge a, Challenge b)
    {
        Assert.Equal(a.nonce.getBytes(), b.nonce.getBytes());
        Assert.Equal(a.server_time, b.server_time);
        Assert.Equal(a.timezone_bias, b.timezone_bias);
        Assert.Equal(a.version, b.version);
        Assert.Equal(a.task_struct_version, b.task_struct_version);
        Assert.Equal(a.func_mask, b.func_mask);
    }

    private static byte[] Encoded(Protocol p)
    {
        OctetsStream os = new OctetsStream();
        p.Encode(os);
        return os.getBytes();
    }

    [Fact]
    public void CompactUint32UsesOneTwoFourOrFiveBytesAndReadsBack()
    {
        // The values sit in pairs around each size boundary: 0x7F is the largest one-byte value
        // and 0x80 the smallest two-byte one, and likewise 0x3FFF/0x4000 and
        // 0x1FFFFFFF/0x20000000. From 0x20000000 up, a value takes a marker byte plus four.
        uint[] values = { 0, 0x7F, 0x80, 0x3FFF, 0x4000, 0x1FFFFFFF, 0x20000000, 0xFFFFFFFF };
        int[] sizes = { 1, 1, 2, 2, 4, 4, 5, 5 };
        for (int i = 0; i < values.Length; i++)
        {
            OctetsStream os = new OctetsStream();
            os.compact_uint32(values[i]);
            Assert.Equal(sizes[i], os.size());
            Assert.Equal(values[i], os.uncompact_uint32());
            // eos shows the read used exactly the bytes that were written.
            Assert.True(os.eos());
        }
        // An Octets is marshalled with a compact length: 200 bytes take a 2-byte length.
        OctetsStream s = new OctetsStream();
        s.marshal(new Octets(new byte[200]));
        // 200 is above 0x7F, so its length takes 2 bytes: 2 + 200 = 202.
        Assert.Equal(202, s.size());
        Assert.Equal(200, s.unmarshal_Octets().size());
    }

    [Fact]
    public void AGameServerCommandsStringReadsBackAfterItsLength()
    {
        OctetsStreamLE os = new UEGSC2SLeagueRename { name = "Dawn Guard" }.Marshal();
        // The command's id, 970, is the first little-endian ushort, ahead of the name.
        Assert.Equal(970, os.unmarshal_ushort());
        Assert.Equal("Dawn Guard", os.unmarshal_String());
        Assert.True(os.eos());
    }

    [Fact]
    public void Arc4FollowedByItsInverseGivesThePlaintextBack()
    {
        Octets key = new Octets(new byte[] { 9, 8, 7, 6, 5, 4, 3, 2, 1, 0, 11, 12, 13, 14, 15, 16 });
        Security enc = Security.Create("ARCFOURSECURITY");
        Security dec = Security.Create("ARCFOURSECURITY");
        enc.SetParameter(key);
        dec.SetParameter(key);
        OctetsStream plain = new OctetsStream();
        plain.marshal(1765600000).marshal(-2L).marshal(new Octets("demo_user"));
        Octets data = new Octets(plain);
        enc.Update(data);
        // Update ciphers data in place, so the buffer no longer matches the plaintext.
        Assert.NotEqual(plain.getBytes(), data.getBytes());
        // The stream is deciphered in two pieces, as it arrives from a socket.
        Octets first = new Octets(data, 0, 5);
        Octets rest = new Octets(data, 5, data.size() - 5);
        dec.Update(first);
        dec.Update(rest);
        first.insert(first.size(), rest);
        Assert.Equal(plain.getBytes(), first.getBytes());
    }

    [Fact]
    public void DecompressArc4DeciphersThenExpandsLiteralsAndCopies()
    {
        // RFC 2118 bits: literals 'a' 'b' 'c', copy (offset 3, length 6), literal 0xF4, flush
        // (offset 0) to the byte boundary, literal 'z'.
        string bits = "01100001" + "01100010" + "01100011" + "1111000011" + "1010" + "101110100" + "1111000000";
        // The codes take 24 + 10 + 4 + 9 + 10 = 57 bits. The flush restarts the decoder at a byte
        // boundary, so the bits are padded to 64 and 'z' becomes the eighth byte.
        while (bits.Length % 8 != 0)
            bits += "0";
        bits += "01111010";
        // Bits are packed most significant first: bit i lands in byte i/8 under mask 0x80 >>
        // (i%8).
        byte[] packed = new byte[bits.Length / 8];
        for (int i = 0; i < bits.Length; i++)
            if (bits[i] == '1')
                packed[i / 8] |= (byte)(0x80 >> (i % 8));
        Octets key = new Octets(new byte[] { 1, 2, 3, 4 });
        Security enc = Security.Create("ARCFOURSECURITY");
        enc.SetParameter(key);
        // The wire carries the ciphered form; the decompressing variant deciphers with the same
        // key before it expands.
        Octets wire = enc.Update(new Octets(packed));
        Security dec = Security.Create("DECOMPRESSARCFOURSECURITY");
        dec.SetParameter(key);
        Octets output = new Octets();
        // One byte at a time: symbols split across reads wait for their remaining bits.
        for (int i = 0; i < wire.size(); i++)
            output.insert(output.size(), dec.Update(new Octets(wire, i, 1)));
        // abc, then the copy of 6 from 3 back gives abcabc, then 0xF4 and 'z': 11 bytes.
        Assert.Equal(new byte[] { 0x61, 0x62, 0x63, 0x61, 0x62, 0x63, 0x61, 0x62, 0x63, 0xF4, 0x7A }, output.getBytes());
    }

    [Fact]
    public void ServerMessageIsDecodedWholeOrAfterItsSecondHalfAndSentOnesMatchEncode()
    {
        Socket server;
        LinkManager m = Connect(out server);
        try
        {
            Challenge sent = MakeChallenge();
            byte[] bytes = Encoded(sent);
            server.Send(bytes);
            Protocol p;
            Assert.True(m.received.TryTake(out p, 5000));
            AssertSame(sent, Assert.IsType<Challenge>(p));

            // Half a message: nothing is decoded until the rest arrives.
            server.Send(bytes, 0, bytes.Length / 2, SocketFlags.None);
            // 300 ms with nothing decoded shows the half message stays buffered.
            Assert.False(m.received.TryTake(out p, 300));
            server.Send(bytes, bytes.Length / 2, bytes.Length - bytes.Length / 2, SocketFlags.None);
            Assert.True(m.received.TryTake(out p, 5000));
            AssertSame(sent, (Challenge)p);

            // The client's message reaches the server as Encode wrote it.
            ChatMessage chat = new ChatMessage();
            chat.channel = 2;
            chat.src_roleid = 123456789012L;
            chat.msg = Octets.wrap("hello", "UNICODE");
            Assert.True(m.Send(m.session, chat));
            byte[] expected = Encoded(chat);
            byte[] got = new byte[expected.Length];
            int n = 0;
            server.ReceiveTimeout = 5000;
            // Receive may return fewer bytes than asked for, so the reads repeat until the whole
            // message is in.
            while (n < got.Length)
                n += server.Receive(got, n, got.Length - n, SocketFlags.None);
            Assert.Equal(expected, got);
        }
        finally
        {
            server.Close();
        }
    }

    [Fact]
    public void SizeThePolicyRefusesClosesTheSession()
    {
        Socket server;
        LinkManager m = Connect(out server);
        try
        {
            // Challenge (type 1) accepts bodies up to 4096 bytes; announce 5000.
            OctetsStream os = new OctetsStream();
            // Only the type and the announced size are sent, with no body; the refusal comes from
            // the header alone.
            os.compact_uint32(1).compact_uint32(5000);
            server.Send(os.getBytes());
            Assert.True(m.closed.Wait(5000));
            Protocol p;
            // The refused message never reaches OnRecvProtocol.
            Assert.False(m.received.TryTake(out p, 100));
        }
        finally
        {
            server.Close();
        }
    }
}
