using System;
using System.Net;
using LANRAREL.Common;
using LANRAREL.Common.Security;

namespace LANRAREL.IO
{
	/// <summary>
	/// Buffers and ciphers of one connection. The IO thread reads socket bytes into ibuffer and
	/// sends obuffer; Input() deciphers ibuffer through isec into isecbuf, Output() ciphers a
	/// message through osec into obuffer. ilock guards all of them.
	/// </summary>
	public abstract class NetSession : ICloneable
	{
		private const int DEFAULT_BUFFER = 16384;

		internal Octets ibuffer;
		internal Octets obuffer;
		internal Octets isecbuf;
		internal Security isec;
		internal Security osec;
		internal object ilock = new object();
		internal bool closing;
		internal bool closed;
		/// <summary>
		/// Set when the client itself closed the session (Manager.CloseSession).
		/// </summary>
		public bool isCloseManually;
		internal NetIO assoc_io;

		protected NetSession()
			: this(DEFAULT_BUFFER, DEFAULT_BUFFER, DEFAULT_BUFFER, new NullSecurity(), new NullSecurity())
		{
		}

		protected NetSession(int isize, int osize, int ssize, Security ise, Security ose)
		{
			ibuffer = new Octets(isize);
			obuffer = new Octets(osize);
			isecbuf = new Octets(ssize);
			isec = (Security)ise.Clone();
			osec = (Security)ose.Clone();
		}

		public abstract object Clone();
		public abstract string Identification();
		public abstract IPEndPoint OnCheckAddress(IPEndPoint sa);
		public abstract void OnAbort();
		internal abstract void OnOpen();
		internal abstract void OnClose();
		internal abstract void OnRecv();
		internal abstract void OnSend();
		internal abstract bool NoMoreData();

		/// <summary>
		/// Deciphers what the socket delivered and returns all deciphered input not yet taken;
		/// the caller clears it once copied.
		/// </summary>
		protected Octets Input()
		{
			if (ibuffer.size() > 0)
			{
				isecbuf.insert(isecbuf.size(), isec.Update(ibuffer));
				ibuffer.clear();
			}
			return isecbuf;
		}

		/// <summary>
		/// Ciphers the message into the output buffer. Refuses (false) while the buffer holds data
		/// and the message would not fit in its capacity; the caller retries later.
		/// </summary>
		protected bool Output(Octets data)
		{
			if (obuffer.size() > 0 && data.size() + obuffer.size() > obuffer.capacity())
				return false;
			obuffer.insert(obuffer.size(), osec.Update(data));
			return true;
		}

		/// <summary>
		/// Marks the session for closing; the IO thread closes the socket and reports OnClose.
		/// </summary>
		public void Close()
		{
			closing = true;
		}

		public IPEndPoint getPeerAddress()
		{
			return assoc_io == null ? null : assoc_io.peer;
		}

		internal void SetISecurity(Security security)
		{
			lock (ilock) isec = security;
		}

		internal void SetOSecurity(Security security)
		{
			lock (ilock) osec = security;
		}
	}
}
