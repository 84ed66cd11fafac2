/// <summary>
/// Vip礼包
/// </summary>
public class UERedPointVipGift : UERedPointBase
{

    /// <summary>
    /// Missing host player, host user or VIP info gives false. Otherwise it checks the gift flags
    /// for levels 1 through VipLevel; at VipLevel 0 the loop never runs, so the result is false.
    /// </summary>
    public override bool CanShow()
    {
        if (UEGlobal.GetHostPlayer() != null)
        {
            if (UEGlobal.GetHostUser() == null)
            {
                return false;
            }

            UEHostVip hostVIP = UEGlobal.GetHostUser().VipInfo;
            if (hostVIP == null)
            {
                return false;
            }


            //update all gift.
            for (int i = 1; i <= hostVIP.VipLevel; i++)
            {
                // Bit i of VipGiftReceived marks level i's gift as received, and bit 0 is never
                // checked. Example: VipLevel 3 with mask 6 (bits 1 and 2 set) leaves bit 3 clear,
                // so the result is true.
                if (((hostVIP.VipGiftReceived) & (1 << i)) == 0)
                {
                    return true;
                }
            }

        }

        return false;


    }

    /// <summary>
    /// Marks charge tab cell 1 and VIP scroll cell 0, each only when its dialog and view exist.
    /// </summary>
    protected override void SetRedPointBtns()
    {
        DlgChargeMain charge = UEGlobal.GetUIMan().GetDialog<DlgChargeMain>();
        if (charge != null && charge._gridViewTab != null)
        {
            AddBtn(charge._gridViewTab.GetCell(1));
        }
        DlgChargeVIP vip = UEGlobal.GetUIMan().GetDialog<DlgChargeVIP>();
        if (vip != null && vip.ScrollView != null)
        {
            AddBtn(vip.ScrollView.GetCell(0));
        }
    }

    public override DlgButton.RedPointType GetRedPointType()
    {
        // Yellow is what this point contributes to the per-button merge.
        return DlgButton.RedPointType.Yellow;
    }



}
