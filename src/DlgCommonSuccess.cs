/*
 * Shows a timed success message in two labels and closes itself after closeTime seconds. Before
 * the text is set, the panel closes itself if any dialog named in ExceptDialogs is visible.
 */
using UnityEngine;

class DlgCommonSuccess : DlgPanel
{
    public UILabel label;
    public UILabel label_bg;
    public float closeTime;

    private float mPlayTime;

    public string[] ExceptDialogs;

    public void CloseDlgs()
    {
        if (ExceptDialogs != null && ExceptDialogs.Length > 0) {
            for (int i = 0; i < ExceptDialogs.Length; i++) {
                if (string.IsNullOrEmpty(ExceptDialogs[i])) {
                    continue;
                }
                // Dialogs are looked up by name; empty names are skipped, and the first visible
                // match closes this panel.
                DlgPanel dlg = UEGlobal.GetUIMan().GetDialog(ExceptDialogs[i]);
                if (dlg != null && dlg.IsShow()) {
                    Close();
                    return;
                }
            }
        }
    }

    public void ShowMessage(string mess)
    {
        CloseDlgs();
        label.text = mess;
        label_bg.text = mess;
        // Restarting the timer gives each new message the full closeTime.
        mPlayTime = 0;
        UEUITools.PlayTween(this.gameObject, -2, true, false);
    }

    protected override void Tick()
    {
        base.Tick();
        mPlayTime += Time.deltaTime;
        if (mPlayTime >= closeTime) {
            mPlayTime = 0;
            UEGlobal.GetUIMan().CloseDialog<DlgCommonSuccess>();
        }
    }
}
