// Stand-in for the Yunva voice SDK's ImThirdLoginResp (a message, built by YunvaMsgBase.GetMsg from the native
// parser). There is no native parser here, so a message tells of the missing service.
namespace YunvaIM
{
	public class ImThirdLoginResp : YunvaMsgBase
	{
		public int result;
		public string msg;

		public ImThirdLoginResp(object parser)
		{
			result = YunVaImSDK.RESULT_FAILED;
			msg = YunVaImSDK.NO_SERVICE;
		}
	}
}
