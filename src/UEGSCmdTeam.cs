/*
 * Updates other players' team state from the server. A PLAYER_IN_TEAM message changes a known
 * player's TeamState and head team flag. RegistGSCmdTeam binds three opcodes.
 */
using UnityEngine;
using LANRAREL;

public class UEGSCmdTeam
{
	public UEGSCmdTeam()
	{
	}
	
	static public int On_GSCmd_Player_In_Team( UEGSCmd gsCmd )
	{
        UEGSS2CPlayerInTeam cmd = gsCmd as UEGSS2CPlayerInTeam;
		UEElsePlayer player = UEGlobal.GetElsePlayer(cmd.id);
		// Nothing changes when the player is not loaded or the state is already the same;
		// otherwise the head flag update runs before the new state is stored.
		if(player != null && player.TeamState != (UEElsePlayer.ELSEPLAYER_TEAMSTATE)cmd.state)
		{
            //开机血条上的队伍标识有更新
            player.UpdateHeadTeamFlag();
			player.TeamState = (UEElsePlayer.ELSEPLAYER_TEAMSTATE)cmd.state;
		}
        return 0;
	}
	
	static public int On_GSCmd_Team_Pos( UEGSCmd gsCmd )
	{
        UEGSS2CTeammatePos cmd = gsCmd as UEGSS2CTeammatePos;
        return 0;
	}

    static public int On_GSCmd_Team_Member_PickUp(UEGSCmd gsCmd)
    {
        UEGSS2CTeamMemberPickup cmd = gsCmd as UEGSS2CTeamMemberPickup;
        return 0;
    }

	static public void RegistGSCmdTeam( UEGSCmdHandler handler )
	{
        if(handler == null)
			return;
		handler.RegisterCmdHandler( ( int )OPCODE.PLAYER_IN_TEAM, On_GSCmd_Player_In_Team );
		handler.RegisterCmdHandler( ( int )OPCODE.TEAM_POS, On_GSCmd_Team_Pos );
        handler.RegisterCmdHandler((int)OPCODE.TEAM_MEMBER_PICKUP, On_GSCmd_Team_Member_PickUp);
	}
}
