/*
 * Defines named constants for analytics tracking. There are six integer dungeon IDs, paired as
 * single-player and team variants for three areas, and a set of event-name strings for
 * registration, purchases, payment, tutorial completion, level milestones, dungeon clears, a first
 * boss kill and PK-point use.
 */
namespace TuneSDK
{
    /// <summary>
    /// Every member is const, so each value is copied into its callers at compile time. A changed
    /// value reaches another assembly only after that assembly is rebuilt.
    /// </summary>
    public class TuneEventDefine
    {
        //校区单机碟
        public const int Dungeon1_ID_SINGLE = 1011;
        //校区多人碟
        public const int Dungeon1_ID_TEAM = 4147;
        //冰火岛 单机碟
        public const int Dungeon2_ID_SINGLE = 805;
        //冰火岛多人碟
        public const int Dungeon2_ID_TEAM = 4138;
        //支线单机碟
        public const int Dungeon3_ID_SINGLE = 63;
        //支线多人碟
        public const int Dungeon3_ID_TEAM = 4141;


        #region
        //玩家注册
        public const string Registration = "registration";
        //购买物品
        public const string Purchase = "purchase";
        //付费用户
        public const string PayUser = "Pay_user";
        //新手指引完成
        public const string TutorialComplete = "tutorial_complete";
        //首次付费
        public const string FirstPay = "first_pay";
        //10级
        public const string Level10 = "user_level10";
        //25级
        public const string Level25 = "user_level25";
        //30级
        public const string Level30 = "user_level30";
        //40级
        public const string Level40 = "user_level40";
        //45级
        public const string Level45 = "user_level45";
        //50级
        public const string Level50 = "user_level50";
        //完成校区
        public const string ClearDungeon1 = "clear_dungeon1";
        //完成冰火岛
        public const string ClearDungeon2 = "clear_dungeon2";
        //完成支线
        public const string ClearDungeon3 = "clear_dungeon3";
        //第一次通过Boss战役
        public const string FirstBossKill = "first_boss_kill";
        //使用PK点数
        public const string UsePkCount = "Use_PK_count";

        #endregion
        
    }
}
