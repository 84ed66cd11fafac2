/// <summary>
/// Starts a robot automatically after a period with no robot running in an eligible instance. Each
/// call to Tick first checks the conditions: a current-instance config with hangUpTickEnable set,
/// the host in an instance, a dungeon that is neither NEWBIE nor TASK, and a robot that exists and
/// is stopped. When they hold, Tick rereads the counter period from the instance config. That is
/// autoInTick times 1000 while the static useAutoTick flag is set, and clickInTick times 1000
/// otherwise; for example, 30 gives 30000. It then adds the elapsed time to the counter. When the
/// counter fills, Tick starts the robot, clears useAutoTick and resets the counter. Because
/// useAutoTick is static, SetBoolAutoIn on any instance changes the period that every instance
/// uses.
/// </summary>
public class UEHangUpTick
{

    //时间间隔累积计数器
    private UECounter Counter = new UECounter();

    //是否是由自动挂机触发（影响机器人停止时间的间隔）
    public static bool useAutoTick = false;

    public UEHangUpTick()
    {
    }

    /// <summary>
    /// 设置是否由自动挂机触发
    /// </summary>
    public void SetBoolAutoIn(bool isAuto)
    {
        useAutoTick = isAuto;
    }

    /// <summary>
    /// 重置计数器
    /// </summary>
    public void ResetCounter()
    {
        if (Counter != null)
        {
            Counter.Reset(false);
        }
    }

    /// <summary>
    /// 计数器期限取决于循环打怪or手动打怪
    /// </summary>
    private void SetCounterPeriod()
    {
        // Only Tick calls this, after CheckHangUpTick has passed. The period is reread on every
        // tick, so a change to useAutoTick takes effect on the next count.
        InstanceInfo info = UEGlobal.GetInstanceInfo(UEGlobal.GetCurWorld().InstanceID);
        if ((info != null) && (Counter != null))
        {
            if (useAutoTick)
            {
                Counter.period = info.autoInTick * 1000;
            }
            else
            {
                Counter.period = info.clickInTick * 1000;
            }
        }
    }

    private bool CheckHangUpTick()
    {
        int instance = 0;
        if (UEGlobal.GetCurWorld() != null)
        {
            instance = UEGlobal.GetCurWorld().InstanceID;
        }

        // With no current world, instance 0 is looked up, so a config for id 0 still decides
        // whether the ticker runs.
        InstanceInfo info = UEGlobal.GetInstanceInfo(instance);

        //副本的改变gap时间为0则不开启定时触发机器人
        if ((info != null))
        {
            bool tick = info.hangUpTickEnable;

            //1.tick==false,不开启
            //2.非当前玩家在副本中，不开启
            //3.当前处于新手村，不开启
            //4.机器人正在跑则不开启
            bool openTicker = ((tick == true) &&
                               (UEPlayerUtil.IsHostInInstance() == true) &&
                               (UEGlobal.GetDungeon() != null) &&
                               (UEGlobal.GetDungeon().GetDungeonType() != UEDungeon.DUNGEON_TYPE.NEWBIE) &&
                               (UEGlobal.GetDungeon().GetDungeonType() != UEDungeon.DUNGEON_TYPE.TASK) &&
                               (UEGlobal.GetRobot() != null) &&
                               (UEGlobal.GetRobot().IsRunning() == false));

            return openTicker;
        }
        return false;
    }

    /// <summary>
    /// 定时触发挂机主函数
    /// </summary>
    /// <param name="deltime"></param>
    public void Tick(uint deltime)
    {
        if (CheckHangUpTick())
        {
            //设置循环时间
            SetCounterPeriod();

            if (Counter != null)
            {
                // The robot is started only when IncCounter reports a completed period and the
                // counter also reports full.
                bool isPeriod = Counter.IncCounter(deltime);

                if ((isPeriod == true) && Counter.IsFull())
                {
                    //触发开启机器人
                    if (UEGlobal.GetRobot() != null)
                    {
                        UEGlobal.GetRobot().SetRun(true, UERobot.RobotSourceType.SOURCE_MANNUAL);
                    }
                    //置为非挂机触发
                    useAutoTick = false;

                    //重置计时器
                    Counter.Reset(false);
                }
            }
        }
    }
}
