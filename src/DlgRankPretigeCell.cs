/*
 * Prestige row: after the base fill, Init puts the entry's value in _value and overwrites the base
 * _lv label with show1.
 */
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgRankPretigeCell : DlgRankCell
{
    public UILabel _value;

    public DlgRankPretigeCell()
    {
    }

    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);
        if (data == null)
            return;
        if (this._value != null)
        {
            this._value.text = data.value.ToString();
        }
        if (this._lv != null)
        {
            this._lv.text = data.show1.ToString();
        }
    }
}
