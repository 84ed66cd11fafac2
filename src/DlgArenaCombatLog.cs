/*
 * Shows the host player's arena combat history. OnInit builds an empty scroll view and sends the
 * log request. RefreshUI takes the reply, orders its events by descending timestamp and rebuilds
 * the list, and OnCreateScrollCell fills each visible row from the stored reply.
 */
using System;
using System.Linq;
using LANRAREL;
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgArenaCombatLog : DlgPanel
{
    //@归元道具/LeftCombatLog
    public DlgScrollView _scrollView;

    //连胜次数
    public UILabel _comboCount;
    public UILabel TipLabel;

    private GetPvpladderRecord_Re _data;

    public override void OnInit()
    {
        base.OnInit();
        // The view starts with zero cells, so nothing is drawn until RefreshUI supplies data.
        _scrollView.Init(0, OnCreateScrollCell, null);
        _scrollView.UpdateView();

        UEC2SDlv.RequestCombatLog(UEGlobal.GetHostPlayerID());
        _comboCount.text = string.Empty;
    }

    public void RefreshUI(GetPvpladderRecord_Re data)
    {
        if (data == null)
            return;
        _data = data;

        _comboCount.text = data.combo.ToString();
        // An in-place bubble sort on the reply's own event list. It swaps whenever the earlier
        // entry has the smaller timestamp, so the largest timestamp ends up at index 0.
        for (int i = 0; i < _data.events.Count - 1; i++)
        {
            for (int j = 0; j < _data.events.Count - 1 - i; j++)
            {
                PlayerPvpLadderEvent curEvent = _data.events[j] as PlayerPvpLadderEvent;
                PlayerPvpLadderEvent nextEvent = _data.events[j + 1] as PlayerPvpLadderEvent;

                if (curEvent.timestamp < nextEvent.timestamp)
                {
                    object tmp = _data.events[j];
                    _data.events[j] = _data.events[j + 1];
                    _data.events[j + 1] = tmp;
                }
            }
        }

        if (_scrollView != null)
        {
            _scrollView.Init(_data.events.Count, OnCreateScrollCell, null);
            _scrollView.UpdateView();
        }

        // The tip label is shown only when the reply holds no events.
        if (_data.events.Count == 0 && TipLabel != null)
            TipLabel.gameObject.SetActive(true);
        else if (TipLabel != null)
            TipLabel.gameObject.SetActive(false);
    }

    public void OnCreateScrollCell(DlgGridCell item, int index)
    {
        if (_data == null)
            return;

        DlgArenaCombatCell arenaCombatCell = item.GetComponent<DlgArenaCombatCell>();
        if (arenaCombatCell != null)
        {
            arenaCombatCell.Init(_data.events[index] as PlayerPvpLadderEvent, index);
        }
    }
}
