/*
 * Compares the host player's stats with an observed player's stats in a grid, one stat per cell.
 * The grid callback maps each cell index to an OB_HOST_PLAYER entry, writes the observed value to
 * the Value1 label and the host value to Value2, and colors the host value with setLabelColor
 * according to which value is lower. A checkbox switches every cell between that pair of labels
 * and a single Value label, and OnShow refreshes the grid and sets the box to checked by default.
 * Observed stats come from UEObserveMan and host stats from the host player's ExtProp.
 */
using UnityEngine;
using System.Collections.Generic;

public class DlgObservePlayerProp : DlgPanel {
	public DlgSimpleGridView _gridView;
	public DlgCheckBox _check;
	/// <summary>
	/// Mirrors the checkbox; true shows the two comparison labels in every cell.
	/// </summary>
	private bool mIsShowdes = false;
	
	//------------------------------------------------------------------
	public override void OnInit()
	{
		base.OnInit();
		
		_check.SetOnCheckCallback(this.CheckOnClick);
		_gridView.Init(OnInitCallBack, null);
	}
	
	public override void OnShow()
	{
		base.OnShow();
		// Repopulates every cell through OnInitCallBack each time the panel is shown.
		_gridView.UpdateView(-1);

		//默认设置为显示差异化数据
		_check.SetChecked (true, true);
	}
	
	public void OnInitCallBack(DlgGridCell cell, int index)
	{
		UEHostPlayer host = UEGlobal.GetHostPlayer();
		// Without the host or its ExtProp no cell is filled, because every row compares against
		// it.
		if (host == null || host.ExtProp == null)
		{
			return;
		}
		
		UEHostDef.HostProp player = UEObserveMan.Get ().ExtProp;
		// Returns when the observed ExtProp is missing while the observed MaxHP is nonzero.
		if (player == null &&  UEObserveMan.Get().MaxHP != 0)
		{
			return;
		}
		
		
		UILabel _value = cell.gameObject.GetComponentInChildrenByName<UILabel>("Value1");
		UILabel _value2 = cell.gameObject.GetComponentInChildrenByName<UILabel>("Value2");

		// Resets and then replays the JUSTEXIST tween on both labels, so each refresh animates
		// them again.
		UEUITools.ResetTween(_value.gameObject, (int)UIUtility.TWEEN_TYPE.JUSTEXIST);
		UEUITools.ResetTween(_value2.gameObject, (int)UIUtility.TWEEN_TYPE.JUSTEXIST);
		UEUITools.PlayTween(_value, (int)UIUtility.TWEEN_TYPE.JUSTEXIST);
		UEUITools.PlayTween(_value2, (int)UIUtility.TWEEN_TYPE.JUSTEXIST);

		bool isSelfWeak = false;
		// Every row follows one pattern: isSelfWeak is true when the host's value is strictly
		// lower, and only the host's text is colored. For example, host max HP 900 against
		// observed 1000 gives a red "900" in Value2 and a plain "1000" in Value1.
		switch (index)
		{
		case (int)OB_HOST_PLAYER.MAX_HP: // 最大生命值
			isSelfWeak = (host.MaxHP < UEObserveMan.Get().MaxHP);
			_value2.text = setLabelColor(isSelfWeak, host.MaxHP.ToString());
			_value.text = UEObserveMan.Get().MaxHP.ToString();
			break;
		case (int)OB_HOST_PLAYER.ALL_ATTR_DMG_LOW: // 攻击
			// Low and high damage are colored separately; host 10-20 against observed 12-18 colors
			// 10 red and 20 green.
			_value2.text = setLabelColor((host.ExtProp.dmgLow < player.dmgLow),host.ExtProp.dmgLow.ToString())+ "-" +setLabelColor((host.ExtProp.dmgHigh < player.dmgHigh),host.ExtProp.dmgHigh.ToString());
			_value.text = (player.dmgLow).ToString() +"-"+ (player.dmgHigh).ToString();
			break;
		case (int)OB_HOST_PLAYER.ATTACK_PROP_DMG_PHYSIC: // 物理攻击
			isSelfWeak = host.ExtProp.propDmg[(int)PROP_DMG.PHYSIC] < player.propDmg[(int)PROP_DMG.PHYSIC];
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.propDmg[(int)PROP_DMG.PHYSIC].ToString());
			_value.text = player.propDmg[(int)PROP_DMG.PHYSIC].ToString();
			break;
		case (int)OB_HOST_PLAYER.ATTACK_PROP_DMG_FIRE: // 火焰攻击
			isSelfWeak = host.ExtProp.propDmg[(int)PROP_DMG.FIRE] < player.propDmg[(int)PROP_DMG.FIRE];
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.propDmg[(int)PROP_DMG.FIRE].ToString());
			_value.text = player.propDmg[(int)PROP_DMG.FIRE].ToString();
			break;
		case (int)OB_HOST_PLAYER.ATTACK_PROP_DMG_FROST: // 冰霜攻击
			isSelfWeak = host.ExtProp.propDmg[(int)PROP_DMG.FROST] < player.propDmg[(int)PROP_DMG.FROST];
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.propDmg[(int)PROP_DMG.FROST].ToString());
			_value.text = player.propDmg[(int)PROP_DMG.FROST].ToString();
			break;
		case (int)OB_HOST_PLAYER.ATTACK_PROP_DMG_LIGHT: // 闪电攻击
			isSelfWeak = host.ExtProp.propDmg[(int)PROP_DMG.LIGHT] < player.propDmg[(int)PROP_DMG.LIGHT];
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.propDmg[(int)PROP_DMG.LIGHT].ToString());
			_value.text = player.propDmg[(int)PROP_DMG.LIGHT].ToString();
			break;
		case (int)OB_HOST_PLAYER.ATTACK_PROP_DMG_POSION: // 毒素攻击
			isSelfWeak = host.ExtProp.propDmg[(int)PROP_DMG.POISON] < player.propDmg[(int)PROP_DMG.POISON];
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.propDmg[(int)PROP_DMG.POISON].ToString());
			_value.text = player.propDmg[(int)PROP_DMG.POISON].ToString();
			break;
		case (int)OB_HOST_PLAYER.DEF: // 防御
			isSelfWeak = host.ExtProp.def < player.def;
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.def.ToString());
			_value.text = player.def.ToString();
			break;
		case (int)OB_HOST_PLAYER.ATTACK: // 攻击强度
			isSelfWeak = host.ExtProp.attack < player.attack;
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.attack.ToString());
			_value.text = player.attack.ToString();
			break;
		case (int)OB_HOST_PLAYER.ARMOR: // 护甲
			isSelfWeak = host.ExtProp.armor < player.armor;
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.armor.ToString());
			_value.text = player.armor.ToString();
			break;
		case (int)OB_HOST_PLAYER.LUCK_DMG_RATE: // 幸运打击
			isSelfWeak = host.ExtProp.luckDmgRate < player.luckDmgRate;
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.luckDmgRate.ToString());
			_value.text = player.luckDmgRate.ToString();
			break;
		case (int)OB_HOST_PLAYER.CRIT_RATE: // 暴击率
			isSelfWeak = host.ExtProp.critRate < player.critRate;
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.critRate.ToString());
			_value.text = player.critRate.ToString();
			break;
		case (int)OB_HOST_PLAYER.IMPAIR_CRIT_RATE: // 命中率
			isSelfWeak = host.ExtProp.impairCritRate < player.impairCritRate;
			_value2.text = setLabelColor(isSelfWeak, host.ExtProp.impairCritRate.ToString());
			_value.text = player.impairCritRate.ToString();
			break;
		case (int)OB_HOST_PLAYER.CRIT_DMG_RATIO: // 暴击伤害
			isSelfWeak = host.ExtProp.critDmgRatio < player.critDmgRatio;
			// Ratios are shown as percents, so 1.5 shows as 150%, while the comparison uses the
			// raw ratios.
			_value2.text = setLabelColor(isSelfWeak, (host.ExtProp.critDmgRatio * 100.0f).ToString() + "%");
			_value.text = (player.critDmgRatio * 100.0f).ToString() + "%";
			break;
		case (int)OB_HOST_PLAYER.IMPAIR_CRIT_DMG_RATIO: // 穿透伤害
			isSelfWeak = host.ExtProp.impairCritDmgRatio < player.impairCritDmgRatio;
			_value2.text = setLabelColor(isSelfWeak, (host.ExtProp.impairCritDmgRatio * 100.0f).ToString() + "%");
			_value.text = (player.impairCritDmgRatio * 100.0f).ToString() + "%";
			break;
		case (int)OB_HOST_PLAYER.HP_GEN_IN_COMBAT: // 自然恢复HP(战斗中每5秒恢复HP)
			isSelfWeak = host.ExtProp.hpGen[(int)GEN_IN_COMBAT.ON_INTERVAL] < player.hpGen[(int)GEN_IN_COMBAT.ON_INTERVAL];
			// Both values go through the SPEED_UNIT_HP format string from UEGlobal.GetString.
			_value2.text = setLabelColor(isSelfWeak,string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), host.ExtProp.hpGen[(int)GEN_IN_COMBAT.ON_INTERVAL].ToString()));
			_value.text = string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), player.hpGen[(int)GEN_IN_COMBAT.ON_INTERVAL].ToString());
			break;
		case (int)OB_HOST_PLAYER.HP_GEN_IN_COMBAT_MIN: //  自然恢复HP(战斗中每5秒恢复HP) 去除万分比
			isSelfWeak = host.ExtProp.hpGen[(int)GEN_IN_COMBAT.ON_INTERVAL_IN_PER] < player.hpGen[(int)GEN_IN_COMBAT.ON_INTERVAL_IN_PER];
			_value2.text = setLabelColor(isSelfWeak,string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), host.ExtProp.hpGen[(int)GEN_IN_COMBAT.ON_INTERVAL_IN_PER].ToString()));
			_value.text = string.Format(UEGlobal.GetString("SPEED_UNIT_HP"), player.hpGen[(int)GEN_IN_COMBAT.ON_INTERVAL_IN_PER].ToString());
			break;
		case (int)OB_HOST_PLAYER.UEMASTER: //箭矢抗性
			if (host == null ||  host.ExtProp == null ||  host.ExtProp.master == null)
			{
				return;
			}
			// The master rows compare raw entries 0 to 4 of the array. The host text comes from
			// GetHostMatsterStr and the observed text from GetMasterOrResistString.
			isSelfWeak = host.ExtProp.master[0] < player.master[0];
			_value2.text = setLabelColor(isSelfWeak,UEGlobal.GetHostMatsterStr (0));
			_value.text = UEGlobal.GetMasterOrResistString(player.master[0]);
			break;
		case (int)OB_HOST_PLAYER.UEMASTER1: //毒素抗性
			if (host == null ||  host.ExtProp == null ||  host.ExtProp.master == null)
			{
				return;
			}
			isSelfWeak = host.ExtProp.master[1] < player.master[1];
			_value2.text = setLabelColor(isSelfWeak,UEGlobal.GetHostMatsterStr (1));
			_value.text = UEGlobal.GetMasterOrResistString(player.master[1]);
			break;
		case (int)OB_HOST_PLAYER.UEMASTER2: //火焰抗性
			if (host == null ||  host.ExtProp == null ||  host.ExtProp.master == null)
			{
				return;
			}
			isSelfWeak = host.ExtProp.master[2] < player.master[2];
			_value2.text = setLabelColor(isSelfWeak,UEGlobal.GetHostMatsterStr (2));
			_value.text = UEGlobal.GetMasterOrResistString(player.master[2]);
			break;
		case (int)OB_HOST_PLAYER.UEMASTER3: //冰霜抗性
			if (host == null ||  host.ExtProp == null ||  host.ExtProp.master == null)
			{
				return;
			}
			isSelfWeak = host.ExtProp.master[3] < player.master[3];
			_value2.text = setLabelColor(isSelfWeak,UEGlobal.GetHostMatsterStr (3));
			_value.text = UEGlobal.GetMasterOrResistString(player.master[3]);
			break;
		case (int)OB_HOST_PLAYER.UEMASTER4: //闪电抗性
			if (host == null ||  host.ExtProp == null ||  host.ExtProp.master == null)
			{
				return;
			}
			isSelfWeak = host.ExtProp.master[4] < player.master[4];
			_value2.text = setLabelColor(isSelfWeak,UEGlobal.GetHostMatsterStr (4));
			_value.text = UEGlobal.GetMasterOrResistString(player.master[4]);
			break;
		case (int)OB_HOST_PLAYER.RESIST: //物理抗性
			if (host == null ||  host.ExtProp == null ||  host.ExtProp.master == null)
			{
				return;
			}
			// The resist rows follow the same pattern with the resist array and GetHostResistStr.
			isSelfWeak = host.ExtProp.resist[0] < player.resist[0];
			_value2.text = setLabelColor(isSelfWeak,UEGlobal.GetHostResistStr (0));
			_value.text = UEGlobal.GetMasterOrResistString(player.resist[0]);
			break;
		case (int)OB_HOST_PLAYER.RESIST1://火焰抗性
			if (host == null ||  host.ExtProp == null ||  host.ExtProp.master == null)
			{
				return;
			}
			isSelfWeak = host.ExtProp.resist[1] < player.resist[1];
			_value2.text = setLabelColor(isSelfWeak,UEGlobal.GetHostResistStr (1));
			_value.text = UEGlobal.GetMasterOrResistString(player.resist[1]);
			break;
		case (int)OB_HOST_PLAYER.RESIST2://冰霜抗性
			if (host == null ||  host.ExtProp == null ||  host.ExtProp.master == null)
			{
				return;
			}
			isSelfWeak = host.ExtProp.resist[2] < player.resist[2];
			_value2.text = setLabelColor(isSelfWeak,UEGlobal.GetHostResistStr (2));
			_value.text = UEGlobal.GetMasterOrResistString(player.resist[2]);
			break;
		case (int)OB_HOST_PLAYER.RESIST3://闪电抗性
			if (host == null ||  host.ExtProp == null ||  host.ExtProp.master == null)
			{
				return;
			}
			isSelfWeak = host.ExtProp.resist[3] < player.resist[3];
			_value2.text = setLabelColor(isSelfWeak,UEGlobal.GetHostResistStr (3));
			_value.text = UEGlobal.GetMasterOrResistString(player.resist[3]);
			break;
		case (int)OB_HOST_PLAYER.RESIST4://毒素抗性
			if (host == null ||  host.ExtProp == null ||  host.ExtProp.master == null)
			{
				return;
			}
			isSelfWeak = host.ExtProp.resist[4] < player.resist[4];
			_value2.text = setLabelColor(isSelfWeak,UEGlobal.GetHostResistStr (4));
			_value.text = UEGlobal.GetMasterOrResistString(player.resist[4]);
			break;
		// An index with no matching case leaves both texts as they were, though the tweens above
		// have already played.
		default :
			break;
		}
	}
	
	/// <summary>
	/// Checkbox callback: stores the state and reapplies label visibility to every cell.
	/// </summary>
	private void CheckOnClick(bool b)
	{
		mIsShowdes = b;
		ShowDes();
	}
	
	/// <summary>
	/// Wraps the text in NGUI color tags: red [ff0000] when isWeak and green [00ff00] otherwise,
	/// including ties. The closing [-] restores the previous color, so (true, "100") gives
	/// "[ff0000]100[-]".
	/// </summary>
	private string setLabelColor(bool isWeak, string MyProp)
	{
		if (isWeak)
		{
			return "[ff0000]" + MyProp + "[-]";
		}
		else
		{
			return "[00ff00]" + MyProp + "[-]";
		}
	}
	
	void ShowDes()
	{
		// Works on the cells the grid view currently holds; a null list does nothing.
		List<DlgGridCell> cells = _gridView.GetCellList();
		
		if (cells == null)
		{
			return;
		}

		{
			for( int i = 0; i < cells.Count; ++i)
			{
				UILabel _value = cells[i].gameObject.GetComponentInChildrenByName<UILabel>("Value");
				UILabel _value2 = cells[i].gameObject.GetComponentInChildrenByName<UILabel>("Value1");
				UILabel _value3 = cells[i].gameObject.GetComponentInChildrenByName<UILabel>("Value2");
				
				// Cells missing any of the three labels are skipped. Checked shows Value1 and
				// Value2 and hides Value, and unchecked does the reverse, by enabling and
				// disabling the label components rather than their objects.
				if (_value != null && _value2 != null && _value3 != null)
				{
					if (mIsShowdes)
					{
						_value2.enabled = true;
						_value3.enabled = true;
						_value.enabled = false;
					}
					else
					{
						_value2.enabled = false;
						_value3.enabled = false;
						_value.enabled = true;
					}
				}
			}
		}
	}
}
