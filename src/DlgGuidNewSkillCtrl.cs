/*
 * Panel that puts the host player into prepare-fighting on init, then shows the skill preview and
 * new-skill child dialogs.
 */
using UnityEngine;

public class DlgGuidNewSkillCtrl : DlgPanel
{
    #region DLG_BASE
    public override void OnInit()
    {
        base.OnInit();

        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player != null)
        {
            player.EnterPrepareFighting();
        }

        this.GetDialog<DlgSkillPreview>().Show();

        this.GetDialog<DlgGuidNewSkill>().Show();
    }
    #endregion
}
