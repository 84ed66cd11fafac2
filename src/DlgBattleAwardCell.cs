/*
 * Fills one row of the battle reward list from an AWARD_INFO, and opens an item hover for the
 * tier's reward item when the item button is clicked.
 */
using UnityEngine;


//战场奖励列表项Cell
public class DlgBattleAwardCell : MonoBehaviour {
    public UILabel AwardRankLabel;

    public UILabel RankLabel;

    public UILabel ExpLabel;

    public UILabel ItemLabel;

    public DlgButton ItemBtn;

    /// <summary>
    /// Kept so the click handler knows which item to show.
    /// </summary>
    uint mItemId;

    public void SetInfo(DlgBattleAward.AWARD_INFO info)
    {
        mItemId = info.ItemId;
        if (AwardRankLabel != null)
            AwardRankLabel.text = string.Format(UEGlobal.GetString("BATTLE_AWARD_RANK"), info.AwardRank);

        if (RankLabel != null)
            RankLabel.text = string.Format(UEGlobal.GetString("BATTLE_AWARD_RANK_SECTION"), info.MinRank, info.MaxRank);

        if (ExpLabel != null)
            ExpLabel.text = info.Exp.ToString();

        if (ItemLabel != null)
            ItemLabel.text = info.ItemNum.ToString();

        if ( ItemBtn != null )
            ItemBtn.SetOnClickCallback(ItemClickHandler);
    }

    void ItemClickHandler()
    {
        UIUtility.ShowIvtrItemHover(mItemId, DlgEquipHover.From.Other);
    }


}
