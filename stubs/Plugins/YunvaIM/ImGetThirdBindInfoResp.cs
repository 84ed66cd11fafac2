// Stand-in for the Yunva voice SDK's ImGetThirdBindInfoResp (a message, built by YunvaMsgBase.GetMsg from the native
// parser). The game reads nothing of it, and there is no native parser here.
namespace YunvaIM
{
	public class ImGetThirdBindInfoResp : YunvaMsgBase
	{
		public ImGetThirdBindInfoResp(object parser)
		{
		}
	}
}
