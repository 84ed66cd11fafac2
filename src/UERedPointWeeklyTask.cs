/// <summary>
/// Decides whether a yellow red point should show for claimable awards among the daily task config
/// rows whose task_type is 1. CanShow returns false when there is no host player, task manager or
/// host task manager, or when the task limit of the first config row applies. It then scans the
/// daily task list in order and returns true at the first row that both has a claimable award and
/// has task_type 1. SetRedPointBtns adds the main menu's daily task button and the third tab cell
/// of the task dialog, but not the main dialog's open button.
/// </summary>
public class UERedPointWeeklyTask : UERedPointBase
{
	public UERedPointWeeklyTask()
	{
	}

	public override bool CanShow()
	{
		UEHostPlayer var_host_player = UEGlobal.GetHostPlayer();

		if(var_host_player != null)
		{
            System.Collections.Generic.List<UIDataRedPointLevel> _var_config_list = UIDataUtil.GetLstRedPointLevel();
            int _var_player_level = UEGlobal.GetHostPlayerLevel();
            if (null != _var_config_list && _var_config_list.Count > 0 && UEGlobal.IsLimited(_var_config_list[0].task_limit))
            {
                return false;
            } 

            UEHostTask var_host = UEGlobal.GetHostTaskMan();
			UETaskMan var_taskman = UEGlobal.GetTaskMan();
			
			if(var_host == null || var_taskman == null)
			{
				return false;
			}
			
			UETaskDef.ActiveTask var_main_task = var_host.GetActiveMainTask();

            System.Collections.Generic.List<UIDataDailyTask> _lstdailytask = UIDataUtil.GetLstDailyTask();

            for (int _var_index = 0; _var_index < _lstdailytask.Count; _var_index++)
            {
                int _var_task_id = _lstdailytask[_var_index].taskID;
                // The int task id from config is cast to uint for the award query.
                if (var_host.CanGetTaskAward((uint)_var_task_id))
                {
                    // A row that has a claimable award but a different task_type does not end the
                    // scan, and the loop moves on to the next row.
                    if (_lstdailytask[_var_index].task_type == 1)
                    {
                        return true;
                    }
                }
            }
		}
		return false;
	}

	protected override void SetRedPointBtns()
	{
		DlgMainMenu _var_main_menu = UEGlobal.GetUIMan().GetDialog<DlgMainMenu>();
		if(_var_main_menu != null)
		{
			AddBtn(_var_main_menu._dailyTaskButton);
		}

		DlgTaskMain _var_dlg_task = UEGlobal.GetUIMan().GetDialog<DlgTaskMain>();
		if(_var_dlg_task != null)
		{
			AddBtn(_var_dlg_task._gridViewTab.GetCell(2));
		}
	}

	public override DlgButton.RedPointType GetRedPointType()
	{
		return DlgButton.RedPointType.Yellow;
	}
}
