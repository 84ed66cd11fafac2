/// <summary>
/// Plain integer constants: HelpEventType codes 0 through 9, a single NoParamHelpHint code 0, and
/// BuffPair, a mutable holder of three ints set together by its constructor.
/// </summary>
public class HelpEventType
{
    public const int REACH_LEVEL = 0; //!<  达到等级
    public const int ACCEPT_TASK = 1; //!<  接任务
    public const int FINISH_TASK = 2; //!<  完成任务
    public const int GAIN_SPEC_ITEM = 3; //!<  获得物品
    public const int USE_SPEC_ITEM = 4; //!<  使用物品
    public const int EQUIP_SPEC_ITEM = 5; //!<  装备物品
    public const int FINISH_SPEC_TALK = 6; //!<  完成对话
    public const int NO_PARAM = 7; //!<  无参数
    public const int BUFF_TO_SPEC_LEVEL = 8; //!< 获得某个buff到某个等级  
    public const int START_SPEC_TALK = 9;
}
public class NoParamHelpHint
{
    public const int ENTER_GAME = 0; //!<  进入游戏
}
/// <summary>
/// The constructor fills all three properties in one step, and each stays publicly settable
/// afterward.
/// </summary>
public class BuffPair
{
    public BuffPair(int id, int lvl, int help)
    {
        buffID = id;
        level = lvl;
        helphintID = help;
    }

    public int buffID
    {
        get;
        set;
    }
    public int level
    {
        get;
        set;
    }
    public int helphintID
    {
        get;
        set;
    }
}
