// Stand-in for the Yunva voice SDK's ImRecordFinishPlayResp (a message, built by YunvaMsgBase.GetMsg from the native
// parser). There is no native parser here, so a message tells of the missing service.
namespace YunvaIM
{
	public class ImRecordFinishPlayResp : YunvaMsgBase
	{
		public int result;

		public ImRecordFinishPlayResp(object parser)
		{
			result = YunVaImSDK.RESULT_FAILED;
		}
	}
}
