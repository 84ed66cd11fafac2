/*
 * Applies skill rune and branch replies from the server to the rune manager and the host player,
 * then refreshes the skill dialog or shortcuts. Learned and activated skills are written into
 * UESkillRuneMan. Activation and branch data also rebuild normal skill shortcuts through
 * UEShortcutMan. A branch switch updates the host's Branch, releases loaded effects and reloads
 * the element power dialog. RegistGSCmdSkillRune binds the four opcodes.
 */
using UnityEngine;
using LANRAREL;

public class UEGSCmdSkillRune
{
    public UEGSCmdSkillRune()
	{
	}

    static public int On_GSCmd_BATCH_LEARN_SKILL_RE(UEGSCmd gsCmd)
    {
        UEGSS2CBatchLearnSkillRe cmd = gsCmd as UEGSS2CBatchLearnSkillRe;

        UESkillRuneMan skillMan = UEGlobal.GetSkillRuneMan();
        if (skillMan != null)
        {
            // Each learn_pair is learned at its base_level. If the manager is absent nothing is
            // learned, but the dialog still refreshes.
            for (int i = 0; i < cmd.learn_pair.Length; i++)
            {
                skillMan.LearnSkill(cmd.learn_pair[i].skill_id, cmd.learn_pair[i].base_level);
            }
        }
        DlgSkillActive dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
        if (dlg != null)
        {
            dlg.UpdateShow();
        }
        return 0;
    }

    static public int On_GSCmd_ACTIVATE_RUNE_SKILL_RE(UEGSCmd gsCmd)
    {
        // The shortcut rebuilt afterwards uses index skill_type + 1; for example, skill_type 2
        // rebuilds shortcut 3.
        UEGSS2CActivateRuneSkillRe cmd = gsCmd as UEGSS2CActivateRuneSkillRe;
        UESkillRuneMan skillMan = UEGlobal.GetSkillRuneMan();
        if (skillMan != null)
        {
            skillMan.ActivateRuneSkill(cmd.skill_type, cmd.skill_id);
        }
        DlgSkillActive dlg = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
        if (dlg != null)
        {
            dlg.PlayActiveRuneTween();
            dlg.UpdateShow();
        }
        //通知服务器创建一份新的默认技能快捷方式
        UEShortcutMan.Get().CreateNormalSkillShortcut(cmd.skill_type + 1);
        return 0;
    }

    static public int On_GSCmd_SWITCH_BRANCH_RE(UEGSCmd gsCmd)
    {
        UEGSS2CSwitchBranchRe cmd = gsCmd as UEGSS2CSwitchBranchRe;
        // A nonzero ret returns 1 and leaves the branch, effects and dialog untouched.
        if (cmd.ret != 0)
        {
            return 1;
        }
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer != null)
        {
            // Branch is set before the dialog reload so that InitResData receives the new value.
            hostPlayer.Branch = cmd.branch;

            //切换属性效果重新添加，先释放原来的加载
            if (BelraVex.BelraVexRoot.EffectMan != null)
                BelraVex.BelraVexRoot.EffectMan.Release();
            //需要刷新属性属性显示
            DlgElementPowerShow dlg = UEGlobal.GetUIMan().GetDialog<DlgElementPowerShow>();
            if (dlg != null)
            {
                dlg.InitResData(hostPlayer.Profession, hostPlayer.Branch);
            }
        }
        return 0;
    }

    static public int On_GSCmd_BRANCH_DATA(UEGSCmd gsCmd)
    {
        UEGSS2CBranchData cmd = gsCmd as UEGSS2CBranchData;
        if (UEGlobal.GetSkillRuneMan() != null)
        {
            UEGlobal.GetSkillRuneMan().OnCmdBranchData(cmd);
        }
        //静默切换时，需要为每个分支都重建好客户端技能快捷键
        const int maxBranchNum = 6;
        // Rebuilds shortcuts for indices 0 through 5, whether or not the rune manager was present
        // to take the data.
        for (int i = 0; i < maxBranchNum; ++i)
        {
            UEShortcutMan.Get().CreateNormalSkillShortcut(i);
        }
        DlgSkillActive skillActiveDlg = UEGlobal.GetUIMan().GetDialog<DlgSkillActive>();
        if (skillActiveDlg != null)
        {
            skillActiveDlg.SelectCurBranch();
        }
        return 0;
    }

    static public void RegistGSCmdSkillRune(UEGSCmdHandler handler)
    {
        if (handler == null)
            return;
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.BATCH_LEARN_SKILL_RE, On_GSCmd_BATCH_LEARN_SKILL_RE);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.ACTIVATE_RUNE_SKILL_RE, On_GSCmd_ACTIVATE_RUNE_SKILL_RE);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.SWITCH_BRANCH_RE, On_GSCmd_SWITCH_BRANCH_RE);
        handler.RegisterCmdHandler((int)LANRAREL.OPCODE.BRANCH_DATA, On_GSCmd_BRANCH_DATA);
    }
}
