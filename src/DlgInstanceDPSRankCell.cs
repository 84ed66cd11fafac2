/*
 * Fills one row of the dungeon damage ranking with a rank number, player name, head icon, and a
 * bar scaled against the first entry in the dungeon's battleInfos. With a single participant it
 * shows damage per second of battle time. With several it shows raw damage and that player's share
 * of the dungeon's total damage.
 */
using UnityEngine;

internal class DlgInstanceDPSRankCell : DlgScrollCell
{
	public UILabel rankLabel;

	public UISprite prop;

	public UILabel playerName;

	public UISlider harmProgress;

	public GameObject TeamDPS;

	public GameObject PlayerDPS;

	public UILabel SingleDPSLabel;

	public UILabel TeamDPSLabel;

	public UILabel TeamDPSPercentLabel;

	public DlgInstanceDPSRankCell()
	{
	}

	public void Init(UEDungeon.BattleInfo info, int index, int count)
	{
		if (TeamDPS == null || PlayerDPS == null || UEGlobal.GetDungeon() == null)
		{
			return;
		}
		// Entry 0 is treated as the top damage, so the bar is only correct when battleInfos is
		// sorted, which DlgInstanceResult does before building cells.
		int topDamage = UEGlobal.GetDungeon().battleInfos[0].damage;
		int allDamage = UEGlobal.GetDungeon().allDamage;
		if (count == 0)
		{
			return;
		}
		if (count == 1)
		{
			TeamDPS.SetActive(false);
			PlayerDPS.SetActive(true);
			int used_time_Battle = UEGlobal.GetDungeon().used_time_Battle;
			if (used_time_Battle > 0 && SingleDPSLabel != null)
			{
				// Integer division: 10000 damage over 30 seconds shows 333.
				SingleDPSLabel.text = string.Format(UEGlobal.GetString("SPEED_UNIT"), info.damage / used_time_Battle);
			}
		}
		else
		{
			TeamDPS.SetActive(true);
			PlayerDPS.SetActive(false);
			if (TeamDPSLabel != null)
			{
				TeamDPSLabel.text = info.damage.ToString();
			}
			if (TeamDPSPercentLabel != null)
			{
				// Example: 2500 of 10000 total damage shows "(25.0%)".
				TeamDPSPercentLabel.text = "(" + (info.damage * 100f / allDamage).ToString("0.0") + "%)";
			}
		}
		string groupName = UEGlobal.GetPlayerName(info.roleid, false);
		int profession = info.prof;
		int gender = info.gender;
		if (playerName != null)
		{
			playerName.text = groupName;
		}
		if (rankLabel != null)
		{
			// Index is 0-based, so the first cell shows rank 1.
			rankLabel.text = (index + 1).ToString();
		}
		if (prop != null)
		{
			prop.spriteName = UEPlayerUtil.GetHeadIcon(profession, gender);
		}
		if (harmProgress != null)
		{
			// The top player's bar is full; half of the top damage gives 0.5.
			harmProgress.value = (float)info.damage / topDamage;
		}
	}
}
