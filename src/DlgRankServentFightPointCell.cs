/*
 * Servant fight-power row: Init shows the entry's value as fight power and show2 as the star
 * count, and ResetUI blanks both labels after the base reset.
 */
using LANRAREL.Rpcdata;
using UnityEngine;

internal class DlgRankServentFightPointCell : DlgRankCell
{
    public UILabel _fightPower;

    public UILabel _star;

    public DlgRankServentFightPointCell()
    {
    }

    public override void Init(TopItem data, int rank)
    {
        base.Init(data, rank);
        // A null entry keeps whatever the base Init left and skips the extra labels.
        if (data == null)
            return;
        if (this._fightPower != null)
        {
            this._fightPower.text = data.value.ToString();
        }
        if (this._star != null)
        {
            this._star.text = data.show2.ToString();
        }
    }

    protected override void ResetUI()
    {
        base.ResetUI();
        if (this._fightPower != null)
        {
            this._fightPower.text = string.Empty;
        }
        if (this._star != null)
        {
            this._star.text = string.Empty;
        }
    }
}
