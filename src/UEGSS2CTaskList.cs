/*
 * Decodes the task list. It reads three sections, each led by an unsigned count: task records,
 * achievement ids and bounty finish states. One finished-task record and one finish-counter record
 * follow, each read by its own UnMarshal. Records read themselves from the shared stream, so the
 * order of these calls is the wire order.
 */
using System.Collections.Generic;
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CTaskList : UEGSCmd
{
	public List<InfoTask> _taskList = new List<InfoTask>();
	public List<uint> _achievementList = new List<uint>();
	public List<BountyFinishState> _bountyFinishState = new List<BountyFinishState>();
	public FinishedTaskInfo _finishedTaskList = new FinishedTaskInfo();
	public TaskFinishCounterInfo _taskFinishCounterInfo = new TaskFinishCounterInfo();
	public UEGSS2CTaskList()
		: base(115)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		uint size = os.unmarshal_uint();
		// Entries are appended to lists made at construction, so a second UnMarshal on the same
		// object adds to what is already there.
		for( uint i = 0; i < size; ++i )
		{
			InfoTask tmpLocal = new InfoTask();
			tmpLocal.UnMarshal(os);
			_taskList.Add(tmpLocal);
		}
		size = os.unmarshal_uint();
		for( uint i = 0; i < size; ++i )
		{
			_achievementList.Add(os.unmarshal_uint());
		}
		size = os.unmarshal_uint();
		for( uint i = 0; i < size; ++i )
		{
			BountyFinishState tmpLocal = new BountyFinishState();
			tmpLocal.UnMarshal(os);
			_bountyFinishState.Add(tmpLocal);
		}
		_finishedTaskList.UnMarshal(os);
		_taskFinishCounterInfo.UnMarshal(os);
	}

}
