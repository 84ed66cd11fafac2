/*
 * Shows one main achievement category as a foldable scroll cell. Init stores the category data and
 * the click callback, then fills the icon, name and progress, and lights a red point when any
 * achievement in any subcategory has a claimable award. CreateSubCategories builds the nested grid
 * of subcategory cells the first time it is called; once a subcategory has been picked, it
 * reselects that one instead. A grid selection records curIndex and passes the category data and
 * the picked index to the callback.
 */
using UnityEngine;

/// <summary>
/// 成就系统的大分类cell
/// </summary>
public class DlgAchievementCell : DlgFoldingScrollCell
{
    public UILabel _mainCategoryName;
    public UISprite _mainCategoryBg;

    public UISprite _categoryIcon;
    public UILabel _progressLabel;

    public DlgGridView _subCategoryGridView;

    /// <summary>
    /// Receives the owning category data and the picked subcategory index, and is cleared on
    /// destroy.
    /// </summary>
    System.Action<DlgAdventureAchieve.InnerData, int> _clickSubCategoryCallBack;

    public DlgAdventureAchieve.InnerData _data;

    bool isSubCategoryReady;
    /// <summary>
    /// -1 means no subcategory has been selected yet. CreateSubCategories uses it to choose between
    /// building the grid and reselecting.
    /// </summary>
    int curIndex = -1;

    public void Init(int index, DlgAdventureAchieve.InnerData data, System.Action<DlgAdventureAchieve.InnerData, int> clickSubCategoryCallBack)
    {
        this._data = data;
        this._clickSubCategoryCallBack = clickSubCategoryCallBack;
        this.Index = index;
        this.RefreshData();
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    void RefreshData()
    {
        if (_data == null || _data._mainCategoryData == null) return;
        if (_categoryIcon != null)
        {
            _categoryIcon.spriteName = _data._mainCategoryData.typeIcon;
        }
        if (_mainCategoryName != null)
        {
            _mainCategoryName.text = _data._mainCategoryData.name;
        }
        // A category with zero or one subcategory turns folding off, so it never expands into a
        // nested list.
        if ( _data._mainCategoryData.subCategoryList.Count <= 1 )
        {
            this._enableFolding = false;
        }
        if (_progressLabel != null)
        {
            // Category id 0 shows no progress text; every other category shows finished over
            // total, such as 3 of 10.
            if (_data._mainCategoryData.id == 0)
            {
                _progressLabel.text = "";
            }
            else
            {
                _progressLabel.text = UIUtility.GetProgressText(_data.categoryFinishedAchievementCount, _data.categoryAchievementMaxCount);
            }
        }

        bool hasRedPoint = false;
        UEHostTask task = UEGlobal.GetHostTaskMan();
        // Without a task manager no award check runs and the red point stays off. The scan does
        // not stop at the first hit, so every achievement of every subcategory is checked.
        if (task != null)
            for (int i = 0; i < _data._mainCategoryData.subCategoryList.Count; i++)
            {
                DlgAdventureAchieve.SubCategory subCategory = _data._mainCategoryData.subCategoryList[i];
                for (int j = 0; j < subCategory.achievementList.Count; j++)
                {
                    if (task.CanGetTaskAward(subCategory.achievementList[j]))
                    {
                        hasRedPoint = true;
                    }
                }
            }

        this.ShowRedPoint(hasRedPoint, DlgButton.RedPointType.Yellow);
    }

    /// <summary>
    /// 创建副分类容器中得cell
    /// </summary>
    void OnCreateScrollCell(DlgGridCell cell, int index)
    {
        if (_data == null || _data._mainCategoryData == null || _data._mainCategoryData.subCategoryList == null)
        {
            return;
        }
        DlgAchievementGridCell subCategoryCell = cell.GetComponent<DlgAchievementGridCell>();
        // The index bound skips cells the grid asks for beyond the number of subcategories.
        if (subCategoryCell != null && index < _data._mainCategoryData.subCategoryList.Count)
        {
            
            subCategoryCell.Init(index, _data._mainCategoryData.subCategoryList[index]);
        }
    }

    public void CreateSubCategories()
    {
        if (_data == null || _data._mainCategoryData == null || _data._mainCategoryData.subCategoryList == null)
        {
            return;
        }
        if (curIndex < 0)
        {
            int iMax = _data._mainCategoryData.subCategoryList.Count;
            // One or zero subcategories give the grid zero cells, which matches folding being
            // turned off in RefreshData. For example, 1 subcategory gives 0 cells and 3 give 3
            // cells.
            if (iMax <= 1)
            {
                iMax = 0;
            }
            if (_subCategoryGridView != null)
            {
                
                _subCategoryGridView.Init(iMax, OnCreateScrollCell, OnSelectScrollCell);
                _subCategoryGridView.UpdateView(0);
            }
        }
        else
        {
            if (_subCategoryGridView != null)
            {
                // curIndex is set only in OnSelectScrollCell, so this branch runs only after a
                // subcategory has been picked, and it selects that cell again.
                _subCategoryGridView.SelectCell(curIndex, true);
            }
        }
    }


    void OnSelectScrollCell(DlgGridCell cell, int index)
    {
        // The index is stored before the null checks, so a later reselection works even when there
        // is no callback or no data.
        this.curIndex = index;
        if (_clickSubCategoryCallBack == null || _data == null)
            return;
        
        _clickSubCategoryCallBack(_data, index);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Drops the callback so the destroyed cell no longer holds its owner's handler.
        _clickSubCategoryCallBack = null;
    }
}
