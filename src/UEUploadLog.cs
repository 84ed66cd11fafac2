/*
 * Collects report log lines, each prefixed with the role id and server local time, and sends them
 * in batches through UEC2SDlv.ClientLogReport. Tick sends the cache and empties it when the 60000
 * period counter fills or the cache holds mMaxNumPerSend lines, whichever comes first; both limits
 * share one reset.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/*
 * 用于上报的日志。不是完整的日志 ，请注意和UEDebuger区分。
 * */
public class UEUploadLog  
{

    private static UEUploadLog mInstance = null;

    public UEUploadLog()
    {
        mCntSend.period = 60000;
        mCntSend.Reset();

        mMaxNumPerSend = 10;
    }

    public static UEUploadLog Get()
    {
        if ( mInstance == null )
        {
            mInstance = new UEUploadLog();
        }

        return mInstance;
    }

    void Clear()
    {
        mLstLogCache.Clear();
        mCntSend.Reset();
    }

    string GetLogHead()
    {
        DateTime Now = UEGlobal.GetGame().GetServLocalTime();
        // The head has the form "Role-<id> [yyyy.MM.dd HH.mm.ss]: ", with a four-digit year and
        // two-digit fields joined by dots.
        return String.Format( "Role-{0} [{1:d4}.{2:d2}.{3:d2} {4:d2}.{5:d2}.{6:d2}]: ", UEGlobal.GetSession().CharacterID.ToString(),
            Now.Year, Now.Month, Now.Day, Now.Hour, Now.Minute, Now.Second );
        
    }

    public void AddUploadLog( string format, params string[] vars )
    {
        if ( !mUploadLog )
        {
            return;
        }

        string strLog = GetLogHead();
        // Placeholders {0}, {1} and so on in format are filled from vars in order.
        strLog += String.Format( format, vars );
        mLstLogCache.Add( strLog );

        UELogProfiler logpfl = UEProfiler.Get().GetProfiler( ProfilerType.LOG ) as UELogProfiler;
        if ( logpfl != null )
        {
            logpfl.AddLog( strLog );   
        }
    }

    public void Tick( uint deltime )
    {
        if ( !mUploadLog )
        {
            return;
        }

        mCntSend.IncCounter( deltime );

        if ( mCntSend.IsFull() || mLstLogCache.Count >= mMaxNumPerSend )
        {
            // After each send, the cache is cleared and the timer restarted, so the next batch
            // starts from empty.
            UEC2SDlv.ClientLogReport( mLstLogCache );

            mLstLogCache.Clear();
            mCntSend.Reset();
        }
    }

    // 待发送的log 容器
    List<string> mLstLogCache = new List<string>();
    UECounter    mCntSend = new UECounter();
    // 每次发送的最大数量
    int          mMaxNumPerSend = 1;

    private bool mUploadLog = true;
}
