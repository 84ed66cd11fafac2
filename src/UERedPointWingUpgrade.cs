/// <summary>
/// Decides whether a red point should mark a wing that can be upgraded or broken through. It uses
/// the same host checks, wing limit and wing list as the wing unlock point, and stops at the first
/// configured wing the host wing data accepts. It marks only the third tab cell of the minion
/// dialog. GetRedPointType is not overridden, so the colour comes from the base class.
/// </summary>
public class UERedPointWingUpgrade : UERedPointBase
{
	public UERedPointWingUpgrade()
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
                // One wing that qualifies is enough, and the wings are checked in config list
                // order.
                if(var_host.CanWingUpgradeOrBreak(_u_wing_id))
				{
					return true;
				}
            }
        }
		return false;
	}

	protected override void SetRedPointBtns()
	{
		DlgMinionMain _var_dlg_minion = UEGlobal.GetUIMan().GetDialog<DlgMinionMain>();
		if(_var_dlg_minion != null)
		{
			AddBtn(_var_dlg_minion._gridViewTab.GetCell(2));
		}
	}
}
