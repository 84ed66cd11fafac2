using System;
using System.Net;
using System.Net.Sockets;

namespace LANRAREL.IO
{
	/// <summary>
	/// Opens the client's TCP connection to the host and port its manager names. On success the
	/// connection gets a copy of the session and is served by the PollIO thread; on failure the
	/// session reports OnAbort.
	/// </summary>
	public sealed class ActiveIO
	{
		private NetSession session;

		private ActiveIO()
		{
		}

		internal static ActiveIO Open(Session prototype)
		{
			ActiveIO aio = new ActiveIO();
			Manager manager = prototype.manager;
			Socket sc = null;
			try
			{
				IPAddress[] addrs = Dns.GetHostAddresses(manager.HostName);
				IPAddress addr = addrs[0];
				foreach (IPAddress a in addrs)
				{
					if (a.AddressFamily == AddressFamily.InterNetwork)
					{
						addr = a;
						break;
					}
				}
				IPEndPoint ep = prototype.OnCheckAddress(new IPEndPoint(addr, manager.Port));
				sc = new Socket(ep.AddressFamily, SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
				sc.Connect(ep);
			}
			catch (Exception e)
			{
				BelraVex.UELogMan.LogError("ActiveIO connect " + manager.HostName + ":" + manager.Port + " failed: " + e.Message, BelraVex.LoggerFile.LF_DEFAULT);
				if (sc != null)
					sc.Close();
				prototype.OnAbort();
				return aio;
			}
			NetSession s = (NetSession)prototype.Clone();
			StreamIO io = new StreamIO(sc, s);
			PollIO.Register(io);
			aio.session = s;
			return aio;
		}

		/// <summary>
		/// True while the connection this opened is up.
		/// </summary>
		public bool IsNetSessionValid()
		{
			return session != null && !session.closed;
		}
	}
}
