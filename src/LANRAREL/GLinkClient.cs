/*
 * Runs the client end of the link as one shared manager. Connect sets CONNECTING, the IO layer
 * reports session add, delete and abort, and ChangeState promotes the link to KEEPING.
 * SetupResponse and SetupKeyExchange derive the login response and the two stream keys with MD5
 * and HMAC-MD5. Setting OutKeyUpdated lets the periodic Update send pings and keepalives. Received
 * protocols are sorted into keepalive replies, ping echoes and game protocols; game protocols are
 * held until a game session exists.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LANRAREL.Common;
using BelraVex;

namespace LANRAREL
{
	public class GLinkClient : LANRAREL.IO.Manager
	{
		private const long DISCONNECT_TIMEOUT_MS = 30000;

		/// <summary>
		/// Last keepalive round trip in milliseconds; starts at 100 before any reply.
		/// </summary>
		private uint _ping;
		private uint _lastSend;
		private uint _lastRecv;
		private Octets _nonce = new Octets();
		private List<Protocol> _delayedProtocolList = new List<Protocol>();

		private static readonly GLinkClient instance = new GLinkClient();

		public GLinkClient()
		{
			_ping = 100;
			_callback = null;
			linkState = LinkState.CLOSED;
			OutKeyUpdated = false;
			// WatchDog.Update(true) can now call Update, at most once per second.
			WatchDog.Attach(this);
		}

		public static GLinkClient GetInstance()
		{
			return instance;
		}

		public int idZone { get; set; }

		public LANRAREL.IO.Session session { get; private set; }		//using since OnAddSession

		public LinkState linkState { get; set; }				//using since try to connect to LinkServer
		public bool OutKeyUpdated { get; set; }

		public enum LinkState
		{
			CLOSED = 0,	// having no matter with socket
			CONNECTING = 1,
			KEEPING = 2,
		}

		//Callback function definition
		public delegate int IOCallback(LANRAREL.IO.Session session, int evt);

		private IOCallback _callback;

		private UEGame mGame = null;

		//Attach function
		public void Attach(IOCallback callback)
		{
			_callback = callback;
		}

		//Detach function
		public void Detach()
		{
			_callback = null;
		}

		object _locker = new object();

		/// <summary>
		/// When socket is connected, will be called.
		/// </summary>
		protected override internal void OnAddSession(LANRAREL.IO.Session session)
		{
			lock (_locker)
			{
				UELogMan.LogMsg("GLinkClient::OnAddSession", LoggerFile.LF_DEFAULT);
				this.session = session;
				// The add-session event reaches the callback only while a connect is pending.
				if (_callback != null && linkState == LinkState.CONNECTING) 
					_callback(session, LanraRelDef.EVENT_ADDSESSION);
			}
		}

		/// <summary>
		/// When socket is disconnected, will be called.
		/// </summary>
		protected override internal void OnDelSession(LANRAREL.IO.Session session)
		{
			lock (_locker)
			{
				// Deletions for any session but the current one are ignored, so an old socket
				// cannot reset the live link.
				if (session != this.session)
				{
					UELogMan.LogMsg("OnDelSession session != this.session", LoggerFile.LF_DEFAULT);
					return;
				}

				if(this.session != null)
				{
					UELogMan.LogMsg("GLinkClient::OnDelSession " + this.session.getPeerAddress().ToString(), LoggerFile.LF_DEFAULT);
				}

				this.session = null;
				linkState = LinkState.CLOSED;
				OutKeyUpdated = false;
				// A session closed on purpose resets state without raising the delete event.
				if (_callback != null && !session.isCloseManually)
				{
					_callback(session, LanraRelDef.EVENT_DELSESSION);
				}
			}
		}

		protected override internal void OnAbortSession(LANRAREL.IO.Session session)
		{
			lock (_locker)
			{
				if(this.session != null)
				{
					UELogMan.LogMsg("GLinkClient::OnAbortSession " + this.session.getPeerAddress().ToString(), LoggerFile.LF_DEFAULT);
				}

				this.session = null;
				// Abort is reported only for a link that reached KEEPING; during connecting the
				// session is just dropped.
				if (_callback != null && linkState == LinkState.KEEPING) 
					_callback(session, LanraRelDef.EVENT_ABORTSESSION);
			}
		}


		public override string Identification()
		{
			return "GLinkClient";
		}

		private long _aliveCnt = 0;
		/// <summary>
		/// Process KeepAlive and Ping automatically.
		/// </summary>
		public override void Update()
		{
			lock (_locker)
			{
				if (OutKeyUpdated) 
				{
					// Each qualifying call sends a PingCounter stamped with the current
					// millisecond clock; the echo is handled in OnRecvProtocol.
					if (linkState == LinkState.KEEPING || linkState == LinkState.CONNECTING) 
					{
						PingCounter pingcounter = new PingCounter();
						pingcounter.counter = UETimeUtil.GetMilliSecond();
						Send(session, pingcounter);
					}
				}

				if (OutKeyUpdated) 
				{
					if (linkState == LinkState.KEEPING || linkState == LinkState.CONNECTING) 
					{
						// 1秒完成一次循环.15秒送一次协议
						if (_aliveCnt % 15 == 0)
						{
							// _aliveCnt rises on every call, even before the key is set, so
							// keepalives go out on qualifying calls 0, 15, 30 and so on. _lastSend
							// is stamped only here, which makes _ping a keepalive round trip.
							_lastSend = UETimeUtil.GetMilliSecond();
							KeepAlive p = new KeepAlive();
							Send(session, p);
						}
					}
				}

				_aliveCnt++;
			}

		}

		public void Disconnect()
		{
			if (session == null)
				return;

			// Closing completes later: the loop waits in 100 ms steps for OnDelSession to set
			// CLOSED, gives up after about 5 seconds, and then forces CLOSED.
			CloseSession(session);

			float pretimer = UETimeUtil.GetMilliSecond();
			long deletatime = 0;
			do
			{
				System.Threading.Thread.Sleep(100);
				deletatime = (long)(UETimeUtil.GetMilliSecond() + 0.5f) - (long)(pretimer + 0.5f);
				if (deletatime > 5000)
					break;
			} while (linkState != LinkState.CLOSED);


			if (linkState != LinkState.CLOSED)
			{
				linkState = LinkState.CLOSED;
				UELogMan.LogError("ssssssssssssssssssssss Disconnect and linkState != LinkState.CLOSED", LoggerFile.LF_DEFAULT);
			}
		}

		public bool Connect(string host, ushort port)
		{
			lock (_locker)
			{
				// Clearing the session first makes callbacks from an older socket fail the session
				// match.
				session = null;
				linkState = LinkState.CONNECTING;

				return ConnectTo(host, port);
			}
		}

		public bool ConnectTo(string host, ushort port)
		{
			try
			{
				HostName = host;
				Port = port;
				// Connects through the shared instance, not necessarily this object. Polling
				// starts only for a valid session; any exception is logged and returns false.
				LANRAREL.IO.ActiveIO activeio = Protocol.Client(GetInstance());
				if (activeio != null && activeio.IsNetSessionValid())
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
				UELogMan.LogMsg(e.Message.ToString(), LoggerFile.LF_DEFAULT);
				// 异常终止
				return false;
			}

			return true;
		}



		// server response "AnnounceSession" to challenge "CertificateAddress".
		// when success, state switched CLOSED or CONNECTING to KEEPING, callback from main will execute
		public override bool ChangeState(LANRAREL.IO.Session session, LANRAREL.IO.State newState)
		{
			// Entering the client role-select or data-exchange state promotes a pending connect to
			// KEEPING, which enables abort events.
			if (newState == StateDef.State_SelectRoleClient || newState == StateDef.State_DataExchgClient)
			{
				if (linkState == LinkState.CONNECTING)
					linkState = LinkState.KEEPING;
			}
			return base.ChangeState(session, newState);
		}



		// out key updated -> secret protocol
		public bool SendProtocol(Protocol protocol)
		{
			// not connecting or keeped
			if (session == null)
				return false;

			if (!Send(session, protocol))
			{
				UELogMan.LogMsg("Protocol Send Error: " + protocol.getProtocolType().ToString(), LoggerFile.LF_DEFAULT);
				return false;
			}

			return true;
		}


		/// <summary>
		/// back thread to call BelraVex::AddProtocol
		/// </summary>
		/// <param name="session"></param>
		/// <param name="protocol"></param>
		public override void OnRecvProtocol(LANRAREL.IO.Session session, Protocol protocol)
		{
			if (protocol == null || session != this.session)
				return;


			// extended protocol for system process
			if (protocol.getProtocolType() == 97)
			{
				// Type 97 counts as a keepalive reply; the round trip is receive time minus the
				// last keepalive send.
				_lastRecv = UETimeUtil.GetMilliSecond();
				_ping = _lastRecv - _lastSend;
			}
			else if (protocol.getProtocolType() == 116)
			{
				// Type 116 is the echoed PingCounter. Sent at 5000 and received at 5040, it
				// records 40 ms.
				_lastRecv = UETimeUtil.GetMilliSecond();
				PingCounter pingcounter = protocol as PingCounter;
				UEGame game = UEGlobal.GetGame();
				if (pingcounter != null && game != null && pingcounter != null)
				{
					game.LocalInfo.AddPing(_lastRecv-pingcounter.counter);
				}
			}
			else
			{
				UESession uesession = null;
				UEGame game = (UEMainFrame.Get() == null) ? null : UEMainFrame.Get().Game;
				if (game != null)
				{
					uesession = game.GameSession;
				}

				if (uesession != null)
				{
					// Held protocols go first, so the game session gets everything in arrival
					// order.
					if (_delayedProtocolList.Count > 0)
					{
						for (int ii = 0; ii < _delayedProtocolList.Count; ii++)
						{
							uesession.AddNewProtocol(_delayedProtocolList[ii]);
						}
						_delayedProtocolList.Clear();
					}
					uesession.AddNewProtocol(protocol);
				}
				else
				{
					_delayedProtocolList.Add(protocol);
				}
			}
		}

		public void SetupResponse(ref Response res, Octets name, Octets pwd, Octets nonce)
		{
			nonce.dump();
			Common.Security.MD5Hash pwdsecurity = new Common.Security.MD5Hash();
			Common.Security.HMAC_MD5Hash nonce2key = new Common.Security.HMAC_MD5Hash();

			// realkey = MD5(name || pwd). The response is HMAC-MD5 of the nonce keyed with
			// realkey, and it is stored in _nonce as SetupKeyExchange's key, so this must run
			// first.
			Octets realkey = new Octets();
			pwdsecurity.Update(name);
			pwdsecurity.Update(pwd);
			realkey = pwdsecurity.Final(realkey);
			nonce2key.SetParameter(realkey);
			nonce2key.Update(nonce);
			res.response = nonce2key.Final(res.response);
			res.accountname = new Octets(name);
			// use for keyexchgkey
			_nonce = res.response;
		}

		private Octets GenerateKey(Octets pwd, Octets nonce, Octets key)
		{
			Common.Security.HMAC_MD5Hash pwdkey = new Common.Security.HMAC_MD5Hash();
			pwdkey.SetParameter(pwd);
			pwdkey.Update(nonce);
			return pwdkey.Final(key);
		}

		public void SetupKeyExchange(ref KeyExchange kexg, ref Octets osKey, ref Octets isKey)
		{
			Octets key = new Octets();

			// The outbound key is HMAC-MD5, keyed with the stored response, over kexg.nonce as
			// received. It must be derived before the nonce is replaced below.
			osKey = GenerateKey(_nonce, kexg.nonce, key);

			SetOSecurity(session, "ARCFOURSECURITY", osKey);

			Common.Security.Random rand = new Common.Security.Random();
			// Resizes kexg.nonce to 16 bytes and fills it with random bytes; the caller's kexg
			// keeps this new nonce, and the inbound key comes from it.
			rand.Update(kexg.nonce.resize(16));
			key = new Octets();
			isKey = GenerateKey(_nonce, kexg.nonce, key);
			SetISecurity(session, "DECOMPRESSARCFOURSECURITY", isKey);
			// key changed success
			OutKeyUpdated = true;
		}

		public void SetOutKeyExchange()
		{
			// Reinstalls the outbound key kept on UELogin and turns on pings and keepalives;
			// SetInKeyExchange leaves OutKeyUpdated unchanged.
			SetOSecurity(session, "ARCFOURSECURITY", UELogin.Get().osKey);
			OutKeyUpdated = true;
		}

		public void SetInKeyExchange()
		{
			SetISecurity(session, "DECOMPRESSARCFOURSECURITY", UELogin.Get().isKey);
		}
	}
}
