// Stand-in for the game's link server: TCP on 127.0.0.1:N+1, one thread a client. A message is
// compact_uint32(type), compact_uint32(size) and the body, marshalled by the game's own protocol
// classes (LANRAREL). Once keys are exchanged, what the client sends is RC4-ciphered, and what the
// server sends is MPPC-compressed, then RC4-ciphered (the client's ARCFOURSECURITY and
// DECOMPRESSARCFOURSECURITY). What each message gets in reply is in Replies.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using LANRAREL;
using LANRAREL.Common;
using LANRAREL.Common.Security;

namespace GameServer
{
	sealed class LinkServer
	{
		readonly TcpListener listener;
		int count;

		public LinkServer(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
		}

		public void Start()
		{
			listener.Start();
			new Thread(Accept) { IsBackground = true, Name = "link" }.Start();
		}

		void Accept()
		{
			while (true)
			{
				Link link = new Link(listener.AcceptSocket(), ++count);
				new Thread(link.Run) { IsBackground = true, Name = "link " + count }.Start();
			}
		}
	}

	/// <summary>One client's connection, and who it has logged in as.</summary>
	sealed class Link
	{
		/// <summary>The links open now (Drop closes them).</summary>
		static readonly List<Link> open = new List<Link>();
		readonly Socket socket;
		readonly int number;
		readonly List<byte> inbox = new List<byte>();
		Security inCipher;
		Security outCipher;
		Mppc compressor;

		public Account Account;
		public Role Role;
		public int Line;
		/// <summary>The client's proof of its password (Response), the root of the session keys.</summary>
		public byte[] Proof;
		/// <summary>The nonce of the server's KeyExchange.</summary>
		public byte[] KeyNonce;
		/// <summary>Set by a reply that refuses the client: nothing more is answered, and the client closes the
		/// link once it has read the refusal (a close from this side would drop it unread).</summary>
		public bool Closing;

		/// <summary>Whether a link is in the game as that role now.</summary>
		public static bool InGame(Role role)
		{
			lock (open)
				return open.Exists(l => l.Role == role);
		}

		public Link(Socket socket, int number)
		{
			this.socket = socket;
			this.number = number;
		}

		public void Run()
		{
			lock (open)
				open.Add(this);
			try
			{
				Login.Challenge(this);
				byte[] chunk = new byte[8192];
				while (true)
				{
					int n = socket.Receive(chunk);
					if (n <= 0)
						break;
					if (Closing)
						continue;
					Octets data = new Octets(new Octets(chunk), 0, n);
					if (inCipher != null)
						inCipher.Update(data);
					inbox.AddRange(data.getBytes());
					Protocol p;
					while (!Closing && (p = Take()) != null)
						Replies.Answer(this, p);
				}
			}
			catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
			{
			}
			catch (Exception e)
			{
				Log("dropped: " + e);
			}
			lock (open)
				open.Remove(this);
			socket.Close();
			Log("closed");
		}

		/// <summary>Closes every client's link (the client sees its link lost); the state stays.</summary>
		public static void Drop()
		{
			lock (open)
			{
				Program.Log("drop: closing " + open.Count + " link(s)");
				foreach (Link link in open)
					link.socket.Shutdown(SocketShutdown.Both);
			}
		}

		/// <summary>The next whole message from the client, or null until it has all arrived.</summary>
		Protocol Take()
		{
			OctetsStream os = new OctetsStream(new Octets(inbox.ToArray()));
			uint type, size;
			try
			{
				type = os.uncompact_uint32();
				size = os.uncompact_uint32();
			}
			catch (MarshalException)
			{
				return null;
			}
			if (os.remain() < size)
				return null;
			int head = os.position();
			Protocol p = Protocol.Create((int)type);
			if (p == null)
				throw new InvalidOperationException("unknown protocol " + type);
			p.unmarshal(new OctetsStream(new Octets(os, head, (int)size)));
			inbox.RemoveRange(0, head + (int)size);
			return p;
		}

		/// <summary>Sends p; a reply on a timer may send beside the link's own thread, so one at a time.</summary>
		public void Send(Protocol p)
		{
			OctetsStream os = new OctetsStream();
			p.Encode(os);
			lock (socket)
			{
				byte[] bytes = os.getBytes();
				if (outCipher != null)
					bytes = outCipher.Update(new Octets(compressor.Compress(bytes))).getBytes();
				socket.Send(bytes);
			}
		}

		/// <summary>A game-server command to the client, inside LineData.</summary>
		public void SendCommand(OctetsStreamLE command)
		{
			Send(new LineData { command_data = command });
		}

		/// <summary>From now on, what the client sends is deciphered with key.</summary>
		public void CipherIn(byte[] key)
		{
			inCipher = Security.Create("ARCFOURSECURITY");
			inCipher.SetParameter(new Octets(key));
		}

		/// <summary>From now on, what the server sends is compressed, then ciphered with key.</summary>
		public void CipherOut(byte[] key)
		{
			outCipher = Security.Create("ARCFOURSECURITY");
			outCipher.SetParameter(new Octets(key));
			compressor = new Mppc();
		}

		public void Log(string line)
		{
			Program.Log("link " + number + (Account != null ? " " + Account.Name : "") + ": " + line);
		}
	}
}
