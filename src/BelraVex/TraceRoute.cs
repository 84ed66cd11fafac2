/*
 * Traces the route to a host by sending ICMP echo requests with a growing time-to-live and
 * recording one TracertInfo per reply. GetTraceRoute works synchronously, recursing one hop at a
 * time. Tracert sends asynchronously, and OnPingCompleted chains each next send, passing every
 * reply through ProcessNode. Both paths append to the one static list exposed as LstTracert, so
 * all instances and both modes share and clear the same results. mIsDone tells an asynchronous
 * caller when the trace has stopped.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using UnityEngine;
namespace BelraVex
{
    public class TraceRoute
	{
        /// <summary>
        /// Static, so it is shared by every instance and both modes. Release and the public
        /// GetTraceRoute clear it.
        /// </summary>
        private static List<TracertInfo> mLstInfo = new List<TracertInfo>();
		/// <summary>
		/// Payload of each echo request, sent as its ASCII bytes.
		/// </summary>
		private const string Data = "trypingaddress";
		/// <summary>
		/// Number of recorded entries at which a trace is cut off.
		/// </summary>
		private const int MAX_TRY = 5;
		/// <summary>
		/// Timeout for each request, in milliseconds.
		/// </summary>
		private const  int MAX_TIMEOUT_TIME = 5000;

		private Ping mPing;
		private PingOptions mOptions;
		private bool mIsDone;	//--线路追踪是否结束
        private string mHostName;
        public bool IsDone
        {
            get
            {
                return mIsDone;
            }
            set
            {
                mIsDone = value;
            }
        }

        public static List<TracertInfo> LstTracert
        {
            get
            { 
                return mLstInfo;
            }
        }


        /// <summary>
        /// 获取路由路径
        /// </summary>
        /// <param name="hostNameOrAddress">名称或地址</param>
        /// <returns></returns>
        //---------------------------------------------------------
        public static List<TracertInfo> GetTraceRoute(string hostNameOrAddress)
        {
            // Clears earlier results, then starts at TTL 1 so the first reply comes from the first
            // hop.
            mLstInfo.Clear();

            return GetTraceRoute(hostNameOrAddress, 1);
        }

        //---------------------------------------------------------
        private static List<TracertInfo> GetTraceRoute(string hostNameOrAddress, int ttl)
        {
            Ping pingSender = new Ping();
            // The TTL limits how many hops the request may cross; the second argument sets
            // don't-fragment.
            PingOptions options = new PingOptions(ttl, true);
            int timeout = MAX_TIMEOUT_TIME;
            byte[] buffer = Encoding.ASCII.GetBytes(Data);

            PingReply reply = null;
            // Blocks the calling thread for up to the timeout on every hop, because each recursion
            // step sends again.
            reply = pingSender.Send(hostNameOrAddress, timeout, buffer, options);
            List<IPAddress> litIp = new List<IPAddress>();
            // A successful reply ends the trace: its entry is added and no further hop is sent.
            if (reply.Status == IPStatus.Success)
            {


                TracertInfo stracet;
                stracet = new TracertInfo();
                stracet.IP = reply.Address;
                stracet.IPState = IPStatus.Success;
                stracet.RoundTripTime = reply.RoundtripTime;

                int temp = mLstInfo.Count;
                UELogMan.LogMsg("tracertnode: 第" + mLstInfo.Count + " 点 ip: " + stracet.IP + " stat: " + stracet.IPState + " roundtriptime: " + reply.RoundtripTime + " 是否到目的地：" + true, LoggerFile.LF_DEFAULT);
                mLstInfo.Add(stracet);
            }
            else
                if ((int)reply.Status == 11013 || (int)reply.Status == 11010)
                {
                    // The cap is checked only in this branch. With five intermediate hops
                    // recorded, a successful reply at the next TTL is still appended, giving six
                    // entries.
                    if (mLstInfo.Count >= MAX_TRY)
                    {
                        return mLstInfo;
                    }

                    TracertInfo stracet;
                    stracet = new TracertInfo();
                    stracet.IP = reply.Address;
                    stracet.IPState = reply.Status;
                    stracet.RoundTripTime = reply.RoundtripTime;

                    int temp = mLstInfo.Count;
                    UELogMan.LogMsg("tracertnode: 第" + mLstInfo.Count + " 点 ip: " + stracet.IP + " stat: " + stracet.IPState + " roundtriptime: " + reply.RoundtripTime + " 是否到目的地：" + false, LoggerFile.LF_DEFAULT);
                    mLstInfo.Add(stracet);

                    // The recursive result is not used because it is the same static list returned
                    // below.
                    GetTraceRoute(hostNameOrAddress, ttl + 1);
                }
             
            // Returns the shared list itself, so a later trace or Release changes what the caller
            // holds.
            return mLstInfo;
        }

		/// <summary>
		/// 通过ICMP释放相关资源
		/// </summary>
		//---------------------------------------------------------
		public void Release()
        {
            // Disposes the ping, marks the trace done so OnPingCompleted stops chaining, and
            // empties the shared list.
            if (mPing != null)
            {
                mPing.Dispose();
                mPing = null;
            }
            mIsDone = true;
            mLstInfo.Clear();
		}

		/// <summary>
		/// 追踪路由
		/// </summary>
		/// <param name="hostNameOrAddress">名称或地址</param>
		/// <param name="ttl">包最大可跳数</param>
		//---------------------------------------------------------
		public void Tracert(string hostNameOrAddress, int ttl = 1)
		{
            // Release discards any trace in progress and its results. mIsDone is then cleared so
            // the new replies are recorded.
            Release();
			mIsDone = false;
            mPing = new Ping();
            // Each reply arrives in OnPingCompleted, which sends the next hop on this same Ping.
            mPing.PingCompleted += new PingCompletedEventHandler(OnPingCompleted);
            mOptions = new PingOptions(ttl, true);
            mHostName = hostNameOrAddress;
            //--请求通过EchoRequest+ICMP 类型 11 代码 0(超时)响应
			try
			{
                // A failure to start the send is only logged, and mIsDone then stays false.
                mPing.SendAsync(mHostName, MAX_TIMEOUT_TIME, Encoding.ASCII.GetBytes(Data), mOptions, null);
			}
			catch (System.Exception ex)
			{
				UELogMan.LogException(ex, LoggerFile.LF_DEFAULT);
			}
		}

		private void OnPingCompleted(object sender, PingCompletedEventArgs e)
		{
            // With no reply, one Unknown entry is recorded, carrying the cancel flag and the
            // error, and the trace ends.
            if (e.Reply == null)
            {
                ProcessNode(null, IPStatus.Unknown, 0L, e.Cancelled, e.Error);
                mIsDone = true;
                return;
            }
            ProcessNode(e.Reply.Address, e.Reply.Status, e.Reply.RoundtripTime, e.Cancelled, e.Error);
			if (!mIsDone)
			{
                lock (this)
                {
                    if (null == mPing) //--释放了会自动结束
                    {
                        ProcessNode(e.Reply.Address, IPStatus.Unknown);
                    }
                    else
                    {
                        if (mLstInfo.Count >= MAX_TRY) //--这里超过上限强制终止 防止防火墙阻塞其他请求
                        {
                            Release();
                        }
                        else
                        {
                            //--"递归" 避免死锁
                            ++mOptions.Ttl;
                            // Sending the next hop from the completion handler, with the TTL one
                            // higher, walks the route without blocking. For example, replies at
                            // TTL 1 and 2 lead to a send at TTL 3.
                            mPing.SendAsync(mHostName, MAX_TIMEOUT_TIME, Encoding.ASCII.GetBytes(Data), mOptions, null);
                        }
                    }
                }	
			}
		}
		//=============================================================================
		//--Private
		protected void ProcessNode(IPAddress address, IPStatus status, long roundTripTime = 0L, bool cancel = false, Exception error = null)
		{
            //--超出大小 则正常Ping完毕
            if ((int)status == 11013 || status == IPStatus.Success)
            {
                // For a success status or status code 11013, the node's address is pinged directly
                // and that round-trip time is recorded. For a success status, the direct reply's
                // status is recorded as well. A PingException keeps the original values.
                Ping ping = new Ping();
                try
                {
                    PingReply reply = ping.Send(address, MAX_TIMEOUT_TIME);
                    roundTripTime = reply.RoundtripTime;
                    if (status == IPStatus.Success)
                        status = reply.Status;
                }
                catch (PingException)
                {
                }
                finally
                {
                    ping.Dispose();
                }
            }

            TracertInfo stracet;
            stracet = new TracertInfo();
            stracet.IP = address;
            stracet.IPState = status;
            stracet.RoundTripTime = roundTripTime;
            stracet.Cancel = cancel;
            stracet.Error = error;

            // Once the trace is done, any later node is dropped, which keeps late replies out of
            // the list.
            if (mIsDone)
                return;
			// Only a success status marks the trace done. Any other status lets OnPingCompleted go
			// on to the next hop until the cap is reached.
			mIsDone = status == IPStatus.Success;

			// Appends under a lock on the shared list.
			lock (mLstInfo)
			{
                int nsize = mLstInfo.Count;
				//--防止重复调用
                UELogMan.LogMsg("tracertnode: 第" + mLstInfo.Count + " 点 ip: " + stracet.IP + " stat: " + stracet.IPState + " roundtriptime: " + stracet.RoundTripTime + " 是否到目的地：" + mIsDone + " 是否取消：" + cancel + " 是否错误：" + error, LoggerFile.LF_DEFAULT);
                mLstInfo.Add(stracet);
			}
		}
	}
}
