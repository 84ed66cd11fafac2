/*
 * Logging calls for errors, exceptions, messages and warnings, plus a write-only name.
 */
using System;



namespace BelraVex
{
    public interface IUELog
    {
        void LogError(string msg);
        void LogException(Exception ex);
        void LogMsg(string msg);
        void LogWarning(string msg);
        string Name { set;}
    }
}
