/*
 * Carries one decoded protocol, with its manager and session, onto the thread pool, and Dispatch
 * is the only way to create one. Run stores the time since construction in protocol.time_wait,
 * calls Process, and then clears Session.need_wakeup. A ProtocolException is logged, and the
 * manager closes the session.
 */
using System;
using LANRAREL.Common;

namespace LANRAREL.IO
{
	/*
	 * Task
	 */
	public sealed class  Task : Runnable
	{
		private Manager manager;
		private Session session;
		private Protocol protocol;
        private long time_start;

		private Task(Manager _manager, Session _session, Protocol _protocol)
		{
			manager = _manager;
			session = _session;
			protocol = _protocol;
            time_start = WatchDog.GetTime();
		}

		public override void run()
		{
			try
			{
                protocol.time_wait = WatchDog.GetTime() - time_start;
			    protocol.Process(manager, session);
                if (Session.need_wakeup)
                    Session.need_wakeup = false;
            }
			catch (ProtocolException e)
			{
                BelraVex.UELogMan.LogError("TaskRun Exception!", BelraVex.LoggerFile.LF_DEFAULT);
                BelraVex.UELogMan.LogError(e.StackTrace, BelraVex.LoggerFile.LF_DEFAULT);
                BelraVex.UELogMan.LogError(e.Message, BelraVex.LoggerFile.LF_DEFAULT);
                manager.CloseSession(session);
			}
		}

		internal static void Dispatch(Manager manager, Session session, Protocol protocol)
		{
			Task task = new Task(manager, session, protocol);
			ThreadPool.AddTask(task);
		}
	}
}
