using System;
using System.Net;
using System.Net.Sockets;

namespace LANRAREL.IO
{
	/// <summary>
	/// A connected socket and the session it carries, served by the PollIO thread.
	/// </summary>
	internal abstract class NetIO : PollIO
	{
		internal Socket channel;
		internal NetSession session;
		/// <summary>
		/// The peer's address, kept so it can still be reported after the socket is closed.
		/// </summary>
		internal IPEndPoint peer;

		protected NetIO(Socket sc, NetSession s)
		{
			channel = sc;
			session = s;
			peer = sc.RemoteEndPoint as IPEndPoint;
		}
	}
}
