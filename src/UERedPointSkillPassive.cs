/*
 * Shows the passive-skill indicator on the skill dialog's passive tab when the player is not
 * level-limited and the passive skill manager reports an upgrade. The constant 20 is passed
 * unchanged to that check. Without a manager it reports true.
 */
using System.Collections.Generic;

/// <summary>
/// 被动技能
/// </summary>
public class UERedPointSkillPassive : UERedPointBase
{
    private const int OFF_LV = 20;
    public override bool CanShow()
    {
        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        // Gated on passive_skill_limit from the first red-point level row, and only when a host
        // player exists.
        if (lstRedLevel != null && lstRedLevel.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lstRedLevel[0].passive_skill_limit))
        {
            //等级不够
            return false;
        }

        if (UEGlobal.GetPassiveSkillMan() != null)
        {
            // OFF_LV is passed through unchanged; its meaning lies in CheckPassiveSkillUpGrade.
            return UEGlobal.GetPassiveSkillMan().CheckPassiveSkillUpGrade(OFF_LV);
        }
        return true;
    }

    protected override void SetRedPointBtns()
    {
        DlgSkillMain main = UEGlobal.GetUIMan().GetDialog<DlgSkillMain>();
        if (main != null)
        {
            AddBtn(main.GetPassiveSkillTab());
        }
    }
}
