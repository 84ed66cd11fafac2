/*
 * Routes each incoming protocol to a handler chosen by its numeric type. RegisterPrtHandler lets
 * each feature module add HandlerStub entries to a dictionary keyed by protocol id. Process drops
 * everything when no game run exists. It sends type 100 down a separate path that unpacks a
 * game-server command for UEGSCmdHandler. Any other type has its stub looked up, its LogicState
 * mask checked against the client state, and its delegate called. Every failure or exception
 * reaches the caller as PrtclRet.IGNORED.
 */
namespace LANRAREL
{
	/// <summary>
	/// Bit flags for HandlerStub.LogicState; Process tests them with a bitwise AND, so a stub with
	/// LOGIN | GAME (3) is accepted in both login and game states, while NONE (0) matches neither.
	/// </summary>
	class PrtclState
	{
		public const int NONE  = 0;
		public const int LOGIN = 1; // ue state
		public const int GAME  = 2; // ue state
	};

	class PrtclRet
	{
		public const int DONE     = 0; // treated is successfully, go to the next Prtcl
		public const int IGNORED  = 1; // treated failed, go to the next Prtcl
		public const int POSTPONED= 2; // treated failed, need to try repeatly or delay later
		public const int RPCDONE  = 3; // posted a request to execute in mainthread;
	};

    /// <summary>
    /// Pairs a protocol delegate with the LogicState mask that Process checks before calling it.
    /// </summary>
    public class HandlerStub
    {
        public HandlerStub(LANRAREL.PrtclHandler h, int state)
        {
            Handler = h;
            LogicState = state;
        }

        public LANRAREL.PrtclHandler Handler
        {
            get;
            set;
        }

        public int LogicState
        {
            get;
            set;
        }


    }

	public class ProtocolHandler
	{		
        /// <summary>
        /// PROCESS_DEFAULT and PROCESS_BREAK are handler results (PrtclRet.DONE and IGNORED).
        /// PROCESS_WAITER is a LogicState: the handler runs in the game state.
        /// </summary>
        public const int PROCESS_DEFAULT = PrtclRet.DONE;
        public const int PROCESS_BREAK = PrtclRet.IGNORED;
        public const int PROCESS_WAITER = PrtclState.GAME;

        public ProtocolHandler()
		{
		}

        private static LANRAREL.Common.Octets identity_oct = new LANRAREL.Common.Octets("demo_user");
        private static LANRAREL.Common.Octets passwd_oct = new LANRAREL.Common.Octets("password-placeholder");
        private static long roleid = 0;
        private static LANRAREL.Common.Octets m_nonce = new LANRAREL.Common.Octets();

        /// <summary>
        /// Runs the LANRAREL HMAC-MD5 hash with the password as its parameter over the nonce, and
        /// returns what Final produces for the supplied key octets.
        /// </summary>
        private static LANRAREL.Common.Octets GenerateKey(LANRAREL.Common.Octets password, LANRAREL.Common.Octets nonce, LANRAREL.Common.Octets key)
        {
            LANRAREL.Common.Security.HMAC_MD5Hash sha = new LANRAREL.Common.Security.HMAC_MD5Hash();
            sha.SetParameter(password);
            sha.Update(nonce);

            return sha.Final(key);
        }

        /// <summary>
        /// RegisterHandler keeps the first stub for an id, so an id claimed by two modules goes to
        /// whichever is called earlier in this list.
        /// </summary>
        public void RegisterPrtHandler()
        {
			UEPrtclLogin.RegisterPrtclLogin(this);
            UEPrtclChat.RegisterPrtclChat(this);
            UEPrtclFriend.RegisterPrtclFriend(this);
			UEPrtclLeague.RegisterPrtclLeague(this);
            UEPrtclMail.RegisterPrtclMail(this);
            UEPrtclTeam.RegisterPrtclTeam(this);
            UEPrtclMisc.RegisterPrtclMisc(this);
            UEPrtclTeamPlatform.RegisterPrtclPlatform(this);
            UEPrtclAuction.RegisterPrtclPlatform(this);
            UEPrtclLeagueActivity.RegisterLeagueActivity(this);
            UEPrtclMarry.RegisterPrtclMarry(this);
        }

        
        

        readonly System.Collections.Generic.Dictionary<int, HandlerStub> mPrtclHandlerMap = new System.Collections.Generic.Dictionary<int, HandlerStub>();

        /// <summary>
        /// A repeated id is dropped without error, so registering again cannot replace an existing
        /// handler.
        /// </summary>
        public void RegisterHandler(int idPrtcl, HandlerStub handler)
        {
            HandlerStub stub = null;
            GetHandler(idPrtcl, out stub);
            if (stub != null) { return; }
            mPrtclHandlerMap.Add(idPrtcl, handler);
        }

        public void GetHandler(int id, out HandlerStub handler)
        {
            handler = null;
            mPrtclHandlerMap.TryGetValue(id, out handler);
        }

        private UEGSCmdHandler mGSCmdHandler = new UEGSCmdHandler();

        /// <summary>
        /// Handles protocol type 100, whose payload starts with a ushort command id. The id is read
        /// to pick the command class, then the stream is rewound so UnMarshal parses the whole
        /// payload, id included. Commands are only accepted in the GAMEGAME client state; an empty
        /// payload, an unknown id or an exception yields IGNORED, and unknown ids of 1000 or more
        /// are dropped without a warning.
        /// </summary>
        int On_Protocol_GameDataSend(LANRAREL.Protocol protocol)
        {
            LineData gameData = protocol as LineData;
            ushort cmd = 0;

            try
            {
                if (gameData.command_data.size() <= 0)
                {
                    BelraVex.UELogMan.LogError("Fatal Error ! gameData.command_data.size() <= 0 , gameData.getProtocolType() == " + gameData.getProtocolType());
                    return LANRAREL.PrtclRet.IGNORED;
                }
                gameData.command_data.position(0);

                cmd = gameData.command_data.unmarshal_ushort();

                UEGameRun game = UEGlobal.GetGameRun();

                // parse command
                if (UEMainFrame.Get().ClientState != UEMainFrame.CLIENT_STATE.GAMEGAME)
                {
                    BelraVex.UELogMan.LogError("GS cmd(" + cmd + ") appears in wrong logic state!");
                    return PrtclRet.IGNORED;
                }              
                UEGSCmd gsCmd = UEGSCmd.CreateS2CCmd(cmd);
                if (gsCmd == null)
                {
                    if (cmd < 1000)
                        BelraVex.UELogMan.LogWarning("GS cmd(" + cmd + ") is not found!");

                    return PrtclRet.IGNORED;
                }

                gameData.command_data.position(0);


                gsCmd.UnMarshal(gameData.command_data);

                return mGSCmdHandler.ProcessCmd(gsCmd);
            }
            catch (System.Exception e)
            {
                BelraVex.UELogMan.LogError(e.ToString() + "\nGS cmd(" + cmd + ") process exception!");
            }

            return LANRAREL.PrtclRet.IGNORED;
        }

        /// <summary>
        /// Shared by every Process call: it is cleared and refilled on each lookup, so it only
        /// holds the stub of the latest protocol.
        /// </summary>
        HandlerStub mPrtclHandlerStub = null;

        public int Process(Protocol protocol)
        {
            UEGameRun game = UEGlobal.GetGameRun();
            if (game == null)
            {
                // 有可能收到协议时游戏已经退出
                return LANRAREL.PrtclRet.IGNORED;
            }
            // some default proto
            int idPrtcl = protocol.getProtocolType();
            if (idPrtcl == 100)
            {
                return On_Protocol_GameDataSend(protocol);
            }

            mPrtclHandlerStub = null;
            GetHandler(idPrtcl, out mPrtclHandlerStub);

            if(mPrtclHandlerStub == null || mPrtclHandlerStub.Handler == null)
                return LANRAREL.PrtclRet.IGNORED;

            // Login and reconnect states require the LOGIN bit and the game state requires the
            // GAME bit; any other client state calls the handler without a mask check. For
            // example, a stub registered with PrtclState.GAME (2) gives 2 & 1 = 0 in GAMELOGIN and
            // is ignored.
            if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMELOGIN)
            {
                if ((mPrtclHandlerStub.LogicState & PrtclState.LOGIN) == 0)
                    return LANRAREL.PrtclRet.IGNORED;
            }
            else if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.RECONNECT)
            {
                if ((mPrtclHandlerStub.LogicState & PrtclState.LOGIN) == 0)
                    return LANRAREL.PrtclRet.IGNORED;
            }
            else if (UEMainFrame.Get().ClientState == UEMainFrame.CLIENT_STATE.GAMEGAME)
            {
                if ((mPrtclHandlerStub.LogicState & PrtclState.GAME) == 0)
                    return LANRAREL.PrtclRet.IGNORED;
            }
           

            try
            {
                // The delegate's own return value is passed through; only a thrown exception is
                // turned into IGNORED after logging.
                return mPrtclHandlerStub.Handler(protocol);
            }
            catch (System.Exception e)
            {
                BelraVex.UELogMan.LogError(e.ToString() + "\n Protocol (" + protocol.type + ") process exception!");
            }
            return LANRAREL.PrtclRet.IGNORED;
        }
	}
}
