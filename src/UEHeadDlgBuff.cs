/*
 * A dialog entry whose object is a buff cell made by the manager's CreateBuffCell and set up with
 * Init. It reports a fixed height of 46, and clear empties the cell's info.
 */
using UnityEngine;

public class UEHeadDlgBuff : UEHeadDlgBase {

    public DlgBuffCell CuffCell;

    public UEHeadDlgBuff(UEHeadDlgMan lableMan) : base(lableMan) {
        CuffCell = lableMan.CreateBuffCell();
        mDlgObj = CuffCell.gameObject;

        CuffCell.Init();
    }

    public override float GetHeight() {
        return 46;
    }

    public override void clear() {
        base.clear();
        CuffCell.SetInfo(null);
    }
}
