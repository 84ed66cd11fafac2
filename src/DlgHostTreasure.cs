/*
 * Shows the host's cash, bound cash, money and vitality on labels, with add buttons that open the
 * matching charge, help or vitality dialogs. OnInit creates a counter and refreshes once. Tick
 * then adds each frame's time in milliseconds and re-reads all four values once the counter passes
 * 500, resetting it afterward. Vitality is shown as current over a per-level cap and toggles a
 * full-strength marker. The isOncePlay flag makes tween group 4 play once when vitality first
 * reaches the cap, and resets that tween when vitality drops below it.
 */
using UnityEngine;

public class DlgHostTreasure : DlgChild
{
	public const uint FRESH_DELTA_TIME = 1000u;

	private const int VitalGroupId = 4;

	public DlgButton ButtonCashAdd;

	public DlgButton ButtonBindCashAdd;

	public DlgButton ButtonMoneyAdd;

	public DlgButton ButtonVitalAdd;

	public UILabel LabelCash;

	public UILabel LabelBindCash;

	public UILabel LabelMoney;

	public UILabel LabelVital;

	public GameObject FullStrength;

	public int GoldFlashTweenID = -2;

	private UECounter mCntFreshInfo;

	/// <summary>
	/// True while the full-vitality tween is armed; cleared once it plays so later refreshes at
	/// full vitality do not restart it.
	/// </summary>
	private bool isOncePlay = true;

	public DlgHostTreasure()
	{
	}

	public override void OnInit()
	{
		base.OnInit();
		this.mCntFreshInfo = new UECounter();
		this.mCntFreshInfo.period = 1000u;
		this.mCntFreshInfo.Reset(false);
		// Resets tween group 4, the one DisplayVital plays at full vitality, so it starts from its
		// initial state.
		UEUITools.ResetTween(base.gameObject, 4, true, true);
		this.isOncePlay = true;
		if (this.ButtonCashAdd != null)
		{
			this.ButtonCashAdd.SetOnClickCallback(new DlgButton.ButtonDelegate(this.CashAddOnClick));
		}
		if (this.ButtonBindCashAdd != null)
		{
			this.ButtonBindCashAdd.SetOnClickCallback(new DlgButton.ButtonDelegate(this.BindCashAddOnClick));
		}
		if (this.ButtonMoneyAdd != null)
		{
			this.ButtonMoneyAdd.SetOnClickCallback(new DlgButton.ButtonDelegate(this.MoneyAddOnClick));
		}
		if (this.ButtonVitalAdd != null)
		{
			this.ButtonVitalAdd.SetOnClickCallback(new DlgButton.ButtonDelegate(this.VitalAddOnClick));
		}
		this.Refresh();
	}

	private void CashAddOnClick()
	{
		// Does nothing when the charge feature switch is off.
		if (!UEFunctionSwtich.Get().CheckFuncSwitch(UEFunctionSwtich.FUNC_TYPE.FUNC_OPEN_CHARGE))
		{
			return;
		}
		DlgChargeMain dlgChargeMain = UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
		if (dlgChargeMain != null)
		{
			dlgChargeMain.ClickTab(DlgChargeMain.ChargeTab.CHARGE);
		}
	}

	private void BindCashAddOnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgCashHelp>(false);
	}

	private void MoneyAddOnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgMidas>(false);
	}

	private void VitalAddOnClick()
	{
		UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
	}

	public override void OnShow()
	{
		base.OnShow();
		UEUITools.PlayTween(this, this.GoldFlashTweenID, true, null, false);
	}

	protected override void Tick()
	{
		base.Tick();
		if (this.mCntFreshInfo != null)
		{
			// Frame time is truncated to whole milliseconds; at 60 fps deltaTime of about 0.0167 s
			// becomes 16.
			int elapsedMs = (int)(Time.deltaTime * 1000f);
			this.mCntFreshInfo.IncCounter((uint)elapsedMs);
			// With 16 ms frames the counter reaches 512 after 32 frames, so the labels refresh
			// roughly every half second of frame time.
			if (this.mCntFreshInfo.counter > 500u)
			{
				this.Refresh();
				this.mCntFreshInfo.Reset(false);
			}
		}
	}

	private void Refresh()
	{
		this.DisplayCash();
		this.DisplayBindCash();
		this.DisplayMoney();
		this.DisplayVital();
	}

	private void DisplayCash()
	{
		if (this.LabelCash != null && UEGlobal.GetHostTreasure() != null)
		{
			this.LabelCash.text = UEGlobal.GetHostTreasure().GetCashStr();
		}
	}

	private void DisplayBindCash()
	{
		if (this.LabelBindCash != null && UEGlobal.GetHostTreasure() != null)
		{
			this.LabelBindCash.text = UEGlobal.GetHostTreasure().GetBindCashStr();
		}
	}

	private void DisplayMoney()
	{
		if (this.LabelMoney != null && UEGlobal.GetHostTreasure() != null)
		{
			this.LabelMoney.text = UEGlobal.GetHostTreasure().GetMoneyStr();
		}
	}

	private void DisplayVital()
	{
		if (this.LabelVital != null && UEGlobal.GetHostTreasure() != null)
		{
			UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
			LEVEL_VITAL_MAX_CONFIG vitalMaxConfig = UEDataUtil.GetVitalMaxConfig();
			if (hostPlayer != null && vitalMaxConfig != null)
			{
				// Level is 1-based into max_vital: level 1 reads max_vital[0], while level 0 or a
				// level past the end of the table gives a cap of 0.
				int maxVital = (hostPlayer.Level - 1 < 0 || hostPlayer.Level - 1 >= vitalMaxConfig.max_vital.Length) ? 0 : vitalMaxConfig.max_vital[hostPlayer.Level - 1];
				this.LabelVital.text = string.Format("{0}/{1}", UEGlobal.GetHostTreasure().CurVital, maxVital);
				if (this.FullStrength != null)
				{
					if (UEGlobal.GetHostTreasure().CurVital >= maxVital)
					{
						if (this.isOncePlay)
						{
							this.isOncePlay = false;
							UEUITools.ResetTween(base.gameObject, 4, true, true);
							// Reset before play so the tween always runs from its start when
							// vitality reaches the cap.
							UEUITools.PlayTween(this, 4, true, null, false);
						}
						this.FullStrength.SetActive(true);
					}
					else
					{
						// Re-arms the tween only after it has played, so it can play again the
						// next time vitality fills up.
						if (!this.isOncePlay)
						{
							UEUITools.ResetTween(base.gameObject, 4, true, true);
							this.isOncePlay = true;
						}
						this.FullStrength.SetActive(false);
					}
				}
			}
			else
			{
				// Shown when the host player or the vitality cap config is unavailable.
				this.LabelVital.text = "-/-";
			}
		}
	}
}
