// Stand-in for the Yunva voice SDK's ImUploadFileResp (a message, built by YunvaMsgBase.GetMsg from the native
// parser). There is no native parser here, so a message tells of the missing service.
namespace YunvaIM
{
	public class ImUploadFileResp : YunvaMsgBase
	{
		public int result;
		public string fileurl;

		public ImUploadFileResp(object parser)
		{
			result = YunVaImSDK.RESULT_FAILED;
		}
	}
}
