/*
 * Shows the rune indicator when the player is not level-limited and the rune manager reports an
 * unlockable or upgradable rune. It marks the main-menu skill button and the active skill tab.
 * Without a rune manager it reports true.
 */
using System.Collections.Generic;

/// <summary>
/// 符文,主界面技能，符文红点
/// </summary>
public class UERedPointSkillRune : UERedPointBase
{

    public override bool CanShow()
    {
        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        // Uses the same skill_limit column as the blood point, so both switch off together.
        if (lstRedLevel != null && lstRedLevel.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lstRedLevel[0].skill_limit))
        {
            //等级不够
            return false;
        }



        if (UEGlobal.GetSkillRuneMan() != null)
        {
            return UEGlobal.GetSkillRuneMan().CanUnlockOrUpgradeRune();
        }
        return true;


    }

    /// <summary>
    /// Each button is added only while its dialog exists.
    /// </summary>
    protected override void SetRedPointBtns()
    {
        DlgMainMenu menu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
        if (menu != null)
        {
            AddBtn(menu._skillButton);
        }

        DlgSkillMain skill = UEGlobal.GetUIMan().GetDialog<DlgSkillMain>();
        if (skill != null)
        {
            AddBtn(skill.GetActiveSkillTab());
        }

    }

}
