/*
 * Feeds sub-object spawn and effect messages from the server into UESubObjMan. List, enter-world
 * and enter-slice messages all go through SubObjEnter with a timestamp taken from
 * Time.realtimeSinceStartup, and only enter-world passes true as the second argument. Effect
 * messages go to the single sub-object named by idSubObj. RegistGSCmdMatter binds the four
 * opcodes.
 */
using UnityEngine;
using LANRAREL;

public class UEGSCmdSubObj
{
	public UEGSCmdSubObj()
	{
	}
	
    static public int On_GSCmd_SUBOBJ_INFO_LIST(UEGSCmd gsCmd)
	{
		UEGSS2CSubObjInfoList cmd = gsCmd as UEGSS2CSubObjInfoList;
		UESubObjMan subObjMan = UEGlobal.GetSubObjMan();
        // The time is read once, so every entry in the list gets the same timestamp; it is local
        // time since startup, not a value from the message.
        float serverTime = Time.realtimeSinceStartup;
		if(subObjMan != null)
		{
			for(uint i = 0; i < cmd.count; i++)
			{ 
				subObjMan.SubObjEnter(cmd.infoList[i], false, serverTime);
			}
		}
        return 0;
	}

	static public int On_GSCmd_SUBOBJ_ENTER_WORLD(UEGSCmd gsCmd)
	{
        UEGSS2CSubObjEnterWorld cmd = gsCmd as UEGSS2CSubObjEnterWorld;
		UESubObjMan subObjMan = UEGlobal.GetSubObjMan();
		float serverTime = Time.realtimeSinceStartup;
		if(subObjMan != null)
		{ 
			subObjMan.SubObjEnter(cmd.info, true, serverTime);
		}
        return 0;
	}
	
	static public int On_GSCmd_SUBOBJ_ENTER_SLICE(UEGSCmd gsCmd)
	{
        UEGSS2CSubObjEnterSlice cmd = gsCmd as UEGSS2CSubObjEnterSlice;
		UESubObjMan subObjMan = UEGlobal.GetSubObjMan();
		float serverTime = Time.realtimeSinceStartup;
        if (subObjMan != null)
		{ 
			subObjMan.SubObjEnter(cmd.info, false, serverTime);
		}
        return 0;
	}

	static public int On_GSCmd_SUBOBJ_TAKE_EFFECT(UEGSCmd gsCmd)
	{
        UEGSS2CSubObjTakeEffect cmd = gsCmd as UEGSS2CSubObjTakeEffect;
		// An unknown sub-object ID is ignored.
		UESubObj subObj = UEGlobal.GetSubObj(cmd.idSubObj);
		if(subObj != null)
		{ 
			subObj.TakeEffect(cmd);
		}
        return 0;
	}

	static public void RegistGSCmdMatter( UEGSCmdHandler handler )
	{
        if(handler == null)
			return;
        handler.RegisterCmdHandler( ( int )OPCODE.SUBOBJ_INFO_LIST, On_GSCmd_SUBOBJ_INFO_LIST );
        handler.RegisterCmdHandler((int)OPCODE.SUBOBJ_ENTER_WORLD, On_GSCmd_SUBOBJ_ENTER_WORLD);
        handler.RegisterCmdHandler((int)OPCODE.SUBOBJ_ENTER_SLICE, On_GSCmd_SUBOBJ_ENTER_SLICE);
        handler.RegisterCmdHandler((int)OPCODE.SUBOBJ_TAKE_EFFECT, On_GSCmd_SUBOBJ_TAKE_EFFECT);
	}
}
