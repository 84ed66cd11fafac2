// Stand-in for the Yunva voice SDK's ImDownLoadFileResp (a message, built by YunvaMsgBase.GetMsg from the native
// parser). There is no native parser here, so a message tells of the missing service.
namespace YunvaIM
{
	public class ImDownLoadFileResp : YunvaMsgBase
	{
		public int result;
		public string filename;

		public ImDownLoadFileResp(object parser)
		{
			result = YunVaImSDK.RESULT_FAILED;
		}
	}
}
