/*
 * Shows the end-of-dungeon result. SetInfo takes the server's grade command and fills in rewards,
 * time, injury count, and which of the three stars and star conditions are lit. OnInit wires the
 * buttons and builds the DPS ranking grid from the dungeon's sorted battle infos. OnShow hides the
 * panel and restarts four delay counters. Tick advances them by real tick time: the first reveals
 * the panel and plays its open tween, and the other three attach the star effect to star cells 0–2
 * when the grade reaches that star. The DPS and back buttons swap between reward and ranking
 * views, and Tick closes the dialog once the host leaves the instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DlgInstanceResult : Dlg3DPanel
{
	private const int MAXSTAR = 3;

	public GameObject _first3Stars;

	public UILabel _rewardMoney;

	public UILabel _rewardExp;

	public UILabel _firstRewardMoney;

	public UILabel _firstRewardCash;

	public UILabel _useTime;

	public UILabel _countDownTime;

	public DlgButton _Leavebtn;

	public DlgSimpleGridView _starGrid;

	public string _effectPath;

	public float _waitTime;

	public float _effectDelayTime1;

	public float _effectDelayTime2;

	public float _effectDelayTime3;

	public UIPlayTween _openPlayTween;

	public List<UEIvtrItem> CellData;

	public GameObject StarNode1;

	public GameObject StarNode2;

	public GameObject StarNode3;

	public GameObject VictoryStar;

	public GameObject FastStar;

	public GameObject InjuryStar;

	public UILabel FastTimeLabel;

	public UILabel InjuryNeedLabel;

	public UILabel InjuryLabel;

	public Transform HideEffectNode;

	public GameObject commonNode;

	public GameObject DPSRankNode;

	public DlgButton DPSButton;

	public DlgButton backButton;

	public DlgGridView _GridView;

	/// <summary>
	/// The command last passed to SetInfo; Tick reads its grade, so it must be set before the star
	/// counters expire.
	/// </summary>
	private UEGSS2CInstanceGrade result;

	/// <summary>
	/// One counter delays revealing the panel and one per star delays its effect; OnShow sets their
	/// periods from the serialized second values converted to milliseconds.
	/// </summary>
	private UECounter mDelayOpen;

	private UECounter mDelayStar1;

	private UECounter mDelayStar2;

	private UECounter mDelayStar3;

	/// <summary>
	/// The dungeon's battleInfos, captured after sorting in OnInit, so that cell index equals
	/// ranking position.
	/// </summary>
	private List<UEDungeon.BattleInfo> battleInfos;

	public DlgInstanceResult()
	{
		this.CellData = new List<UEIvtrItem>();
	}

	public void SetInfo(UEGSS2CInstanceGrade cmd)
	{
		this.result = cmd;
		if (UEGlobal.GetDungeon() == null)
		{
			return;
		}
		DYNAMIC_INSTANCE_CONFIG dungeonConfig = UEDataUtil.GetDungeonConfig(cmd.inst_id);
		if (dungeonConfig != null)
		{
			if (this.FastTimeLabel != null)
			{
				this.FastTimeLabel.text = string.Format(UEGlobal.GetString("DUNGEON_FAST_TIME"), UIUtility.TimeToString(dungeonConfig.eva_time_limit));
			}
			if (this.FastStar != null)
			{
				// The fast star needs a win (grade above 0) and a time within the config limit;
				// with a limit of 300, a used_time of 300 lights it and 301 does not.
				if (cmd.used_time <= (long)((ulong)dungeonConfig.eva_time_limit) && cmd.grade > 0)
				{
					this.FastStar.SetActive(true);
				}
				else
				{
					this.FastStar.SetActive(false);
				}
			}
			if (this.InjuryStar != null)
			{
				int dyingTimes = (int)UEGlobal.GetDungeon().DyingTimes;
				// Deaths must be strictly fewer than the config count; with eva_dying_times 3, two
				// deaths light the star and three do not.
				if (dyingTimes < dungeonConfig.eva_dying_times && cmd.grade > 0)
				{
					this.InjuryStar.SetActive(true);
				}
				else
				{
					this.InjuryStar.SetActive(false);
				}
			}
		}
		if (this.InjuryLabel != null)
		{
			this.InjuryLabel.text = string.Format(UEGlobal.GetString("DUNGEON_INJURY_TIME"), UEGlobal.GetDungeon().DyingTimes);
		}
		// These two labels are not null-checked, so they must be assigned.
		this._rewardMoney.text = cmd.money.ToString();
		this._rewardExp.text = cmd.exp.ToString();
		if (this._useTime != null)
		{
			this._useTime.text = string.Format(UEGlobal.GetString("DUNGEON_VICTORY_TIME"), UIUtility.TimeToString(cmd.used_time));
		}
		if (this.VictoryStar != null)
		{
			if (cmd.grade > 0)
			{
				this.VictoryStar.SetActive(true);
			}
			else
			{
				this.VictoryStar.SetActive(false);
			}
		}
		// Initialised with no callbacks; Tick later looks up its cells 0–2 by index to place the
		// star effects.
		this._starGrid.Init(null, null);
		// Star nodes light cumulatively: grade 2 shows StarNode1 and StarNode2 and hides
		// StarNode3.
		if (this.StarNode1 != null)
		{
			if (cmd.grade > 0)
			{
				this.StarNode1.SetActive(true);
			}
			else
			{
				this.StarNode1.SetActive(false);
			}
		}
		if (this.StarNode2 != null)
		{
			if (cmd.grade > 1)
			{
				this.StarNode2.SetActive(true);
			}
			else
			{
				this.StarNode2.SetActive(false);
			}
		}
		if (this.StarNode3 != null)
		{
			if (cmd.grade > 2)
			{
				this.StarNode3.SetActive(true);
			}
			else
			{
				this.StarNode3.SetActive(false);
			}
		}
		// Only a value of exactly 1 marks a first three-star clear.
		if (this.result.is_first_3star == 1)
		{
			this._first3Stars.SetActive(true);
			if (this._firstRewardMoney != null)
			{
				this._firstRewardMoney.text = this.result.first_money.ToString();
			}
			if (this._firstRewardCash != null)
			{
				this._firstRewardCash.text = this.result.first_bind_cash.ToString();
			}
		}
		else
		{
			this._first3Stars.SetActive(false);
		}
	}

	private void OnCreateAwardCell(DlgGridCell cell, int index)
	{
		// Cells 0 and 1 are fixed slots for first-clear gold and bound cash; from index 2 on, cell
		// i shows CellData[i - 2], so index 4 shows CellData[2].
		DlgDungeonPrizeCell dlgDungeonPrizeCell = cell as DlgDungeonPrizeCell;
		if (index >= 2)
		{
			if (dlgDungeonPrizeCell._ivtrItem != null)
			{
				dlgDungeonPrizeCell._ivtrItem.gameObject.SetActive(true);
				dlgDungeonPrizeCell._otherItem.gameObject.SetActive(false);
				dlgDungeonPrizeCell._ivtrItem.SetItem(this.CellData[index - 2], -1);
			}
		}
		else if (index == 0)
		{
			dlgDungeonPrizeCell._ivtrItem.gameObject.SetActive(false);
			// A slot whose reward is zero hides its content instead of showing "0".
			if (this.result.first_money > 0L)
			{
				dlgDungeonPrizeCell._otherItem.gameObject.SetActive(true);
				dlgDungeonPrizeCell._label.text = this.result.first_money.ToString();
				dlgDungeonPrizeCell._icon.spriteName = "common_ico_gold";
			}
			else
			{
				dlgDungeonPrizeCell._otherItem.gameObject.SetActive(false);
			}
		}
		else if (index == 1)
		{
			dlgDungeonPrizeCell._ivtrItem.gameObject.SetActive(false);
			if (this.result.first_bind_cash > 0)
			{
				dlgDungeonPrizeCell._otherItem.gameObject.SetActive(true);
				dlgDungeonPrizeCell._label.text = this.result.first_bind_cash.ToString();
				dlgDungeonPrizeCell._icon.spriteName = "common_ico_diamond_blue";
			}
			else
			{
				dlgDungeonPrizeCell._otherItem.gameObject.SetActive(false);
			}
		}
	}

	private void OnSelectAwardCell(DlgGridCell cell, int index)
	{
		if (index >= 3)
		{
			DlgDungeonPrizeCell dlgDungeonPrizeCell = cell as DlgDungeonPrizeCell;
			if (dlgDungeonPrizeCell != null && dlgDungeonPrizeCell._ivtrItem != null)
			{
				UIUtility.ShowIvtrItemHover(dlgDungeonPrizeCell._ivtrItem.IvtrItem, DlgEquipHover.From.Other, EQUIPMENT_SLOT.INVALID, -1);
			}
		}
	}

	public override void OnInit()
	{
		base.OnInit();
		this._Leavebtn.SetOnClickCallback(new DlgButton.ButtonDelegate(DlgInstanceResult.LeaveBtnOnClick));
		this.mDelayOpen = new UECounter();
		this.mDelayStar1 = new UECounter();
		this.mDelayStar2 = new UECounter();
		this.mDelayStar3 = new UECounter();
		if (!string.IsNullOrEmpty(this._effectPath) && this.HideEffectNode != null)
		{
			// The star effect is created once under HideEffectNode, and the node is then
			// deactivated so the effect is not visible.
			UEGlobal.AddUIEffect(this._effectPath, this.HideEffectNode, null, null);
			this.HideEffectNode.gameObject.SetActive(false);
		}
		if (this.backButton != null)
		{
			this.backButton.SetOnClickCallback(new DlgButton.ButtonDelegate(this.BackBtnOnClick));
		}
		if (this.DPSButton != null)
		{
			this.DPSButton.SetOnClickCallback(new DlgButton.ButtonDelegate(this.DPSBtnOnClick));
		}
		if (this._GridView != null)
		{
			UEDungeon dungeon = UEGlobal.GetDungeon();
			if (dungeon != null && dungeon.battleInfos != null)
			{
				// Sorting must come before capturing the list. The grid gets dungeon.count cells,
				// and each cell indexes battleInfos, so that count must not exceed the list
				// length.
				dungeon.SortBattleInfo();
				this.battleInfos = dungeon.battleInfos;
				this._GridView.Init(dungeon.count, new DlgGridViewBase.DelegateCellEvent(this.OnCreateScrollCell), null);
				this._GridView.UpdateView(-1);
			}
		}
	}

	private void OnCreateScrollCell(DlgGridCell cell, int index)
	{
		DlgInstanceDPSRankCell dlgInstanceDPSRankCell = cell as DlgInstanceDPSRankCell;
		if (dlgInstanceDPSRankCell != null)
		{
			dlgInstanceDPSRankCell.Init(this.battleInfos[index], index, this.battleInfos.Count);
		}
	}

	public override void OnShow()
	{
		base.OnShow();
		// The panel starts fully transparent; Tick sets alpha to 1 when mDelayOpen expires.
		this.Panel.alpha = 0f;
		if (this.mDelayOpen != null)
		{
			// Seconds are converted to milliseconds and truncated: a _waitTime of 1.5 gives a
			// period of 1500.
			this.mDelayOpen.period = (uint)(this._waitTime * 1000f);
			this.mDelayOpen.counter = 0u;
			this.mDelayOpen.pause = false;
		}
		if (this.mDelayStar1 != null)
		{
			this.mDelayStar1.period = (uint)(this._effectDelayTime1 * 1000f);
			this.mDelayStar1.counter = 0u;
			this.mDelayStar1.pause = false;
		}
		if (this.mDelayStar2 != null)
		{
			this.mDelayStar2.period = (uint)(this._effectDelayTime2 * 1000f);
			this.mDelayStar2.counter = 0u;
			this.mDelayStar2.pause = false;
		}
		if (this.mDelayStar3 != null)
		{
			this.mDelayStar3.period = (uint)(this._effectDelayTime3 * 1000f);
			this.mDelayStar3.counter = 0u;
			this.mDelayStar3.pause = false;
		}
	}

	public static void LeaveBtnOnClick()
	{
		// Clears the host's target, sends the leave command, then ends the local dungeon state,
		// using no instance fields.
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			hostPlayer.UNSelectTarget();
		}
		UEC2SCmd.CmdLeaveInstance();
		UEDungeon dungeon = UEGlobal.GetDungeon();
		if (dungeon != null)
		{
			dungeon.EndDungeon();
		}
	}

	public void DPSBtnOnClick()
	{
		UEDungeon dungeon = UEGlobal.GetDungeon();
		if (dungeon == null)
		{
			return;
		}
		if (dungeon.battleInfos == null)
		{
			return;
		}
		// Switches to the ranking view; BackBtnOnClick performs the exact reverse.
		this.commonNode.SetActive(false);
		this.DPSRankNode.SetActive(true);
		this.DPSButton.Hide();
		this.backButton.Show();
	}

	public void BackBtnOnClick()
	{
		this.commonNode.SetActive(true);
		this.DPSRankNode.SetActive(false);
		this.DPSButton.Show();
		this.backButton.Hide();
	}

	public void SetCounterInfo(string strInfo)
	{
		this._countDownTime.text = strInfo;
	}

	protected override void Tick()
	{
		base.Tick();
		if (!UEPlayerUtil.IsHostInInstance())
		{
			// Closing before touching the counters makes a result screen left open after exiting
			// the instance disappear on the next tick.
			this.Close();
			return;
		}
		if (this.mDelayOpen != null && this.mDelayOpen.IncCounter(UEGlobal.GetRealTickTime()))
		{
			this.Panel.alpha = 1f;
			if (this._openPlayTween != null)
			{
				this._openPlayTween.Play(true, false);
			}
			this.mDelayOpen.pause = true;
			this.mDelayOpen.Reset(false);
		}
		if (this.mDelayStar1 != null && !this.mDelayStar1.pause && this.mDelayStar1.IncCounter(UEGlobal.GetRealTickTime()))
		{
			// Effects follow the same thresholds as StarNode1–3: grade 1 plays only this one,
			// grade 3 plays all three. The counter is paused even when no effect plays.
			if (0 < this.result.grade)
			{
				// The effect goes under a child named "EffectNode" of the star cell; nothing is
				// added if that child or the effect path is missing.
				Transform effectNode = this._starGrid.GetCell(0).transform.Find("EffectNode");
				if (!string.IsNullOrEmpty(this._effectPath) && effectNode != null)
				{
					UEGlobal.AddUIEffect(this._effectPath, effectNode, null, null);
				}
			}
			// Paused and reset so this star fires once per OnShow; OnShow clears the pause again.
			this.mDelayStar1.pause = true;
			this.mDelayStar1.Reset(false);
		}
		if (this.mDelayStar2 != null && !this.mDelayStar2.pause && this.mDelayStar2.IncCounter(UEGlobal.GetRealTickTime()))
		{
			if (1 < this.result.grade)
			{
				Transform effectNode = this._starGrid.GetCell(1).transform.Find("EffectNode");
				if (!string.IsNullOrEmpty(this._effectPath) && effectNode != null)
				{
					UEGlobal.AddUIEffect(this._effectPath, effectNode, null, null);
				}
			}
			this.mDelayStar2.pause = true;
			this.mDelayStar2.Reset(false);
		}
		if (this.mDelayStar3 != null && !this.mDelayStar3.pause && this.mDelayStar3.IncCounter(UEGlobal.GetRealTickTime()))
		{
			if (2 < this.result.grade)
			{
				Transform effectNode = this._starGrid.GetCell(2).transform.Find("EffectNode");
				if (!string.IsNullOrEmpty(this._effectPath) && effectNode != null)
				{
					UEGlobal.AddUIEffect(this._effectPath, effectNode, null, null);
				}
			}
			this.mDelayStar3.pause = true;
			this.mDelayStar3.Reset(false);
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Drops the item list and battle info references when the dialog is destroyed.
		this.CellData = null;
		this.battleInfos = null;
	}
}
