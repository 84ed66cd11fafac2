/*
 * Decodes instance times. Two 16-bit counts come first, then count1 instance records of template
 * id and daily times, then count2 reset records of difficulty and reset times. Both counts precede
 * both lists, so the reads must stay split into the two counts followed by the two loops.
 */
using LANRAREL.Common;



///////////////////////////////////////////////////////////////
//                XML协议文件，请勿直接更改                     //
///////////////////////////////////////////////////////////////
public class UEGSS2CPlayerInstanceTimesData : UEGSCmd
{
	public ushort count1;
	public ushort count2;
	public UEGSS2CPlayerInstanceTimesData.InstTime[] InstTimes;
	public UEGSS2CPlayerInstanceTimesData.ResetTime[] ResetTimes;
	public UEGSS2CPlayerInstanceTimesData()
		: base(110)
	{ }

	public override void UnMarshal(OctetsStreamLE os)
	{
		base.UnMarshal(os);
		count1 = os.unmarshal_ushort();
		count2 = os.unmarshal_ushort();
		// With count1 at 0 no array is made, and InstTimes stays null or keeps an earlier value,
		// so readers must check it before use.
		if( count1 > 0 )
		{
			InstTimes = new UEGSS2CPlayerInstanceTimesData.InstTime[count1];
			for(int count=0; count < InstTimes.Length; ++count)
			{
				InstTimes[count] = new UEGSS2CPlayerInstanceTimesData.InstTime();
				InstTimes[count].instance_tid = os.unmarshal_uint();
				InstTimes[count].daily_times = os.unmarshal_ushort();
			}
		}
		// The same holds for count2 and ResetTimes: no reset records are read and the array is not
		// replaced.
		if( count2 > 0 )
		{
			ResetTimes = new UEGSS2CPlayerInstanceTimesData.ResetTime[count2];
			for(int count=0; count < ResetTimes.Length; ++count)
			{
				ResetTimes[count] = new UEGSS2CPlayerInstanceTimesData.ResetTime();
				ResetTimes[count].difficulty = os.unmarshal_byte();
				ResetTimes[count].reset_times = os.unmarshal_ushort();
			}
		}
	}

	public class InstTime
	{
		public uint instance_tid;
		public ushort daily_times;
	}

	public class ResetTime
	{
		public byte difficulty;
		public ushort reset_times;
	}

}
