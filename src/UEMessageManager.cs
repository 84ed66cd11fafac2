using System.Collections.Generic;

#region MsgDefine
/// <summary>
/// Id ranges: system 100 to 199, touch input 200 to 299, camera 300 to 399.
/// </summary>
public class UEMsgType
{

	//sys msg [100 ~ 199)  
	public const int MSG_ONPENCONSOLE = 100;	//open debug console
	public const int MSG_EXITGAME = 101;			//close app
	public const int MSG_SERVERTIME = 102;		//server time

    //HST input msg [200 ~ 299)  
	public const int MSG_HST_PUSHMOVE = 200;			// HST push ( begin trace )
	public const int MSG_HST_JUMP = 201;				// HST jump	 ( jmp + pushmove )
	public const int MSG_HST_PRESSCANCEL = 202;			// HST press other place ( cancel push )
    public const int MSG_HST_SEL_TM    = 203;           // tab select an target (tm)
    public const int MSG_HST_AUTOSELECT    = 204;       // auto select an target to attack
	public const int MSG_HST_ASSIST = 205;              // auto aslit 
	public const int MSG_HST_NEAREST_NPC = 206;			// Nearest NPC
	public const int MSG_HST_SKILLMOVE = 207;			// skill move 
	public const int MSG_HST_CLOSEMENU = 208;			// close the skill touch menu on screen
	public const int MSG_HST_TAP = 209;					// tap onto the screen
	public const int MSG_CAST_SKILL = 210;				// cast default skill

	//CAM input msg [300 ~ 399)  
	public const int MSG_CAM_ROTATE			= 300;// do rotate
	public const int MSG_CAM_ZOOMING		= 301;// do zoom
	public const int MSG_CAM_QUICKRECOVER	= 302;// recover the ahter camera view
	public const int MSG_CAM_PUSH           = 303;// push inwards or outwards
}

// define message param
public class UEMsg
{
	public int id;
	public int subID;
	public int param1;
	public int param2;
	public int param3;
	public int param4;
}
#endregion

// message manager 
public class UEMessageManager
{
	protected UEGameRun gameRun;
    protected Queue<UEMsg> msgQueue;

	public UEMessageManager(UEGameRun gameRun)
	{
		this.gameRun = gameRun;
        msgQueue = new Queue<UEMsg>();
    }

	public bool Tick(uint dwDeltaTime)
	{
        // Drains everything queued, including any messages added while processing, before the tick
        // returns.
        while (msgQueue.Count != 0)
        {
            UEMsg msg = msgQueue.Dequeue();
            gameRun.ProcessMessage(msg);
        }
        return true;
    }

	//Dispatch command 派发消息
	public void AddMessage(UEMsg msg)
	{
        msgQueue.Enqueue(msg);
    }

	/// <summary>
	/// Drops any pending messages without processing them.
	/// </summary>
	public void Release()
	{
        msgQueue.Clear();
	}
	
};
