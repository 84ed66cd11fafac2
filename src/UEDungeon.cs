/*
 * Keeps the client's dungeon state: the template the host is in and the one before it, the
 * countdown and elapsed time, damage rows for the last run, and per-template daily counts,
 * per-difficulty reset counts and per-instance star grades taken from server messages. Tick drives
 * a stay counter that stays paused until SetCounterInfo or SetCounterInfoByTime arms it. While it
 * runs, Tick writes the remaining seconds to a result dialog chosen by dungeon type, and when it
 * fires Tick calls EndDungeon. The Check methods combine dungeon config, VIP config and host state
 * to decide whether a dungeon may be reset, entered, wiped out or opened, and can show a notice
 * when they refuse.
 */
using System.Collections.Generic;
using UnityEngine;

public class UEDungeon
{
    /// <summary>
    /// GetDungeonType casts the config type field to this enum and returns ERROR when no config
    /// exists; COUNT equals 9, the number of values from SINGLE to CHAOS_WAR.
    /// </summary>
    public enum DUNGEON_TYPE
    {
        ERROR= -1,

        SINGLE,//单人副本
        TEAM,//组队副本
        NEWBIE,//新手副本
        TASK,//任务副本
        LEAGUE,//师门副本
        PVP,//PVP副本
        ARENA3V3,//3v3副本
        BATTLE,//大闯关
        CHAOS_WAR, //乱战副本
        COUNT,

    }

    /// <summary>
    /// The integer values match the config difficulty field, which GetDifficultyMaxResetTime,
    /// GetResetPrice and the Check methods compare or cast; the default grade 0 gets no price, no
    /// label and no reset limit.
    /// </summary>
    public enum DUNGEON_GRADE
    {
        DUNGEON_GRADE_DEFULT = 0,
        DUNGEON_GRADE_COMMON = 1,	//普通
        DUNGEON_GRADE_HARD = 2,	//困难
        DUNGEON_GRADE_HELL = 3,	//噩梦
        DUNGEON_GRADE_INFERNO = 4,	//地狱
    }

    /// <summary>
    /// The same difficulties as DUNGEON_GRADE under the names the dungeon labels use; DEBUG is
    /// the default grade, which gets no label.
    /// </summary>
    public enum DUNGEON_DIFFICULTY
    {
        DEBUG = DUNGEON_GRADE.DUNGEON_GRADE_DEFULT,
        NORMAL = DUNGEON_GRADE.DUNGEON_GRADE_COMMON,
        HARD = DUNGEON_GRADE.DUNGEON_GRADE_HARD,
        HELL = DUNGEON_GRADE.DUNGEON_GRADE_HELL,
        INFERNO = DUNGEON_GRADE.DUNGEON_GRADE_INFERNO,
    }

    /// <summary>
    /// Daily entry count for one template as the server reports it, with the limit taken from the
    /// config daily_limit; a new one starts at zero for both.
    /// </summary>
    public class DungeonCounter
    {
        public int dailyCounter;
        public int dailyMaxCounter;

        public DungeonCounter()
        {
            this.dailyCounter = 0;
            this.dailyMaxCounter = 0;
        }
    }

    /// <summary>
    /// One player's row in a battle damage report, copied from the server command by
    /// SetBattleResultDPSInfo.
    /// </summary>
    public class BattleInfo
    {
        public long roleid;
        public byte prof;
        public byte gender;
        public int damage;
    }

    /// <summary>
    /// Period of the second counter in milliseconds, so the remaining-time label is refreshed at
    /// most once per elapsed second.
    /// </summary>
    public const int EVERY_SECOND_COUNTER = 1000;

    /// <summary>
    /// Template id that was current before the latest OnEnterDungeon; CurTemplID is the current one
    /// and keys the config lookups for type and countdown.
    /// </summary>
    public uint LastTemplID;
    public uint CurTemplID;
    /// <summary>
    /// Set on entry by OnEnterDungeon; Tick only adds to UsedTime while this is above zero.
    /// </summary>
    public uint CountDownTime;
    public uint DyingTimes;
    /// <summary>
    /// Elapsed seconds in the dungeon, seeded from the server on entry and advanced by Tick.
    /// </summary>
    public float UsedTime;
    /// <summary>
    /// used_time_Battle, count and allDamage describe the last damage report; allDamage is the sum
    /// of damage over all its rows.
    /// </summary>
    public int used_time_Battle;
    public short count;
    public int allDamage;
    public List<BattleInfo> battleInfos;
    /// <summary>
    /// Keyed by dungeon template id.
    /// </summary>
    private Dictionary<uint, DungeonCounter> mMapDungeonTimes;
    /// <summary>
    /// Keyed by difficulty value; holds the resets already used at that difficulty as the server
    /// reports them.
    /// </summary>
    private Dictionary<int, int> mMapDifficultyResetTimes;
    /// <summary>
    /// Keyed by instance template id; holds the star grade earned there.
    /// </summary>
    private Dictionary<uint, int> mMapInstanceIDStarNum;
    /// <summary>
    /// Counts time after the run finishes; EndDungeon is called when it fires.
    /// </summary>
    private UECounter mStayCounter;
    private UECounter mSecondCounter;
    /// <summary>
    /// Last whole second written to a dialog; -1 matches no real value, so the first update always
    /// writes.
    /// </summary>
    private int mLastToStringTime = -1;




    //--------------------------------------------------------------------
    public UEDungeon()
    {
        // Default period of 10000 ms and paused, so Tick ignores it until SetCounterInfo or
        // SetCounterInfoByTime arms it.
        this.mStayCounter = new UECounter();
        this.mStayCounter.period = 10000;
        this.mStayCounter.pause = true;

        this.mSecondCounter = new UECounter();
        this.mSecondCounter.period = EVERY_SECOND_COUNTER;
        this.mSecondCounter.Reset(false);

        this.mMapDungeonTimes = new Dictionary<uint, DungeonCounter>();
        this.mMapDifficultyResetTimes = new Dictionary<int, int>();		//初始化难度等级
        this.mMapInstanceIDStarNum = new Dictionary<uint, int>();
        // Both tween flags start true and are set back to true on entering and on ending a
        // dungeon.
        is_FastTween_First_Play = true;
        is_dyingTween_First_Play = true;
        mLastToStringTime = -1;
    }
    public List<List<UIDataDungeon>> LstsDungeon { get; set; }
    public bool is_FastTween_First_Play { get; set; }
    public bool is_dyingTween_First_Play { get; set; }
    /// <summary>
    /// Drops the cached data; afterwards GetDailyCounter still copes through its null check, but
    /// the other map-based methods need a fresh instance.
    /// </summary>
    public void Release()
    {
        this.battleInfos = null;
        this.mMapDungeonTimes = null;
        this.mMapDifficultyResetTimes = null;
        this.mMapInstanceIDStarNum = null;
    }//end of  Release

    public bool Init()
    {
        // Loads the grouped dungeon lists used by the UI.
        LstsDungeon = UIDataUtil.GetLstDungeons();
        return true;
    }//end of Init

    public void Tick(uint deltaTime)
    {
        // A paused stay counter skips both counters, so the label stops updating once EndDungeon
        // pauses it.
        if (!this.mStayCounter.pause)
        {
            // When the stay counter reports that it fired, the dungeon ends and the label is not
            // updated on that frame.
            if (this.mStayCounter.IncCounter(deltaTime))
            {
                this.EndDungeon();
            }
            else if (this.mSecondCounter.IncCounter(deltaTime))
            {
                this.mSecondCounter.Reset(false);
                // Remaining whole seconds, truncated: with a period of 10000 and a counter of
                // 3500, (10000 - 3500) / 1000 = 6.
                uint leftSecond = (this.mStayCounter.period - this.mStayCounter.counter) / 1000;

                // Comparing an int with a uint widens both, so the initial -1 never equals a
                // second count.
                if (mLastToStringTime != leftSecond)
                {
                    mLastToStringTime = (int)leftSecond;
                    string time = UIUtility.TimeToString2((int)leftSecond, true);
                    // BATTLE writes to the battle result dialog and CHAOS_WAR to the chaos dialog;
                    // every other type, ERROR included, writes to the instance result dialog.
                    if (this.GetDungeonType() == DUNGEON_TYPE.BATTLE)
                    {
                        DlgBattleResult dlg = UEGlobal.GetUIMan().GetDialog<DlgBattleResult>();
                        if (dlg != null)
                        {
                            dlg.SetCounterInfo(time);
                        }
                    }
                    else if (this.GetDungeonType() == DUNGEON_TYPE.CHAOS_WAR)
                    {
                        DlgChaosBattleResult dlg = UEGlobal.GetUIMan().GetDialog<DlgChaosBattleResult>();
                        if (dlg != null)
                        {
                            dlg.SetCounterInfo(time);
                        }
                    }
                    else
                    {
                        DlgInstanceResult dlg = UEGlobal.GetUIMan().GetDialog<DlgInstanceResult>();
                        if (dlg != null)
                        {
                            dlg.SetCounterInfo(time);
                        }
                    }
                }
            }
        }
        
        // deltaTime is in milliseconds, so a 16 ms frame adds 0.016 seconds.
        if (UEPlayerUtil.IsHostInInstance() && CountDownTime > 0) this.UsedTime += deltaTime * 0.001f;
    }//end of Tick

    public void Clear()
    {
    }//end of Clear

    public void SetBattleResultDPSInfo(UEGSS2CInstanceBattleInfo cmd)
    {
        // Replaces any earlier report with a new list; exactly count entries are read from
        // cmd.battleInfos.
        this.count = cmd.count;
        this.used_time_Battle = cmd.used_time;
        this.battleInfos = new List<BattleInfo>();
        this.allDamage = 0;
        for (int i = 0; i < this.count; i++)
        {
            BattleInfo bi = new BattleInfo();
            bi.damage = cmd.battleInfos[i].damage;
            bi.prof = cmd.battleInfos[i].prof;
            bi.roleid = cmd.battleInfos[i].roleid;
            bi.gender = cmd.battleInfos[i].gender;
            this.allDamage += bi.damage;
            this.battleInfos.Add(bi);
        }
    }

    /// <summary>
    /// Orders the report by damage, largest first; battleInfos is null until SetBattleResultDPSInfo
    /// runs, so that must come first.
    /// </summary>
    public void SortBattleInfo()
    {
        this.battleInfos.Sort(this.sortBattleInfo);
    }
    /// <summary>
    /// Returns -1 when a has more damage, which puts larger damage first; equal damage returns 0,
    /// and List.Sort does not keep the original order of such rows.
    /// </summary>
    private int sortBattleInfo(BattleInfo a, BattleInfo b)
    {
        if (a.damage > b.damage)
        {
            return -1;
        }
        else if (a.damage < b.damage)
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// Arms the stay counter with staytime in milliseconds, since Tick divides the remainder by
    /// 1000, and restarts both counters; does nothing when needCounter is false.
    /// </summary>
    public void SetCounterInfoByTime(bool needCounter, uint staytime)
    {
        if (!needCounter) return;
        this.mStayCounter.period = staytime;
        this.mStayCounter.Reset(false);
        this.mStayCounter.pause = false;
        this.mSecondCounter.Reset(false);

    }
    /// <summary>
    /// Like SetCounterInfoByTime, but it also makes tempID current and takes the period from that
    /// config's count_down_on_finish, in seconds times 1000, so 15 gives 15000; without a config
    /// the previous period is kept.
    /// </summary>
    public void SetCounterInfo(bool needCounter, uint tempID)
    {
        if (!needCounter) return;
        this.CurTemplID = tempID;
        DYNAMIC_INSTANCE_CONFIG di = UEDataUtil.GetDungeonConfig(this.CurTemplID);
        if (di != null)
        {
            this.mStayCounter.period = di.count_down_on_finish * 1000;
        }
        this.mStayCounter.Reset(false);
        this.mStayCounter.pause = false;
        this.mSecondCounter.Reset(false);
    }

    public DUNGEON_TYPE GetDungeonType()
    {
        DYNAMIC_INSTANCE_CONFIG di = UEDataUtil.GetDungeonConfig(CurTemplID);
        if (di != null)
        {
            return (DUNGEON_TYPE)di.type;
        }
        return DUNGEON_TYPE.ERROR;
    }
    /// <summary>
    /// Returns null for ids of zero or below. A counter the server reported is returned as stored;
    /// otherwise a new counter is built from config but not added to the map, so changes to it are
    /// not kept.
    /// </summary>
    public DungeonCounter GetDailyCounter(int templId)
    {
        if (templId <= 0)
        {
            return null;
        }

        DungeonCounter counter;
        if (this.mMapDungeonTimes != null
            && this.mMapDungeonTimes.TryGetValue((uint)templId, out counter))
        {
            return counter;
        }

        counter = new DungeonCounter();
        DYNAMIC_INSTANCE_CONFIG di = UEDataUtil.GetDungeonConfig((uint)templId);
        if (di != null)
        {
            counter.dailyMaxCounter = (int)di.daily_limit;
        }
        return counter;
    }

    public int GetDifficultyResetTime(int difficulty)
    {
        int resetTime = -1;
        // TryGetValue writes 0 to resetTime when the difficulty is missing, so an unreported
        // difficulty yields 0, not -1.
        this.mMapDifficultyResetTimes.TryGetValue(difficulty, out resetTime);
        return resetTime;
    }

    /// <summary>
    /// The limit comes from the VIP config row for the host's VIP level, 0 when there is no VIP
    /// info. Difficulties 1 and 2 share max_dungeon_buy_times and 3 and 4 have their own fields;
    /// any other difficulty, or a level past the end of the table, gives 0.
    /// </summary>
    public int GetDifficultyMaxResetTime(int difficulty)
    {
        int resetTime = 0;
        VIP_CONFIG config = UEDataUtil.GetVipConfig();
        if (config != null)
        {
            int vipLevel = UEGlobal.GetVipInfo() != null ? UEGlobal.GetVipInfo().VipLevel : 0;
            if (vipLevel < config.level_conf.Length)
            {
                if (difficulty == 1 || difficulty == 2)//普通 or 困难
                {
                    resetTime = config.level_conf[vipLevel].max_dungeon_buy_times;
                }
                else if (difficulty == 3)//噩梦
                {
                    resetTime = config.level_conf[vipLevel].hell_instance_reset_time;
                }
                else if (difficulty == 4)//地狱
                {
                    resetTime = config.level_conf[vipLevel].inferno_instance_reset_time;
                }
            }
        }

        return resetTime;
    }

    public void OnDataReceived(UEGSS2CPlayerInstanceTimesData data)
    {
        // Each reported template gets a counter if it has none, which is then overwritten with the
        // server's daily count and the config limit.
        for (int i = 0; i < data.count1; ++i)
        {
            DungeonCounter counter;

            if (!this.mMapDungeonTimes.TryGetValue(data.InstTimes[i].instance_tid, out counter))
            {
                //创建新的
                counter = new DungeonCounter();
                this.mMapDungeonTimes.Add(data.InstTimes[i].instance_tid, counter);
            }

            counter.dailyCounter = data.InstTimes[i].daily_times;
            counter.dailyMaxCounter = (int)UEDataUtil.GetDungeonConfig(data.InstTimes[i].instance_tid).daily_limit;
        }

        //处理副本
        for (int i = 0; i < data.count2; i++)
        {
            // Either branch stores the reported reset count, so the server value replaces any
            // earlier one for that difficulty.
            int resetMax = -1;
            if (!this.mMapDifficultyResetTimes.TryGetValue(data.ResetTimes[i].difficulty, out resetMax))
            {
                //创建新的
                this.mMapDifficultyResetTimes.Add(data.ResetTimes[i].difficulty, data.ResetTimes[i].reset_times);
            }
            else
            {
                this.mMapDifficultyResetTimes[data.ResetTimes[i].difficulty] = data.ResetTimes[i].reset_times;
            }
        }


        // Refreshes the open dungeon dialog's vitality label and selected cell so they show the
        // new counts; a missing or hidden dialog is left alone.
        DlgDungeon dlgDungeon = UEGlobal.GetUIMan().GetDialog<DlgDungeon>();
        if (dlgDungeon != null && dlgDungeon.gameObject.activeSelf)
        {
            if (dlgDungeon._vitalLabel != null && UEGlobal.GetHostTreasure() != null)
            {
                dlgDungeon._vitalLabel.text = UEGlobal.GetHostTreasure().GetVitalStr();
            }
            DlgDungeonCell cell = dlgDungeon.GetCurrentSelectCell();
            if (cell != null)
            {
                cell.UpdateUI();
            }
        }
    }

    /// <summary>
    /// Moves the current template into LastTemplID before storing the new one, then seeds the
    /// countdown, dying count and elapsed time from the server values.
    /// </summary>
    public void OnEnterDungeon(int templId, uint countDownTime, uint usedTime,uint dyingTimes)
    {
        this.LastTemplID = this.CurTemplID;
        this.CurTemplID = (uint)templId;
        this.CountDownTime = countDownTime;
        this.DyingTimes = dyingTimes;
        this.UsedTime = usedTime;

        is_FastTween_First_Play = true;
        is_dyingTween_First_Play = true;

        //记录玩家进入副本前的等级
        if (UEGlobal.GetHostPlayer() != null)
        {
            UEGlobal.GetHostPlayer().RecordPlayerLevel();
        }
    }

    /// <summary>
    /// Stores each reported instance grade, replacing any earlier one; null data is ignored.
    /// </summary>
    public void SetInstanceStarMap(UEGSS2CPlayerInstanceGradesData data)
    {
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < data.count; ++i)
        {
            int resetMax = -1;
            if (!this.mMapInstanceIDStarNum.TryGetValue(data.grades[i].instance_tid, out resetMax))
            {
                //创建新的
                this.mMapInstanceIDStarNum.Add(data.grades[i].instance_tid, data.grades[i].grade);
            }
            else
            {
                this.mMapInstanceIDStarNum[data.grades[i].instance_tid] = data.grades[i].grade;
            }
        }
    }

    /// <summary>
    /// Through TryGetValue's default, an instance not yet reported has 0 stars.
    /// </summary>
    public int GetStarByInstanceID(int iInstanceID)
    {
        int iRet = 0;
        mMapInstanceIDStarNum.TryGetValue((uint)iInstanceID, out iRet);

        return iRet;
    }
    //--------------------------------------------------------------------
    public void EndDungeon()
    {
        this.mStayCounter.pause = true;
        is_FastTween_First_Play = true;
        is_dyingTween_First_Play = true;
        DlgInstanceResult dlg = UEGlobal.GetUIMan().GetDialog<DlgInstanceResult>();
        if (dlg != null)
        {
            dlg.Close();
        }
        DlgArenaResult dlgArena = UEGlobal.GetUIMan().GetDialog<DlgArenaResult>();
        if (dlgArena != null)
        {
            dlgArena.Close();
        }
        DlgArenaBestRanking dlgRanking = UEGlobal.GetUIMan().GetDialog<DlgArenaBestRanking>();
        if (dlgRanking != null)
        {
            dlgRanking.Close();
        }
        if (this.battleInfos != null)
        {
            this.battleInfos.Clear();
        }

    }//end of EndDungeon

    /// <summary>
    /// times is the 1-based number of the reset being bought, so times 2 reads price_conf[1]. The
    /// price table is picked by grade through ids in the special-id config; the default grade, a
    /// missing table or times outside 1..Length give 0.
    /// </summary>
    public int GetResetPrice(DUNGEON_GRADE difficult, int times)
    {
        SPECIAL_ID_CONFIG conf = UEDataUtil.GetSpecialIDConfig();
        int price = 0;
        if (conf != null)
        {
            DATA_TYPE dataType;
            DUNGEON_TIMES_PRICE_CONFIG priceConfig = null;

            if (difficult == DUNGEON_GRADE.DUNGEON_GRADE_COMMON)
            {
                priceConfig = UEGlobal.GetDataMan().GetData((uint)conf.reset_normal_instanc_cash_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as DUNGEON_TIMES_PRICE_CONFIG;
            }
            if (difficult == DUNGEON_GRADE.DUNGEON_GRADE_HARD) 
            {
                priceConfig = UEGlobal.GetDataMan().GetData((uint)conf.reset_hero_instance_cash_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as DUNGEON_TIMES_PRICE_CONFIG;
            }
            if (difficult == DUNGEON_GRADE.DUNGEON_GRADE_HELL)
            {
                priceConfig = UEGlobal.GetDataMan().GetData((uint)conf.reset_hell_instance_cash_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as DUNGEON_TIMES_PRICE_CONFIG;
            }
            if (difficult == DUNGEON_GRADE.DUNGEON_GRADE_INFERNO)
            {
                priceConfig = UEGlobal.GetDataMan().GetData((uint)conf.reset_inferno_instance_cash_tid, ID_SPACE.ID_SPACE_CONFIG, out dataType) as DUNGEON_TIMES_PRICE_CONFIG;
            }

            if (priceConfig != null && times > 0 && times <= priceConfig.price_conf.Length)
            {
                price = priceConfig.price_conf[times - 1];
            }
        }

        return price;
    }

    /// <summary>
    /// Localized name of a grade; the default grade gives an empty string, which
    /// PreDungeonStarReach then puts into its notice.
    /// </summary>
    public string GetDifficultyStr(DUNGEON_GRADE difficulty)
    {
        if (difficulty == DUNGEON_GRADE.DUNGEON_GRADE_COMMON)
        {
            return UEGlobal.GetString("NORMAL");
        }
        else if (difficulty == DUNGEON_GRADE.DUNGEON_GRADE_HARD)
        {
            return UEGlobal.GetString("HARD");
        }
        else if (difficulty == DUNGEON_GRADE.DUNGEON_GRADE_HELL)
        {
            return UEGlobal.GetString("HELL");
        }
        else if (difficulty == DUNGEON_GRADE.DUNGEON_GRADE_INFERNO)
        {
            return UEGlobal.GetString("INFERNO");
        }

        return string.Empty;
    }

    //重置条件
    //1 配置表中有重置条件，不配置默认不可以重置
    //2 今日次数要达到上限
    //3 vip可重置次数足够
    public bool CheckDungeonReset(int dungeonId, bool showNotify)
    {
        // Checks run in order and stop at the first failure; a missing config or difficulty 0
        // shows DUNGEON_RESET_ERRO.
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig((uint)dungeonId);
        if (config == null || config.difficulty == 0)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_RESET_ERRO"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        
        DungeonCounter counter = this.GetDailyCounter(dungeonId);
        // While today's count is still below the limit, the reset is refused without any notice.
        if (counter.dailyCounter < counter.dailyMaxCounter)
        {
            return false;
        }

        // Example: with 1 reset used and a VIP maximum of 3 this check passes and the price of the
        // second reset, price_conf[1], is checked next; with 3 used it fails.
        int futureResetTime = this.GetDifficultyResetTime(config.difficulty);
        int maxResetTime = this.GetDifficultyMaxResetTime(config.difficulty);
        if (futureResetTime >= maxResetTime)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_NUM"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }

        UEHostTreasure treasure = UEGlobal.GetHostTreasure();
        if (treasure == null)
        {
            return false;
        }
        // Price of the next reset, which is the resets used plus one; showNotify is passed on to
        // CheckCash.
        long needCash = this.GetResetPrice((DUNGEON_GRADE)config.difficulty, this.GetDifficultyResetTime(config.difficulty) + 1);
        long needBindCash = 0;
        if( !treasure.CheckCash(needCash,ref needBindCash,true,showNotify))
        {
            return false;
        }
        return true;

    }//end of Check

    //进入副本条件
    //1 模式为不允许重生
    //2 寻路中不可进入
    public bool CheckDungeonEnterState(int dungeonId, bool showNotify)
    {
        // Without a host player, entry is refused with no notice.
        UEHostPlayer hostPlayer = UEGlobal.GetHostPlayer();
        if (hostPlayer == null)
        {
            return false;
        }

        //1 模式为不允许重生
        if (hostPlayer.BindMode != UEPlayerDef.BIND_MODE.BIND_NONE)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_BIND_MODE_ERROR"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }

        // The state machine's current state is read as UEHostState; path movement blocks entry.
        UEHostState state = hostPlayer.FSM.curState as UEHostState;
        if (state.idState == STATE_ID.STATE_PATHMOVE)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("DUNGEON_PATH_MOVE_ERROR"), DlgTipMan.MessageType.ERROR);
            }
            return false;
        }

        

        return true;
    }//end of CheckDungeonEnterState

    public bool CheckDungeonCast(int dungeonId, bool showNotify)
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig((uint)dungeonId);
        if (config == null)
        {
            return false;
        }

        // Common and hard dungeons need the vitality set in their wipeout config; a shortfall
        // offers to buy vitality, and CallbackVital handles the answer. A missing wipeout config
        // or treasure lets the check pass.
        if (config.difficulty == (int)DUNGEON_GRADE.DUNGEON_GRADE_COMMON 
            || config.difficulty == (int)DUNGEON_GRADE.DUNGEON_GRADE_HARD)
        {
            COPY_WIPEOUT_CONFIG wipeoutConf = UEDataUtil.GetDungeonWipeoutConfig(config.copy_wipeout_id);
            UEHostTreasure treasure = UEGlobal.GetHostTreasure();
            if (wipeoutConf != null && treasure != null && wipeoutConf.require_vital > treasure.CurVital)
            {
                if (showNotify)
                {
                    UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("BUY_VITAL"), UEGlobal.GetString("WIPEOUT_FAILED"),
                        CallbackVital);
                }

                return false;
            }
        }
        else if (config.difficulty == (int)DUNGEON_GRADE.DUNGEON_GRADE_HELL
            || config.difficulty == (int)DUNGEON_GRADE.DUNGEON_GRADE_INFERNO)
        {
            // Hell and inferno dungeons need the premise item count in the host's packs, counted
            // as 0 without packs. The item is created only to get its name for the notice, and the
            // check passes when creation returns null.
            if (config.premise_item != null)
            {
                int hasCount = UEGlobal.GetHostPackSet() == null ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)config.premise_item.id, true);
                UEIvtrItem item = UEIvtrItem.CreateItem((uint)config.premise_item.id, 0, 1, null);
                if(item != null && config.premise_item.count > hasCount)
                {
                    if (showNotify)
                    {
                        UEGlobal.ShowNotify(string.Format(UEGlobal.GetString("NOT_ENOUGH_PREMISE"), item.Name, config.premise_item.count), DlgTipMan.MessageType.ERROR);
                    }
                    return false;
                }
            }
        }

        // Difficulties other than these four have no cast conditions.
        return true;
    }

    /// <summary>
    /// Only the OK button opens the strength point dialog; the extra info arguments are ignored.
    /// </summary>
    public void CallbackVital(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (btn == DlgMsgBox.MB_BUTTON.OK)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
        }
    }

    public bool CheckDungeonOpen(int dungeonId, bool showNotify)
    {
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig((uint)dungeonId);
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        // The level is checked before prerequisite stars, so a low-level host sees only the level
        // notice.
        if (config.level > host.Level)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_LEVEL"), DlgTipMan.MessageType.ERROR);
            }

            return false;
        }

        //检查前置副本
        bool isReached = false;
        string notifyStr = string.Empty;
        this.PreDungeonStarReach(dungeonId,ref isReached,ref notifyStr);
        if (!isReached)
        {
            if (showNotify)
            {
                UEGlobal.ShowNotify(notifyStr, DlgTipMan.MessageType.ERROR);
            }
            return false;
        }
        
        return true;
    }

    /// <summary>
    /// Sets isReached to false at the first prerequisite whose earned stars fall short of its
    /// required score. Entries with id 0 are skipped, and a missing config or prerequisite list
    /// counts as reached.
    /// </summary>
    public void PreDungeonStarReach(int dungeonId, ref bool isReached, ref string notifyStr)
    {
        bool isReachedResult = true;

        //检查前置副本
        DYNAMIC_INSTANCE_CONFIG config = UEDataUtil.GetDungeonConfig((uint)dungeonId);
        if (config != null && config.premise_dungeon != null)
        {
            for (int i = 0; i < config.premise_dungeon.Length; i++)
            {
                if (config.premise_dungeon[i].premise_dungeon_id == 0)
                {
                    continue;
                }

                DYNAMIC_INSTANCE_CONFIG configPrem = UEDataUtil.GetDungeonConfig((uint)config.premise_dungeon[i].premise_dungeon_id);
                if (configPrem != null)
                {
                    string difficultyStr = UEGlobal.GetDungeon() != null ?
                        UEGlobal.GetDungeon().GetDifficultyStr((DUNGEON_GRADE)configPrem.difficulty) : string.Empty;
                    // notifyStr is rebuilt for each prerequisite checked, so after the break it
                    // names the failing one; if that prerequisite has no config, the text of an
                    // earlier one or the caller's value stays.
                    notifyStr = string.Format(UEGlobal.GetString("TEAM_PRE_INSTANCE_STAR_LESS"), difficultyStr, configPrem.name);
                }
                int iEarnedStarNum = this.GetStarByInstanceID(config.premise_dungeon[i].premise_dungeon_id);
                if (iEarnedStarNum < config.premise_dungeon[i].premise_dungeon_score)
                {
                    isReachedResult = false;
                    break;
                }
            }
        }

        isReached = isReachedResult;
    }

    /// <summary>
    /// Returns the type field of the current template's config, the same value GetDungeonType
    /// casts, or -1 without a config.
    /// </summary>
    public int GetCurDungeonDifficult()
    {
        DYNAMIC_INSTANCE_CONFIG targetConf = UEDataUtil.GetDungeonConfig(CurTemplID);
        if (targetConf != null)
        {
            return targetConf.type;
        }

        return -1;
    }
}//end of UEDungeon
