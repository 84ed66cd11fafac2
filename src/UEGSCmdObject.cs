/*
 * Routes server commands about objects in the world to the client-side managers and objects that
 * hold them. Each static handler casts the generic command to its concrete type. Most handlers
 * then check the target id against the host player's id and classify it with UENetDef as a player,
 * NPC, matter or sub-object id. The work is then passed to the matching manager from UEGlobal, or
 * to the object itself, and an id whose object is not found is dropped. RegistGSCmdObject binds
 * each handler to its GSCMD code, and that binding must exist before these commands can reach the
 * handlers.
 */
using UnityEngine;



public class UEGSCmdObject
{
    /// <summary>
    /// Removes a non-host object when it leaves the slice. It relies on registration pairing this
    /// command code with UEGSS2CLeaveSlice, because the cast result is read without a null check.
    /// </summary>
    public static int On_GSCmd_OBJECT_LEAVE_SLICE( UEGSCmd gsCmd )
    {
        UEGSS2CLeaveSlice cmd = gsCmd as UEGSS2CLeaveSlice;
        // A command naming the host player returns 1 straight away and touches no manager, so the
        // host is never removed through this path.
        if( cmd.id == UEGlobal.GetHostPlayerID() )
        {
            return 1;
        }
        // Id classes are tested in the order player, NPC, matter, sub-object. An id that matches
        // none of them falls through and the handler returns 0 without doing anything.
        if( UENetDef.IsPlayerID(cmd.id) )
        {
            UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
            if( playerMan != null )
            {
                // The second argument is false here. On_GSCmd_OBJECT_LEAVE_WORLD passes true for
                // the same call, and that argument is the only difference in how the two commands
                // treat other players.
                playerMan.ElsePlayerLeave( cmd.id, false, true );
            }
        }
        else if( UENetDef.IsNPCID(cmd.id) )
        {
            UENPCMan npcMan = UEGlobal.GetNPCMan();
            if( npcMan != null )
            {
                // Passes false as the second argument. On_GSCmd_OBJECT_DISAPPEAR calls
                // NPCDisappear with true.
                npcMan.NPCDisappear( cmd.id,false );
            }
        }
        else if( UENetDef.IsMatterID(cmd.id) )
        {
            UEMatterMan matterMan = UEGlobal.GetMatterMan();
            if( matterMan != null )
            {
                matterMan.MatterLeave( cmd.id );
            }
        }
        else if( UENetDef.IsSubObjID(cmd.id) )
        {
            UESubObjMan subObjMan = UEGlobal.GetSubObjMan();
            if( subObjMan != null )
            {
                subObjMan.SubObjLeave( cmd.id, true );
            }
        }
        return 0;
    }
    /// <summary>
    /// Unlike the slice and disappear handlers, this one only acts on player and NPC ids. Matter
    /// and sub-object ids reach the final return 0 untouched.
    /// </summary>
    public static int On_GSCmd_OBJECT_LEAVE_WORLD( UEGSCmd gsCmd )
    {
        UEGSS2CObjectLeaveWorld cmd = gsCmd as UEGSS2CObjectLeaveWorld;
        if( cmd.id == UEGlobal.GetHostPlayerID() )
        {
            return 1;
        }
        if( UENetDef.IsPlayerID(cmd.id) )
        {
            UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
            if( playerMan != null )
            {
                playerMan.ElsePlayerLeave( cmd.id, true, true );
            }
        }
        else if( UENetDef.IsNPCID(cmd.id) )
        {
            UENPCMan npcMan = UEGlobal.GetNPCMan();
            if( npcMan != null )
            {
                // NPCs leaving the world go through NPCLeave rather than NPCDisappear, which the
                // other removal handlers use.
                npcMan.NPCLeave( cmd.id,true );
            }
        }
        return 0;
    }
    /// <summary>
    /// Movement is handed to the object instance itself rather than to a manager. Each object then
    /// applies the full UEGSS2CObjectMove command in its own On_GSCmd_OBJECT_MOVE.
    /// </summary>
    public static int On_GSCmd_OBJECT_MOVE( UEGSCmd gsCmd )
    {
        UEGSS2CObjectMove cmd = gsCmd as UEGSS2CObjectMove;
        if( cmd.id == UEGlobal.GetHostPlayerID() )
        {
            return 1;
        }
        if( UENetDef.IsPlayerID(cmd.id) )
        {
            if( cmd.id != UEGlobal.GetHostPlayerID() )
            {
                // A player that is not in the local set gives null, and the move is dropped.
                UEElsePlayer elsePlayer = UEGlobal.SeekOutElsePlayer( cmd.id );
                if( elsePlayer != null )
                {
                    elsePlayer.On_GSCmd_OBJECT_MOVE(cmd);
                }
            }
        }
        else if( UENetDef.IsNPCID(cmd.id) )
        {
            UENPC npc = UEGlobal.SeekOutNPC(cmd.id);
            if( npc != null )
            {
                npc.On_GSCmd_OBJECT_MOVE(cmd);
            }
        }
        else if( UENetDef.IsSubObjID(cmd.id) )
        {
            // Sub-objects are fetched through GetSubObj with a second argument of 0, the same
            // lookup used by the buff and hurt handlers.
            UESubObj subObj = UEGlobal.GetSubObj( cmd.id, 0 );
            if( subObj != null )
            {
                subObj.On_GSCmd_OBJECT_MOVE(cmd);
            }
        }

        return 0;
    }
    /// <summary>
    /// Reads the target from idObj rather than id. Sub-objects are removed with SubObjLeave(id,
    /// false), while the slice and sight-list handlers pass true.
    /// </summary>
    public static int On_GSCmd_OBJECT_DISAPPEAR( UEGSCmd gsCmd )
    {
        UEGSS2CObjectDisappear cmd = gsCmd as UEGSS2CObjectDisappear;
        if( cmd.idObj == UEGlobal.GetHostPlayerID() )
        {
            return 1;
        }
        if( UENetDef.IsPlayerID(cmd.idObj) )
        {
            UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
            if( playerMan != null )
            {
                playerMan.ElsePlayerDisappear( cmd.idObj );
            }
        }
        else if( UENetDef.IsNPCID(cmd.idObj) )
        {
            UENPCMan npcMan = UEGlobal.GetNPCMan();
            if( npcMan != null )
            {
                npcMan.NPCDisappear(cmd.idObj,true);
            }
        }
        else if( UENetDef.IsMatterID(cmd.idObj) )
        {
            UEMatterMan matterMan = UEGlobal.GetMatterMan();
            if( matterMan != null )
            {
                matterMan.MatterDisappear( cmd.idObj );
            }
        }
        else if( UENetDef.IsSubObjID(cmd.idObj) )
        {
            UESubObjMan subObjMan = UEGlobal.GetSubObjMan();
            if( subObjMan != null )
            {
                subObjMan.SubObjLeave( cmd.idObj, false );
            }
        }
        return 0;
    }
    public static int On_GSCmd_OBJECT_START_ATTACK( UEGSCmd gsCmd )
    {
        UEGSS2CObjectStartAttack cmd = gsCmd as UEGSS2CObjectStartAttack;
        return 0;
    }
    /// <summary>
    /// Treats each id in the list like a slice leave, except that matter is removed with
    /// MatterDisappear instead of MatterLeave. An empty list skips the loop and returns 0.
    /// </summary>
    public static int On_GSCmd_OUTOF_SIGHT_LIST( UEGSCmd gsCmd )
    {
        UEGSS2COutofSightList cmd = gsCmd as UEGSS2COutofSightList;
        for( int i = 0; i < cmd.idList.Length; i++ )
        {
            long id = cmd.idList[i];
            // The host check returns from inside the loop, so ids after the host's id are not
            // processed. For example, a list [npcA, host, npcB] removes npcA, returns 1 and leaves
            // npcB in place.
            if( id == UEGlobal.GetHostPlayerID() )
            {
                return 1;
            }
            if( UENetDef.IsPlayerID(id) )
            {
                UEPlayerMan playerMan = UEGlobal.GetPlayerMan();
                if( playerMan != null )
                {
                    playerMan.ElsePlayerLeave( id,false,true );
                }
            }
            else if( UENetDef.IsNPCID(id) )
            {
                UENPCMan npcMan = UEGlobal.GetNPCMan();
                if( npcMan != null )
                {
                    npcMan.NPCDisappear( id,false );
                }
            }
            else if( UENetDef.IsMatterID(id) )
            {
                UEMatterMan matterMan = UEGlobal.GetMatterMan();
                if( matterMan != null )
                {
                    matterMan.MatterDisappear( id );
                }
            }
            else if( UENetDef.IsSubObjID(id) )
            {
                UESubObjMan subObjMan = UEGlobal.GetSubObjMan();
                if( subObjMan != null )
                {
                    subObjMan.SubObjLeave( id, true );
                }
            }
        }
        return 0;
    }
    public static int On_GSCmd_OBJECT_STOP_MOVE( UEGSCmd gsCmd )
    {
        UEGSS2CObjectStopMove cmd = gsCmd as UEGSS2CObjectStopMove;
        return 0;
    }
    /// <summary>
    /// Unlike most handlers here, a hit on the host player is handled rather than skipped. The host
    /// receives the same command object as other players and NPCs.
    /// </summary>
    public static int On_GSCmd_OBJECT_BE_ATTACKED( UEGSCmd gsCmd )
    {
        UEGSS2CObjBeAttacked cmd = gsCmd as UEGSS2CObjBeAttacked;
        long victimID = cmd.victim;
        if( victimID == UEGlobal.GetHostPlayerID() )
        {
            UEGlobal.GetHostPlayer().OnCmd_ObjectBeAttacked( cmd );
        }
        else if( UENetDef.IsPlayerID(victimID) )
        {
            // Other players and NPCs are looked up with GetElsePlayer and GetNPC using (id, 0,
            // false), not with the SeekOut helpers used elsewhere in this class.
            UEElsePlayer elsePlayer = UEGlobal.GetElsePlayer(victimID,0,false);
            if( elsePlayer != null )
            {
                elsePlayer.OnCmd_ObjectBeAttacked( cmd );
            }
        }
        else if( UENetDef.IsNPCID(victimID) )
        {
            UENPC npc = UEGlobal.GetNPC(victimID,0,false);
            if( npc != null )
            {
                npc.OnCmd_ObjectBeAttacked( cmd );
            }
        }
        return 0;
    }
    /// <summary>
    /// Applies a seal or control state change. The server's objectState is stored on the NPC or
    /// player before isOn is checked, so the stored state is updated even when isOn is 0.
    /// </summary>
    public static int On_GSCmd_OBJECT_SEAL_CHANGE( UEGSCmd gsCmd )
    {
        UEGSS2CObjetSealChange cmd = gsCmd as UEGSS2CObjetSealChange;
        if( cmd.who == UEGlobal.GetHostPlayerID() )
        {
            return 1;
        }
        if( UENetDef.IsNPCID(cmd.who) )
        {
            UENPC npc = UEGlobal.SeekOutNPC( cmd.who );
            if( npc != null )
            {
                npc.States = cmd.objectState;
                if( cmd.isOn > 0 )
                {
                    // For NPCs, the server position is applied whenever isOn is positive, before
                    // the state test.
                    npc.SetServerPos( cmd.pos );
                    // DoHaveState reads the States value assigned just above, so the idle and
                    // attacking checks reflect the server's new state.
                    if( npc.DoHaveState((uint)OBJECT_STATE.STATE_IDLING) || npc.DoHaveState((uint)OBJECT_STATE.STATE_ATTACKING) )
                    {
                        UENPCStateControlled Controlled = npc.FSM.GetCurStateAs_Controlled();
                        // EVENT_CONTROLLED is sent only when GetCurStateAs_Controlled returns
                        // null. A repeated seal command therefore does not fire the event a second
                        // time.
                        if( Controlled == null )
                        {
                            npc.FSM.OnEvent(EVENT_ID.EVENT_CONTROLLED);
                        }
                    }
                }
            }
        }
        else if( UENetDef.IsPlayerID(cmd.who) )
        {
            UEElsePlayer player = UEGlobal.SeekOutElsePlayer(cmd.who);
            if( player != null )
            {
                player.States = cmd.objectState;
                if( cmd.isOn > 0 )
                {
                    // For other players, the server position is applied only inside the
                    // idle-or-attacking branch. An NPC, by contrast, takes the position whatever
                    // its state.
                    if( player.DoHaveState((uint)OBJECT_STATE.STATE_IDLING) || player.DoHaveState((uint)OBJECT_STATE.STATE_ATTACKING) )
                    {
                        player.SetServerPos( cmd.pos );
                        UEElsePlayerStateControlled Controlled = player.FSM.GetCurStateAs_Controlled();
                        if( Controlled == null )
                        {
                            player.FSM.OnEvent(EVENT_ID.EVENT_CONTROLLED);
                        }
                    }
                }
            }
        }
        return 0;
    }
    /// <summary>
    /// Copies the buff visual state array onto the host player, another player or an NPC through
    /// the same SetNewBuffVisualStates call. Matter and sub-object ids are ignored.
    /// </summary>
    public static int On_GSCmd_UPDATE_BUFF_VISUAL( UEGSCmd gsCmd )
    {
        UEGSS2CUpdateBuffVisualState cmd = gsCmd as UEGSS2CUpdateBuffVisualState;
        if( cmd.who == UEGlobal.GetHostPlayerID() )
        {
            UEGlobal.GetHostPlayer().SetNewBuffVisualStates( cmd.buffVisualState );
        }
        else if( UENetDef.IsPlayerID(cmd.who) )
        {
            UEElsePlayer player = UEGlobal.SeekOutElsePlayer(cmd.who);
            if( player != null )
            {
                player.SetNewBuffVisualStates( cmd.buffVisualState );
            }
        }
        else if( UENetDef.IsNPCID(cmd.who) )
        {
            UENPC npc = UEGlobal.SeekOutNPC(cmd.who);
            if( npc != null )
            {
                npc.SetNewBuffVisualStates( cmd.buffVisualState );
            }
        }
        return 0;
    }
    /// <summary>
    /// Passes the whole notify command to SetBuff. This is the only buff handler that also covers
    /// sub-objects.
    /// </summary>
    public static int On_GSCmd_OBJECT_BUFF_NOTIFY( UEGSCmd gsCmd )
    {
        UEGSS2CObjectBuffNotify cmd = gsCmd as UEGSS2CObjectBuffNotify;
        if( cmd.id == UEGlobal.GetHostPlayerID() )
        {
            UEHostPlayer player = UEGlobal.GetHostPlayer();
            if( player != null )
            {
                player.SetBuff( cmd );
            }
        }
        else if( UENetDef.IsPlayerID(cmd.id) )
        {
            UEElsePlayer player = UEGlobal.SeekOutElsePlayer( cmd.id );
            if( player != null )
            {
                player.SetBuff( cmd );
            }
        }
        else if( UENetDef.IsNPCID(cmd.id) )
        {
            UENPC npc = UEGlobal.SeekOutNPC(cmd.id);
            if( npc != null )
            {
                npc.SetBuff( cmd );
            }
        }
        else if( UENetDef.IsSubObjID(cmd.id) )
        {
            UESubObj subObj = UEGlobal.GetSubObj( cmd.id,0 );
            if( subObj != null )
            {
                subObj.SetBuff( cmd );
            }
        }
        return 0;
    }
    /// <summary>
    /// Only cmd.buff is forwarded. A sub-object or matter id gets no buff effect and the handler
    /// returns 0.
    /// </summary>
    public static int On_GSCmd_OBJECT_BUFF_TAKE_EFFECT( UEGSCmd gsCmd )
    {
        UEGSS2CObjectBuffTakeEffect cmd = gsCmd as UEGSS2CObjectBuffTakeEffect;
        if( cmd.id == UEGlobal.GetHostPlayerID() )
        {
            UEHostPlayer player = UEGlobal.GetHostPlayer();
            if( player != null )
            {
                player.OnBuffTakeEffect( cmd.buff );
            }
        }
        else if( UENetDef.IsPlayerID(cmd.id) )
        {
            UEElsePlayer player = UEGlobal.SeekOutElsePlayer(cmd.id);
            if( player != null )
            {
                player.OnBuffTakeEffect( cmd.buff );
            }
        }
        else if( UENetDef.IsNPCID(cmd.id) )
        {
            UENPC npc = UEGlobal.SeekOutNPC(cmd.id);
            if( npc != null )
            {
                npc.OnBuffTakeEffect( cmd.buff );
            }
        }
        return 0;
    }
    /// <summary>
    /// Passes the bubble flags unchanged to the host player, another player or an NPC. Matter and
    /// sub-object ids are ignored.
    /// </summary>
    public static int On_GSCmd_OBJECT_FIGHT_BUBBLE_NOTIFY( UEGSCmd gsCmd )
    {
        UEGSS2CObjectFightBubbleNotify cmd = gsCmd as UEGSS2CObjectFightBubbleNotify;
        if( cmd.id == UEGlobal.GetHostPlayerID() )
        {
            UEHostPlayer player = UEGlobal.GetHostPlayer( );
            if( player != null )
            {
                player.OnFightBubbleNotify( cmd.flags );
            }
        }
        else if( UENetDef.IsPlayerID(cmd.id) )
        {
            UEElsePlayer player = UEGlobal.SeekOutElsePlayer( cmd.id );
            if( player != null )
            {
                player.OnFightBubbleNotify( cmd.flags );
            }
        }
        else if( UENetDef.IsNPCID(cmd.id) )
        {
            UENPC npc = UEGlobal.SeekOutNPC(cmd.id);
            if( npc != null )
            {
                npc.OnFightBubbleNotify( cmd.flags );
            }
        }
        return 0;
    }
    /// <summary>
    /// Shows damage between the host and one other object. The field attackerId holds that other
    /// object whichever side attacked.
    /// </summary>
    public static int On_GSCmd_OBJECT_BE_HURT( UEGSCmd gsCmd )
    {
        UEGSS2CObjectBeHurt cmd = gsCmd as UEGSS2CObjectBeHurt;
        // id1 is the attacker and id2 the victim as passed to ShowDamageInfo. For example, with
        // self_is_attacker true and attackerId 500, the call is (hostId, 500). With it false, the
        // call is (500, hostId).
        long id1 = 0,id2=0;
        if( cmd.self_is_attacker )
        {
            id1 = UEGlobal.GetHostPlayerID();
            id2 = cmd.attackerId;
        }
        else
        {
            id1 = cmd.attackerId;
            id2 = UEGlobal.GetHostPlayerID();
            UEHostPlayer local_player = UEGlobal.GetHostPlayer();
            if( local_player != null )
            {
                // When the host is hit by a sub-object, the sub-object's owner is recorded as the
                // latest attacker. If the sub-object is not found or its ownerID is not positive,
                // nothing is recorded, but the damage is still shown.
                if( UENetDef.IsSubObjID(cmd.attackerId) )
                {
                    UESubObj subObj = UEGlobal.GetSubObj( cmd.attackerId,0 );
                    if( subObj != null && subObj.ObjInfo.ownerID > 0 )
                    {
                        local_player.SetLatestAttacker( subObj.ObjInfo.ownerID );
                    }
                }
                else
                {
                    local_player.SetLatestAttacker( cmd.attackerId );
                }
            }
        }
        // Every hurt shown by this handler uses the GP_DAMAGE_SKILL flag, whatever kind of object
        // the attacker is.
        UEObjectUtil.ShowDamageInfo( id1, id2, cmd.damage, UENetDef.GP_DAMAGE_FLAG.GP_DAMAGE_SKILL );
        return 0;
    }
    public static int On_GSCmd_OBJECT_SNEAK( UEGSCmd gsCmd )
    {
        UEGSS2CObjectSneak cmd = gsCmd as UEGSS2CObjectSneak;

        // GetObject looks up the id without classifying it first and without excluding the host,
        // so any kind of object it returns receives SetSneak.
        UEObject obj = UEGlobal.GetObject( cmd.idObject,0,false );
        if( obj != null )
	    {
            obj.SetSneak( cmd.sneak,2000 );
        }
        return 0;
    }
    /// <summary>
    /// No early return for the host id here. Player shapes are changed through GetPlayer, while
    /// NPCs go through SeekOutNPC.
    /// </summary>
    public static int On_GSCmd_OBJECT_CHANGE_SHAPE( UEGSCmd gsCmd )
    {
        UEGSS2CObjectChangeShape cmd = gsCmd as UEGSS2CObjectChangeShape;
        if( UENetDef.IsPlayerID(cmd.object_id) )
        {
            UEPlayer player = UEGlobal.GetPlayer( cmd.object_id,0,false );
            if( player != null )
            {
                player.ChangeShape( cmd.shape_tid );
            }
        }
        else if( UENetDef.IsNPCID(cmd.object_id) )
        {
            UENPC npc = UEGlobal.SeekOutNPC( cmd.object_id );
            if( npc != null )
            {
                npc.ChangeShape( cmd.shape_tid );
            }
        }
        return 0;
    }
    /// <summary>
    /// Binds each handler to the integer value of its GSCMD code. A null handler returns without
    /// registering anything, so none of these commands would then be dispatched here.
    /// </summary>
    public static void RegistGSCmdObject( UEGSCmdHandler handler )
    {
        if( handler == null )
        {
            return ;
        }


        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_LEAVE_SLICE,      new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_LEAVE_SLICE) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_LEAVE_WORLD,     new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_LEAVE_WORLD) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_MOVE,     new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_MOVE) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_DISAPPEAR,   new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_DISAPPEAR) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_START_ATTACK,   new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_START_ATTACK) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OUTOF_SIGHT_LIST,   new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OUTOF_SIGHT_LIST) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_STOP_MOVE,   new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_STOP_MOVE) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_BE_ATTACKED, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_BE_ATTACKED) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_SEAL_CHANGE, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_SEAL_CHANGE) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_UPDATE_BUFF_VISUAL, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_UPDATE_BUFF_VISUAL) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_BUFF_NOTIFY, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_BUFF_NOTIFY) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_BUFF_TAKE_EFFECT, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_BUFF_TAKE_EFFECT) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_FIGHT_BUBBLE_NOTIFY, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_FIGHT_BUBBLE_NOTIFY) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_BE_HURT, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_BE_HURT) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_SNEAK, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_SNEAK) );
        handler.RegisterCmdHandler( (int)GSCMD.GSCMD_OBJECT_CHANGE_SHAPE, new UEGSCmdHandler.GSCmdHandler(On_GSCmd_OBJECT_CHANGE_SHAPE) );
    }
}
