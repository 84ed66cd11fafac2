using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using LANRAREL.Common;

namespace LANRAREL.IO
{
	/// <summary>
	/// The IO thread. It drives WatchDog.Update, and each pass asks every registered IO for its
	/// interest (UpdateEvent, which also runs the session's receive and send work), waits briefly
	/// until a socket is readable or writable, and calls PollIn/PollOut on it. An IO that reports
	/// itself closed is dropped and its session's OnClose is called.
	/// </summary>
	public abstract class PollIO
	{
		private const int WAIT_MICROSECONDS = 10000;

		private static readonly object locker = new object();
		private static readonly List<NetIO> ios = new List<NetIO>();
		private static Thread thread;
		private static bool running;

		internal abstract void PollIn();
		internal abstract void PollOut();
		protected abstract uint UpdateEvent();

		/// <summary>
		/// Interest flags UpdateEvent reports: 1 room to read, 2 output pending, 4 closed.
		/// </summary>
		public static class PollEvent
		{
			public static void AddEvent(ref uint ev, uint flag)
			{
				ev |= flag;
			}
		}

		/// <summary>
		/// Starts the IO thread unless it is running.
		/// </summary>
		public static void Init()
		{
			lock (locker)
			{
				running = true;
				if (thread == null)
				{
					thread = new Thread(Run);
					thread.IsBackground = true;
					thread.Name = "LANRAREL.PollIO";
					thread.Start();
				}
			}
		}

		/// <summary>
		/// Closes every connection; the IO thread reports their OnClose and then ends.
		/// </summary>
		public static void CloseIO()
		{
			lock (locker)
			{
				running = false;
				foreach (NetIO io in ios)
					io.session.closing = true;
			}
		}

		internal static void Register(NetIO io)
		{
			lock (locker)
				ios.Add(io);
		}

		private static void Run()
		{
			while (true)
			{
				lock (locker)
				{
					if (!running && ios.Count == 0)
					{
						thread = null;
						return;
					}
				}
				try
				{
					// Once a second the watchdog's observers (the managers) run their Update.
					WatchDog.Update(true);
					Poll();
				}
				catch (Exception)
				{
					// A failing observer or logger must not end the IO thread of every session.
				}
			}
		}

		private static void Remove(NetIO io)
		{
			lock (locker)
				ios.Remove(io);
			io.session.OnClose();
		}

		private static void Poll()
		{
			NetIO[] list;
			lock (locker)
				list = ios.ToArray();
			List<Socket> reads = new List<Socket>();
			List<Socket> writes = new List<Socket>();
			List<NetIO> open = new List<NetIO>();
			foreach (NetIO io in list)
			{
				uint ev;
				try
				{
					ev = io.UpdateEvent();
				}
				catch (Exception e)
				{
					// The session cannot go on (e.g. undecodable input): close it here.
					try { io.channel.Close(); } catch (Exception) {}
					io.session.closed = true;
					Remove(io);
					BelraVex.UELogMan.LogError("PollIO: " + e.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
					continue;
				}
				if ((ev & 4u) != 0)
				{
					Remove(io);
					continue;
				}
				open.Add(io);
				if ((ev & 1u) != 0) reads.Add(io.channel);
				if ((ev & 2u) != 0) writes.Add(io.channel);
			}
			if (reads.Count == 0 && writes.Count == 0)
			{
				Thread.Sleep(WAIT_MICROSECONDS / 1000);
				return;
			}
			try
			{
				Socket.Select(reads.Count > 0 ? reads : null, writes.Count > 0 ? writes : null, null, WAIT_MICROSECONDS);
			}
			catch (Exception e)
			{
				BelraVex.UELogMan.LogError("PollIO select: " + e.Message, BelraVex.LoggerFile.LF_DEFAULT);
				return;
			}
			foreach (NetIO io in open)
			{
				if (reads.Contains(io.channel)) io.PollIn();
				if (writes.Contains(io.channel)) io.PollOut();
			}
		}
	}
}
