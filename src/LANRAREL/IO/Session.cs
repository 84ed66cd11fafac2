/*
 * Connects one network session to a Manager and carries protocols through it. Received bytes are
 * appended to the session's Stream and decoded into Protocol objects one after another, and each
 * one goes to Task.Dispatch for a worker thread. Send encodes outgoing protocols into a queue.
 * OnSend drains that queue through Output while the State's time policy holds, and closes the
 * session when it fails. State holds a timeout and the set of protocol type numbers it accepts,
 * and Stream is an OctetsStream that keeps a link back to its Session. The queue, the drain and
 * the state swap all take the base class's ilock.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using LANRAREL.Common;
using LANRAREL.Common.Security;

namespace LANRAREL.IO
{
	/*
	 * Session, State 
	 */
	public sealed class Session : NetSession
	{
		internal Manager manager;
		private State state;
		/// <summary>
		/// Holds received bytes across OnRecv calls; Protocol.Decode reads from it.
		/// </summary>
		private Stream ism;
		/// <summary>
		/// Encoded protocols waiting to go out, in the order Send added them; OnSend sends from the
		/// front.
		/// </summary>
		private LinkedList<OctetsStream> os;
		/// <summary>
		/// Reset on open, on every receive and after each drain of a non-empty queue; OnSend
		/// measures elapsed time from the last reset.
		/// </summary>
		private WatchDog timer;
		/// <summary>
		/// Set from WatchDog.GetTime on each OnRecv, and stays 0 until the first receive.
		/// </summary>
		private long timestamp;

		public Session(Manager m)
		{
			manager = m;
			state = m.GetInitState();
			timer = new WatchDog();
		}

		private Session(int isize, int osize, int ssize, Security ise, Security ose)
			: base(isize, osize, ssize, ise, ose)
		{}

		/// <summary>
		/// Shared by all sessions: Send sets it, and Task.run clears it after a protocol has been
		/// processed.
		/// </summary>
		internal static bool need_wakeup = false;

		/// <summary>
		/// Builds a session with the same buffer capacities and security objects, a copy of this
		/// state, and its own empty stream, queue and watchdog, while sharing the manager. Any
		/// exception is logged and null is returned.
		/// </summary>
		public override object Clone()
		{
			try
			{
				Session s = new Session(ibuffer.capacity(), obuffer.capacity(), isecbuf.capacity(), isec, osec);
				s.state = new State(state);
				s.ism = new Stream(s);
				s.os = new LinkedList<OctetsStream>();
				s.timer = new WatchDog();
				s.manager = manager;
				return s;
			}
			catch (Exception e)
			{
                BelraVex.UELogMan.LogError(e.Message, BelraVex.LoggerFile.LF_DEFAULT);
			}
			return null;
		}

		public override string Identification()
		{
			return manager.Identification();
		}

		public override IPEndPoint OnCheckAddress(IPEndPoint sa)
		{
			return manager.OnCheckAddress(sa);
		}

		internal override void OnOpen()
		{
			timer.Reset();
			manager.AddSession(this);
		}

		internal override void OnClose()
		{
			manager.DelSession(this);
		}

		public override void OnAbort()
		{
			manager.AbortSession(this);
		}
		
		public long getTimestamp()
		{
			return timestamp;
		}

		internal override void OnRecv()
		{
			timestamp = WatchDog.GetTime();
			timer.Reset();
			Octets data = Input();
			// Appending at the current size places the new bytes after whatever the stream already
			// holds.
			ism.insert(ism.size(), data);
			data.clear();
			try
			{
				Protocol p;
				// Decodes protocols until Decode returns null, and hands each one to the thread
				// pool, so processing does not run on this thread.
				while ((p = Protocol.Decode(ism)) != null)
					Task.Dispatch(manager, this, p);
			}
			catch (ProtocolException)
			{
                // A ProtocolException closes the session; protocols already dispatched earlier in
                // this loop stay dispatched.
                BelraVex.UELogMan.LogError("Session OnRecv Exception!", BelraVex.LoggerFile.LF_DEFAULT);
                Close();
			}
		}

		internal override void OnSend()
		{
		    long elapse = timer.Elapse();
		    // Passes when the timeout is negative or elapse is below it: with a timeout of 30,
		    // elapse 29 drains the queue and elapse 30 closes the session.
		    if (state.TimePolicy(elapse))
		    {
                lock (ilock)
                {
                    if (os.Count != 0)
                    {
                        do
                        {
                            OctetsStream ostm = os.First.Value;
                            // When Output refuses an item, the loop stops with that item still at
                            // the head, so the next call resumes in the same order.
                            if (!Output(ostm))
                                break;
                            os.RemoveFirst();
                        } while (os.Count != 0);
                        // Runs whenever the queue was non-empty, even if Output refused the first
                        // item.
                        timer.Reset();
                    }
                }
		    }
            else
		    {
                BelraVex.UELogMan.LogError("Session OnSend Error, elapse_sec:"+elapse, BelraVex.LoggerFile.LF_DEFAULT);
                Close();
		    }
		}

		internal override bool NoMoreData()
		{
			// True only when both the byte buffer and the protocol queue are empty.
			return obuffer.size() == 0 && os.Count == 0;
		}

		/// <summary>
		/// Encodes under ilock so the queue is not changed during OnSend's drain. The protocol is
		/// queued only if SizePolicy accepts its encoded size; otherwise it is dropped and false is
		/// returned.
		/// </summary>
		internal bool Send(Protocol protocol)
		{
			bool first = os.Count == 0;
			lock (ilock)
			{
				OctetsStream ostm = new OctetsStream();
				protocol.Encode(ostm);
				if (protocol.SizePolicy(ostm.size()))
				{
                    os.AddLast(ostm);
				    if (first)
				        first = false;
                    need_wakeup = true;
				    return true;
				}
			}
			return false;
		}

		internal bool StatePolicy(int type)
		{
			// True when the current state's set contains this type number.
			return state.TypePolicy(type);
		}

		internal void ChangeState(State newState)
		{
			// Replaced under the same ilock that Send and OnSend's drain take.
			lock (ilock) state = newState;
		}

	    public string GetHostName()
	    {
	        return manager.HostName;
	    }

	    public int GetPort()
	    {
	        return manager.Port;
	    }

	    public State GetCurState()
	    {
	        return state;
	    }
	}

	public sealed class State
	{
		/// <summary>
		/// A negative value turns the timeout off in TimePolicy.
		/// </summary>
		private long timeoutSeconds;
		private HashSet<int> prtclSet = new HashSet<int>();

		/// <summary>
		/// Each array element is cast to int as it is enumerated, so an element that is not an int
		/// throws; a number that repeats is stored once.
		/// </summary>
		public State(int timeSec, Array collection)
		{
			timeoutSeconds = timeSec;
            foreach(int tmp in collection)
			    prtclSet.Add(tmp);
		}

		/// <summary>
		/// Copies the type set, so later changes to either state leave the other alone. If the copy
		/// throws, the error is logged and the process exits with code 0.
		/// </summary>
		internal State(State _s)
		{
            try
            {
                prtclSet = new HashSet<int>(_s.prtclSet);
            }
            catch (Exception e)
            {
                BelraVex.UELogMan.LogError(e.StackTrace, BelraVex.LoggerFile.LF_DEFAULT);
                BelraVex.UELogMan.LogError(e.Message, BelraVex.LoggerFile.LF_DEFAULT);
                Environment.Exit(0);
            }
		    timeoutSeconds = _s.timeoutSeconds;
		}

		internal bool TypePolicy(int type)
		{
		    return prtclSet.Contains(type);
		}

		internal bool TimePolicy(long elapsSeconds)
		{
			return timeoutSeconds < 0 || elapsSeconds < timeoutSeconds;
		}

	}

	/// <summary>
	/// Keeps the owning Session as a back-reference; the two constructors differ only in whether an
	/// initial size is passed to the base.
	/// </summary>
	public sealed class Stream : OctetsStream
	{
		internal Session session;
		internal int checked_size;
		internal bool check_policy = true;

		internal Stream(Session s)
		{
			session = s;
		}

		internal Stream(Session s, int size)
			: base(size)
		{
			session = s;
		}

	}
}
