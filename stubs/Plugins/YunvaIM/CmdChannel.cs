// Stand-in for the Yunva voice SDK's CmdChannel: the channel of a native callback (YvCallBack in
// src/YunvaIM/CallBack.cs). No src/ file names a value, so it has none.
namespace YunvaIM
{
	public enum CmdChannel
	{
	}
}
