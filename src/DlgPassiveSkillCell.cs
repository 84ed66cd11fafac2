/*
 * Fills a tab cell with a passive skill's icon, greyed out when the skill is locked, and a red dot
 * when the skill can be unlocked or upgraded. Clicks reach the base cell only when the skill id is
 * positive.
 */
using UnityEngine;


public class DlgPassiveSkillCell : DlgTabCell
{
    public UISprite _skillIcon;
    public UESkillPassive SkillData;

    public void Init(UESkillPassive skill)
    {
        if (skill == null)
        {
            return;
        }

        SkillData = skill;
        UEPassiveSkillMan man = UEGlobal.GetPassiveSkillMan();
        // Without the passive skill manager the cell shows no red dot and hides its icon, although
        // SkillData has already been stored.
        if (man == null)
        {
            DisableAll();
            if (_skillIcon != null)
            {
                _skillIcon.gameObject.SetActive(false);
            }
            return;
        }
        if (_skillIcon == null)
        {
            _skillIcon = UEMonoTools.GetComponentInChildrenByName<UISprite>(gameObject, "Icon", false, false);
        }

        if (_skillIcon != null)
        {
            _skillIcon.spriteName = UESkill.GetIconName((uint)SkillData.GetSkillID());
            _skillIcon.SetGray((SkillData.IsLocked()));
        }

        ShowRedPoint(SkillData.CanUnlockOrUpgrade(), DlgButton.RedPointType.Red);
    }

    private void DisableAll()
    {
        ShowRedPoint(false, DlgButton.RedPointType.Red);
    }
    public override void OnClickCell()
    {
        if (SkillData != null)
        {
            if(SkillData.GetSkillID()>0)
            {
                base.OnClickCell();
            }
            else
            {
                UEGlobal.ShowNotify("no rune", DlgTipMan.MessageType.ERROR, false);
            }         
        }
    }
}
