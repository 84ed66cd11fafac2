/*
 * Drives role creation with a grid of five profession cells and a tab view whose index is the
 * gender. Each cell's profession is its grid index plus one. Selecting a profession or a gender
 * updates the cell, the name and description labels, the visible gender tabs and the login demo
 * preview. The create button sends the selected gender and profession through UEC2SDlv.CreateRole.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgCreateRole : DlgPanel
{
    public DlgButton _createRoleBtn;
    public DlgGridView _gridView;
    public DlgSimpleTabView _tabView;
    public UILabel _roleDesc;
    public UILabel _roleName;

    public override void OnInit()
    {
        base.OnInit();
        _createRoleBtn.SetOnClickCallback(OnCreateBtnClick);
        _gridView.Init(5, OnCreateCellCallback, OnSelectScrollCell);
        _gridView.NotSelectIfIndexSame = true;
        _gridView.UpdateView();
        _tabView.Init(OnSelectTabCell);
        _tabView.UpdateView();
    }

    public void OnCreateCellCallback(DlgGridCell cell, int index)
    {
        DlgCreateRoleCell roleCell = cell as DlgCreateRoleCell;
        if (roleCell != null)
        {
            // Grid index 0 is profession 1; index 2, for example, is profession 3.
            int prof = index + 1;
            //先不管profGender表示
            //profGender = 0 ->> 男性
            //profGender = 1 ->> 女性
            //profGender = -1 ->> 未开放
            int profGender = -1;
            //如果男性开放则男性，否则女性
            if (UEPlayerUtil.GetProfGenderOpenState(prof, 0) == ProfGenderOpenState.OPEN)
            {
                profGender = 0;
            }
            else if (UEPlayerUtil.GetProfGenderOpenState(prof, 1) == ProfGenderOpenState.OPEN)
            {
                profGender = 1;
            }

            //没开的是男还是女，初始化为男，标签不可选中。
            roleCell.SetEnable(profGender >= 0);
            // A profession with no open gender is still created but is hidden unless the
            // coming-profession display switch is on.
            if (profGender < 0 && !UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_DISP_COMMING_PROF)) {
                roleCell.Hide();
            }
            // A gender of -1 lets the cell choose its own default gender.
            roleCell.SetProf(prof, profGender);
        }
    }

    public void OnSelectScrollCell(DlgGridCell cell, int index)
    {
        DlgCreateRoleCell roleCell = cell as DlgCreateRoleCell;
        if (roleCell != null)
        {
            // If the selected gender tab is not open for this profession, the tab view switches to
            // the other tab and the demo is not shown.
            if (UEPlayerUtil.GetProfGenderOpenState(roleCell.Prof, _tabView.CurSelectlIndex) != ProfGenderOpenState.OPEN)
            {
                _tabView.SelectCell(_tabView.CurSelectlIndex == 0 ? 1 : 0);
            }
            else
            {
                roleCell.SetProf(roleCell.Prof, _tabView.CurSelectlIndex);

                UELogin.Get().WatchCreateDemo(roleCell.Prof, _tabView.CurSelectlIndex);
            }

            //设置中心文字
            if (_roleName != null)
            {
                _roleName.text = roleCell._profName.text;
            }
            if (_roleDesc != null)
            {
                _roleDesc.text = UEGlobal.GetString(UEPlayerUtil.GetProfChar(roleCell.Prof) + "_DESC");
            }

            // Only genders that are open for this profession keep their tab visible.
            for (int i = 0; i < _tabView.GetCellCount(); ++i)
            {
                if (_tabView.GetCell(i) != null)
                {
                    if (UEPlayerUtil.GetProfGenderOpenState(roleCell.Prof, i) != ProfGenderOpenState.OPEN)
                    {
                        _tabView.GetCell(i).Hide();
                    }
                    else
                    {
                        _tabView.GetCell(i).Show();
                    }
                }
            }
        }
    }

    public void OnSelectTabCell(DlgGridCell cell, int index)
    {
        DlgCreateRoleCell roleCell = _gridView.GetSelectedCell() as DlgCreateRoleCell;
        if (roleCell != null)
        {
            roleCell.SetProf(roleCell.Prof, index);

            UELogin.Get().WatchCreateDemo(roleCell.Prof, index);
        }
    }

    public void OnCreateBtnClick()
    {
        // The tab index is sent as the gender and the grid index plus one as the profession,
        // matching how the cells were numbered.
        UEC2SDlv.CreateRole(new CreateRoleInfo() { gender = (byte)_tabView.CurSelectlIndex, prof = (byte)(_gridView.CurSelectlIndex + 1) });
    }

    protected override void BackButtonOnClick()
    {
        Close();
        // Going back leaves role creation and returns to the login window.
        UELogin.Get().SetLoginState(UELogin.LoginState.LOGIN);
    }

}
