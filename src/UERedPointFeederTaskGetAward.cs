/// <summary>
/// Decides whether a yellow red point should mark task awards that are ready to claim, and on which
/// buttons it appears. CanShow lets the task limit of the first red-point level config row suppress
/// the point. It then asks the host task manager whether the active main task, or any active branch
/// task, can hand out its award, and stops at the first match. SetRedPointBtns adds the main
/// dialog's open button, the main menu's daily task button and the first tab cell of the task
/// dialog, each only while its dialog exists.
/// </summary>
public class UERedPointFeederTaskGetAward : UERedPointBase
{
	public UERedPointFeederTaskGetAward()
	{
	}

	public override bool CanShow()
	{
		UEHostPlayer var_host_player = UEGlobal.GetHostPlayer();

		if(var_host_player != null)
		{
            System.Collections.Generic.List<UIDataRedPointLevel> _var_config_list = UIDataUtil.GetLstRedPointLevel();
            int _var_player_level = UEGlobal.GetHostPlayerLevel();
            // Only the first config row is read, and a null or empty list applies no limit at all.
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
			System.Collections.Generic.List<UETaskDef.ActiveTask> var_branch_task = var_host.GetActiveBranchTask();
			
			// The main task is checked before the branch tasks, and a null main task goes straight
			// to the branch loop.
			if(var_main_task != null && var_host.CanGetTaskAward( var_main_task.taskTID))
			{
				return true;
			}
			
			for(int _var_index = 0; _var_index < var_branch_task.Count; _var_index++)
			{
				if(var_host.CanGetTaskAward( var_branch_task[_var_index].taskTID))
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
			AddBtn(_var_main_menu._dailyTaskButton);
		}

		DlgTaskMain _var_dlg_task = UEGlobal.GetUIMan().GetDialog<DlgTaskMain>();
		if(_var_dlg_task != null)
		{
			AddBtn(_var_dlg_task._gridViewTab.GetCell(0));
		}

		UEHostTask var_host = UEGlobal.GetHostTaskMan();
		UETaskMan var_taskman = UEGlobal.GetTaskMan();
		
		if(var_host == null || var_taskman == null)
		{	
			return;
		}
		
		UETaskDef.ActiveTask var_main_task = var_host.GetActiveMainTask();
	}

	public override DlgButton.RedPointType GetRedPointType()
	{
		return DlgButton.RedPointType.Yellow;
	}
}
