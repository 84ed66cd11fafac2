/*
 * Shows a player's fight-power row: after the base cell fills its common fields, Init writes the
 * entry's value into _fightPower, and ResetUI blanks that label again.
 */
using LANRAREL.Rpcdata;
using UnityEngine;

public class DlgRankPlayerFightPointCell : DlgRankCell
{
    public UILabel _fightPower;

    public DlgRankPlayerFightPointCell()
    {
    }

    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);
        if (data == null)
            return;
        if (this._fightPower != null)
        {
            this._fightPower.text = data.value.ToString();
        }
    }

    protected override void ResetUI()
    {
        base.ResetUI();
        if (this._fightPower != null)
        {
            this._fightPower.text = string.Empty;
        }
    }
}
