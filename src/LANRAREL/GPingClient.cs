/*
 * Holds one process-wide network manager, built on LANRAREL.IO.Manager, that callers reach through
 * GetInstance. ConnectTo stores the host and port on the instance and asks Protocol.Client to
 * start a client for it. PollIO is initialised only when that call returns non-null, and any
 * exception there is logged and reported as false. A single IOCallback can be set with Attach and
 * cleared with Detach. The session hooks share one lock object.
 */
using System;

namespace LANRAREL
{
    public class GPingClient : LANRAREL.IO.Manager
    {
        public delegate int IOCallback(LANRAREL.IO.Session session, int evt);

        /// <summary>
        /// Created once in the static initialiser, so every GetInstance call returns this same
        /// object.
        /// </summary>
        private static readonly GPingClient mInstance = new GPingClient();

        private IOCallback mCallback;
        private object mLocker = new object();

        public static GPingClient GetInstance()
        {
            return mInstance;
        }

        /// <summary>
        /// Replaces any previously attached callback, so only one is held at a time.
        /// </summary>
        public void Attach(IOCallback callback)
        {
            mCallback = callback;
        }

        public void Detach()
        {
            mCallback = null;
        }

        protected internal override void OnAddSession(LANRAREL.IO.Session session)
        {
            lock (mLocker)
            {
            }
        }

        protected internal override void OnDelSession(LANRAREL.IO.Session session)
        {
            lock (mLocker)
            {
            }
        }

        protected internal override void OnAbortSession(LANRAREL.IO.Session session)
        {
            lock (mLocker)
            {
            }
        }

        public override string Identification()
        {
            return "GLinkClient";
        }

        public override void Update()
        {
        }

        public void Disconnect()
        {
        }

        public bool Connect(string host, ushort port)
        {
            lock (mLocker)
            {
            }
            return false;
        }

        /// <summary>
        /// Sets this client's HostName and Port and starts the protocol client on this
        /// instance; PollIO is initialised only when that call returns non-null. Any exception is
        /// logged and reported as false.
        /// </summary>
        public bool ConnectTo(string host, ushort port)
        {
            try
            {
                HostName = host;
                Port = port;
                if (Protocol.Client(this) != null)
                {
                    LANRAREL.IO.PollIO.Init();
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged, and it goes to the default log file.
                BelraVex.UELogMan.LogMsg(e.Message.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
                return false;
            }
            return true;
        }

        public override void OnRecvProtocol(LANRAREL.IO.Session session, Protocol protocol)
        {
            if (protocol == null)
            {
                return;
            }
        }
    }
}
