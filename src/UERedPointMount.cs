/// <summary>
/// Decides whether a yellow red point should mark a mount that can be time-activated or unlocked,
/// and on which buttons it appears. CanShow needs both the host player and the host user and
/// honours the mount limit of the first red-point level config row. It then walks every configured
/// mount until the host mount data reports one as ready. SetRedPointBtns adds the main dialog's
/// open button, the main menu's minion button and the second tab cell of the minion dialog.
/// </summary>
public class UeRedPointMount : UERedPointBase
{
	public UeRedPointMount()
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

            if (null != _var_config_list && _var_config_list.Count > 0 && UEGlobal.IsLimited(_var_config_list[0].mount_limit))
            {
                return false;
            }

            UEHostMount var_host = var_host_user.HostMount;

			System.Collections.Generic.List<UIDataMount> _lstmount = UIDataUtil.GetLstMount();

            for (int _var_index = 0; _var_index < _lstmount.Count; _var_index++)
			{
				// The configured tid is cast to int before it is passed to both host mount
				// queries.
				int _var_mount_id = (int)_lstmount[_var_index].tid;
				
				// Either condition is enough to show the point, and time activation is asked
				// first.
				if(var_host.CanMountBeTimeActive( _var_mount_id) || var_host.CanMountUnlock(_var_mount_id))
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
			AddBtn(_var_dlg_minion._gridViewTab.GetCell(1));
		}
	}

	public override DlgButton.RedPointType GetRedPointType()
	{
		return DlgButton.RedPointType.Yellow;
	}
}
