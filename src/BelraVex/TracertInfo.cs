/*
 * A value type holding one probe result: address, IPStatus, round-trip time, error and flags, so
 * each copy has its own flags.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;

namespace BelraVex
{
    public struct TracertInfo
    {
        public IPAddress IP;
        public IPStatus IPState;
        public bool IsOver;
        public bool IsSave;
        public long RoundTripTime;
        public bool Cancel;
        public Exception Error;
    }
}
