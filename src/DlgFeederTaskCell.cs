/*
 * Draws one row of the feeder-task list from a FeederTaskParam: name, description, score, the
 * first two award slots, a white or gold frame by state, and a main-task or other-task marker.
 * Init stores the data and the owner's callback, then redraws. The help and claim buttons both
 * pass the row data back to the owner through ClickBtnCallBack.
 */
using UnityEngine;
using System;
public class DlgFeederTaskCell : DlgScrollCell {
    public UILabel                  _name;
    public UILabel                  _des;

    public DlgAwardCell              _award1;
    public DlgAwardCell              _award2;

    public DlgButton                 _moreInfoBtn;
    public DlgButton                 _getAwardBtn;
    
    public GameObject                _frameWhite;
    public GameObject                _frameGold;
    public GameObject                _bgGold;
    public UILabel                   _scoreState;

    public GameObject MainTaskObj;
    public GameObject OtherTaskObj;

    /// <summary>
    /// The owner's handler. It is replaced on each Init and released in OnDestroy.
    /// </summary>
    private Action<DlgFeederTask.FeederTaskParam> _clickBtnCallBack;
    private DlgFeederTask.FeederTaskParam _data;
    public void Init(int index, DlgFeederTask.FeederTaskParam data,Action<DlgFeederTask.FeederTaskParam> callBack)
    {
        Index = index;
        _data = data;
        _clickBtnCallBack = callBack;
        RefreshUI();
    }

    private void RefreshUI()
    {
        if (_data == null)
        {
            return;
        }
        // Clearing first matters because cells are reused for different rows. Without it, a row
        // with no description or with maxScore 0 would keep old text, and buttons from a previous
        // state would stay visible.
        ResetUI();
        _name.text = _data.name;
        if (!string.IsNullOrEmpty(_data.des))
        {
            _des.text = _data.des;
        }

        if (_data.maxScore > 0)
        {
            // For example, curScore 3 and maxScore 5 show "3/5". With maxScore 0 the label stays
            // empty.
            _scoreState.text = _data.curScore.ToString() + "/" + _data.maxScore.ToString();
        }

        if (_award1 != null)
        {
            // Only the first two award slots are displayed; the third slot is not shown by this
            // cell.
            _award1.InitAward(_data.awardType1, _data.awardCount1, (uint)_data.awardID1);
        }
        if (_award2 != null)
        {
            _award2.InitAward(_data.awardType2, _data.awardCount2, (uint)_data.awardID2);
        }
        switch (_data.state)
        {
            case 0:
                _frameWhite.SetActive(true);
                _frameGold.SetActive(false);
                _bgGold.SetActive(false);
                // The help button appears only when the task has a help operation. Otherwise an
                // in-progress row has no button.
                if (UETaskUtil.IsTaskHaveHelpOperation(_data.taskID))
                {
                    _moreInfoBtn.Show();
                    _moreInfoBtn.SetOnClickCallback(ClickBtnCallBack);
                }
                break;
            case 1:
                _frameWhite.SetActive(false);
                _frameGold.SetActive(true);
                _bgGold.SetActive(true);
                _getAwardBtn.Show();
                _getAwardBtn.SetOnClickCallback(ClickBtnCallBack);
                break;
        }

        if (MainTaskObj != null)
        {
            // When both marker objects exist, exactly one of them is active.
            MainTaskObj.SetActive(_data.IsMainTask());
        }
        if (OtherTaskObj != null)
        {
            OtherTaskObj.SetActive(!_data.IsMainTask());
        }
    }

    void ClickBtnCallBack()
    {
        if (_clickBtnCallBack != null)
        {
            _clickBtnCallBack(_data);
        }
    }

    void ResetUI()
    {
        _moreInfoBtn.Hide();
        _getAwardBtn.Hide();
        _name.text = string.Empty;
        if (_award1 != null) _award1.Hide();
        if (_award2 != null) _award2.Hide();
        _des.text = string.Empty;
        _scoreState.text = string.Empty;
    }

    /// <summary>
    /// 点击奖品
    /// </summary>
    void ClickAwardItemCallBack1()
    {
        if (_data == null)
        {
            return;
        }
        // Opens the item hover for award slot 1's ID, cast to uint.
        UIUtility.ShowIvtrItemHover((uint)_data.awardID1, DlgEquipHover.From.Other);
    }

     /// <summary>
    /// 点击奖品
    /// </summary>
    void ClickAwardItemCallBack2()
    {
        if (_data == null)
        {
            return;
        }
        // Same as above for award slot 2.
        UIUtility.ShowIvtrItemHover((uint)_data.awardID2, DlgEquipHover.From.Other);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Releases the owner's handler.
        _clickBtnCallBack = null;
    }
}
