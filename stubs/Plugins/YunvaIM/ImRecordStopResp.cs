// Stand-in for the Yunva voice SDK's ImRecordStopResp (a message, built by YunvaMsgBase.GetMsg from the native
// parser). There is no native parser here, so a message tells of the missing service.
namespace YunvaIM
{
	public class ImRecordStopResp : YunvaMsgBase
	{
		public int result;
		public uint time;
		public string strfilepath;

		public ImRecordStopResp(object parser)
		{
			result = YunVaImSDK.RESULT_FAILED;
		}
	}
}
