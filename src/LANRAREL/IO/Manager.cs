using System.Collections.Generic;
using System.Net;
using LANRAREL.Common;

namespace LANRAREL.IO
{
	/// <summary>
	/// Owner of the sessions to one server (HostName:Port). The IO threads report each session's
	/// open, close and abort here, and every received protocol reaches OnRecvProtocol; the
	/// watchdog calls Update once a second.
	/// </summary>
	public abstract class Manager : WatchDog.Observer
	{
		private readonly HashSet<Session> sessions = new HashSet<Session>();
		private readonly object locker = new object();

		public string HostName { get; set; }
		public ushort Port { get; set; }

		internal void AddSession(Session session)
		{
			lock (locker) sessions.Add(session);
			OnAddSession(session);
		}

		internal void DelSession(Session session)
		{
			lock (locker) sessions.Remove(session);
			OnDelSession(session);
		}

		internal void AbortSession(Session session)
		{
			OnAbortSession(session);
		}

		protected internal virtual void OnAddSession(Session session)
		{
		}

		protected internal virtual void OnDelSession(Session session)
		{
		}

		protected internal virtual void OnAbortSession(Session session)
		{
		}

		public abstract string Identification();

		public abstract void OnRecvProtocol(Session session, Protocol protocol);

		/// <summary>
		/// The address the session connects to; a subclass may replace it.
		/// </summary>
		public virtual IPEndPoint OnCheckAddress(IPEndPoint sa)
		{
			return sa;
		}

		/// <summary>
		/// Every session starts in the login state.
		/// </summary>
		internal State GetInitState()
		{
			return StateDef.State_LoginClient;
		}

		private bool IsOpen(Session session)
		{
			lock (locker) return session != null && sessions.Contains(session);
		}

		/// <summary>
		/// False when the session is not one of this manager's open sessions.
		/// </summary>
		public virtual bool ChangeState(Session session, State state)
		{
			if (!IsOpen(session))
				return false;
			session.ChangeState(state);
			return true;
		}

		/// <summary>
		/// Queues the protocol on an open session; false if the session is not open or the
		/// protocol's size policy refuses it.
		/// </summary>
		public bool Send(Session session, Protocol protocol)
		{
			return IsOpen(session) && session.Send(protocol);
		}

		/// <summary>
		/// Closes a session on the client's own request; the IO thread then reports OnDelSession.
		/// </summary>
		public void CloseSession(Session session)
		{
			if (!IsOpen(session))
				return;
			session.isCloseManually = true;
			session.Close();
		}

		/// <summary>
		/// Replaces the cipher of the outgoing data with the named security keyed by key.
		/// </summary>
		public void SetOSecurity(Session session, string name, Octets key)
		{
			if (!IsOpen(session))
				return;
			LANRAREL.Common.Security.Security security = LANRAREL.Common.Security.Security.Create(name);
			security.SetParameter(key);
			session.SetOSecurity(security);
		}

		/// <summary>
		/// Replaces the decoder of the incoming data with the named security keyed by key.
		/// </summary>
		public void SetISecurity(Session session, string name, Octets key)
		{
			if (!IsOpen(session))
				return;
			LANRAREL.Common.Security.Security security = LANRAREL.Common.Security.Security.Create(name);
			security.SetParameter(key);
			session.SetISecurity(security);
		}
	}
}
