/*
 * Toggles the global FastMode system setting from a single animated button. On show, the button's
 * tween is reset to match the current setting. Each click resets the tween, plays it in the
 * opposite direction, flips the flag and then applies the system settings.
 */
using UnityEngine;

public class DlgMemoryDeficiency : Dlg3DPanel {

    public DlgButton ModeBtn;
    public int animGroup = 4;

	public override void OnInit()
	{
		base.OnInit() ;

        if(ModeBtn != null)
        {
            ModeBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(ModeClickHandler));
        }
	}

    public override void OnShow()
    {
        base.OnShow();

        if(ModeBtn != null)
        {
            // The reset argument is the inverse of FastMode, the same pairing ModeClickHandler
            // uses, so the button pose matches the stored setting.
            UEUITools.ResetTween(ModeBtn.gameObject, animGroup, !UEGlobal.GetConfig().SysSet.FastMode);
        }
    }

    private void ModeClickHandler()
    {
        if (UEGlobal.GetConfig().SysSet.FastMode)
        {
            UEUITools.ResetTween(ModeBtn.gameObject, animGroup, true);
            UEUITools.PlayTween(ModeBtn.gameObject, animGroup, false);

            UEGlobal.GetConfig().SysSet.FastMode = false;
        }
        else
        {
            UEUITools.ResetTween(ModeBtn.gameObject, animGroup, false);
            UEUITools.PlayTween(ModeBtn.gameObject, animGroup, true);

            UEGlobal.GetConfig().SysSet.FastMode = true;
        }

        // Called after the flag is flipped, so the new mode takes effect immediately rather than
        // just being stored.
        UEGlobal.GetConfig().ApplySystemSetting(true);
    }
}
