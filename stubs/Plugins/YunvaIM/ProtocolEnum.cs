// Stand-in for the Yunva voice SDK's ProtocolEnum: the events EventListenerManager (src/YunvaIM) keys
// its listeners by. Only the one the game listens to.
namespace YunvaIM
{
	public enum ProtocolEnum
	{
		IM_NET_STATE_NOTIFY,
	}
}
