/*
 * Collects named load-time samples in three groups and writes them to the log. UEPerformance is a
 * lazily created singleton that holds one UEPerformanceWrapper per PERF_TYPE. Each AddLoad method
 * appends a sample to its group, and WriteAllLog has every group log its samples and their mean.
 */
using System;
using System.Collections.Generic;
using BelraVex;

namespace BelraVex
{
    public class UEPerformanceWrapper
    { 
        #region
        protected UEPerformance _Perf = null;
        protected int _PerfIdx = -1;
        #endregion

        public UEPerformanceWrapper(UEPerformance perf, int index)
        {
            _Perf = perf;
            _PerfIdx = index;
        }

        /// <summary>
        /// Maps each name to every sample recorded for it, in arrival order; created on the first
        /// AddLoadTime call.
        /// </summary>
        public Dictionary<string, List<ResDebugData> > DicInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Empty names are ignored. The first sample for a name creates its list and later samples
        /// are appended, so repeated names keep all their samples rather than replacing them.
        /// </summary>
        public void AddLoadTime(string name, float time)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            if (null == DicInfo)
            {
                DicInfo = new Dictionary<string, List<ResDebugData>>();
            }
            List<ResDebugData> lst = null;
            DicInfo.TryGetValue(name, out lst);
            if (null == lst)
            {
                lst = new List<ResDebugData>();
                ResDebugData data = new ResDebugData();
                data.Time = time;
                lst.Add(data);
                DicInfo.Add(name, lst);
            }
            else
            {
                ResDebugData data = new ResDebugData();
                data.Time = time;
                DicInfo[name].Add(data);
            } 
        }

        /// <summary>
        /// For each name, logs every sample and then one summary line with the mean. For example,
        /// samples 0.1, 0.2 and 0.3 log "count:3 time: 0.2". Nothing is logged if AddLoadTime
        /// never created DicInfo.
        /// </summary>
        public void WriteLog()
        {
            if (null == DicInfo)
            {
                return;
            }
            Dictionary<string, List<ResDebugData>>.Enumerator em = DicInfo.GetEnumerator();
            while (em.MoveNext())
            {
                float totaltime = 0;
                foreach (var v in  em.Current.Value)
                {
                    totaltime += v.Time;
                    UELogMan.LogMsg(em.Current.Key + ":" + v.Time, LoggerFile.LF_DEFAULT);
                }

                UELogMan.LogMsg("range: " + em.Current.Key + " count:" + em.Current.Value.Count + " time: " + totaltime / em.Current.Value.Count, LoggerFile.LF_DEFAULT);
            }
        }
    }

    public class UEPerformance
    {
        /// <summary>
        /// Filled once by the constructor with three groups; the AddLoad methods look groups up by
        /// key.
        /// </summary>
        private Dictionary<PERF_TYPE, UEPerformanceWrapper> mDicPerformance = new Dictionary<PERF_TYPE, UEPerformanceWrapper>();
		private static UEPerformance mPerform = null;
        public UEPerformance()
        {
            mDicPerformance.Add(PERF_TYPE.PERF_RD_ESWORLD, new UEPerformanceWrapper(this, (int)PERF_TYPE.PERF_RD_ESWORLD));
            mDicPerformance.Add(PERF_TYPE.PERF_ELSET_PLAYER, new UEPerformanceWrapper(this, (int)PERF_TYPE.PERF_ELSET_PLAYER));
            mDicPerformance.Add(PERF_TYPE.PERF_NPCT_MODEL, new UEPerformanceWrapper(this, (int)PERF_TYPE.PERF_NPCT_MODEL));

        }

        /// <summary>
        /// Created on the first call and returned on every later call.
        /// </summary>
        public static UEPerformance GetInstance()
        {
            if (null == mPerform)
            {
                mPerform = new UEPerformance();
            }
            return mPerform;
        }

        /// <summary>
        /// Empties the groups. Afterwards the AddLoad methods fail on the indexer lookup with
        /// KeyNotFoundException, and WriteAllLog logs nothing.
        /// </summary>
        public void Release()
        {
            mDicPerformance.Clear();
        }

        public void WriteAllLog()
        {
            Dictionary<PERF_TYPE, UEPerformanceWrapper>.Enumerator em = mDicPerformance.GetEnumerator();
            while (em.MoveNext())
            {
                em.Current.Value.WriteLog();
            }
        }

        public void AddLoadWorldTime(string name, float time)
        {
            mDicPerformance[PERF_TYPE.PERF_RD_ESWORLD].AddLoadTime(name, time);
        }

        public void AddLoadNpcTime(string name, float time)
        {
            mDicPerformance[PERF_TYPE.PERF_ELSET_PLAYER].AddLoadTime(name, time);
        }

        public void AddLoadPlayerTime(string name, float time)
        {
            mDicPerformance[PERF_TYPE.PERF_NPCT_MODEL].AddLoadTime(name, time);
        }
    }
}
