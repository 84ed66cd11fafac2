// Stand-in for the Yunva voice SDK's ImSpeechStopResp (a message, built by YunvaMsgBase.GetMsg from the native
// parser). There is no native parser here, so a message tells of the missing service.
namespace YunvaIM
{
	public class ImSpeechStopResp : YunvaMsgBase
	{
		public int result;
		public string text;

		public ImSpeechStopResp(object parser)
		{
			result = YunVaImSDK.RESULT_FAILED;
		}
	}
}
