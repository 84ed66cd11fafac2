/// <summary>
/// Decides whether a yellow red point should mark welfare activities, leaving the decision to the
/// welfare manager's yellow-activity check. The point is added to the main dialog's open button,
/// the main menu's welfare button and the charge dialog's welfare tab.
/// </summary>
public class UERedPointWelfareOther : UERedPointBase
{
	public UERedPointWelfareOther()
	{
	}

	public override bool CanShow()
	{
		System.Collections.Generic.List<UIDataRedPointLevel> _var_config_list = UIDataUtil.GetLstRedPointLevel();
		// The welfare limit is checked only when a host player exists. With no host player this
		// check is skipped, and the welfare manager alone decides.
		if(null != _var_config_list && _var_config_list.Count > 0 && UEGlobal.GetHostPlayer() != null && UEGlobal.IsLimited(_var_config_list[0].welfare_other))
		{
			return false;
		}

		if(UEGlobal.GetWelfareMan() != null)
		{
			return UEGlobal.GetWelfareMan().CheckYellowActivity();
		}
		// With no welfare manager the point stays hidden.
		return false;
	}

	protected override void SetRedPointBtns()
	{
		DlgMain _var_dlg_main = UEGlobal.GetUIMan().GetDialog<DlgMain>();
		if(_var_dlg_main != null)
		{
			AddBtn(_var_dlg_main._openMainButtons);
		}
		DlgMainMenu _var_main_menu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
		if(_var_main_menu != null)
		{
			AddBtn(_var_main_menu._welfareButton);
		}

		DlgChargeMain _var_charge_main = UEGlobal.GetUIMan().GetDialog<DlgChargeMain>();
		if(_var_charge_main != null)
		{
			AddBtn(_var_charge_main.GetCell(DlgChargeMain.ChargeTab.WELFARE));
		}
	}

	public override DlgButton.RedPointType GetRedPointType()
	{
		return DlgButton.RedPointType.Yellow;
	}
}
