/*
 * One row in the daily task list. Init stores the row's data and click callback, and RefreshUI
 * clears the row before filling in its name, description, score, two awards and frame style.
 * Depending on the task state, the row then shows a more-info button, a claim button, or neither.
 * Both buttons report the same data to the callback.
 */
using UnityEngine;
using System;

public class DlgDailyTaskCell : DlgScrollCell
{
    public UILabel _name;
    public UILabel _des;
    public DlgAwardCell _award1;
    public DlgAwardCell _award2;

    public DlgButton _moreInfoBtn;
    public DlgButton _getAwardBtn;

    public GameObject _frameWhite;
    public GameObject _frameGold;
    public GameObject _bgGold;

    public UILabel _scoreState;

    private Action<UETaskUIMan.DailyTaskParam> _clickBtnCallBack = null;
    private UETaskUIMan.DailyTaskParam _data;

    public void Init(int index, UETaskUIMan.DailyTaskParam data, Action<UETaskUIMan.DailyTaskParam> callBack)
    {
        Index = index;
        _data = data;
        _clickBtnCallBack = callBack;

        RefreshUI();
    }

    private void RefreshUI()
    {
        // With no data, the row keeps whatever it showed before.
        if (_data == null)
        {
            return;
        }

        // Clearing first stops text and buttons from an earlier Init from carrying over into this
        // one.
        ResetUI();

        _name.text = _data.name;
        if (!string.IsNullOrEmpty(_data.des))
        {
            _des.text = _data.des;
        }

        if (_data.maxScore > 0)
        {
            // The score is shown only for tasks with a maximum, as in "3/5".
            _scoreState.text = _data.curScore.ToString() + "/" + _data.maxScore.ToString();
        }

        if (_award1 != null)
        {
            _award1.InitAward(_data.awardType1, _data.awardCount1, (uint)_data.awardID1);
        }

        if (_award2 != null)
        {
            _award2.InitAward(_data.awardType2, _data.awardCount2, (uint)_data.awardID2);
        }

        switch (_data.state)
        {
            case 0://未完成
                {
                    _frameWhite.SetActive(true);
                    _frameGold.SetActive(false);
                    _bgGold.SetActive(false);

                    // A task whose help_type is 2 gets no more-info button.
                    if (_data.data.help_type != 2)
                    {
                        _moreInfoBtn.Show();
                        _moreInfoBtn.SetOnClickCallback(ClickBtnCallBack);
                    }
                }
                break;
            case 1://完成
                {
                    _frameWhite.SetActive(false);
                    _frameGold.SetActive(true);
                    _bgGold.SetActive(true);

                    // A completed task shows the gold frame and the claim button. Both buttons
                    // call the same callback, so the receiver tells them apart by the task state.
                    _getAwardBtn.Show();
                    _getAwardBtn.SetOnClickCallback(ClickBtnCallBack);
                }
                break;
            // State 2 only logs an error; the row stays cleared and has no button.
            case 2:
                BelraVex.UELogMan.LogError("finished daily task should not be displayed!");
                break;
        }
    }

    private void ClickBtnCallBack()
    {
        if (_clickBtnCallBack != null)
        {
            _clickBtnCallBack(_data);
        }
    }

    private void ResetUI()
    {
        _moreInfoBtn.Hide();
        _getAwardBtn.Hide();

        _name.text = string.Empty;
        _award1.Hide();
        _award2.Hide();
        _des.text = string.Empty;
        _scoreState.text = string.Empty;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        _clickBtnCallBack = null;
    }
}
