/*
 * Chooses between a normal and a boss target panel for the host's selection and forwards each
 * update to the chosen one. An NPC counts as a boss when its MonDataConf.name_panel equals 5. The
 * other panel is hidden, mCurTarget records the active panel for GetCurTarget, and DlgMain's
 * change-view button is hidden only while the boss panel is used.
 */
using UnityEngine;

public class DlgTargetMain : DlgPanel
{
    public DlgTarget NormalTarget;
    public DlgTarget BossTarget;
    public DlgElsePlayerBuff ElseBuff;
    private DlgTarget mCurTarget;
    override public void OnInit()
    {
        base.OnInit();
        if (NormalTarget != null)
        {
            NormalTarget.Hide();
        }

        if (BossTarget != null)
        {
            BossTarget.Hide();
        }
    }

    public DlgTarget GetCurTarget()
    {
        return mCurTarget;
    }

    public void TargetUpdate()
    {
        if (UEGlobal.GetHostPlayer() == null)
        {
            return;
        }
        DlgMain main = UEGlobal.GetUIMan().GetDialog<DlgMain>();
        bool isBoss = false;
        long playerId = UEGlobal.GetHostPlayer().GetSelTarget();
        if (playerId == 0)
        {
            // With nothing selected, each shown panel still gets TargetUpdate so its own
            // zero-selection path hides it and closes the target menu; then mCurTarget is cleared
            // and the other-player buff display is emptied.
            if (BossTarget != null && BossTarget.IsShow())
            {
                BossTarget.TargetUpdate();
            }
            if (NormalTarget != null && NormalTarget.IsShow())
            {
                NormalTarget.TargetUpdate();
            }
            mCurTarget = null;
            if (ElseBuff != null)
            {
                ElseBuff.SetBuffInfo(null);
            }

            if (main != null)
            {
                main.ShowChangeViewBtn(true);
            }
            return;
        }
        if (UENetDef.IsNPCID(playerId))
        {
            UENPC npc = UEGlobal.GetNPC(playerId);
            if (npc != null)
            {
                // A missing NPC or missing MonDataConf falls through to the normal panel.
                if (npc.MonDataConf != null && npc.MonDataConf.name_panel == 5)
                {
                    isBoss = true;
                }
            }
        }

        if (isBoss)
        {
            if (NormalTarget != null && NormalTarget.IsShow())
                NormalTarget.Hide();

            mCurTarget = BossTarget;
            BossTarget.TargetUpdate();
            if (main != null)
            {
                main.ShowChangeViewBtn(false);
            }
        }
        else
        {
            if (BossTarget != null && BossTarget.IsShow())
                BossTarget.Hide();

            mCurTarget = NormalTarget;
            NormalTarget.TargetUpdate();
            if (main != null)
            {
                main.ShowChangeViewBtn(true);
            }
        }
    }
}
