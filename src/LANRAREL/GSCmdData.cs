/*
 * Byte and sbyte flag constants for notification kinds and PvP masks, plus attack models formed as
 * bitwise complements of mask combinations.
 */
namespace LANRAREL
{
    public class NEW_NOTIFY_FLAG
    {
        public static readonly byte FRIEND_CHAT_MSG = 0x01; // 好友聊天消息
        public static readonly byte MAIL = 0x02; // 邮件
    }

    public class PVP_MASK
    {
        public static readonly sbyte PVPMASK_NONE = 0;
        public static readonly sbyte PVPMASK_WHITE = 0x01;   // 正义
        public static readonly sbyte PVPMASK_RED = 0x02;     // 红名
        public static readonly sbyte PVPMASK_TEAM = 0x04;    // 队伍
        public static readonly sbyte PVPMASK_LEAGUE = 0x08;  // 帮派
        public static readonly sbyte PVPMASK_ALL = 0x0F;     // 没有任何PK能力的玩家用这个掩码
    }

    public class PVP_ATTACK_MODEL
    {
        /// <summary>
        /// WHITE|TEAM|LEAGUE is 0x0D, and its complement cast to sbyte is 0xF2 (-14). That leaves
        /// RED as the only one of the four mask bits set.
        /// </summary>
        public static readonly sbyte PVPMODEL_JUSTICE = (sbyte)~(PVP_MASK.PVPMASK_WHITE | PVP_MASK.PVPMASK_TEAM | PVP_MASK.PVPMASK_LEAGUE); // 正义模式
        public static readonly sbyte PVPMODEL_CONSORTIA = (sbyte)~(PVP_MASK.PVPMASK_TEAM | PVP_MASK.PVPMASK_LEAGUE); // 帮派模式
    }
}
