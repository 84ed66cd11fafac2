/*
 * Shows either a list of property strings or a list of skill strings in one of two scroll views,
 * and hides the other view. Each Show call stores its list for the matching cell callback, which
 * writes the string at the cell's index and skips indexes out of range. With a null list, the
 * chosen view is still shown but not re-initialised.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgEquipHoverPropPreview : DlgPanel
{
    public DlgScrollView PropView;
    public DlgScrollView SkillView;

    private List<string> mProps;
    private List<string> mSkills;

    public DlgEquipHoverPropPreview()
    { }

    public void ShowProps(List<string> props)
    {
        mProps = props;
        if (SkillView != null)
            SkillView.Show(false);
        if (PropView != null)
            PropView.Show(true);
        if (PropView != null && props != null)
        {
            PropView.Init(props.Count, OnCreatePropCell);
            PropView.UpdateView();
        }
    }

    private void OnCreatePropCell(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetCellComponent<UILabel>(0);
        if (label != null && mProps != null && index >= 0 && index < mProps.Count)
        {
            label.text = mProps[index];
        }
    }

    public void ShowSkills(List<string> skills)
    {
        if (SkillView != null)
            SkillView.Show(true);
        if (PropView != null)
            PropView.Show(false);

        mSkills = skills;
        if (SkillView != null && skills != null)
        {
            SkillView.Init(skills.Count, OnCreateSkillCell);
            SkillView.UpdateView();
        }
    }

    private void OnCreateSkillCell(DlgGridCell cell, int index)
    {
        UILabel label = cell.GetCellComponent<UILabel>(0);
        if (label != null && mSkills != null && index >= 0 && index < mSkills.Count)
        {
            label.text = mSkills[index];
        }
    }
}
