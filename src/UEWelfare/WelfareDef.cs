namespace UEWelfare
{
    /// <summary>
    /// Values run 0 to 3 in declaration order; Unlimited is the default.
    /// </summary>
    public enum OpenTimeType
    {
        Unlimited,  //没有时间限制
        AbsoluteTime,  //绝对时间
        RelativeToServerOpen,  //相对服务器开服时间
        RelativeToRoleCreate,  //相对角色创建时间
    }

    /*
     * 此处数字不可修改，为了和ServerBasic.xml中的服务端福利配置统一
     */
    public enum WelfareCondition
    {
        /// <summary>
        /// 占位符
        /// </summary>
        COND_NULL = 0,

        /// <summary>
        /// 首充条件
        /// </summary>
        COND_FIRST_CHARGE = 1,

        /// <summary>
        /// 进度充值
        /// </summary>
        COND_ACC_CHARGE = 2,
        
        /// <summary>
        /// 角色月卡
        /// </summary>
        COND_INST_CHARGE =3,
        
        COND_ACCOUNT = 3,
        
        /// <summary>
        /// 进度登陆
        /// </summary>
        COND_ACC_LOGIN = 4,

        /// <summary>
        /// 进度登陆（通过进度购买达成）
        /// </summary>
        COND_ACC_LOGIN_BUY = 5,

        /// <summary>
        /// 进度登陆（通过进度消费达成）
        /// </summary>
        COND_ACC_LOGIN_CASH = 6,

        /// <summary>
        /// 连续登陆
        /// </summary>
        COND_CONT_LOGIN = 7,

        /// <summary>
        /// 连续登陆（通过连续购买达成）
        /// </summary>
        COND_CONT_LOGIN_BUY = 8,

        /// <summary>
        /// 连续登陆（通过连续消费达成）
        /// </summary>
        COND_CONT_LOGIN_CASH = 9,

        /// <summary>
        /// 进度抽奖
        /// </summary>
        COND_ACC_LUCKY_DRAW = 10,

        /// <summary>
        /// 进度购买
        /// </summary>
        COND_BUY = 11,

        /// <summary>
        /// 每日购买
        /// </summary>
        COND_BUY_DAY = 12,

        /// <summary>
        /// 达到指定等级
        /// </summary>
        COND_LEVEL = 13,

        /// <summary>
        /// 达到指定等级（购买达成）
        /// </summary>
        COND_LEVEL_BUY = 14,

        /// <summary>
        /// 达到指定等级（消费达成）
        /// </summary>
        COND_LEVEL_CASH = 15,

        /// <summary>
        /// 进度消费
        /// </summary>
        COND_ACC_CONSUME = 16,

        /// <summary>
        /// 角色战力
        /// </summary>
        COND_FIGHT_VALUE = 17,

        //签到类的福利，客户端自动处理签到相关state
        /// <summary>
        /// 每日签到
        /// </summary>
        COND_SIGN_IN = 18,

        /// <summary>
        /// 累计签到
        /// </summary>
        COND_ACC_SIGN_IN = 19,

    }

    /// <summary>
    /// 福利当前状态 (这里对应的是服务端代码State）
    /// 对于进度福利：N，UnGet，AlreadyGet；对于连续福利：Default，UngetToday，GetToday
    /// </summary>
    public enum BatchAwardState
    {
        /// <summary>
        /// None is -1, so a zero-initialized state reads as Unfinished rather than None.
        /// </summary>
        None = -1,
        Unfinished,	   // 未完成        -> 连续登录、领奖条件未达成
        Ungeted,	   // 可领取 	    -> 具备并成功领取
        Geted,	       // 已领取	    
    };
}
