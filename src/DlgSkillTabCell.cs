/*
 * Tab cell for one skill branch. Init stores the branch and labels it from a string key built from
 * the host's profession and branch name.
 */
using UnityEngine;

public class DlgSkillTabCell : DlgTabCell {
    public int _branch;
    public GameObject _nameAndBg;

    public void Init(int branch)
    {
        _branch = branch;
        string BranchName = UEPlayerUtil.GetProfChar(UEGlobal.GetHostPlayer().Profession) + "_" + UEPlayerUtil.GetRealBranchName(UEGlobal.GetHostPlayer().Profession, branch);
        _name.text = UEGlobal.GetString(BranchName);
    }
}
