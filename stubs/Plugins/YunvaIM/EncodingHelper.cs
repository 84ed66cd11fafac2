// Stand-in for the Yunva voice SDK's EncodingHelper. The game only reaches its instance and quits it.
public class EncodingHelper : YunvaIM.MonoSingleton<EncodingHelper>
{
}
