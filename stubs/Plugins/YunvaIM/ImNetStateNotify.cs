// Stand-in for the Yunva voice SDK's ImNetStateNotify (a message, built by YunvaMsgBase.GetMsg from the native
// parser). There is no native parser here, so a message tells of the missing service.
namespace YunvaIM
{
	public class ImNetStateNotify : YunvaMsgBase
	{
		public YvNet netState;

		public ImNetStateNotify(object parser)
		{
			netState = YvNet.YvNetDisconnect;
		}
	}
}
