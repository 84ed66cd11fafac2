using UnityEngine;

/// <summary>
/// Auto-battle of the host player. While it runs, each tick period it lets the host pick a target
/// when it has none it can attack (the auto-select message), and otherwise casts the default skill
/// of shortcut slot 0 (the cast-skill message), both through the game run's message queue.
/// With a fixed fight position the host only takes targets within the fight range around the
/// position where the robot was started (the work position).
/// </summary>
public class UERobot
{
    /// <summary>
    /// Who started the robot: the player (button, hang-up tick) or a task instruction.
    /// </summary>
    public enum RobotSourceType
    {
        SOURCE_MANNUAL,
        SOURCE_TASK,
    }

    public class RobotConfig
    {
        /// <summary>
        /// Fight only around the work position.
        /// </summary>
        public bool bFixFightPos = false;

        /// <summary>
        /// Radius around the work position, at most the 50 m hang-up attack range of the target
        /// search.
        /// </summary>
        public float fightRange = 50.0f;
    }

    /// <summary>
    /// Milliseconds between two actions of the robot.
    /// </summary>
    private const uint ROBOT_TICK_PERIOD = 500;

    /// <summary>
    /// Shortcut slot of the default skill (the big skill button).
    /// </summary>
    private const int DEFAULT_SKILL_SLOT = 0;

    private bool mIsRunning = false;
    private RobotSourceType mSourceType = RobotSourceType.SOURCE_MANNUAL;
    private Vector3 mWorkPos = Vector3.zero;
    private RobotConfig mConfig = new RobotConfig();
    private UECounter mCounter = new UECounter();

    public UERobot()
    {
        mCounter.period = ROBOT_TICK_PERIOD;
    }

    public bool IsRunning()
    {
        return mIsRunning;
    }

    public bool IsSourceFromMannual()
    {
        return mSourceType == RobotSourceType.SOURCE_MANNUAL;
    }

    public RobotConfig GetConfig()
    {
        return mConfig;
    }

    public float GetCurFightRange()
    {
        return mConfig.fightRange;
    }

    public Vector3 GetWorkPos()
    {
        return mWorkPos;
    }

    /// <summary>
    /// Starting records the source and takes the host's position as the work position; the first
    /// action follows at once. Stopping keeps the last source.
    /// </summary>
    public void SetRun(bool run, RobotSourceType sourceType)
    {
        mIsRunning = run;
        if (!run)
        {
            return;
        }

        mSourceType = sourceType;
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (host != null)
        {
            mWorkPos = host.GetPos();
        }
        mCounter.Reset(true);
    }

    public void Tick(uint delTime)
    {
        if (!mIsRunning)
        {
            return;
        }

        mCounter.IncCounter(delTime);
        if (!mCounter.IsFull())
        {
            return;
        }
        mCounter.Reset();

        UEHostPlayer host = UEGlobal.GetHostPlayer();
        UEGameRun gameRun = UEGlobal.GetGameRun();
        if (host == null || gameRun == null || host.IsDead())
        {
            return;
        }

        long target = host.GetSelTarget();
        if (target == 0 || target == host.CID || host.AttackableJudgeByID(target) != UEObjectDef.TARGET_JUDGE.JUDGE_OK)
        {
            gameRun.PostMessage(UEMsgType.MSG_HST_AUTOSELECT, 0);
            return;
        }

        if (host.CheckCanCastSkill(false))
        {
            gameRun.PostMessage(UEMsgType.MSG_CAST_SKILL, 0, DEFAULT_SKILL_SLOT);
        }
    }
}
