/*
 * Award cell that shows a batch award's per-profession list in a grid, one grid cell per entry,
 * filled through the base class's InitAwardCell.
 */
using UnityEngine;

using BelraVex;

public class DlgWelfareBatchAwardCell : DlgWelfareBatchAwardCellBase
{
    public DlgGridView AwardGridVeiw;

    #region public

    protected override void OnInitAward()
    {
        // A missing or empty award list leaves the grid uninitialised.
        if (AwardGridVeiw != null && mBatchAward != null && mBatchAward.ProfAwards != null && mBatchAward.ProfAwards.Count > 0)
        {
            AwardGridVeiw.Init(mBatchAward.ProfAwards.Count, OnCreateAwardCell);
            AwardGridVeiw.UpdateView();
        }
    }

    private void OnCreateAwardCell(DlgGridCell cell, int index)
    {
        DlgAwardCell awardCell = cell as DlgAwardCell;

        if (awardCell != null)
        {
            InitAwardCell(awardCell, mBatchAward.ProfAwards[index]);
        }
    }

    #endregion
}
