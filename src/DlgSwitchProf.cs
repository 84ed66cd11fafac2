/*
 * Drives a dialog in which the host player picks one of two branches of its profession. OnInit
 * sets the branch icons, effects and tint colours, then finds the UIDataSwitchProf entry whose
 * prof equals the host's profession. It clears the four labels and, when an entry was found, fills
 * them, wires both buttons, sets up the two model cameras and creates one demo model per side.
 * OnShow hides the models, Tick reveals each one once its resources are loaded and keeps its
 * animation looping, and OnClose releases them. A click sends the chosen branch to the server and
 * closes the dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 转职选择界面
/// </summary>
public class DlgSwitchProf : DlgPanel
{
	/// <summary>
	/// Per-branch look: color tints that branch's widget group, and effetPathSmall names the UI
	/// effect placed under its effect node. The array is indexed by the real branch that
	/// GetBranchEffect computes.
	/// </summary>
	[Serializable]
	public class BranchEffect
	{
		public Color color;

		public string effetPathSmall;
	}

	public UILabel _leftBranchDes;

	public UILabel _leftBranchName;

	public DlgButton _leftBranchBtn;

	public Camera _leftCam;

	public Transform _leftCamTL;

	public Transform _leftCamBR;

	public Transform _leftModelRoot;

	public UEDemoPlayer _leftModel;

	public UILabel _rightBranchDes;

	public UILabel _rightBranchName;

	public DlgButton _rightBranchBtn;

	public Camera _rightCam;

	public Transform _rightCamTL;

	public Transform _rightCamBR;

	public Transform _rightModelRoot;

	public UEDemoPlayer _rightModel;

	public UISprite[] _professionIcon;

	public UIWidget[] BranchColorWidgets1;

	public UIWidget[] BranchColorWidgets2;

	public DlgSwitchProf.BranchEffect[] BranchEffects;

	public GameObject[] _effectNode;

	public UILabel Tip;

	/// <summary>
	/// Entry for the host's profession. It stays null when none matches, and then RefreshData, Tick
	/// and both click handlers do nothing.
	/// </summary>
	private UIDataSwitchProf _data;

	public override void OnInit()
	{
		base.OnInit();
		this.SetBranch();
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		// Returning here, or at the empty-list check, skips the line below that hides Tip.
		if (hostPlayer == null)
		{
			return;
		}
		List<UIDataSwitchProf> lstSwitchProf = UIDataUtil.GetLstSwitchProf();
		if (lstSwitchProf == null || lstSwitchProf.Count < 1)
		{
			return;
		}
		for (int i = 0; i < lstSwitchProf.Count; i++)
		{
			if (lstSwitchProf[i].prof == hostPlayer.Profession)
			{
				this._data = lstSwitchProf[i];
				break;
			}
		}
		// Labels are cleared before filling, so with no matching entry they end up blank.
		this.ResetData();
		if (this._data != null)
		{
			this.RefreshData();
		}
		this.Tip.active = false;
	}

	private void ResetData()
	{
		if (this._leftBranchName != null)
		{
			this._leftBranchName.text = string.Empty;
		}
		if (this._leftBranchDes != null)
		{
			this._leftBranchDes.text = string.Empty;
		}
		if (this._rightBranchName != null)
		{
			this._rightBranchName.text = string.Empty;
		}
		if (this._rightBranchDes != null)
		{
			this._rightBranchDes.text = string.Empty;
		}
	}

	private void RefreshData()
	{
		if (this._data == null)
		{
			return;
		}
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer == null)
		{
			return;
		}
		if (this._leftBranchName != null)
		{
			this._leftBranchName.text = this._data.branchNameLeft;
		}
		if (this._leftBranchDes != null)
		{
			this._leftBranchDes.text = this._data.branchDesLeft;
		}
		if (this._rightBranchName != null)
		{
			this._rightBranchName.text = this._data.branchNameRight;
		}
		if (this._rightBranchDes != null)
		{
			this._rightBranchDes.text = this._data.branchDesRight;
		}
		if (this._leftBranchBtn != null)
		{
			this._leftBranchBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnClickLeftBranch));
		}
		if (this._rightBranchBtn != null)
		{
			this._rightBranchBtn.SetOnClickCallback(new DlgButton.ButtonDelegate(this.OnClickRightBranch));
		}
		if (this._leftCam != null && this._leftCamBR != null && this._leftCamTL != null)
		{
			// Clearing only depth lets the model camera draw over what is already on screen. The
			// culling mask takes the Default layer plus one fixed extra layer bit.
			this._leftCam.clearFlags = CameraClearFlags.Depth;
			this._leftCam.cullingMask = (1 << LayerMask.NameToLayer("Default") | 512);
			// UIViewport ties this camera's viewport to the screen rectangle spanned by the
			// top-left and bottom-right transforms, as seen through the 2D UI camera.
			UIViewport orAddComponent = UEMonoTools.GetOrAddComponent<UIViewport>(this._leftCam.gameObject);
			if (orAddComponent != null)
			{
				orAddComponent.sourceCamera = DlgRoot.Instance.Camera2D;
				orAddComponent.topLeft = this._leftCamTL;
				orAddComponent.bottomRight = this._leftCamBR;
			}
		}
		if (this._rightCam != null && this._rightCamBR != null && this._rightCamTL != null)
		{
			this._rightCam.clearFlags = CameraClearFlags.Depth;
			this._rightCam.cullingMask = (1 << LayerMask.NameToLayer("Default") | 512);
			UIViewport orAddComponent2 = UEMonoTools.GetOrAddComponent<UIViewport>(this._rightCam.gameObject);
			if (orAddComponent2 != null)
			{
				orAddComponent2.sourceCamera = DlgRoot.Instance.Camera2D;
				orAddComponent2.topLeft = this._rightCamTL;
				orAddComponent2.bottomRight = this._rightCamBR;
			}
		}
		UEDemoPlayerMan demoPlayerMan = UEGlobal.GetDemoPlayerMan();
		if (demoPlayerMan != null)
		{
			// Both previews copy the host's gender and profession and differ only in skin and
			// weapon, taken from the left or right fields of the entry. Each preview has its own
			// fixed pid.
			DemoPlayerInfo demoPlayerInfo = new DemoPlayerInfo();
			demoPlayerInfo.pid = 27L;
			demoPlayerInfo.gender = hostPlayer.Gender;
			demoPlayerInfo.profession = hostPlayer.Profession;
			demoPlayerInfo.skinId = (uint)this._data.skinLeft;
			demoPlayerInfo.weaponId = (uint)this._data.weaponLeft;
			// When the model may not load, the field keeps its previous value and the parenting
			// below is skipped if that value is null.
			if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.PLAYER_SWITCH_PROF))
			{
				this._leftModel = demoPlayerMan.CreateDemoPlayer(demoPlayerInfo);
			}
			if (this._leftModel != null && this._leftModelRoot != null)
			{
				this._leftModel.ObjTransform.parent = this._leftModelRoot;
				this._leftModel.ObjTransform.localPosition = Vector3.zero;
				this._leftModel.ObjTransform.localRotation = Quaternion.identity;
			}
			DemoPlayerInfo demoPlayerInfo2 = new DemoPlayerInfo();
			demoPlayerInfo2.pid = 28L;
			demoPlayerInfo2.gender = hostPlayer.Gender;
			demoPlayerInfo2.profession = hostPlayer.Profession;
			demoPlayerInfo2.skinId = (uint)this._data.skinRight;
			demoPlayerInfo2.weaponId = (uint)this._data.weaponRight;
			if (UEGlobal.CanLoadUIModel(UEConfig.UIModelID.PLAYER_SWITCH_PROF))
			{
				this._rightModel = demoPlayerMan.CreateDemoPlayer(demoPlayerInfo2);
			}
			if (this._rightModel != null && this._rightModelRoot != null)
			{
				this._rightModel.ObjTransform.parent = this._rightModelRoot;
				this._rightModel.ObjTransform.localPosition = Vector3.zero;
				this._rightModel.ObjTransform.localRotation = Quaternion.identity;
			}
		}
	}

	public override void OnShow()
	{
		base.OnShow();
		// Models are hidden on show, so they first appear through Tick once IsResComplete reports
		// their resources loaded.
		if (this._leftModel != null)
		{
			this._leftModel.Visible = false;
		}
		if (this._rightModel != null)
		{
			this._rightModel.Visible = false;
		}
	}

	public override void OnHide()
	{
		base.OnHide();
		if (this._leftModel != null)
		{
			this._leftModel.Visible = false;
		}
		if (this._rightModel != null)
		{
			this._rightModel.Visible = false;
		}
	}

	public override void OnClose()
	{
		base.OnClose();
		// Release is called and the field is cleared, so a later Tick or OnShow finds no model.
		if (this._leftModel != null)
		{
			this._leftModel.Release();
			this._leftModel = null;
		}
		if (this._rightModel != null)
		{
			this._rightModel.Release();
			this._rightModel = null;
		}
	}

	protected override void Tick()
	{
		base.Tick();
		if (this._data == null)
		{
			return;
		}
		if (this._leftModel != null && this._leftModel.IsResComplete())
		{
			if (!this._leftModel.Visible)
			{
				this._leftModel.Visible = true;
			}
			// The entity is updated by hand each tick, and the branch animation is started again
			// whenever it is not playing, which makes it loop. The right side below works the same
			// way.
			if (this._leftModel.PlayerEntity != null)
			{
				this._leftModel.PlayerEntity.Update();
				if (!this._leftModel.PlayerEntity.IsActionPlaying(this._data.animationLeft))
				{
					this._leftModel.PlaySkillAction(this._data.animationLeft, false, 0, null);
				}
			}
		}
		if (this._rightModel != null && this._rightModel.IsResComplete())
		{
			if (!this._rightModel.Visible)
			{
				this._rightModel.Visible = true;
			}
			if (this._rightModel.PlayerEntity != null)
			{
				this._rightModel.PlayerEntity.Update();
				if (!this._rightModel.PlayerEntity.IsActionPlaying(this._data.animationRight))
				{
					this._rightModel.PlaySkillAction(this._data.animationRight, false, 0, null);
				}
			}
		}
	}

	private void OnClickLeftBranch()
	{
		if (this._data == null)
		{
			return;
		}
		// The branch id from the entry is sent, not the side. The dialog closes right after the
		// command is issued.
		UEC2SCmd.CmdSwitchBranch(this._data.branchLeft);
		base.Close();
	}

	private void OnClickRightBranch()
	{
		if (this._data == null)
		{
			return;
		}
		UEC2SCmd.CmdSwitchBranch(this._data.branchRight);
		base.Close();
	}

	public void SetBranch()
	{
		UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
		if (hostPlayer != null)
		{
			// Each profession maps the two icons to a pair of sprite names. A profession outside
			// these five cases leaves the icons unchanged.
			switch (hostPlayer.Profession)
			{
			case DataDef.PROF_WARRIOR:
				this._professionIcon[0].spriteName = "skill_wind_ico";
				this._professionIcon[1].spriteName = "skill_light_ico";
				break;
			case DataDef.PROF_DEMON:
				this._professionIcon[0].spriteName = "skill_dark_ico";
				this._professionIcon[1].spriteName = "skill_fire_ico";
				break;
			case DataDef.PROF_MAGE:
				this._professionIcon[0].spriteName = "skill_fire_ico";
				this._professionIcon[1].spriteName = "skill_ice_ico";
				break;
			case DataDef.PROF_DANCER:
				this._professionIcon[0].spriteName = "skill_light_ico";
				this._professionIcon[1].spriteName = "skill_dark_ico";
				break;
			case DataDef.PROF_ARCHER:
				this._professionIcon[0].spriteName = "skill_fire_ico";
				this._professionIcon[1].spriteName = "skill_ice_ico";
				break;
			}
			// Sides are numbered 1 and 2 here, and GetBranchEffect turns each into the real index
			// used for BranchEffects.
			UEGlobal.AddUIEffect(this.GetBranchEffect(1).effetPathSmall, this._effectNode[0].transform, null, null);
			UEGlobal.AddUIEffect(this.GetBranchEffect(2).effetPathSmall, this._effectNode[1].transform, null, null);
			this.SetBranchColor(1);
			this.SetBranchColor(2);
		}
	}

	/// <summary>
	/// Tints every non-null widget of group 1 or 2 with that branch's colour. It returns without
	/// change when no effect is found, and branch numbers other than 1 and 2 do nothing.
	/// </summary>
	private void SetBranchColor(int branch)
	{
		DlgSwitchProf.BranchEffect branchEffect = this.GetBranchEffect(branch);
		if (branchEffect == null)
		{
			return;
		}
		if (branch == 1)
		{
			for (int i = 0; i < this.BranchColorWidgets1.Length; i++)
			{
				if (this.BranchColorWidgets1[i] != null)
				{
					this.BranchColorWidgets1[i].color = branchEffect.color;
				}
			}
		}
		else if (branch == 2)
		{
			for (int j = 0; j < this.BranchColorWidgets2.Length; j++)
			{
				if (this.BranchColorWidgets2[j] != null)
				{
					this.BranchColorWidgets2[j].color = branchEffect.color;
				}
			}
		}
	}

	public DlgSwitchProf.BranchEffect GetBranchEffect(int branch)
	{
		// The profession and the side 1 or 2 are mapped to an index. A null array or an index
		// outside BranchEffects gives null.
		int profRealBranch = UEPlayerUtil.GetProfRealBranch(UEGlobal.GetHostPlayer().Profession, branch);
		if (this.BranchEffects != null && profRealBranch >= 0 && profRealBranch < this.BranchEffects.Length)
		{
			return this.BranchEffects[profRealBranch];
		}
		return null;
	}

	public void ShowTip()
	{
		this.Tip.active = true;
	}
}
