/*
 * Marks chosen parts of a scroll cell by passing them to NGUIMath.AddContentIgnoreMark. Individual
 * widgets and the targets of ActiveObj select changes are passed with false, and parent objects
 * are passed with true.
 */
using UnityEngine;
using BelraVex;

public class DlgScrollCell : DlgGridCell
{
    public UIWidget[] ContentIgnoreWidgets;
    public GameObject[] ContentIgnoreParent;

    public DlgScrollCell()
    {

    }
    public void InitIgnoreContents()
    {
        if (ContentIgnoreWidgets != null && ContentIgnoreWidgets.Length > 0)
        {
            for (int i = 0; i < ContentIgnoreWidgets.Length; i++)
            {
                if (ContentIgnoreWidgets[i] != null && ContentIgnoreWidgets[i].gameObject != null)
                {
                    NGUIMath.AddContentIgnoreMark(ContentIgnoreWidgets[i].gameObject, false);
                }
            }
        }
        if (ContentIgnoreParent != null && ContentIgnoreParent.Length > 0)
        {
            for (int i = 0; i < ContentIgnoreParent.Length; i++)
            {
                if (ContentIgnoreParent[i] != null && ContentIgnoreParent[i].gameObject != null)
                {
                    NGUIMath.AddContentIgnoreMark(ContentIgnoreParent[i].gameObject, true);
                }
            }
        }

        // Only select changes of type ActiveObj that have a target are marked. They get the same
        // false flag as the individual widgets.
        for (int i = 0; i < _selectChanges.Length; i++)
        {
            if (_selectChanges[i] != null && _selectChanges[i]._selectType == SelectChange.SelectType.ActiveObj && _selectChanges[i]._target != null)
            {
                NGUIMath.AddContentIgnoreMark(_selectChanges[i]._target.gameObject, false);
            }
        }
    }

}
