// Stand-in for the Yunva voice SDK's ImPlayPercentNotify (a message, built by YunvaMsgBase.GetMsg from the native
// parser). The game reads nothing of it, and there is no native parser here.
namespace YunvaIM
{
	public class ImPlayPercentNotify : YunvaMsgBase
	{
		public ImPlayPercentNotify(object parser)
		{
		}
	}
}
