/*
 * Represents one charge item cell that shows a remaining-days label and a first-charge bonus badge
 * for its welfare activity. Init finds the child widgets, loads _itemData for chargeIndex and
 * refreshes. Tick then refreshes about once a second through _counter, so the label and badge
 * follow the activity's state.
 */
using UnityEngine;

public class DlgChargeCell : DlgGridCell
{
    public int chargeIndex = 0;
    private Transform _firstChargeBonus;
    private UILabel _leftTimeLabel;
    public UEChargeConf.ItemConf _itemData;
    UECounter _counter = new UECounter();

    public void Init()
    {
        // Two paths are tried because the label may sit directly under the cell or under a
        // panelnode child.
        _leftTimeLabel = UEMonoTools.GetComponentInChildrenByName<UILabel>(gameObject, "TimeLeft/Days");
        if (_leftTimeLabel == null)
        {
            _leftTimeLabel = UEMonoTools.GetComponentInChildrenByName<UILabel>(gameObject, "panelnode/TimeLeft/Days");
        }
        _firstChargeBonus = UEMonoTools.GetComponentInChildrenByName<Transform>(gameObject, "FirstChargeDouble");
        // Period 1000 matches Tick, which feeds the counter milliseconds.
        _counter.period = 1000;
        _counter.Reset();
        UEChargeConf config = UEGlobal.GetXmlConfigMan().GetConfig<UEChargeConf>(UEXmlConfigMan.ConfigType.Charge);
        if (config != null)
        {
            _itemData = config.GetChargeItemData(chargeIndex);
        }
        Refresh();
    }

    protected override void Tick()
    {
        base.Tick();
        // Frame time is turned into whole milliseconds, so 0.0169 s becomes 16 and roughly sixty
        // such frames make one refresh.
        if (_counter.IncCounter((uint)(Time.deltaTime * 1000)))
        {
            _counter.Reset();
            Refresh();
        }
    }

    void Refresh()
    {
        // Without item data both widgets are hidden, and the label's parent object is hidden
        // rather than the label alone.
        if (_itemData == null)
        {
            if (_leftTimeLabel != null)
            {
                _leftTimeLabel.text = string.Empty;
                _leftTimeLabel.transform.parent.gameObject.SetActive(false);
            }
            if (_firstChargeBonus != null)
            {
                _firstChargeBonus.gameObject.SetActive(false);
            }
            return;
        }
        UEWelfareMan welfareMan = UEGlobal.GetWelfareMan();
        if (_leftTimeLabel != null)
        {
            if (welfareMan != null)
            {
                UEWelfareActivity activity = welfareMan.GetActivityByID(_itemData.activityID);
                // Days are shown only while the activity is in the Doing state and reports a
                // non-negative count. Every other path clears the text and hides the parent.
                if (activity != null && activity.GetState() == UEWelfareActivity.ActivityState.Doing)
                {
                    int leftDays = activity.GetCardLeftDays();
                    if (leftDays < 0)
                    {
                        _leftTimeLabel.text = string.Empty;
                        _leftTimeLabel.transform.parent.gameObject.SetActive(false);
                    }
                    else
                    {
                        _leftTimeLabel.transform.parent.gameObject.SetActive(true);
                        string leftTimeText = string.Format(UEGlobal.GetString("CHARGE_LEFT_TIME"), leftDays.ToString());
                        // Comparing first avoids rewriting the label text when the day count has
                        // not changed since the last refresh.
                        if (!_leftTimeLabel.text.Equals(leftTimeText))
                        {
                            _leftTimeLabel.text = leftTimeText;
                        }
                    }
                }
                else
                {
                    _leftTimeLabel.text = string.Empty;
                    _leftTimeLabel.transform.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                _leftTimeLabel.text = string.Empty;
                _leftTimeLabel.transform.parent.gameObject.SetActive(false);
            }
        }
        if (_firstChargeBonus != null)
        {
            if (welfareMan != null)
            {
                UEWelfareActivity activity = welfareMan.GetActivityByID(_itemData.activityID);
                // The badge shows when the activity is missing or still has awards to give. It
                // hides once all awards are taken or when there is no welfare manager.
                if (activity != null && activity.HasGetAllAwards())
                {
                    _firstChargeBonus.gameObject.SetActive(false);
                }
                else
                {
                    _firstChargeBonus.gameObject.SetActive(true);
                }
            }
            else
            {
                _firstChargeBonus.gameObject.SetActive(false);
            }
        }
    }
} 
