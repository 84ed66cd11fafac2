/// <summary>
/// Registers the keywords rand and player.buff_level() with their SkillApi functions. Each keyword
/// may be registered only once.
/// </summary>
public class SkillKeywordPairConfig
{
    /// <summary>
    /// 注册所有keyword和函数指针对类
    /// </summary>
    /// <param name="manager"></param>
    public static void RegisterKeywordPair(SkillKeywordPairMan manager)
    {
        // 取随机数Api
        manager.Register("rand", SkillApi.GetRand);

        // 姿态通用buff层数的api
        manager.Register("player.buff_level()", SkillApi.GetPlayerBuffLevel);
    }
}
