/*
 * Wraps a single-line name label, with optional sprites on either side, as the Name entry of a
 * UEHeadDlgMan. It forwards text, sprite and colour changes to that label and reports a fixed
 * height for stacking.
 */
using UnityEngine;

public class UEHeadDlgName : UEHeadDlgBase
{
    DlgNameSpLabel dlgNamelabel;

    public UEHeadDlgName(UEHeadDlgMan lableMan)
        :base(lableMan)
    {
        dlgNamelabel = lableMan.CreateDlgNameSpLabel();

        mDlgObj = dlgNamelabel.gameObject;

        // Kept to one line to match the fixed height that GetHeight reports to UpdatePos.
        dlgNamelabel._nameLabel.maxLineCount = 1;

        dlgNamelabel._nameLabel.multiLine = false;
    }

    public void SetText(string str)
    {
        if (dlgNamelabel == null)
        {
            return;
        }

        dlgNamelabel.SetName(str);
    }

    public UISprite AddHeadSP(string spName, bool isLeft = true, UIAtlas atlas = null)
    {
        if (dlgNamelabel == null)
        {
            return null;
        }

        // isLeft picks which side of the name the sprite joins.
        if (isLeft)
        {
            return dlgNamelabel.AddLeftSp(spName, atlas);
        }
        else
        {
            return dlgNamelabel.AddRightSp(spName, atlas);
        }
    }

    public void DeleteHeadSp(UISprite sp)
    {
        if (dlgNamelabel == null)
        {
            return;
        }

        dlgNamelabel.RemoveSp(sp);
    }

    public override float GetHeight()
    {
        return 20;
    }

    public override void SetColor(Color color)
    {
        // The colour is written only when it differs from the current one.
        if (dlgNamelabel._nameLabel != null && dlgNamelabel._nameLabel.color != color)
        {
            dlgNamelabel._nameLabel.color = color;
        }
    }

    public override void clear()
    {
        base.clear();
        dlgNamelabel.Clear();
    }
	
}
