/*
 * A small notice whose button opens the fight-power tip. The notice closes itself once its counter
 * passes CLOSE_TIME. While the server is central, the button refuses and shows an error.
 */
using UnityEngine;
using System.Text;

class DlgFightPointNotice : DlgPanel
{
    public DlgButton smallButton;

    private const uint FRESH_DELTA_TIME = 1000;
    /// <summary>
    /// Measured in milliseconds of accumulated frame time.
    /// </summary>
    private const uint CLOSE_TIME = 60000;
    private UECounter mCntFreshInfo;
    public override void OnInit()
    {
        base.OnInit();
        if (smallButton != null)
        {
            smallButton.SetOnClickCallback(ShowFightHelpDetail);
        }
        mCntFreshInfo = new UECounter();
        mCntFreshInfo.period = FRESH_DELTA_TIME;
        mCntFreshInfo.Reset(false);
    }

    public void ShowFightHelpDetail()
    {
        if (UEGlobal.IsServerCentral())
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ARENA_FORBID"),DlgTipMan.MessageType.ERROR);
            return;
        }
        DlgFightPointTip dlg = UEGlobal.GetUIMan().OpenDialog<DlgFightPointTip>(false);
        // The notice closes itself after opening the tip.
        Close();
    }

    protected override void Tick() 
    {
        base.Tick();
        if (mCntFreshInfo != null)
        {
            // Frame time is added in milliseconds. Once the total exceeds 60000 the panel closes
            // and the counter is reset.
            int deltaTime = (int)(Time.deltaTime * 1000);
            mCntFreshInfo.IncCounter((uint)deltaTime);
            if (mCntFreshInfo.counter > CLOSE_TIME)
            {
                Close();
                mCntFreshInfo.Reset(false);
            }
        }
    }

}
