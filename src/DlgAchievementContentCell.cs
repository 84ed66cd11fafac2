/*
 * Displays one achievement's name, description, score progress and two award slots, and switches
 * among three frame layouts by the achievement's state. In the normal state, a help button appears
 * only when the task has a help operation. In the award state, the claim button passes the
 * achievement ID to the callback given to Init. In the finished state, only the finished marker
 * shows. SetCellFinished switches the cell to the finished look directly, without new data.
 */
using UnityEngine;

/// <summary>
/// 成就系统的详细信息cell
/// </summary>
public class DlgAchievementContentCell : DlgScrollCell
{
    public UILabel _achievementName;
    public UILabel _achievementDes;

    public UILabel _progressLabel;

    public DlgAwardCell award1;
    public DlgAwardCell award2;

    public DlgButton _getAwardBtn;
    public DlgButton _moreInfoBtn;
    public GameObject _finishedBtn;
    public GameObject _getAwardBg;

    public GameObject _normalFrame;
    public GameObject _getAwardFrame;
    public GameObject _finishedFrame;

    DlgAdventureAchieve.AchievementDetailParam _data;

    /// <summary>
    /// Called with the achievement ID when the claim button is pressed, and cleared on destroy.
    /// </summary>
    System.Action<uint> _getAwardBtnCallBack;

    public void Init(int index, DlgAdventureAchieve.AchievementDetailParam data, System.Action<uint> getAwardBtnCallBack)
    {
        this.Index = index;
        _data = data;
        this._getAwardBtnCallBack = getAwardBtnCallBack;
        this.RefreshData();
    }

    void RefreshData()
    {
        if (_data == null) return;
        // Clearing the progress text and hiding both awards first keeps a reused cell from showing
        // old values when the new data has no score.
        this.ResetUI();
        _achievementName.text = _data._name;
        _achievementDes.text = _data._des;
        // Progress appears only when a maximum score exists; otherwise the label keeps the empty
        // text set by ResetUI.
        if (_data._maxScore > 0)
        {
            _progressLabel.text = UIUtility.GetProgressText(_data._curScore, _data._maxScore);
        }

        

        // The award IDs are cast to uint for InitAward. Each slot is filled right after ResetUI
        // hid it.
        award1.InitAward(_data._awardType1, _data._awardCount1, (uint)_data._awardID1);
        award2.InitAward(_data._awardType2, _data._awardCount2, (uint)_data._awardID2);

        // Each case sets every frame, button and background explicitly, so the result does not
        // depend on what the cell showed before. A state outside the three cases leaves them as
        // they were.
        switch (_data._needGetAward)
        {
            case DlgAdventureAchieve.AchievementCellState.NORMAL:
                {
                    _normalFrame.SetActive(true);
                    _getAwardFrame.SetActive(false);
                    _finishedFrame.SetActive(false);
                    _getAwardBg.SetActive(false);
                    _getAwardBtn.Hide();


                    // The help button is wired only when the task has a help operation; otherwise
                    // it stays hidden.
                    if (UETaskUtil.IsTaskHaveHelpOperation(_data._achievementID))
                    {
                        _moreInfoBtn.Show();
                        _moreInfoBtn.SetOnClickCallback(NeedMoreInfo);
                    }
                    else
                    {
                        _moreInfoBtn.Hide();
                    }
                    _finishedBtn.SetActive(false);
                }
                break;
            case DlgAdventureAchieve.AchievementCellState.GET_AWARD:
                {
                    _normalFrame.SetActive(false);
                    _getAwardFrame.SetActive(true);
                    _finishedFrame.SetActive(false);

                    _getAwardBg.SetActive(true);
                    _getAwardBtn.Show();
                    _moreInfoBtn.Hide();
                    _finishedBtn.SetActive(false);
                    _getAwardBtn.SetOnClickCallback(GetAward);
                }
                break;
            case DlgAdventureAchieve.AchievementCellState.FINISHED:
                {
                    _normalFrame.SetActive(false);
                    _getAwardFrame.SetActive(false);
                    _finishedFrame.SetActive(true);

                    _getAwardBg.SetActive(false);
                    _getAwardBtn.Hide();
                    _moreInfoBtn.Hide();
                    _finishedBtn.SetActive(true);
                }
                break;
        }

    }

    void ResetUI()
    {
        _progressLabel.text = string.Empty;
        award1.Hide();
        award2.Hide();
    }
    void NeedMoreInfo()
    {
        // Uses the achievement ID from the data stored by the last Init.
        UETaskUtil.HandleTaskHelpOperation(_data._achievementID, false);
    }

    void GetAward()
    {
        // Nothing happens when Init was given no callback.
        if (_getAwardBtnCallBack != null)
        {
            _getAwardBtnCallBack(_data._achievementID);
        }
    }

    public void SetCellFinished()
    {
        // Gives the same look as the FINISHED case of RefreshData, but leaves the texts and awards
        // as they are.
        _getAwardBtn.Hide();
        _moreInfoBtn.Hide();
        _finishedBtn.SetActive(true);
        _normalFrame.SetActive(false);
        _getAwardFrame.SetActive(false);
        _finishedFrame.SetActive(true);
        _getAwardBg.SetActive(false);

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _getAwardBtnCallBack = null;
    }
}
