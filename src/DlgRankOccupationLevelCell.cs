/*
 * Rank row that shows show1 in its _fightPower label, which ResetUI also clears so a null entry
 * leaves it blank.
 */
using UnityEngine;
using LANRAREL.Rpcdata;

public class DlgRankOccupationLevelCell : DlgRankCell 
{
	public UILabel _fightPower;
	
	public override void Init (TopItem data, int rank)
	{
		base.Init (data,rank);
		if (data == null)
			return;
		if(_fightPower!=null)
		{
            _fightPower.text = data.show1.ToString();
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
