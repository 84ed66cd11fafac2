/*
 * Keeps a shared clock in whole seconds since the Unix epoch that only moves forward. Instances
 * measure elapsed seconds from a reset point. Update(true) notifies attached observers only when a
 * new second has begun.
 */
using System;
using System.Collections.Generic;

namespace LANRAREL.Common
{
	public class WatchDog
	{
		#region Unix time

		private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		private static long now = (long)(DateTime.UtcNow - epoch).TotalSeconds;

		#endregion

		#region Static observer related operators

		static private List<Observer> _observers = new List<Observer>();

		public static void Attach(Observer obs)
		{
			_observers.Add(obs);
		}

		public static void Update(bool updateobservers)
		{
			long tm = (long)(DateTime.UtcNow - epoch).TotalSeconds;
			if (tm > now)
			{
				now = tm;
				if (updateobservers)
				{
					// Calls to Update(true) at 10.2, 10.7 and 11.1 seconds notify observers once,
					// at 11.1. Null entries are skipped.
					for (int i = 0; i < _observers.Count; i++)
					{
						if (_observers[i] != null)
							_observers[i].Update();
					}
				}
			}
		}

		#endregion

		public static long GetTime()
		{
			Update(false);
			return now;
		}

		private long t;
		public WatchDog()
		{
			this.Reset();
		}

		public void Reset()
		{
			Update(false);
			t = now;
		}

		public long Elapse()
		{
			Update(false);
			return now - t;
		}

		public abstract class Observer
		{
			abstract public void Update();
		}
	}
}
