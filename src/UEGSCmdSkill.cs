/*
 * Routes skill-related server commands to the object they concern and reacts to cast failures and
 * newly learned skills. Perform, interrupt and skill-move messages carry a who ID, which is
 * checked against the host player's ID first, then against player IDs, then against NPC IDs. The
 * message is forwarded to the matching host, other player or NPC, and IDs matching none of these
 * are ignored. Cast errors are logged and may trigger auto-selection, end an enchant state or show
 * the QTE prompt again. RegistGSCmdSkill binds the opcodes to these handlers.
 */
using UnityEngine;
using LANRAREL;

public class UEGSCmdSkill
{
	public UEGSCmdSkill()
	{
	}
	
	/// <summary>
	/// Because the host ID is compared first, the host's own casts go to its skillHandeler even if
	/// IsPlayerID would also accept that ID.
	/// </summary>
	static public int On_GSCmd_OBJECT_PERFORM_SKILL( UEGSCmd gsCmd )
	{
        UEGSS2CObjPerformSkill cmd = gsCmd as UEGSS2CObjPerformSkill;
		long id = cmd.who;
		if(id == UEGlobal.GetHostPlayerID())
		{
			UEHostPlayer host = UEGlobal.GetHostPlayer();
			if(host != null)
                host.skillHandeler.OnCmd_ObjectPerformSkill(cmd);
		}
		else if(UENetDef.IsPlayerID(id))
		{
			UEElsePlayer elsePlayer = UEGlobal.GetElsePlayer(id);
			if(elsePlayer != null)
				elsePlayer.OnCmd_ObjectPerformSkill(cmd);
		}
		else if(UENetDef.IsNPCID(id))
		{
			UENPC npc = UEGlobal.GetNPC(id);
			if(npc != null)
				npc.OnCmd_ObjectPerformSkill(cmd);
		}
		return 0;
	}
	
	static public int On_GSCmd_INTERRUPT_SKILL( UEGSCmd gsCmd)
	{
        UEGSS2CInterruptSkill cmd = gsCmd as UEGSS2CInterruptSkill;
		long id = cmd.who;
		if(id == UEGlobal.GetHostPlayerID())
		{
			UEHostPlayer host = UEGlobal.GetHostPlayer();
            host.skillHandeler.OnCmd_InterruptSkill(cmd);
		}
		else if(UENetDef.IsPlayerID(id))
		{
			UEElsePlayer elsePlayer = UEGlobal.GetElsePlayer(id);
			if(elsePlayer != null)
				elsePlayer.OnCmd_InterruptSkill(cmd);
		}
		else if(UENetDef.IsNPCID(id))
		{
			UENPC npc = UEGlobal.GetNPC(id);
			if(npc != null)
				npc.OnCmd_InterruptSkill(cmd);
		}
        return 0;
	}

    /// <summary>
    /// Routes the same way as the perform handler, but the host is called directly through
    /// OnCmdSkillMoveNotify rather than through its skillHandeler.
    /// </summary>
    static public int On_GSCmd_SKILL_MOVE_NOTIFY(UEGSCmd gsCmd)
    {
        UEGSS2CSkillMoveNotify cmd = gsCmd as UEGSS2CSkillMoveNotify;
        long id = cmd.who;
        if (id == UEGlobal.GetHostPlayerID())
        {
            UEHostPlayer host = UEGlobal.GetHostPlayer();
            if (host != null)
                host.OnCmdSkillMoveNotify(cmd);
        }
        else if (UENetDef.IsPlayerID(id))
        {
            UEElsePlayer elsePlayer = UEGlobal.GetElsePlayer(id);
            if (elsePlayer != null)
                elsePlayer.OnCmdSkillMoveNotify(cmd);
        }
        else if (UENetDef.IsNPCID(id))
        {
            UENPC npc = UEGlobal.GetNPC(id);
            if (npc != null)
                npc.OnCmdSkillMoveNotify(cmd);
        }
        return 0;
    }

    static public int On_GSCmd_SKILL_CAST_ERROR(UEGSCmd gsCmd)
    {
        UEGSS2CSkillCastError cmd = gsCmd as UEGSS2CSkillCastError;

		// The raw reason is cast to ERROR_CAST_SKILL so that the log line shows both the number
		// and the enum name.
		ERROR_CAST_SKILL reason = (ERROR_CAST_SKILL)cmd.reason;
        BelraVex.UELogMan.LogError("Cast Skill Error: " + cmd.reason + " : " + reason, BelraVex.LoggerFile.LF_DEFAULT);

		UEHostPlayer host = UEGlobal.GetHostPlayer();
		if(host != null)
		{
			// A not-on-ground error posts MSG_HST_AUTOSELECT through the game run, but only while
			// the robot exists and is running.
			if(reason == ERROR_CAST_SKILL.REASON_NOT_ON_GROUND)
			{
				UERobot robot = UEGlobal.GetRobot();
				if(robot != null && robot.IsRunning())
				{
					UEGameRun gameRun = UEGlobal.GetGameRun();
					if(gameRun != null)
						gameRun.PostMessage(UEMsgType.MSG_HST_AUTOSELECT, 0, 0, 0, 0, 0);
				}
			}

			// An enchant state with no current cast skill (CurCastSkill 0 or less) is ended by
			// sending EVENT_INTERRUPT_SKILL to the FSM.
			if(host.FSM.GetCurStateAs_Enchant() != null && host.FSM.CurCastSkill <= 0)
			{
				host.FSM.OnEvent(EVENT_ID.EVENT_INTERRUPT_SKILL);
			}

			// The QTE prompt is shown again only when the failed skill is the one last sent from
			// the QTE.
			if (host.InQTEState && host.QTEMan.lastSendQTESkillId == cmd.idSkill)
			{
				host.QTEMan.ShowQTE();
			}
		}
		return 0;
    }
	
	static public int On_GSCmd_PLAYER_EXTRA_SKILL(UEGSCmd gsCmd)
	{
        UEGSS2CPlayerExtraSkill cmd = gsCmd as UEGSS2CPlayerExtraSkill;
        UEHostUser hostUser = UEGlobal.GetHostUser();
        if (hostUser != null)
        {
            // The skill is learned here in UserSkillMan and also in the rune manager below, each
            // only if present; the dialog refresh runs regardless.
            hostUser.UserSkillMan.OnHostLearnSkill(cmd.skill_id, cmd.skill_lvl);
        }
        //重构后为了复用旧流程，同步记录一份旧数据
        UESkillRuneMan skillMan = UEGlobal.GetSkillRuneMan();
        if (skillMan != null)
        {
            skillMan.LearnSkill(cmd.skill_id, cmd.skill_lvl);
        }
        DlgSkillActive dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
        if (dlg != null)
        {
            dlg.UpdateShow();
        }
        return 0;
	}
	
	static public void RegistGSCmdSkill( UEGSCmdHandler handler )
	{
		if(handler == null)
			return;
		handler.RegisterCmdHandler( ( int )OPCODE.OBJECT_PERFORM_SKILL, On_GSCmd_OBJECT_PERFORM_SKILL );
        handler.RegisterCmdHandler((int)OPCODE.INTERRUPT_SKILL, On_GSCmd_INTERRUPT_SKILL);
        handler.RegisterCmdHandler((int)OPCODE.SKILL_MOVE_NOTIFY, On_GSCmd_SKILL_MOVE_NOTIFY);
        handler.RegisterCmdHandler((int)OPCODE.SKILL_CAST_ERROR, On_GSCmd_SKILL_CAST_ERROR);
        
		handler.RegisterCmdHandler( ( int )OPCODE.PLAYER_EXTRA_SKILL, On_GSCmd_PLAYER_EXTRA_SKILL );
	}
}
