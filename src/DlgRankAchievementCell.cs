/*
 * Rank row that overwrites the base level label with show1 and puts value into its own _value
 * label; a null entry leaves both as ResetUI left them.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgRankAchievementCell : DlgRankCell
{
    public UILabel _value;

    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);
        if (data == null)
        {
            return;
        }
        if (_lv != null)
        {
            _lv.text = data.show1.ToString();
        }
        if (_value != null)
        {
            _value.text = data.value.ToString();
        }
    }
}
