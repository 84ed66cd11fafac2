/// <summary>
/// Decides whether a yellow red point should mark a wing that can be time-activated or unlocked,
/// and on which buttons it appears. CanShow needs the host player and the host user and honours the
/// wing limit of the first red-point level config row. It then checks each configured wing's tid
/// against the host wing data and stops at the first wing that is ready. SetRedPointBtns adds the
/// main dialog's open button, the main menu's minion button and the third tab cell of the minion
/// dialog.
/// </summary>
public class UERedPointWing : UERedPointBase
{
	public UERedPointWing()
	{
	}

	public override bool CanShow()
	{
		UEHostPlayer var_host_player = UEGlobal.GetHostPlayer();
		UEHostUser var_host_user = UEGlobal.GetHostUser();

		if(var_host_player != null && var_host_user != null)
		{
            System.Collections.Generic.List<UIDataRedPointLevel> _var_config_list = UIDataUtil.GetLstRedPointLevel();
            int _var_player_level = UEGlobal.GetHostPlayerLevel();

            if (null != _var_config_list && _var_config_list.Count > 0 && UEGlobal.IsLimited(_var_config_list[0].wing_limit))
            {
                return false;
            }

            UEHostWing var_host = var_host_user.HostWing;

			System.Collections.Generic.List<UIDataWing> _lstwing = UIDataUtil.GetLstWing();

            for(int _var_index = 0; _var_index < _lstwing.Count; _var_index++)
			{
                uint _u_wing_id = _lstwing[_var_index].tid;
				
				// Either condition is enough to show the point, and time activation is asked
				// first.
				if(var_host.CanWingBeTimeActive(_u_wing_id) || var_host.CanWingUnlock(_u_wing_id))
				{
					return true;
				}
            }
        }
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
			AddBtn(_var_main_menu._minionButton);
		}

		DlgMinionMain _var_dlg_minion = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
		if(_var_dlg_minion != null)
		{
			AddBtn(_var_dlg_minion._gridViewTab.GetCell(2));
		}
	}

	public override DlgButton.RedPointType GetRedPointType()
	{
		return DlgButton.RedPointType.Yellow;
	}
}
