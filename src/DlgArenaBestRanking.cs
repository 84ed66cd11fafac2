/*
 * Announces a new best offline arena rank and its cash award. Confirming sends the
 * leave-offline-arena command and then closes the panel.
 */
using UnityEngine;

public class DlgArenaBestRanking : DlgPanel
{
    public UILabel _newHighPvPLv;
    public UILabel _awardCashCount;
    public DlgButton _confirmBtn;

    public void Init(int newHighLv, int awardCount)
    {
        if (null != _newHighPvPLv)
        {
            _newHighPvPLv.text = newHighLv.ToString();
        }
        if (null != _awardCashCount)
        {
            _awardCashCount.text = awardCount.ToString();
        }
        if (null != _confirmBtn)
        {
            _confirmBtn.SetOnClickCallback(OnClickCallBack);
        }
    }

    private void OnClickCallBack()
    {
        UEC2SCmd.CmdPlayerLeaveOfflineArena();
        Close();
    }
}
