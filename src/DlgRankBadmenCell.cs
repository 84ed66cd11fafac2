/*
 * Rank row showing value in _value and show1 in the level label. _value is set to an empty string
 * for a null entry, because ResetUI does not clear it.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgRankBadmenCell : DlgRankCell
{
    public UILabel _value;

    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);
        if (_value != null)
        {
            _value.text = data != null ? data.value.ToString() : "";
        }
        if (_lv != null && data != null)
        {		
            _lv.text = data.show1.ToString();
        }
    }
}
