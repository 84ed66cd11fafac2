/*
 * Child dialog that introduces the current guide skill. OnShow builds the skill from the help hint
 * manager's guide id, fills in its name, description, type, icon and position sprite, and plays a
 * preview. OnHide resets the guide skill to -1. The two buttons close the dialog, either together
 * with DlgGuidNewSkillCtrl or by opening the skill panel.
 */
using UnityEngine;
using BelraVex;

public class DlgGuidNewSkill : DlgChild
{
    public UISprite _skillSp;
    public UILabel _skillName;
    public UILabel _skillDesc;
    public GameObject _main;
    public UILabel _skillType;
    public UISprite _skillPosSp;
    public DlgButton _comfirmBtn;
    public DlgButton _checkBtn;

    public DlgSkillPreview _preview;

    public override void OnInit()
    {
        base.OnInit();
        if (_comfirmBtn != null)
        {
            _comfirmBtn.SetOnClickCallback(ComfirmClickHandler);
        }

        if (_checkBtn != null)
        {
            _checkBtn.SetOnClickCallback(CheckClickHandler);
        }
    }

    public override void OnShow()
    {
        base.OnShow();

        if (UEGlobal.GetHelpHintMan() == null)
        {
            return;
        }

        UESkill skill = UESkill.CreateSkill(UEGlobal.GetHelpHintMan().GetGuideSkill());
        if (skill == null)
        {
            return;
        }

        string desc = string.Empty;
        string order = string.Empty;
        string skillName = string.Empty;
        string skillType = string.Empty;
        string mAction = string.Empty;
        string pos = string.Empty;

        // GetDesc fills all six strings. pos picks the position sprite and, when there is no
        // action name, the preview slot.
        skill.GetDesc(out desc, out order, out skillName, out skillType, out mAction, out pos);

        _skillName.text = skillName;
        _skillDesc.text = desc;
        _skillType.text = skillType;
        _skillSp.spriteName = skill.GetIconName();
        // Values "0" to "4" map to the five position sprites; any other value leaves the previous
        // sprite name in place.
        switch (pos)
        {
            case "0":
                _skillPosSp.spriteName = "skill_skillposition1_ico";
                break;
            case "1":
                _skillPosSp.spriteName = "skill_skillposition2_ico";
                break;
            case "2":
                _skillPosSp.spriteName = "skill_skillposition3_ico";
                break;
            case "3":
                _skillPosSp.spriteName = "skill_skillposition4_ico";
                break;
            case "4":
                _skillPosSp.spriteName = "skill_skillposition5_ico";
                break;
            default:
                break;
        }

        if (!string.IsNullOrEmpty(mAction))
        {
            _preview.PlayActionName(mAction);
        }
        else
        {
            UEHostPlayer hPlayer = UEGlobal.GetHostPlayer();
            if (hPlayer != null)
            {
                // pos must parse as an integer here; int.Parse throws a FormatException otherwise.
                _preview.PlaySkillPreview(hPlayer.Branch, int.Parse(pos), 0);
            }
        }
    }

    public override void OnHide()
    {
        base.OnHide();

        if (UEGlobal.GetHelpHintMan() != null)
        {
            UEGlobal.GetHelpHintMan().SetGuideSkill(-1);
        }
    }

    /// <summary>
    /// 确定按钮回调
    /// </summary>
    void ComfirmClickHandler()
    {
        Close();
        // Also closes the parent control panel, so both dialogs go away together.
        UEGlobal.GetUIMan().GetDialog<DlgGuidNewSkillCtrl>().Close();
    }

    /// <summary>
    /// 查看技能面板回调
    /// </summary>
    void CheckClickHandler()
    {
        Close();
        UEGlobal.GetUIMan().OpenDialog<DlgSkillMain>();
    }
}
