/*
 * Moves bytes between a socket and a NetSession's buffers, and reports which poll events the
 * session needs. The constructor links the session to this object and opens it. PollIn appends
 * received bytes to ibuffer and PollOut removes sent bytes from the front of obuffer. Either one,
 * on a zero result or an exception, clears obuffer and marks the session closing. UpdateEvent,
 * under ilock, runs the session handlers, closes the socket once closing is set, and builds the
 * event mask.
 */
using System;
using System.Net.Sockets;
using LANRAREL.Common;
using BelraVex;

namespace LANRAREL.IO
{
	internal class StreamIO : NetIO
	{
	    private const int INPUT_BUFFER_MAX = 65536;
	    private byte[] Buffer = new byte[INPUT_BUFFER_MAX];

		public StreamIO(Socket sc, NetSession s) : 
			base(sc,s)
		{
			s.assoc_io = this;
			s.OnOpen();
		}

        internal override void PollIn()
        {
            try
            {
                // Reads no more than the free space left in ibuffer. This must not exceed the
                // 65536-byte scratch buffer, or Receive throws and the catch closes the session.
                int capSize = session.ibuffer.capacity() - session.ibuffer.size();

                int sz = channel.Receive(Buffer, capSize, SocketFlags.None);
                // Socket.Receive returns 0 when the remote side has shut down, and that falls
                // through to the closing steps.
                if (sz > 0)
                {
                    session.ibuffer.insert(session.ibuffer.size(), Buffer, 0, sz);
                    return;
                }
                else
                {
                    UELogMan.LogMsg("pollin, recvcount < 0", LoggerFile.LF_DEFAULT);
                }
            }
            catch (Exception e)
            {
                UELogMan.LogError("ReceiveDataException!", LoggerFile.LF_DEFAULT);
                UELogMan.LogError(e.StackTrace, LoggerFile.LF_DEFAULT);
                UELogMan.LogError(e.Message, LoggerFile.LF_DEFAULT);
            }

            session.obuffer.clear();
            session.closing = true;
            UELogMan.LogError("PollIn Closing!", LoggerFile.LF_DEFAULT);
        }

        internal override void PollOut()
        {
            try
            {
                int sz = channel.Send(session.obuffer.array(), session.obuffer.size(), SocketFlags.None);
                if (sz > 0)
                {
                    // A partial send removes only the sent bytes: if 60 of 100 bytes are sent, 40
                    // are left for the next PollOut.
                    session.obuffer.erase(0, sz);
                    return;
                }
            }
            catch (Exception e)
            {
                UELogMan.LogError("SendDataException!", LoggerFile.LF_DEFAULT);
                UELogMan.LogError(e.StackTrace, LoggerFile.LF_DEFAULT);
                UELogMan.LogError(e.Message, LoggerFile.LF_DEFAULT);
            }

            session.obuffer.clear();
            session.closing = true;

            UELogMan.LogError("PollOut Closing!", LoggerFile.LF_DEFAULT);
        }

		protected override uint UpdateEvent()
		{
			uint events = 0;
			lock(session.ilock)
			{
				if (session.ibuffer.size() > 0) session.OnRecv();
				if (!session.closing) session.OnSend();
				// Checked after OnSend, so the mask reflects obuffer as OnSend left it.
				if (session.obuffer.size() > 0) PollIO.PollEvent.AddEvent(ref events, 2u);
				if (session.closing)
				{
					try{ channel.Close(); }catch(Exception) {}
					session.closed = true;
					PollIO.PollEvent.AddEvent(ref events, 4u);
				}
				if (session.ibuffer.size() < session.ibuffer.capacity()) 
					PollIO.PollEvent.AddEvent(ref events, 1u);
			}
			return events;
		}
	}
}
