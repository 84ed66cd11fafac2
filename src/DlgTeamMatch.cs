/*
 * Shows the match-ready prompt for a team dungeon, read from the team dungeon manager's
 * MatchOkInfo, and closes when that info is gone or its timeout passes. Each refresh sets the
 * title, lights one ready slot per accepted member, and swaps the OK and cancel buttons for a
 * ready mark once the host player has accepted. Tick counts down the seconds left. If both the
 * instance and the game settings allow it, Tick also presses OK by itself once a counter period
 * has passed. OK and cancel each send DoMatchEnter with the match's instance, team and pool IDs;
 * only cancel closes the dialog.
 */
using LANRAREL.Common;
using LANRAREL.Rpcdata;
using System.Collections.Generic;
using UnityEngine;

public class DlgTeamMatch : DlgPanel
{
	public DlgButton _okBtn;

	public DlgButton _cancelBtn;

	public UILabel _label;

	public List<GameObject> _readyList;

	public UILabel _dungeonName;

	public GameObject _isReady;

	/// <summary>
	/// Tick adds milliseconds to this counter, so a period of 1000 is one second until
	/// RefreshDungeonInfo replaces it with the instance's setting.
	/// </summary>
	private UECounter Counter;

	/// <summary>
	/// Set from the instance's hangUpTickEnable; auto-accept needs this as well as the autoMatchOk
	/// game setting.
	/// </summary>
	private bool autoClickOk;

	private bool mIsSelfReady;

	public override void OnInit()
	{
		base.OnInit();
		if (UEGlobal.GetUEHangUpTick() != null)
		{
			// The hang-up auto flag is cleared when the dialog opens and set again only by the
			// auto-accept path in Tick.
			UEGlobal.GetUEHangUpTick().SetBoolAutoIn(false);
		}
		this._okBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnOkClickHandler));
		this._cancelBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnCancelClickHandler));
		this.Counter = new UECounter();
		this.Counter.period = 1000u;
		this.Counter.pause = false;
	}

	public override void OnShow()
	{
		base.OnShow();
		this.RefreshDungeonInfo();
	}

	public void RefreshDungeonInfo()
	{
		if (UEGlobal.GetTeamDungeonMan() == null || UEGlobal.GetTeamDungeonMan().MatchOkInfo == null)
		{
			this.Close();
			return;
		}
		uint id = (uint)UEGlobal.GetTeamDungeonMan().MatchOkInfo.instanceId;
		DYNAMIC_INSTANCE_CONFIG dungeonConfig = UEDataUtil.GetDungeonConfig(id);
		if (this._dungeonName != null && dungeonConfig != null)
		{
			if (dungeonConfig.id_instance > 0)
			{
				InstanceInfo instanceInfo = UEGlobal.GetInstanceInfo(dungeonConfig.id_instance);
				if (instanceInfo != null && this.Counter != null)
				{
					// autoClickReadyTick is in seconds, for example 5 gives a period of 5000 ms
					// before the automatic OK.
					this.Counter.period = instanceInfo.autoClickReadyTick * 1000u;
					this.autoClickOk = instanceInfo.hangUpTickEnable;
				}
			}
			if (UEGlobal.GetTeamDungeonMan().MatchOkInfo.type == UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE)
			{
				this._dungeonName.text = UEGlobal.GetString("DUNGEON_RANDOM_MATCH_TITLE");
			}
			else
			{
				// Without a dungeon object or a difficulty string, the plain dungeon name is shown
				// instead of the formatted name-plus-difficulty text.
				string difficultyStr = (UEGlobal.GetDungeon() == null) ? string.Empty : UEGlobal.GetDungeon().GetDifficultyStr((UEDungeon.DUNGEON_GRADE)dungeonConfig.difficulty);
				if (string.IsNullOrEmpty(difficultyStr))
				{
					this._dungeonName.text = dungeonConfig.name;
				}
				else
				{
					this._dungeonName.text = string.Format(UEGlobal.GetString("TEAM_MATCH_DIFFICULT_NAME"), dungeonConfig.name, difficultyStr);
				}
			}
		}
		this.RefreshMemberState();
		this.RefreshBtnState();
	}

	public void RefreshMemberState()
	{
		if (UEGlobal.GetTeamDungeonMan() == null || UEGlobal.GetTeamDungeonMan().MatchOkInfo == null)
		{
			return;
		}
		RpcDataVector<PlatformMemberInfo> acceptlist = UEGlobal.GetTeamDungeonMan().MatchOkInfo.Acceptlist;
		int acceptCount = 0;
		if (acceptlist != null)
		{
			acceptCount = acceptlist.Count;
		}
		// Slots from the accept count onward are hidden. For example, with 5 slots and 2 accepts,
		// slots 0 and 1 are shown and 2 to 4 are hidden.
		for (int i = 0; i < this._readyList.Count; i++)
		{
			if (i >= acceptCount)
			{
				this._readyList[i].SetActive(false);
			}
			else if (!this._readyList[i].activeSelf)
			{
				this._readyList[i].SetActive(true);
				UITweener[] tweens = this._readyList[i].GetComponentsInChildren<UITweener>();
				for (int j = 0; j < tweens.Length; j++)
				{
					tweens[j].ResetToBeginning();
					tweens[j].PlayForward();
				}
			}
		}
	}

	public void RefreshBtnState()
	{
		if (UEGlobal.GetTeamDungeonMan() == null || UEGlobal.GetTeamDungeonMan().MatchOkInfo == null)
		{
			return;
		}
		this.mIsSelfReady = false;
		RpcDataVector<PlatformMemberInfo> acceptlist = UEGlobal.GetTeamDungeonMan().MatchOkInfo.Acceptlist;
		if (acceptlist != null)
		{
			for (int i = 0; i < acceptlist.Count; i++)
			{
				PlatformMemberInfo platformMemberInfo = acceptlist[i] as PlatformMemberInfo;
				// The host counts as ready once its role ID appears in the accept list.
				if (platformMemberInfo.roleid == UEGlobal.GetHostPlayerID())
				{
					this.mIsSelfReady = true;
					break;
				}
			}
		}
		if (this.mIsSelfReady)
		{
			this._okBtn.Show(false);
			this._isReady.SetActive(true);
			this._cancelBtn.Show(false);
		}
		else
		{
			this._okBtn.Show(true);
			this._isReady.SetActive(false);
			this._cancelBtn.Show(true);
		}
	}

	protected override void Tick()
	{
		base.Tick();
		if (UEGlobal.GetTeamDungeonMan() == null || UEGlobal.GetTeamDungeonMan().MatchOkInfo == null)
		{
			return;
		}
		// MatchBeginTime is in milliseconds, so the difference is divided by 1000 to compare with
		// TimeOut in seconds.
		float elapsedSeconds = (float)(UETimeUtil.GetMilliSecond() - UEGlobal.GetTeamDungeonMan().MatchOkInfo.MatchBeginTime) / 1000f;
		if (elapsedSeconds > UEGlobal.GetTeamDungeonMan().MatchOkInfo.TimeOut)
		{
			this.Close();
			return;
		}
		// Truncates toward zero, for example TimeOut 30 with 12.4 s elapsed shows 17.
		int secondsLeft = (int)(UEGlobal.GetTeamDungeonMan().MatchOkInfo.TimeOut - elapsedSeconds);
		if (secondsLeft < 0)
		{
			secondsLeft = 0;
		}
		this._label.text = secondsLeft.ToString();
		// Because of short-circuiting, the counter only advances while both auto flags are on. The
		// click fires when IncCounter reports true and the counter is full, and the reset then
		// starts a fresh period.
		if (this.autoClickOk && UEGlobal.GetConfig().GameSet.autoMatchOk && this.Counter != null && this.Counter.IncCounter((uint)(Time.deltaTime * 1000f)) && this.Counter.IsFull())
		{
			if (UEGlobal.GetUEHangUpTick() != null)
			{
				UEGlobal.GetUEHangUpTick().SetBoolAutoIn(true);
			}
			if (this._okBtn != null)
			{
				this._okBtn.SimulateClick();
			}
			this.Counter.Reset(false);
		}
	}

	private void OnOkClickHandler()
	{
		this.enter();
	}

	private void OnCancelClickHandler()
	{
		this.cancel();
	}

	private void cancel()
	{
		if (UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().MatchOkInfo != null)
		{
			int instanceId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.instanceId;
			long teamId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.TeamId;
			int poolId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.PoolId;
			UEGlobal.GetTeamDungeonMan().DoMatchEnter(false, instanceId, teamId, poolId);
		}
		// The dialog closes even when no match info is present, so no request is sent.
		this.Close();
	}

	private void enter()
	{
		if (UEGlobal.GetTeamDungeonMan() != null && UEGlobal.GetTeamDungeonMan().MatchOkInfo != null)
		{
			int instanceId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.instanceId;
			long teamId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.TeamId;
			int poolId = UEGlobal.GetTeamDungeonMan().MatchOkInfo.PoolId;
			// Unlike cancel, the dialog stays open after accepting.
			UEGlobal.GetTeamDungeonMan().DoMatchEnter(true, instanceId, teamId, poolId);
		}
	}
}
