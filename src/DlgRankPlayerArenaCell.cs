/*
 * Rank row that decodes the entry's extdata into a PvpLadderBrief and shows its level and fight
 * value.
 */
using UnityEngine;
using LANRAREL.Rpcdata;
using LANRAREL.Common;

public class DlgRankPlayerArenaCell : DlgRankCell 
{
	public UILabel _fightPower;
	
	public override void Init (TopItem data, int rank)
	{
		base.Init (data,rank);
		if (data == null)
			return;

		PvpLadderBrief brief = new PvpLadderBrief ();
        OctetsStream os = OctetsStream.wrap(new Octets(data.extdata));
        // Only a non-empty stream is unmarshalled. Otherwise the level label keeps the base value,
        // and fight power stays blank from ResetUI.
        if (os != null && os.size() > 0)
        {
            brief.unmarshal(os);
            if (_lv != null)
            {
                _lv.text = brief.level.ToString();
            }
            if (_fightPower != null)
            {
                _fightPower.text = brief.fight_value.ToString();
            }
        }
    }

    protected override void ResetUI()
    {
        base.ResetUI();

        if (_fightPower != null)
        {
            _fightPower.text = string.Empty;
        }
    }
}
