using System.Collections.Generic;
using System.Threading;
using LANRAREL.Common;

namespace LANRAREL.IO
{
	/// <summary>
	/// Runs the tasks handed to it on a worker thread, one at a time, in the order they were added.
	/// </summary>
	public static class ThreadPool
	{
		private static readonly Queue<Runnable> tasks = new Queue<Runnable>();
		private static Thread worker;

		public static void AddTask(Runnable task)
		{
			lock (tasks)
			{
				tasks.Enqueue(task);
				if (worker == null)
				{
					worker = new Thread(Run);
					worker.IsBackground = true;
					worker.Name = "LANRAREL.ThreadPool";
					worker.Start();
				}
				Monitor.Pulse(tasks);
			}
		}

		private static void Run()
		{
			while (true)
			{
				Runnable task;
				lock (tasks)
				{
					while (tasks.Count == 0)
						Monitor.Wait(tasks);
					task = tasks.Dequeue();
				}
				try
				{
					task.run();
				}
				catch (System.Exception e)
				{
					// The worker goes on with the next task; a failing logger must not end it.
					try { BelraVex.UELogMan.LogError(e.ToString(), BelraVex.LoggerFile.LF_DEFAULT); } catch (System.Exception) {}
				}
			}
		}
	}
}
