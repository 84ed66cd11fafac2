// Stand-in for the Yunva voice SDK's YunVaImInterface, its bridge to the native plug-in. The game
// only reaches its instance and quits it; there is no native plug-in here.
namespace YunvaIM
{
	public class YunVaImInterface : MonoSingleton<YunVaImInterface>
	{
	}
}
