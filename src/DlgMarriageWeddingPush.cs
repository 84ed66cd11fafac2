/*
 * Pressing the button sends a marriage request to the host's partner, once CanDoMarryOp and
 * CanMarry pass, and then shows the MARRY_SEND notice. The partner is the wife when the host ID
 * equals the husband field, or the husband when it equals the wife field.
 */
using UnityEngine;

public class DlgMarriageWeddingPush : DlgPanel
{
    public DlgButton OpenButton;

    public override void OnInit()
    {
        base.OnInit();

        if (OpenButton != null)
        {
            OpenButton.SetOnClickCallback(OnOpenClick);
        }

    }

    void OnOpenClick()
    {
        UEHostMarry hostMarry = UEGlobal.GetHostMerry();
        if (hostMarry != null && !hostMarry.CanDoMarryOp())
        {
            return;
        }
        if (hostMarry != null && hostMarry.CoupleInfo != null)
        {
            if (!hostMarry.CanMarry())
            {
                return;
            }
            long hostId = UEGlobal.GetHostPlayerID();
            long otherId = 0;
            if (hostId == hostMarry.CoupleInfo.husband)
            {
                otherId = hostMarry.CoupleInfo.wife;
            }
            if (hostId == hostMarry.CoupleInfo.wife)
            {
                otherId = hostMarry.CoupleInfo.husband;
            }
            // If the host ID matches neither field, otherId stays 0 and nothing is sent.
            if (otherId != 0)
            {
                UEC2SCmd.GetMarry(otherId);
                UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_SEND"), DlgTipMan.MessageType.ERROR);
            }
        }
    }
}
