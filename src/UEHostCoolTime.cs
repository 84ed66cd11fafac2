/*
 * Counts down client-side cooldowns in three stores. Normal cool times live in a fixed 100-slot
 * array indexed by id, skill cool times live in a dictionary keyed by id minus 1024, and long
 * cooldowns from the server are keyed by their own id. Tick subtracts the game's real tick time
 * from every running cool time and clamps it at zero. It also feeds the same step to a counter
 * with period 1000, and each time the counter reports a hit it runs TickLongCoolDown. That method
 * drops day, week and month entries whose timestamp is no longer in the same period as the server
 * time. MsgLongCoolDownData rebuilds the long map from scratch, and SetLongCoolDown updates or
 * adds one entry in it.
 */
using System.Collections.Generic;
using UnityEngine;
using LANRAREL;

public class UEHostCoolTime
{
    public class CoolTime
    {
        /// <summary>
        /// CurTime is the time left and counts down to 0 in Tick. MaxTime is the full length, used
        /// only by the percentage calculation.
        /// </summary>
        public int CurTime;
        public int MaxTime;
    };

    public class LongCoolDown
    {
        public int Id;
        /// <summary>
        /// Holds a LongCoolDownCdType value stored as a ushort. TickLongCoolDown casts it back to
        /// decide when the entry expires.
        /// </summary>
        public ushort Cd_type;
        public ushort Exchange_Count;
        /// <summary>
        /// Compared against the server GMT time with the UETimeUtil same-day, same-week and
        /// same-month checks.
        /// </summary>
        public int timestamp;
    };


    /// <summary>
    /// Only DAY, WEEK and MONTH entries expire in TickLongCoolDown. FOREVER entries, and any other
    /// value, stay until a server message replaces the map or the entry.
    /// </summary>
    public enum LongCoolDownCdType
    {
        CD_TYPE_DAY = 0,     // 一天
        CD_TYPE_WEEK,        // 一周
        CD_TYPE_MONTH,       // 一月
        CD_TYPE_FOREVER,     // 永久
    }

    /// <summary>
    /// Normal cool-time ids (slots 1-99) the client names. SACRIFIC_HELP is the wait before the host
    /// may ask the league for sacrifice help again; the id is the server's slot for it, free of the
    /// other client-known ids (1, 8, 10, 11, 13, 14).
    /// </summary>
    public class COOL_TIME_TYPE
    {
        public const int SACRIFIC_HELP = 12;
    }

    /// <summary>
    /// Null until MsgLongCoolDownData runs. TickLongCoolDown skips while it is null, and
    /// SetLongCoolDown dereferences it directly, so the full list message has to arrive first.
    /// </summary>
    public Dictionary<int, LongCoolDown> LongCoolDownMap { get; set; }

    /// <summary>
    /// Ids 1 to 99 index this array directly. Slot 0 is never reached through SetCoolTime or
    /// GetCoolTime, because both reject ids of 0 or less.
    /// </summary>
    private CoolTime[] mArrNormalCT = new CoolTime[100];
    /// <summary>
    /// Keyed by the cooldown id minus 1024. Ids 100 to 1023 map to neither store.
    /// </summary>
    private Dictionary<int, CoolTime> mDictSkillCT;
    /// <summary>
    /// Throttles the expiry scan so it runs once per counter period instead of every frame.
    /// </summary>
    private UECounter mLongCounter;

    public UEHostCoolTime()
    {
        mDictSkillCT = new Dictionary<int, CoolTime>();
        mLongCounter = new UECounter();
        mLongCounter.period = 1000;
        Clear();
    }

    /// <summary>
    /// Creates fresh CoolTime objects instead of zeroing the old ones, so references returned
    /// earlier by GetCoolTime stop receiving updates. The long cooldown map is left untouched.
    /// </summary>
    public void Clear()
    {
        for ( int i=0; i<100; i++ )
        {
            mArrNormalCT[i] = new CoolTime();
            mArrNormalCT[i].CurTime = 0;
            mArrNormalCT[i].MaxTime = 0;
        }
        mDictSkillCT.Clear();
    }

    /// <summary>
    /// Holds keys collected during enumeration, because a Dictionary cannot have entries removed
    /// while it is being enumerated.
    /// </summary>
    private List<int> removeList = new List<int>();

    public bool Tick(uint deltime)
    {
        // The step comes from the game's real tick time. For example, a CurTime of 300 with a step
        // of 500 ends at 0, not at -200.
        int delta = (int)UEGlobal.GetGame().RealTickTime;
        for ( int i=0; i<100; i++ )
        {
            if ( mArrNormalCT[i].CurTime > 0 )
            {
                mArrNormalCT[i].CurTime -= delta;
                if ( mArrNormalCT[i].CurTime < 0 )
                {
                    mArrNormalCT[i].CurTime = 0;
                }
            }
        }

        // Only the field values of the stored objects change, never the keys, so mutating them
        // during enumeration is allowed.
        Dictionary<int,CoolTime>.Enumerator it = mDictSkillCT.GetEnumerator();
        while ( it.MoveNext() )
        {
            CoolTime ct = it.Current.Value;
            if ( ct != null && ct.CurTime > 0 )
            {
                ct.CurTime -= delta;
                if ( ct.CurTime <= 0 )
                {
                    ct.CurTime = 0;
                }
            }
        }

        if ( mLongCounter.IncCounter ( (uint) delta ) )
        {
            // The counter is reset before the scan, so the next scan waits for another full
            // period.
            mLongCounter.Reset(false);
            TickLongCoolDown();
        }


        return true;
    }

    public void TickLongCoolDown()
    {
        if ( null != LongCoolDownMap && null != UEGlobal.GetGame() )
        {
            int GMTTime = UEGlobal.GetGame().GetServGMTTime();

            var it = LongCoolDownMap.GetEnumerator();

            removeList.Clear();

            while (it.MoveNext())
            {
                var cdData = it.Current.Value;

                // FOREVER has no case here, so those entries are never queued for removal.
                switch ( (LongCoolDownCdType)cdData.Cd_type)
                {
                case LongCoolDownCdType.CD_TYPE_DAY:
                    if ( false == UETimeUtil.InSameDay( cdData.timestamp, GMTTime, true ) )
                    {
                        removeList.Add( it.Current.Key );
                    }
                    break;
                case LongCoolDownCdType.CD_TYPE_WEEK:
                    if (false == UETimeUtil.InSameWeek( cdData.timestamp, GMTTime, true) )
                    {
                        removeList.Add(it.Current.Key);
                    }
                    break;
                case LongCoolDownCdType.CD_TYPE_MONTH:
                    if (false == UETimeUtil.InSameMonth(cdData.timestamp, GMTTime, true))
                    {
                        removeList.Add(it.Current.Key);
                    }
                    break;
                }
            }

            // Removal happens only after enumeration has finished.
            for(int i=0; i < removeList.Count; i++)
            {
                LongCoolDownMap.Remove(removeList[i]);
            }
        }
    }


    /// <summary>
    /// Routes the id to a store. Ids 1 to 99 write the array slot, and ids from 1024 up write the
    /// skill dictionary under id minus 1024, creating the entry if needed (for example, 1030 writes
    /// key 6). All other ids are ignored.
    /// </summary>
    public void SetCoolTime(int ctIdx, int curtime, int maxtime)
    {
        if ( ctIdx <= 0 )
            return;

        if ( ctIdx < 100 )
        {
            mArrNormalCT[ctIdx].CurTime = curtime;
            mArrNormalCT[ctIdx].MaxTime = maxtime;
        }
        if ( ctIdx >= 1024 )
        {
            if ( !mDictSkillCT.ContainsKey ( ctIdx - 1024 ) )
            {
                mDictSkillCT.Add ( ctIdx - 1024, new CoolTime() );
            }
            mDictSkillCT[ctIdx - 1024].CurTime = curtime;
            mDictSkillCT[ctIdx - 1024].MaxTime = maxtime;
        }
    }

    /// <summary>
    /// Uses the same routing as SetCoolTime. Array slots are always non-null after Clear, while a
    /// skill key that was never set returns null, and so do ids outside both ranges.
    /// </summary>
    public CoolTime GetCoolTime(int ctIdx)
    {
        if ( ctIdx <= 0 )
        {
            return null;
        }

        if ( ctIdx < 100 )
        {
            return mArrNormalCT[ctIdx];
        }
        if ( ctIdx >= 1024 )
        {
            CoolTime ct = null;
            mDictSkillCT.TryGetValue ( ctIdx - 1024, out ct );
            return ct;
        }
        return null;
    }

    public CoolTime GetSkillCT ( int idSkill )
    {
        SkillExpTypes.SKILL_ESSENCE ess = UESkill.GetEssence ( idSkill );
        if ( null == ess )
        {
            return null;
        }
        // Adds 1024 to the skill's cooldown_id so that GetCoolTime looks it up in the skill
        // dictionary.
        int ctIdx = ess.cooldown_id + 1024;
        return GetCoolTime ( ctIdx );
    }

    /// <summary>
    /// Returns the fraction of the cooldown still left, from 0 to 1. It is 0 when there is no
    /// entry, when the cooldown is not running, or when MaxTime is 0. For example, CurTime 1500
    /// with MaxTime 6000 gives 0.25. Because percent starts at 0, the comparison at the end just
    /// keeps thisp.
    /// </summary>
    public float GetSkillCTPercent ( int idSkill )
    {
        CoolTime ct = GetSkillCT ( idSkill );
        if ( null == ct )
        {
            return 0;
        }
        float percent = 0;
        if ( ct.CurTime > 0 )
        {
            float thisp = 0;
            if ( ct.MaxTime == 0 )
            {
                thisp = 0;
            }
            else if ( ct.CurTime == ct.MaxTime )
            {
                thisp = 1;
            }
            else
            {
                thisp = ( (float) ct.CurTime ) / ct.MaxTime;
            }
            if ( thisp > percent )
            {
                percent = thisp;
            }
        }
        return percent;
    }

    /// ///////
    ///    Protocol Data Set
    /// //////
    public void MsgLongCoolDownData(UEGSS2CLongCoolDown cmd)
    {
        // A new dictionary is created for each message, so entries missing from the message
        // disappear. If an id appears twice, the last one wins.
        LongCoolDownMap = new Dictionary<int, LongCoolDown>();

        for (int i = 0; cmd.cools.Count > i; i++ )
        {
            LongCoolDown temp = new LongCoolDown();

            temp.Id = cmd.cools[i].id;

            temp.Cd_type = cmd.cools[i].cd_type;
            temp.Exchange_Count = cmd.cools[i].limit_count;

            temp.timestamp = cmd.cools[i].timestamp;

            LongCoolDownMap[temp.Id] = temp;
        }

    }


    public void SetLongCoolDown(UEGSS2CSetLongCoolDown cmd)
    {
        LongCoolDown dest = null;
        // An existing entry is updated in place, so any code holding a reference to it sees the
        // new values.
        LongCoolDownMap.TryGetValue(cmd.id, out dest);
        if(null == dest)
        {
            dest = new LongCoolDown();
            dest.Id = cmd.id;
            LongCoolDownMap[cmd.id] = dest;
        }

        dest.Cd_type =  cmd.cd_type;
        dest.Exchange_Count = cmd.limit_count;
        dest.timestamp = cmd.timestamp;
    }

}
