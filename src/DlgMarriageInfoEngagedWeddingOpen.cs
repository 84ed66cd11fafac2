/*
 * Panel with two navigation buttons. Begin asks the marriage data for a map id and position
 * through GetMarryStarPos and sends the host player there with NavToPos. Pre switches the parent
 * engaged dialog back to its send-invite tab. OnShow calls RefreshUI, which returns early when the
 * host player or marriage data is missing.
 */
using UnityEngine;

public class DlgMarriageInfoEngagedWeddingOpen : DlgPanel
{
    public DlgButton BeginBtn;

    public DlgButton PreBtn;

    public override void OnInit()
    {
        base.OnInit();

        if (BeginBtn != null)
        {
            BeginBtn.SetOnClickCallback(OnBeginClick);
        }

        if (PreBtn != null)
        {
            PreBtn.SetOnClickCallback(OnPreClick);
        }

    }

    public override void OnShow()
    {
        base.OnShow();
        RefreshUI();
    }

    public void RefreshUI()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEHostMarry marry = UEGlobal.GetHostMerry();
        if (marry == null || host == null)
        {
            return;
        }

        if (host.MarriageState == UEPlayerDef.MARRIAGE_STATE.REMOVE_ENGAGED)
        {
            bool isSender = false;
            if (marry.CoupleInfo != null && marry.CoupleInfo.remove_eng_sponser == host.CID)
            {
                isSender = true;
            }
            else
            {
                isSender = false;
            }
        }


    }
    void OnBeginClick()
    {
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEHostMarry marry = UEGlobal.GetHostMerry();
        if (host != null && marry != null)
        {
            int mapId = 0;
            Vector3 pos;
            // GetMarryStarPos fills mapId and pos by reference; if it leaves them untouched,
            // navigation targets map 0 at the origin.
            pos = new Vector3();
            marry.GetMarryStarPos(ref mapId, ref pos);
            host.NavToPos(pos, mapId);
        }
    }

    void OnPreClick()
    {
        DlgMarriageInfoEngagedMain mainDlg = UEGlobal.GetUIMan().GetDialog<DlgMarriageInfoEngagedMain>();
        if (mainDlg != null)
        {
            mainDlg.TabSelect(DlgMarriageInfoEngagedMain.ENGAGED_MAIN_CHILD.EngagedSendInvite);
        }
    }
}
