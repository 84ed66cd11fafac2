namespace UEPlayerDef
{
    /// <summary>
    /// Values after ACT_STAND are implicit and count up by one, so inserting or removing a member
    /// renumbers every later action; add new actions just before ACT_MAX.
    /// </summary>
    public enum PLAYER_ACTION
    {
        ACT_INVALID = -1,   //缺省
        ACT_STAND = 0,      //站立
        ACT_FIGHT_STAND,    //战斗
        ACT_RUN,            //跑步
        ACT_FIGHT_RUN_F,    //战斗跑向前
        ACT_FIGHT_RUN_B,    //战斗跑向后
        ACT_FIGHT_RUN_L,    //战斗跑向左
        ACT_FIGHT_RUN_R,    //战斗跑向右
        ACT_WOUNDED,        //受伤
        ACT_REVIVE,         //复活
        ACT_BEAT_BACK,      //击退
        ACT_BEAT_FLY,       //击飞
        ACT_LIE_TO_STAND,   //站起
        ACT_PICKUP,         //拾取
        ACT_USE,            //使用采集点
        ACT_JUMP_START,     //jump起跳
        ACT_JUMP_LOOP,      //jump悬空
        ACT_JUMP_LAND,      //jump降落
        ACT_DIE,            //死亡
        /// <summary>
        /// reserved1 and reserved2 hold 18 and 20, so ACT_GATHER stays 19 and ACT_NORMAL_ATK stays
        /// 21.
        /// </summary>
        reserved1,          
        ACT_GATHER,         //采集
        reserved2,                 
        ACT_NORMAL_ATK,     //普攻动作
        ACT_DYING_RUN,      //垂死跑
        /// <summary>
        /// The dying and floating run groups repeat the fight run order: forward, back, left,
        /// right.
        /// </summary>
        ACT_DYING_FIGHT_RUN_F,  //垂死战斗跑向前
        ACT_DYING_FIGHT_RUN_B,  //垂死战斗跑向后
        ACT_DYING_FIGHT_RUN_L,  //垂死战斗跑向左
        ACT_DYING_FIGHT_RUN_R,  //垂死战斗跑向右
        ACT_DYING_STAND,        //垂死站立
        ACT_CURING,             //治疗
        ACT_FLOAT_RUN,          //漂浮跑
        ACT_FLOAT_FIGHT_RUN_F,  //漂浮战斗跑向前
        ACT_FLOAT_FIGHT_RUN_B,  //漂浮战斗跑向后
        ACT_FLOAT_FIGHT_RUN_L,  //漂浮战斗跑向左
        ACT_FLOAT_FIGHT_RUN_R,  //漂浮战斗跑向右
        ACT_FLOAT_STAND,        //漂浮站立
        ACT_BEGIN_FIGHT,        //切换到战斗
        ACT_FINISH_FIGHT,        //退出战斗
        ACT_EXIT_RUN,           //退出主跑(切换出有武器的跑)
        ACT_EXIT_FIGHT_RUN,     //退出战斗跑
        ACT_PM_GROUND_START,        //传送：地面传送开始
        ACT_PM_GROUND_LOOP,         //传送：地面传送中
        ACT_PM_GROUND_END,          //传送：地面传送结束
        ACT_PM_FLY_START,           //传送：空中飞行传送开始
        ACT_PM_FLY_LOOP,            //传送：空中飞行传送中
        ACT_PM_FLY_ACCELERATE,      //传送：空中飞行传送加速
        ACT_PM_FLY_GLIDE,           //传送：空中飞行传送滑翔
        ACT_PM_FLY_END,             //传送：空中飞行传送结束
        ACT_PM_SITFLY_START,        //传送：坐骑飞行传送开始
        ACT_PM_SITFLY_LOOP,         //传送：坐骑飞行传送中
        ACT_PM_SITFLY_ACCELERATE,   //传送：坐骑飞行传送加速
        ACT_PM_SITFLY_GLIDE,        //传送：坐骑飞行传送滑翔
        ACT_PM_SITFLY_END,          //传送：坐骑飞行传送结束
        ACT_CREATE_SHOW,          //创角动作
        ACT_RIDE_UP,		//上马动作
        ACT_COMMON_RUN,		//精简模式下跑步
        ACT_FLOAT_OVER,		//水中漂浮动作，在落水后会通过这个动作切换成水中漂浮动作
        /// <summary>
        /// Removing these two would lower ACT_MAX from 58 to 56.
        /// </summary>
        ACT_PARADE_START,   //【已废弃】地面游行开始 地面游行已改为骑乘模式 不再有这两个状态
        ACT_PARADE_END,     //【已废弃】地面游行结束
        /// <summary>
        /// Counts the valid actions: 58, covering 0 to 57; ACT_INVALID (-1) lies outside that
        /// range.
        /// </summary>
        ACT_MAX,
    };

    //移动过程中的所处模式
    public enum MOVE_MODE
    {
        MOVE_STAND = 0,  //站立
        MOVE_MOVE,   //移动
        MOVE_SLIDE,  //滑行
        MOVE_FALL,   //下落
    }

    //每帧角色所处的地面状态
    public enum UNDER_FOOT
    {
        NOTHING = 0,   //最原始状态(即无下落及移动)
        SLIDESLOP,   //斜坡
        GROUND,    //地面
    }

    /// <summary>
    /// BIND_NONE is 0, so an unset field means no binding.
    /// </summary>
    public enum BIND_MODE
    {
        BIND_NONE = 0,  //无绑定关系
        BIND_HUG,       //叫起动作
        BIND_HUGGED,    //被叫起动作
        BIND_HUGGED_DETEACH, //同步接触绑定
        /// <summary>
        /// Not a state of a player: the default of UEActionNames.GetPlayerActionName, which then
        /// leaves the action as it is.
        /// </summary>
        BIND_NOTHING,
    }

    public enum MOVE_DEST
    {
        DEST_2D = 0,    //二维地面移动
        DEST_3D,        //三维地面移动
        DEST_DIR,       //带方向二维地面移动
        DEST_PUSH,      //被推二维地面移动
        DEST_STANDJUMP,//固定点原地跳跃
    }

    /// <summary>
    /// SINGLE is 0, so an unset field reads as single.
    /// </summary>
    public enum MARRIAGE_STATE
    {
        SINGLE = 0,//单身
        ENGAGEMENT,//订婚，双人状态
        REMOVE_ENGAGED,//解除订婚，双人状态
        MARRIED,//已结婚，双人状态
        INDIVORCE,//离婚，双人状态
    };

    public enum WING_ACTION //身上翅膀需切换指定的动作
    {
        WINGACT_FLY,//战斗姿态下播放待机(飞行)动作
        WINGACT_SHOW,//展示动作
    }
}
