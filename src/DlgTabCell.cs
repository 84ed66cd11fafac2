/*
 * Grid cell for a tab that writes its name to an optional label.
 */
using BelraVex;
using UnityEngine;

public class DlgTabCell : DlgGridCell
{
    public UILabel _name;
    public DlgTabCell()
    {

    }
    public void Init(string name)
    {
        if (_name != null)
            _name.text = name;
    }
}
