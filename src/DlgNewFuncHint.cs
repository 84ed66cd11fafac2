/*
 * A panel that holds a settable new-function id on top of base panel behavior.
 */
using UnityEngine;

public class DlgNewFuncHint : DlgPanel {

    public int mNewFuncId { get; set; }

    public override void OnShow() {
        base.OnShow();
        HelpInfo info = UEGlobal.GetHelpMan() != null ? UEGlobal.GetHelpMan().GetCurHelpInfo() : null;
    }
}
