/*
 * Shows the skill blood indicator on the skill dialog's blood tab when the player is not
 * level-limited and the blood manager reports something can be unlocked or upgraded. With no blood
 * manager it reports true.
 */
using System.Collections.Generic;

/// <summary>
/// 技能-洗练
/// </summary>
public class UERedPointSkillBlood : UERedPointBase
{
    public override bool CanShow()
    {

        List<UIDataRedPointLevel> lstRedLevel = UIDataUtil.GetLstRedPointLevel();
        // Shares the skill_limit column with the rune point, so one limit silences both.
        if (lstRedLevel != null && lstRedLevel.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(lstRedLevel[0].skill_limit))
        {
            //等级不够
            return false;
        }


        if (UEGlobal.GetSkillBloodMan() != null)
        {
            // The manager's CanUnlockOrUpgrade decides the result after the gate.
            return UEGlobal.GetSkillBloodMan().CanUnlockOrUpgrade();
        }
        return true;
    }

    protected override void SetRedPointBtns()
    {
        DlgSkillMain main = UEGlobal.GetUIMan().GetDialog<DlgSkillMain>();
        if (main != null)
        {
            AddBtn(main.GetBloodSkillTab());
        }
    }
}
