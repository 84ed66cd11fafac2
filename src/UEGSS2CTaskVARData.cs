/*
 * Decodes a task notification: taskBase is read first, and its reason picks which payload, if any,
 * follows. Only the notify field for that reason is created and filled; the others stay null, so a
 * handler must check taskBase.reason before reading them. Several reasons carry no payload. A
 * debug reason logs a list of active task ids, and an unknown reason is logged with nothing
 * further read.
 */
using LANRAREL.Common;
using BelraVex;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CTaskVARData : UEGSCmd
{
	public TaskNotifyBase taskBase = new TaskNotifyBase();
	public NotifyNewTask notifyNewTask;
	public NotifySlotSetNum notifySlotSetNum;
	public NotifyTaskFinished notifyTaskFinished;
	public NotifyTaskError notifyTaskError;
	public NotifySubTargetFinished notifySubTargetFinished;
	public NotifyProtectObj notifyProtectObj;
	public NotifyFinishTime notifyFinishTime;
	public UEGSS2CTaskVARData()
		: base(116)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		taskBase.UnMarshal(os);
		// The switch depends on taskBase.UnMarshal having just set reason from the stream, so the
		// two steps cannot be reordered.
		switch(taskBase.reason)
		{
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_NEW:
			{
				notifyNewTask = new NotifyNewTask();
				notifyNewTask.UnMarshal(os);
				break;
			}
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_SLOT_SET_NUM:
			{
				notifySlotSetNum = new NotifySlotSetNum();
				notifySlotSetNum.UnMarshal(os);
				break;
			}
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_FINISHED:
			{
				notifyTaskFinished = new NotifyTaskFinished();
				notifyTaskFinished.UnMarshal(os);
				break;
			}
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_ERROR_CODE:
			{
				notifyTaskError = new NotifyTaskError();
				notifyTaskError.UnMarshal(os);
				break;
			}
			// These reasons bring nothing past the base part, so no further read is made.
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_COMPLETE:
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_GIVE_UP:
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_COMPLETE_AWARD:
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_REMOVE_FINISH_RECORD:
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_CLEAR_FIN_REC:
			{
				break;
			}
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_SUB_FINISHED:
			{
				notifySubTargetFinished = new NotifySubTargetFinished();
				notifySubTargetFinished.UnMarshal(os);
				break;
			}
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_PROTECT_OBJ:
			{
				notifyProtectObj = new NotifyProtectObj();
				notifyProtectObj.UnMarshal(os);
				break;
			}
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_FINISH_TIME:
			{
				notifyFinishTime = new NotifyFinishTime();
				notifyFinishTime.UnMarshal(os);
				break;
			}
			case UETaskDef.ServerNotification.TASK_SVR_NOTIFY_DEBUG_ACTIVE_LIST:
			{
				// Builds one log line. With count 3 and ids 5, 7 and 9 it reads "cur Active
				// Tasks,size = 3 : 5,7,9.", and with a count of 0 it ends right after the colon.
				uint count = os.unmarshal_uint();
				string strDstInfo = "cur Active Tasks,size = " + count.ToString() + " : ";
				for( uint i = 0; i < count; ++i )
				{
					strDstInfo += os.unmarshal_int();
					if( i + 1 < count )
						strDstInfo += ",";
					else
						strDstInfo += ".";
				}
				UELogMan.LogError(strDstInfo, LoggerFile.LF_DEFAULT);
				break;
			}
			default:
			{
				// An unhandled reason is logged with its value, and no payload bytes are read for
				// it.
				UELogMan.LogError("unprocessed task cmd reason! " + taskBase.reason, LoggerFile.LF_DEFAULT);
				break;
			}
		}
	}

}
