/*
 * Represents one selectable scene on the world map and lets the player travel to it. Init wires
 * the click on this object's own DlgButton and creates a refresh counter; Tick does nothing until
 * that counter exists, so Init must run first. Tick feeds frame time into the counter and
 * periodically reloads the occupying league's name for SceneId. A click passes three checks before
 * asking for confirmation: the player must not be fighting, must meet NeedLv, and must not be in
 * the wedding-parade state. The confirmation box carries SceneId through to JumpMap, which sends
 * the transport request and closes DlgMap.
 */
using System.Text;
using UnityEngine;

public class DlgMapSceneInstance : DlgBase
{
	public const uint FRESH_DELTA_TIME = 2000;
	public UISprite _sp;
	public UILabel _nameLabel;
	public UILabel _OccupationLabel;
	public Vector3 TransPostion;
	public int SceneId;
	public int NeedLv;
	public string MapName;

	private UECounter mCntFreshInfo;

	/// <summary>
	/// Keeps MapName in step with the label, because the confirmation message is built from MapName
	/// rather than from the label text.
	/// </summary>
	public void SetName(string str)
	{
		_nameLabel.text = str;
		this.MapName = str;
	}

	public void Init()
	{
		DlgButton blockButton = this.gameObject.GetComponent<DlgButton>();

		if (blockButton != null)
		{
			blockButton.SetOnClickCallback(OnClickWorldMap);
		}

		this.mCntFreshInfo = new UECounter();
		this.mCntFreshInfo.period = FRESH_DELTA_TIME;
		this.mCntFreshInfo.Reset(true);
	}

	protected override void Tick()
	{
		base.Tick();

		if (this.mCntFreshInfo == null)
		{
			return;
		}

		// The cast drops fractional milliseconds: a frame of 0.0166 s contributes 16.
		int ms = (int)(Time.deltaTime * 1000);
		this.mCntFreshInfo.IncCounter((uint)ms);
		// The refresh fires once the counter passes 500, not at FRESH_DELTA_TIME. Reset(false)
		// then starts the count again.
		if (this.mCntFreshInfo.counter > 500)
		{
			RefreshOccupationInfo();
			this.mCntFreshInfo.Reset(false);
		}
	}

	private void RefreshOccupationInfo()
	{
		if (this._OccupationLabel != null)
		{
			bool bHasContent = false;
			string InfoText = string.Empty;

			// An empty or null league name clears the label, so a stale name does not stay on
			// screen.
			InfoText = UEGlobal.GetOccupationLeagueName(this.SceneId);
			bHasContent = !string.IsNullOrEmpty(InfoText);

			if (bHasContent)
			{
				this._OccupationLabel.text = InfoText;
			}
			else
			{
				this._OccupationLabel.text = string.Empty;
			}
		}
	}

	private void OnClickWorldMap()
	{
		UEHostPlayer Player = UEGlobal.GetHostPlayer();

		if (Player == null)
		{
			return;
		}

		if (Player.Fighting)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("FIGHTING_NOT_JUMP_MAP"), DlgTipMan.MessageType.ERROR);
			return;
		}

		if(Player.Level < this.NeedLv)
		{
			UEGlobal.ShowNotify(
				string.Format(UEGlobal.GetString("JUMP_MAP_LV_LESS"), this.NeedLv.ToString()),
				DlgTipMan.MessageType.ERROR);
			return;
		}

		// Each part of the chain is null-checked, so a player with no FSM or no current state is
		// allowed through.
		if(Player.FSM != null && Player.FSM.curState != null && Player.FSM.curState.idState == STATE_ID.STATE_WEDDINGPARADE)
		{
			UEGlobal.ShowNotify(UEGlobal.GetString("MARRY_PARADE_FORBIT"), DlgTipMan.MessageType.ERROR);
			return;
		}

		string msg = string.Format(UEGlobal.GetString("JUMP_MAP_MSG"), this.MapName);
		string msgTitle = UEGlobal.GetString("JUMP_MAP_TITLE");
		// SceneId travels as the first extra argument and comes back to JumpMap as info1.
		UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, msg, msgTitle, this.JumpMap, this.SceneId);
	}

	private void JumpMap(DlgMsgBox.MB_BUTTON whichBtn, object info1 = null, object info2 = null, object info3 = null)
	{
		if (whichBtn == DlgMsgBox.MB_BUTTON.OK)
		{
			// The unboxing cast depends on info1 being the int SceneId that OnClickWorldMap passed
			// in.
			int MapId = (int)info1;
			UEC2SCmd.UEGSC2STransport( MapId, 0);
			UEGlobal.GetUIMan().CloseDialog<DlgMap>();
		}
	}
}
