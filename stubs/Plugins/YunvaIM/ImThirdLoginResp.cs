// Stand-in for the Yunva voice SDK's ImThirdLoginResp (a message, built by YunvaMsgBase.GetMsg from the native
// parser). There is no native parser here: a message from the parser tells of the missing service, and the
// login's answer (YunVaImSDK.YunVaOnLogin) is made with its result.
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

		public ImThirdLoginResp(int result, string msg)
		{
			this.result = result;
			this.msg = msg;
		}
	}
}
