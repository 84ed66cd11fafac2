/*
 * Drives one expandable row in a dungeon list, built from a solo dungeon id (sp_id) and a team
 * dungeon id (mp_id). Init fills the name, stars, level, daily count, difficulty panels and pass
 * item from both configs. OnExtend then wires the buttons and fills the prize and monster grids
 * each time the row opens. Button handlers run ordered checks against the shared dungeon object,
 * then send a create, wipeout or reset command, change team-matching registration, or open a
 * message box whose callback re-checks before acting. ResultOfWipeout rebuilds the award grid from
 * the server reply, and Tick calls UpdateUI about once a second; Init must run first.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;


public class DlgDungeonCell : DlgFoldingScrollCell
{
    /// <summary>
    /// Item template id whose hover card OnClickTicket shows; counting and buying sweep tickets use
    /// the wipeout cost item from the special-id config instead.
    /// </summary>
    public const int WIPEOUT_TICKET_TID = 22;
    /// <summary>
    /// Cap on the monster entries InitMonster accepts; non-zero monster ids beyond the sixth
    /// accepted one are ignored.
    /// </summary>
    private const int MAXMONSTER = 6;
    public UILabel _timesLabel;
    public UILabel _lv;
    public GameObject NormalDifficulty;
    public GameObject HeroDifficulty;
    public GameObject HellDifficulty;
    public GameObject InfernoDifficulty;
    public GameObject TipForTeamObj;
    public GameObject TipForFirstGet3StarObj;
    public UILabel Get3StarCashLabel;
    public UILabel Get3StarMoneyLabel;
    public GameObject OperateFlag;
    /// <summary>
    /// One object per star slot; Init hides them all, then shows the first N, where N is the star
    /// count stored for sp_id, so the array needs at least as many entries as the largest star
    /// count.
    /// </summary>
    public GameObject[] _stars;
    public UITexture _bg;
    public UILabel NameLabelCn;
    public UILabel NameLabelEn;
    public DlgGridView _prizeView;
    public DlgGridView _monsterView;
    public GameObject _matchFlag;
    public Transform _effectLoad;
    public string _killMonsterEffect;
    public GameObject NormalOrHeroTitle;
    public GameObject HellOrInfernoTitle;
    public GameObject TimeNotEnoughTitle;
    public GameObject NormalOrHeroOper;
    public GameObject HellOrInfernoOper;
    public GameObject HaveOccupied;
    public GameObject NoOccupant;
    public UILabel _leagueNameLabel;
    public DlgButton NormalEnterBtn;
    public DlgButton NormalTeamEnterBtn;
    public DlgButton NormalTeamCancelBtn;
    public DlgButton NormalWipeoutBtn;
    public DlgButton HellEnterBtn;
    public DlgButton HellTeamEnterBtn;
    public DlgButton HellTeamCancelBtn;
    public UILabel NeedEnergy;
    public UILabel NeedTicket;
    public UILabel DifficultReset;
    public DlgButton TicketBtn;
    public DlgButton BuyTicketBtn;

    /// <summary>
    /// Tween group ids: group 10 is reset on the title tweens in InitExtend and played on the first
    /// wipeout reply after each expand, while groups 11 and 12 play on every reply that matches.
    /// </summary>
    public int _tweenGroup10 = 10;
    public int _tweenGroup11 = 11;
    public int _tweenGroup12 = 12;

    //通行证
    public UISprite PremiseIcon;
    public UILabel PremiseName;
    public UILabel PremiseNum;
    public DlgButton PremiseBtn;
    public UILabel ResetCost;
    public UILabel ResetTime;
    public DlgButton VipBtn;
    public GameObject[] TitleTweens;

    //类型
    public struct WipeOutResult
    {
        /// <summary>
        /// One award entry for the wipeout result grid: the item found in the host pack at the slot
        /// the server reported, and the count from the reply.
        /// </summary>
        public UEIvtrItem Item;
        public int Num;
    }

    private UIDataDungeon _data;
    //副本配置信息
    DYNAMIC_INSTANCE_CONFIG config_sp;
    /// <summary>
    /// Solo and team dungeon configs looked up from _data.sp_id and _data.mp_id. Most display and
    /// difficulty logic reads config_sp; config_mp is read by GetRestNum for non-team dungeon types
    /// and by ResultOfWipeout to match reply ids.
    /// </summary>
    DYNAMIC_INSTANCE_CONFIG config_mp;

    //扫荡列表
    List<WipeOutResult> CellData;

    /// <summary>
    /// Item template ids for the prize preview, filled by InitPrize and read by index in
    /// CreatePrize, so its order is the grid order.
    /// </summary>
    List<int> tidList = new List<int>();
    List<MONSTER_CONFIG> monsterList = new List<MONSTER_CONFIG>();

    /// <summary>
    /// Sweep tickets needed per wipeout, copied from the special-id config in InitExtend; until the
    /// row is first expanded it stays 0, so the ticket label reads "owned/0".
    /// </summary>
    int mCostTicket;

    /// <summary>
    /// Compared with mStarCount in InitExtend: at 3 or more stars the team tip shows, otherwise the
    /// first-3-star reward tip with its cash and money amounts.
    /// </summary>
    const int MAXTIMES = 3;

    //vip
    VIP_CONFIG VipConfig;
    //副本数据
    UEDungeon dungeon;

    /// <summary>
    /// Set by each expand and cleared by the first matching wipeout reply, so tween group 10 plays
    /// once per expand while groups 11 and 12 play every time.
    /// </summary>
    bool mIsFirstWipeout;

    /// <summary>
    /// Special-id config holding the wipeout cost item id and per-sweep count; fetched in Init only
    /// when a dungeon object exists.
    /// </summary>
    SPECIAL_ID_CONFIG specialCof;

    /// <summary>
    /// Sum of battle and evaluate money from the last wipeout reply; Init sets it to 0, and the
    /// extra last award cell shows it only when positive.
    /// </summary>
    long mMoneyAward;

    //时效：
    UECounter mTickCount;

    /// <summary>
    /// Last daily count and vital that UpdateUI saw; it re-runs CheckDungeonOpen only when either
    /// changes, rather than on every one-second refresh.
    /// </summary>
    int mPreDailyCount;
    int mPreVital;

    //主角
    UEHostPlayer mHostPlayer = null;

    //当前星数
    int mStarCount;

    //通行证
    UEIvtrItem mPremiseItem;

    /// <summary>
    /// Sets up the row for one dungeon. It returns early, leaving data fields unset, when there is
    /// no host player or when either dungeon config is missing. If only the dungeon object is
    /// missing, the label, star and difficulty section is skipped, but the background, team info,
    /// open check and UpdateUI still run.
    /// </summary>
    public void Init(int index, UIDataDungeon data)
    {
        // The counter accumulates milliseconds passed in from Tick; with period 1000 it reports
        // roughly once per second of frame time.
        mTickCount = new UECounter();
        mTickCount.period = 1000;
        mTickCount.pause = false;


        mHostPlayer = UEGlobal.GetHostPlayer();
        if (mHostPlayer == null)
        {
            return;
        }
        Index = index;

        _data = data;
        mMoneyAward = 0;

        CellData = new List<WipeOutResult>();

        dungeon = UEGlobal.GetDungeon();
        if (null != dungeon)
        {
            //副本配置信息
            config_sp = UEDataUtil.GetDungeonConfig((uint)_data.sp_id);
            // Both configs must exist; the null check below ends Init before any widget is filled.
            config_mp = UEDataUtil.GetDungeonConfig((uint)_data.mp_id);

            //vip
            VipConfig = UEDataUtil.GetVipConfig();
            specialCof = UEDataUtil.GetSpecialIDConfig();

            if (null == config_sp || null == config_mp)
            {
                return;
            }

            // The star count is also cached in mStarCount for the tip choice in InitExtend and is
            // not refreshed afterwards.
            int count = dungeon.GetStarByInstanceID(_data.sp_id);
            mStarCount = count;
            if (null != NameLabelCn)
            {
                NameLabelCn.text = _data.name;
            }

            if (null != NameLabelEn)
            {
                NameLabelEn.text = _data.name_en;
            }

            // All stars are hidden first, so a row reused for another dungeon loses stars it no
            // longer has: with 3 slots and count 2, slots 0 and 1 end up shown and slot 2 hidden.
            for (int i = 0; i < _stars.Length; i++)
            {
                _stars[i].SetActive(false);
            }

            for (int i = 0; i < count; ++i)
            {
                _stars[i].SetActive(true);
            }

            _lv.text = config_sp.level.ToString();
            UEDungeon.DungeonCounter _counter = dungeon.GetDailyCounter(_data.sp_id);
            // Shown as "daily/max", for example "2/3"; UpdateUI rewrites this label with the same
            // format on each refresh.
            _timesLabel.text = _counter.dailyCounter + "/" + _counter.dailyMaxCounter;

            // The wipeout config supplies the vital cost shown on the row; if it or the label is
            // missing, the label keeps its existing text.
            COPY_WIPEOUT_CONFIG _copyConfig = UEDataUtil.GetDungeonWipeoutConfig(config_sp.copy_wipeout_id);

            if (null != _copyConfig && null != NeedEnergy)
            {
                NeedEnergy.text = _copyConfig.require_vital.ToString();
            }

            //单人风火副本开启时，取得通行证名称、图标以及数量
            if (UDM_PREMISE.UDM_ITEM == (UDM_PREMISE)config_sp.difficulty || UDM_PREMISE.NORMAL_HELL_AND_ITEM == (UDM_PREMISE)config_sp.difficulty)
            {
                if (null != config_sp.premise_item)
                {
                    // mPremiseItem is set only on this path; UpdateUI refreshes the pass count
                    // only while it is non-null.
                    mPremiseItem = UEIvtrItem.CreateItem((uint)config_sp.premise_item.id);
                    // Without a pack set the owned count falls back to 0, so the label reads
                    // "0/cost", for example "0/2".
                    int itemNum = (null == UEGlobal.GetHostPackSet()) ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)config_sp.premise_item.id, true);
                    if (null != mPremiseItem && null != PremiseIcon)
                    {
                        PremiseIcon.spriteName = mPremiseItem.GetIconName();
                    }

                    if (null != mPremiseItem && null != PremiseName)
                    {
                        PremiseName.text = mPremiseItem.Name;
                    }

                    if (null != mPremiseItem && null != PremiseNum)
                    {
                        PremiseNum.text = itemNum + "/" + config_sp.premise_item.cost;
                    }
                }
            }

            // Exactly one difficulty badge and one operation panel end up active: Normal and Hero
            // use NormalOrHeroOper, Hell and Inferno use HellOrInfernoOper, and any other
            // difficulty value hides them all.
            if (null != config_sp && DUNGEON_DIFFICULT.NORMAL == (DUNGEON_DIFFICULT)config_sp.difficulty)
            {
                if (null != NormalDifficulty) NormalDifficulty.SetActive(true);
                if (null != HeroDifficulty) HeroDifficulty.SetActive(false);
                if (null != HellDifficulty) HellDifficulty.SetActive(false);
                if (null != InfernoDifficulty) InfernoDifficulty.SetActive(false);

                if (null != NormalOrHeroOper) NormalOrHeroOper.SetActive(true);
                if (null != HellOrInfernoOper) HellOrInfernoOper.SetActive(false);
            }
            else if (null != config_sp && DUNGEON_DIFFICULT.HERO == (DUNGEON_DIFFICULT)config_sp.difficulty)
            {
                if (null != NormalDifficulty) NormalDifficulty.SetActive(false);
                if (null != HeroDifficulty) HeroDifficulty.SetActive(true);
                if (null != HellDifficulty) HellDifficulty.SetActive(false);
                if (null != InfernoDifficulty) InfernoDifficulty.SetActive(false);

                if (null != NormalOrHeroOper) NormalOrHeroOper.SetActive(true);
                if (null != HellOrInfernoOper) HellOrInfernoOper.SetActive(false);
            }
            else if (null != config_sp && DUNGEON_DIFFICULT.HELL == (DUNGEON_DIFFICULT)config_sp.difficulty)
            {
                if (null != NormalDifficulty) NormalDifficulty.SetActive(false);
                if (null != HeroDifficulty) HeroDifficulty.SetActive(false);
                if (null != HellDifficulty) HellDifficulty.SetActive(true);
                if (null != InfernoDifficulty) InfernoDifficulty.SetActive(false);

                if (null != NormalOrHeroOper) NormalOrHeroOper.SetActive(false);
                if (null != HellOrInfernoOper) HellOrInfernoOper.SetActive(true);
            }
            else if (null != config_sp && DUNGEON_DIFFICULT.INFERNO == (DUNGEON_DIFFICULT)config_sp.difficulty)
            {
                if (null != NormalDifficulty) NormalDifficulty.SetActive(false);
                if (null != HeroDifficulty) HeroDifficulty.SetActive(false);
                if (null != HellDifficulty) HellDifficulty.SetActive(false);
                if (null != InfernoDifficulty) InfernoDifficulty.SetActive(true);

                if (null != NormalOrHeroOper) NormalOrHeroOper.SetActive(false);
                if (null != HellOrInfernoOper) HellOrInfernoOper.SetActive(true);
            }
            else
            {
                if (null != NormalDifficulty) NormalDifficulty.SetActive(false);
                if (null != HeroDifficulty) HeroDifficulty.SetActive(false);
                if (null != HellDifficulty) HellDifficulty.SetActive(false);
                if (null != InfernoDifficulty) InfernoDifficulty.SetActive(false);

                if (null != NormalOrHeroOper) NormalOrHeroOper.SetActive(false);
                if (null != HellOrInfernoOper) HellOrInfernoOper.SetActive(false);
            }
        }

        // Hidden on every Init; only ShowOperateFlag turns it on again.
        if (null != OperateFlag)
        {
            OperateFlag.SetActive(false);
        }
        if (null != _bg)
        {
            _bg.mainTexture = UIUtility.LoadDungeonSprite(data.img_bg);
        }
        // Team state first, then the background gray check, then UpdateUI, which needs the config
        // fields set above and returns early without them.
        RefreshTeamRegisterInfo();
        CheckDungeonOpen();
        UpdateUI();
    }

    /// <summary>
    /// 获取重置剩余次数
    /// </summary>
    int GetRestNum()
    {
        // Number of resets already used for the current difficulty, read from the dungeon object.
        // A TEAM-type dungeon reads config_sp's difficulty, any other type reads config_mp's.
        // Without the dungeon object or the chosen config the result is 0. UpdateUI shows it
        // against GetMaxRestNum and prices the next reset at this value plus 1.
        int restNum = 0;
        if (dungeon != null)
        {
            if (dungeon.GetDungeonType() == UEDungeon.DUNGEON_TYPE.TEAM)
            {
                if (null != config_sp)
                {
                    restNum = dungeon.GetDifficultyResetTime(config_sp.difficulty);
                }

            }
            else
            {
                if (null != config_mp)
                {
                    restNum = dungeon.GetDifficultyResetTime(config_mp.difficulty);
                }
            }
        }

        return restNum;
    }

    /// <summary>
    /// 获取最大重置次数
    /// </summary>
    int GetMaxRestNum()
    {
        // Reset allowance for the current VIP level, used as a row index into the VIP table.
        // Normal and Hero share the buy-times column, while Hell and Inferno have their own. A VIP
        // level at or past the table length, missing configs or another difficulty give 0. For
        // example, VIP level 3 with a 10-row table reads row 3.
        int totalNum = 0;
        if (null != VipConfig && null != config_sp)
        {
            int vipLevel = (null == UEGlobal.GetVipInfo()) ? 0 : UEGlobal.GetVipInfo().VipLevel;

            if (vipLevel < VipConfig.level_conf.Length)
            {
                if (DUNGEON_DIFFICULT.NORMAL == (DUNGEON_DIFFICULT)config_sp.difficulty || DUNGEON_DIFFICULT.HERO == (DUNGEON_DIFFICULT)config_sp.difficulty)
                {
                    totalNum = VipConfig.level_conf[vipLevel].max_dungeon_buy_times;
                }
                else if (DUNGEON_DIFFICULT.HELL == (DUNGEON_DIFFICULT)config_sp.difficulty)
                {
                    totalNum = VipConfig.level_conf[vipLevel].hell_instance_reset_time;
                }
                else if (DUNGEON_DIFFICULT.INFERNO == (DUNGEON_DIFFICULT)config_sp.difficulty)
                {
                    totalNum = VipConfig.level_conf[vipLevel].inferno_instance_reset_time;
                }
            }
        }

        return totalNum;
    }


    void OnClickTicket()
    {
        // Shows the hover card for the fixed item template id above.
        UIUtility.ShowIvtrItemHover(WIPEOUT_TICKET_TID, DlgEquipHover.From.Other);
    }


    // 打开扫荡令购买窗口
    void OnClickBuyTicket()
    {
        // Opens the purchase dialog for the configured wipeout cost item; nothing opens when the
        // config is missing or the item id is not positive. CallbackTicket also reaches this after
        // a ticket-shortage prompt.
        if (null != specialCof && 0 < specialCof.wipeout_cost_item)
        {
            DlgGeneralItemBuy dlg = UEGlobal.GetUIMan().OpenDialog<DlgGeneralItemBuy>(false);
            if (null != dlg)
            {
                dlg.InitData(specialCof.wipeout_cost_item, -1);
            }
        }
    }

    void OnClickVip()
    {
        UEGlobal.GetUIMan().OpenDialog<DlgChargeMain>(false);
    }

    void OnClickPremise()
    {
        // Shows the hover card for the pass item named in the solo config.
        if (null != config_sp)
        {
            UIUtility.ShowIvtrItemHover((uint)config_sp.premise_item.id, DlgEquipHover.From.Other);
        }
    }

    //刷新队伍报名状态
    public void RefreshTeamRegisterInfo()
    {
        // Picks the team enter/cancel pair by solo difficulty: Normal and Hero use the Normal
        // pair, any other difficulty uses the Hell pair. If config_sp is null, both stay null and
        // only the match flag is toggled.
        DlgButton enterBtn = null;
        DlgButton cancelBtn = null;
        if (null != config_sp)
        {
            if (DUNGEON_DIFFICULT.NORMAL == (DUNGEON_DIFFICULT)config_sp.difficulty || DUNGEON_DIFFICULT.HERO == (DUNGEON_DIFFICULT)config_sp.difficulty)
            {
                enterBtn = NormalTeamEnterBtn;
                cancelBtn = NormalTeamCancelBtn;
            }
            else
            {
                enterBtn = HellTeamEnterBtn;
                cancelBtn = HellTeamCancelBtn;
            }
        }

        // Registration is looked up with the team dungeon id mp_id under the team-instance
        // platform type; when registered, enter hides and cancel shows with the match flag.
        if (null != UEGlobal.GetTeamDungeonMan() && UEGlobal.GetTeamDungeonMan().IsRegisteDungeon(_data.mp_id, UETeamPlatformBaseMan.ClientPlatformType.TEAM_INSTANCE))
        {
            if (null != enterBtn)
            {
                enterBtn.Show(false);
            }
            if (null != cancelBtn)
            {
                cancelBtn.Show(true);
                if (null != _matchFlag)
                {
                    _matchFlag.SetActive(true);
                }
                // Cancel is enabled for a solo player or the team leader; other members see it
                // disabled.
                if ((null != mHostPlayer.Team && mHostPlayer.Team.GetLeaderId() == mHostPlayer.CID) || null == mHostPlayer.Team)
                {
                    cancelBtn.SetGray(false);
                    cancelBtn.SetEnable(true, false);
                }
                else
                {
                    cancelBtn.SetEnable(false, true);
                }
            }
        }
        else
        {
            if (null != enterBtn)
            {
                enterBtn.Show(true);
            }
            if (null != cancelBtn)
            {
                cancelBtn.Show(false);
            }
            if (null != _matchFlag)
            {
                _matchFlag.SetActive(false);
            }
        }
    }

    void InitExtend()
    {
        // Runs on every expand: it rebuilds the prize and monster grids, sets the reset-time
        // caption by difficulty, wires every button present, copies the ticket cost and picks the
        // star tip.
        InitPrize();

        InitMonster();

        // Each difficulty maps to its own localized reset caption; any other difficulty leaves the
        // label unchanged.
        if (null != config_sp && DUNGEON_DIFFICULT.NORMAL == (DUNGEON_DIFFICULT)config_sp.difficulty)
        {
            if (null != DifficultReset)
            {
                DifficultReset.text = UEGlobal.GetString("COMMON_RESET_TIME");
            }
        }
        else if (null != config_sp && DUNGEON_DIFFICULT.HERO == (DUNGEON_DIFFICULT)config_sp.difficulty)
        {
            if (null != DifficultReset)
            {
                DifficultReset.text = UEGlobal.GetString("HERO_RESET_TIME");
            }
        }
        else if (null != config_sp && DUNGEON_DIFFICULT.HELL == (DUNGEON_DIFFICULT)config_sp.difficulty)
        {
            if (null != DifficultReset)
            {
                DifficultReset.text = UEGlobal.GetString("HELL_RESET_TIME");
            }
        }
        else if (null != config_sp && DUNGEON_DIFFICULT.INFERNO == (DUNGEON_DIFFICULT)config_sp.difficulty)
        {
            if (null != DifficultReset)
            {
                DifficultReset.text = UEGlobal.GetString("INFERNO_RESET_TIME");
            }
        }

        if (null != NormalEnterBtn)
        {
            NormalEnterBtn.SetOnClickCallback(EnterBtnOnClick);
        }
        if (null != HellEnterBtn)
        {
            HellEnterBtn.SetOnClickCallback(EnterBtnOnClick);
        }

        if (null != NormalWipeoutBtn)
        {
            NormalWipeoutBtn.SetOnClickCallback(WipeoutBtnOnClick);
        }

        if (null != NormalTeamEnterBtn)
        {
            NormalTeamEnterBtn.SetOnClickCallback(TeamBtnOnClick);
        }
        if (null != HellTeamEnterBtn)
        {
            HellTeamEnterBtn.SetOnClickCallback(TeamBtnOnClick);
        }
        if (null != NormalTeamCancelBtn)
        {
            NormalTeamCancelBtn.SetOnClickCallback(TeamCancelOnClick);
        }
        if (null != HellTeamCancelBtn)
        {
            HellTeamCancelBtn.SetOnClickCallback(TeamCancelOnClick);
        }
        if (null != TicketBtn)
        {
            TicketBtn.SetOnClickCallback(OnClickTicket);
        }

        if (null != BuyTicketBtn)
        {
            BuyTicketBtn.SetOnClickCallback(OnClickBuyTicket);
        }
        if (null != VipBtn)
        {
            VipBtn.SetOnClickCallback(OnClickVip);
        }
        if (null != PremiseBtn)
        {
            PremiseBtn.SetOnClickCallback(OnClickPremise);
        }

        // The ticket cost is copied before the _data check, so UpdateUI shows the right
        // requirement even if the code below returns early.
        if (null != specialCof)
        {
            mCostTicket = specialCof.wipeout_cost_item_num;
        }
        if (null == _data)
        {
            return;
        }

        // The config is fetched again from sp_id; if it is missing, the tips and title-tween reset
        // below are skipped.
        DYNAMIC_INSTANCE_CONFIG dungeon_conf = UEDataUtil.GetDungeonConfig((uint)_data.sp_id);
        if (null == dungeon_conf)
        {
            return;
        }

        if (mStarCount >= MAXTIMES)
        {
            if (null != TipForTeamObj) TipForTeamObj.SetActive(true);
            if (null != TipForFirstGet3StarObj) TipForFirstGet3StarObj.SetActive(false);
        }
        else
        {
            if (null != TipForTeamObj) TipForTeamObj.SetActive(false);

            if (null != TipForFirstGet3StarObj) TipForFirstGet3StarObj.SetActive(true);
            if (null != Get3StarCashLabel)
            {
                Get3StarCashLabel.text = dungeon_conf.first_3star_reward_bind_cash.ToString();
            }

            if (null != Get3StarMoneyLabel)
            {
                Get3StarMoneyLabel.text = dungeon_conf.first_3star_reward_bind_money.ToString();
            }
            // Tween group 0 plays only while the dungeon still has fewer than 3 stars.
            UEUITools.PlayTween(this.gameObject, 0, true);
        }
        if (null != TitleTweens)
        {
            for (int i = 0; i < TitleTweens.Length; i++)
            {
                if (null != TitleTweens[i])
                {
                    // Resetting group 10 here pairs with ResultOfWipeout, which plays group 10 on
                    // the first reply after this expand.
                    UEUITools.ResetTween(TitleTweens[i], _tweenGroup10, true);
                }
            }
        }

    }

    public override void OnExtend(bool isExtend)
    {
        // Work happens only on expand: InitExtend, then UpdateUI, then the first-wipeout flag is
        // armed; collapsing only runs the base logic.
        base.OnExtend(isExtend);
        if (isExtend)
        {
            InitExtend();
            UpdateUI();
            mIsFirstWipeout = true;
        }
    }


    void EnterBtnOnClick()
    {
        // Solo entry: open, cost and enter-state checks on sp_id run in that order, each passed
        // true, and the first failure ends the click. A used-up daily count becomes a reset prompt
        // instead of an entry.
        if (null == mHostPlayer || null == dungeon || null == _data)
        {
            return;
        }

        if (!dungeon.CheckDungeonOpen(_data.sp_id, true))
        {
            return;
        }

        if (!dungeon.CheckDungeonCast(_data.sp_id, true))
        {
            return;
        }

        if (!dungeon.CheckDungeonEnterState(_data.sp_id, true))
        {
            return;
        }

        UEDungeon.DungeonCounter _counter = dungeon.GetDailyCounter(_data.sp_id);
        if (_counter.dailyCounter >= _counter.dailyMaxCounter)
        {
            ResetDungeon();
            return;
        }
        //退出pvp竞技状态
        if ((null != UEGlobal.GetArenaMan() && UETeamPlatformBaseMan.TeamPlatform_STATE.UnRegister != UEGlobal.GetArenaMan().GetArenaState())
            || (null != UEGlobal.GetTeamDungeonMan() && !UEGlobal.GetTeamDungeonMan().IsAllUnRegister()))
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("IN_TEAM_PLAY_SINGGLE_HINT"), string.Empty, CallbackEnterDungeon, _data);
            return;
        }

        // The create command carries the solo dungeon id with both extra arguments 0.
        UEC2SCmd.CmdCreateInstance((uint)_data.sp_id, 0, 0);
    }

    public void CallbackEnterDungeon(DlgMsgBox.MB_BUTTON btn, object uiDataDungeon = null, object info2 = null, object info3 = null)
    {
        // Re-runs the cost, enter-state and daily-count checks at confirm time, since they can
        // change while the box is open; the open check is not repeated. It reads _data rather than
        // the passed argument.
        if (DlgMsgBox.MB_BUTTON.OK == btn)
        {
            UIDataDungeon _uiDataDungeon = _data;
            if (!dungeon.CheckDungeonCast(_data.sp_id, true))
            {
                return;
            }

            if (!dungeon.CheckDungeonEnterState(_data.sp_id, true))
            {
                return;
            }

            // 如果该副本已消耗完次数，则提示重置
            UEDungeon.DungeonCounter _counter = dungeon.GetDailyCounter(_data.sp_id);
            if (_counter.dailyCounter >= _counter.dailyMaxCounter)
            {
                ResetDungeon();
                return;
            }

            UEC2SCmd.CmdCreateInstance((uint)_uiDataDungeon.sp_id, 0, 0);
        }
    }

    bool CheckDungeonOpen()
    {
        // Quiet check (false argument) that grays the background when the solo dungeon is closed.
        // With no data or dungeon object it returns false and leaves the background as it was.
        bool isOpened = true;
        if (null == _data || null == dungeon)
        {
            return false;
        }
        isOpened = dungeon.CheckDungeonOpen(_data.sp_id, false);
        _bg.SetGray(!isOpened);

        return isOpened;
    }

    void TeamBtnOnClick()
    {
        // Team registration: CheckTeamRegister validates first. Any existing random-instance
        // registration needs confirmation through RejectCallback; otherwise the player registers
        // for mp_id at once.
        if (null == _data || null == dungeon)
        {
            return;
        }

        if (!CheckTeamRegister())
        {
            return;
        }

        if (null != UEGlobal.GetTeamDungeonMan())
        {
            if (UEGlobal.GetTeamDungeonMan().IsHaveRegistType(UETeamPlatformBaseMan.ClientPlatformType.RANDOM_INSTANCE))
            {
                UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, UEGlobal.GetString("DUNGEON_CANCEL_RANDOM_TIP"), UEGlobal.GetString("DUNGEON_REGISTER"), RejectCallback);
            }
            else
            {
                UEGlobal.GetTeamDungeonMan().DoRegister(_data.mp_id);
            }
        }
    }

    void RejectCallback(DlgMsgBox.MB_BUTTON btn, object tid = null, object info2 = null, object info3 = null)
    {
        // On OK the same validation runs again before registering, since team or counts can change
        // while the box is open.
        if (DlgMsgBox.MB_BUTTON.OK == btn)
        {
            if (!CheckTeamRegister())
            {
                return;
            }
            UEGlobal.GetTeamDungeonMan().DoRegister(_data.mp_id);
        }
    }

    bool CheckTeamRegister()
    {
        // Checks run in order: only the leader may register, then every team member must meet
        // level_mp_req, then the open, cost and enter-state checks on mp_id, and last the daily
        // count read from sp_id. For example, with a requirement of 40 and a member at level 38,
        // that member's name appears in the notice and the first such member stops the loop.
        if (null != mHostPlayer.Team && mHostPlayer.Team.GetLeaderId() != mHostPlayer.CID)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("ONLY_LEADER_CAN"), DlgTipMan.MessageType.ERROR);
            return false;
        }
        if (null != mHostPlayer.Team)
        {
            //队员等级不足；
            for (int index = 0; index < mHostPlayer.Team.memberList.Count; index++)
            {
                if (mHostPlayer.Team.memberList[index].level < _data.level_mp_req)
                {
                    UEGlobal.ShowNotify(mHostPlayer.Team.memberList[index].name.getString("UNICODE") + " " + UEGlobal.GetString("NOT_ENOUGH_LEVEL"), DlgTipMan.MessageType.ERROR);
                    return false;
                }
            }
        }

        //判断是否通过了前置副本，是否是开放日，是否有进入次数限制等
        if (!dungeon.CheckDungeonOpen(_data.mp_id, true))
        {
            return false;
        }

        if (!dungeon.CheckDungeonCast(_data.mp_id, true))
        {
            return false;
        }

        if (!dungeon.CheckDungeonEnterState(_data.mp_id, true))
        {
            return false;
        }

        UEDungeon.DungeonCounter _counter = dungeon.GetDailyCounter(_data.sp_id);
        if (_counter.dailyCounter >= _counter.dailyMaxCounter)
        {
            ResetDungeon();
            return false;
        }

        return true;
    }

    void TeamCancelOnClick()
    {
        // Cancels the mp_id registration when the team dungeon manager exists; nothing happens
        // otherwise.
        UETeamDungeonMan dungeonMan = UEGlobal.GetTeamDungeonMan();
        if (null != dungeonMan)
        {
            dungeonMan.DoRegisterCancel(_data.mp_id);
        }
    }

    /// <summary>
    /// 副本扫荡功能
    /// </summary>
    public void WipeoutBtnOnClick()
    {
        // Sweep: each check stops at the first failure, in this order: configs, player level, 3
        // stars on sp_id, cost, ticket count, daily count, then normal, servant and equipment
        // slots. Only then is one wipeout requested; the server reply arrives in ResultOfWipeout.
        UEHostTreasure hostTreasure = UEGlobal.GetHostTreasure();

        if (null == hostTreasure || null == config_sp || null == dungeon)
        {
            return;
        }

        COPY_WIPEOUT_CONFIG copy_wipout = UEDataUtil.GetDungeonWipeoutConfig(config_sp.copy_wipeout_id);

        if (null == copy_wipout)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("NO_CORRECT_WIPEOUT_ID"), DlgTipMan.MessageType.ERROR);
            return;
        }

        //等级不足；
        if (copy_wipout.require_level > mHostPlayer.Level)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_LEVEL"), DlgTipMan.MessageType.ERROR);
            return;
        }

        // 检查副本三星奖励是否获得
        int dungeonStar = dungeon.GetStarByInstanceID(_data.sp_id);
        if (3 > dungeonStar)
        {
            //现实星数不足，弹框提示
            UEGlobal.ShowNotify(UEGlobal.GetString("NOT_ENOUGH_STAR"), DlgTipMan.MessageType.ERROR);
            return;
        }

        if (!dungeon.CheckDungeonCast(_data.sp_id, true))
        {
            return;
        }

        //扫荡令不足，提示购买
        if (null != UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK) && mCostTicket > UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK).GetItemTotalNum(specialCof.wipeout_cost_item))
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("BUY_TICKET"), UEGlobal.GetString("WIPEOUT_FAILED"), CallbackTicket);
            return;
        }

        // 检查该副本是否还有剩余次数
        UEDungeon.DungeonCounter counter = dungeon.GetDailyCounter(_data.sp_id);
        if (counter.dailyCounter >= counter.dailyMaxCounter)
        {
            ResetDungeon();
            return;
        }

        //背包空间不足，提醒
        if (null == UEGlobal.GetHostPackSet() || !UEGlobal.GetHostPackSet().CheckPackRoom(copy_wipout.require_normal_slot_num, 0, 0, false))
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("WIPEOUT_FAILED_NORMAL"), UEGlobal.GetString("WIPEOUT_FAILED"), CallbackWipeoutFailNormal);
            return;
        }

        if (null == UEGlobal.GetHostPackSet() || !UEGlobal.GetHostPackSet().CheckPackRoom(0, 0, copy_wipout.require_servant_slot_num, false))
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("WIPEOUT_FAILED_SERVANT"), UEGlobal.GetString("WIPEOUT_FAILED"), CallbackWipeoutFailServant);
            return;
        }

        if (null == UEGlobal.GetHostPackSet() || !UEGlobal.GetHostPackSet().CheckPackRoom(0, copy_wipout.require_equip_slot_num, 0, false))
        {
            UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.YES_NO, UEGlobal.GetString("WIPEOUT_FAILED_EQUIP"), UEGlobal.GetString("WIPEOUT_FAILED"), CallbackWipeoutFailEquip);
            return;
        }

        if (null == UEGlobal.GetHostPackSet() || !UEGlobal.GetHostPackSet().CheckPackRoom(copy_wipout.require_normal_slot_num, copy_wipout.require_equip_slot_num, copy_wipout.require_servant_slot_num, true))
        {
            return;
        }

        // Requests a wipeout for the solo config's wipeout id with a count of 1.
        UEC2SCmd.CmdWipeOut(config_sp.copy_wipeout_id, 1);
    }

    public void ResultOfWipeout(UEGSS2CInstanceWipeoutRe cmd)
    {
        // Replies for other rows are ignored: the reply id must match the solo or the team wipeout
        // id.
        if (cmd.wipeout_tid != config_sp.copy_wipeout_id && cmd.wipeout_tid != config_mp.copy_wipeout_id)
        {
            return;
        }
        if (mIsFirstWipeout)
        {
            UEUITools.PlayTween(this.gameObject, _tweenGroup10, true);
            mIsFirstWipeout = false;
        }
        UEUITools.PlayTween(this.gameObject, _tweenGroup11, true);
        UEUITools.PlayTween(this.gameObject, _tweenGroup12, true);
        // The award list is rebuilt from scratch. Items are looked up by the pack and slot the
        // server reported, and slots whose lookup returns null are dropped, so fewer item cells
        // than item_count can appear.
        CellData.Clear();

        for (int i = 0; i < cmd.result.item_count; i++)
        {
            UEIvtrItem ivtrem = UEGlobal.GetPackItem((IVTR_TYPE)cmd.result.items[i].pack, (int)cmd.result.items[i].slot);
            if (null != ivtrem)
            {
                var result = new WipeOutResult();
                result.Item = ivtrem;
                result.Num = cmd.result.items[i].count;
                CellData.Add(result);
            }
        }

        mMoneyAward = cmd.result.battle_money + cmd.result.evaluate_money;

        // One cell more than the item count: with 3 items, cells 0 to 2 show items and cell 3
        // holds the money award.
        _prizeView.Init(CellData.Count + 1, OnCreateAwardCell, OnSelectAwardCell);
        _prizeView.UpdateView(-1);

        UEGlobal.AddUIEffect(_killMonsterEffect, _effectLoad);

        UpdateUI();
    }

    void OnCreateAwardCell(DlgGridCell cell, int index)
    {
        var C = cell as DlgDungeonPrizeCell;

        // Item cells show the item with its count and hide the other display. The cell at index
        // CellData.Count hides the item display and shows the money only when it is positive.
        if (index < CellData.Count && null != C._ivtrItem)
        {
            C._ivtrItem.gameObject.SetActive(true);
            C._otherItem.gameObject.SetActive(false);
            C._ivtrItem.SetItem(CellData[index].Item,CellData[index].Num);
        }

        if (index == CellData.Count)
        {
            C._ivtrItem.gameObject.SetActive(false);
            if (0 < mMoneyAward)
            {
                C._otherItem.gameObject.SetActive(true);
                C._label.text = mMoneyAward.ToString();
            }
            else
            {
                C._otherItem.gameObject.SetActive(false);
            }
        }

        // UpdateUI runs once per created cell, on top of the call at the end of ResultOfWipeout.
        UpdateUI();
    }

    void OnSelectAwardCell(DlgGridCell cell, int index)
    {
        // Only item cells open a hover; the trailing money cell does nothing on select.
        if (index < CellData.Count)
        {
            var C = cell as DlgDungeonPrizeCell;
            if (null != C && null != C._ivtrItem)
            {
                UIUtility.ShowIvtrItemHover(C._ivtrItem.IvtrItem, DlgEquipHover.From.Other);
            }
        }
    }

    public void OnClickReset()
    {

    }

    void ResetDungeon()
    {
        if (null == dungeon || null == config_sp || null == _data)
        {
            return;
        }

        // Prices the next reset as the used reset count plus 1; with 2 resets used, the price for
        // the third is shown. sp_id rides along as the callback argument.
        long price = dungeon.GetResetPrice((UEDungeon.DUNGEON_GRADE)config_sp.difficulty, dungeon.GetDifficultyResetTime(config_sp.difficulty) + 1);

        UEGlobal.PopupMsgBox(DlgMsgBox.MB_STYLE.OK_CANCEL, string.Format(UEGlobal.GetString("DUNGEON_RESET_HINT"), price), string.Empty, CallbackReset, _data.sp_id);
    }

    void CallbackReset(DlgMsgBox.MB_BUTTON btn, object tid = null, object info2 = null, object info3 = null)
    {
        if (DlgMsgBox.MB_BUTTON.OK == btn)
        {
            // The boxed sp_id is unboxed back to int; the reset check runs with true before the
            // reset command is sent.
            int newDungeonId = (int)tid;
            if (dungeon.CheckDungeonReset(newDungeonId, true))
            {
                UEC2SCmd.CmdResetInstanceTimes((uint)newDungeonId);
            }
        }
    }


    public void CallbackTicket(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        // Ticket-shortage prompt: OK goes to the buy dialog.
        if (DlgMsgBox.MB_BUTTON.OK == btn)
        {
            OnClickBuyTicket();
        }
    }

    /// <summary>
    /// Normal-slot shortage prompt: OK opens the inventory on tab index 2.
    /// </summary>
    public void CallbackWipeoutFailNormal(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (DlgMsgBox.MB_BUTTON.OK == btn)
        {
            DlgInventory inv = UEGlobal.GetUIMan().OpenDialog<DlgInventory>(false);
            if (null != inv)
            {
                inv._tabView.UpdateView(2);
            }
        }
    }

    /// <summary>
    /// Servant-slot shortage prompt: OK opens the inventory on tab index 1.
    /// </summary>
    public void CallbackWipeoutFailServant(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (DlgMsgBox.MB_BUTTON.OK == btn)
        {
            DlgInventory inv = UEGlobal.GetUIMan().OpenDialog<DlgInventory>(false);
            if (null != inv)
            {
                inv._tabView.UpdateView(1);
            }
        }
    }

    /// <summary>
    /// Equipment-slot shortage prompt: OK opens the equipment screen on tab index 2, then the forge
    /// dialog on tab index 1; the forge opens only if the equipment screen opened.
    /// </summary>
    public void CallbackWipeoutFailEquip(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (DlgMsgBox.MB_BUTTON.OK == btn)
        {
            DlgEquipMain equip = UEGlobal.GetUIMan().OpenDialog<DlgEquipMain>(false);
            if (null != equip)
            {
                equip._gridViewTab.UpdateView(2);
                DlgEquipForge forge = UEGlobal.GetUIMan().OpenDialog<DlgEquipForge>(false);
                if (null != forge)
                {
                    forge._tab.UpdateView(1);
                }
            }
        }
    }

    /// <summary>
    /// OK opens the strength-point dialog.
    /// </summary>
    public void CallbackVital(DlgMsgBox.MB_BUTTON btn, object info1 = null, object info2 = null, object info3 = null)
    {
        if (DlgMsgBox.MB_BUTTON.OK == btn)
        {
            UEGlobal.GetUIMan().OpenDialog<DlgStrengthPoint>(false);
        }
    }

    void InitPrize()
    {
        // Picks the prize row by profession. prizeIdN values are 1-based indexes into the prize
        // list, hence id - 1.
        if (null == mHostPlayer || null == tidList)
        {
            return;
        }
        tidList.Clear();
        int job = mHostPlayer.Profession;
        int id = -1;
        // 职业1战士，2法师，3射手，4治疗，5暗杀
        switch (job)
        {
            case 1: id = _data.prizeId1; break;
            case 2: id = _data.prizeId2; break;
            case 3: id = _data.prizeId3; break;
            case 4: id = _data.prizeId4; break;
            case 5: id = _data.prizeId5; break;
        }
        // id是从1开始的；
        List<UIDataDungeonPrize> lstDungeonPrize = UIDataUtil.GetLstDungeonPrize();
        UIDataDungeonPrize dungeonPrize = lstDungeonPrize[id - 1];

        tidList.Clear();
        // Only positive prize ids are kept, in slot order 1 to 12. For example, prize_1 = 501,
        // prize_2 = 0 and prize_3 = 502 give [501, 502] and a 2-cell grid.
        if (0 < dungeonPrize.prize_1)
        {
            tidList.Add(dungeonPrize.prize_1);
        }
        if (0 < dungeonPrize.prize_2)
        {
            tidList.Add(dungeonPrize.prize_2);
        }
        if (0 < dungeonPrize.prize_3)
        {
            tidList.Add(dungeonPrize.prize_3);
        }
        if (0 < dungeonPrize.prize_4)
        {
            tidList.Add(dungeonPrize.prize_4);
        }
        if (0 < dungeonPrize.prize_5)
        {
            tidList.Add(dungeonPrize.prize_5);
        }
        if (0 < dungeonPrize.prize_6)
        {
            tidList.Add(dungeonPrize.prize_6);
        }
        if (0 < dungeonPrize.prize_7)
        {
            tidList.Add(dungeonPrize.prize_7);
        }
        if (0 < dungeonPrize.prize_8)
        {
            tidList.Add(dungeonPrize.prize_8);
        }
        if (0 < dungeonPrize.prize_9)
        {
            tidList.Add(dungeonPrize.prize_9);
        }
        if (0 < dungeonPrize.prize_10)
        {
            tidList.Add(dungeonPrize.prize_10);
        }
        if (0 < dungeonPrize.prize_11)
        {
            tidList.Add(dungeonPrize.prize_11);
        }
        if (0 < dungeonPrize.prize_12)
        {
            tidList.Add(dungeonPrize.prize_12);
        }
        // The grid is cleared and re-inited on every expand, so its cell count always follows the
        // rebuilt tidList.
        _prizeView.Clear();

        _prizeView.Init(tidList.Count, CreatePrize, SelectPrize);
        _prizeView.UpdateView(-1);
    }

    void CreatePrize(DlgGridCell cell, int index)
    {
        var Cell = cell as DlgDungeonPrizeCell;
        // Builds a fresh item from the stored template id for each cell; zero ids are skipped.
        if (null != Cell && null != Cell._ivtrItem && 0 != tidList[index])
        {
            UEIvtrItem ivtrem = UEIvtrItem.CreateItem((uint)tidList[index]);
            Cell._ivtrItem.SetItem(ivtrem);
        }
    }

    void SelectPrize(DlgGridCell cell, int index)
    {
        var Cell = cell as DlgDungeonPrizeCell;
        // Shows the hover for whatever item the cell currently holds.
        if (null != Cell && null != Cell._ivtrItem)
        {
            UIUtility.ShowIvtrItemHover(Cell._ivtrItem.IvtrItem, DlgEquipHover.From.Other);
        }
    }

    void InitMonster()
    {
        UEDungeon du = UEGlobal.GetDungeon();
        if (du == null || null == config_sp)
            return;

        COPY_WIPEOUT_CONFIG copy_wipout = UEDataUtil.GetDungeonWipeoutConfig(config_sp.copy_wipeout_id);
        if (null == copy_wipout)
        {
            return;
        }

        COPY_WIPEOUT_CONFIG.WIPEOUT_MONSTER[] monsters = copy_wipout.monsters;

        monsterList.Clear();
        DATA_TYPE type = DATA_TYPE.DT_INVALID;
        MONSTER_CONFIG item;
        int index = 0;
        // Walks the configured monsters, skips zero ids and stops once MAXMONSTER entries are
        // accepted. For example, ids [0, 7, 8] give two entries. Each id is looked up in the
        // config data space and cast to a monster config.
        for (int i = 0; i < monsters.Length; i++)
        {
            if (index >= MAXMONSTER) break;
            if (monsters[i].monster_id == 0) continue;
            item = UEGlobal.GetDataMan().GetData((uint)monsters[i].monster_id, ID_SPACE.ID_SPACE_CONFIG, out type) as MONSTER_CONFIG;
            monsterList.Add(item);
            index++;
        }



        // Only a create callback is passed, so monster cells have no select handler.
        _monsterView.Init(monsterList.Count, monsterCreate);
        _monsterView.UpdateView(-1);

    }

    void monsterCreate(DlgGridCell cell, int index)
    {
        // Component 0 of the cell is the name label and component 1 the icon sprite; the index
        // guard keeps stale cells from reading outside the list.
        if (null != monsterList && index >= 0 && index < monsterList.Count)
        {
            UILabel label = cell.GetCellComponent<UILabel>(0);

            if (null != label)
            {
                label.text = monsterList[index].name;
            }

            UISprite sprite = cell.GetCellComponent<UISprite>(1);

            if (null != sprite)
            {
                sprite.spriteName = UIUtility.GetIconName((uint)monsterList[index].file_icon);
            }
        }
    }

    public void UpdateUI()
    {
        // Refreshes the parts of the row that change over time. It returns early, updating nothing
        // after that point, when data, dungeon, config, daily counter, treasure or normal pack is
        // missing. It is called from Init, OnExtend, ResultOfWipeout, each award cell creation and
        // the one-second Tick.
        if (null == _data) return;
        if (null == dungeon || null == config_sp) return;

        UEDungeon.DungeonCounter counter = dungeon.GetDailyCounter(_data.sp_id);
        var hostTreasure = UEGlobal.GetHostTreasure();
        if (null == counter || null == hostTreasure)
        {
            return;
        }

        var specialCofig = UEDataUtil.GetSpecialIDConfig();

        // 更新程序需要的扫荡令数量
        StringBuilder ticketCountStr = new StringBuilder();
        UEInventory inv = UEGlobal.GetHostPack(IVTR_TYPE.IVTR_NORMAL_PACK);
        if (null == inv)
        {
            return;
        }
        // Ticket label reads "owned/needed", for example "5/1"; the needed count is 0 until
        // InitExtend copies it.
        ticketCountStr.Append(inv.GetItemTotalNum(specialCofig.wipeout_cost_item).ToString());
        ticketCountStr.Append("/");
        ticketCountStr.Append(mCostTicket.ToString());

        if (null != NeedTicket)
        {
            NeedTicket.text = ticketCountStr.ToString();
        }

        // 更新副本剩余数量
        StringBuilder counterStr = new StringBuilder();
        counterStr.Append(counter.dailyCounter.ToString());
        counterStr.Append("/");
        counterStr.Append(counter.dailyMaxCounter.ToString());

        if (null != _timesLabel)
        {
            _timesLabel.text = counterStr.ToString();
        }

        //如果剩余次数为0，显示副本剩余次数用完状态
        if (counter.dailyCounter >= counter.dailyMaxCounter)
        {
            if (null != TimeNotEnoughTitle) TimeNotEnoughTitle.SetActive(true);
            if (null != NormalOrHeroTitle) NormalOrHeroTitle.SetActive(false);
            if (null != HellOrInfernoTitle) HellOrInfernoTitle.SetActive(false);
        }
        else
        {
            if (null != TimeNotEnoughTitle) TimeNotEnoughTitle.SetActive(false);
            // 普通或英雄
            if (DUNGEON_DIFFICULT.NORMAL == (DUNGEON_DIFFICULT)config_sp.difficulty || DUNGEON_DIFFICULT.HERO == (DUNGEON_DIFFICULT)config_sp.difficulty)
            {
                if (null != NormalOrHeroTitle) NormalOrHeroTitle.SetActive(true);
                if (null != HellOrInfernoTitle) HellOrInfernoTitle.SetActive(false);
            }
            else if (DUNGEON_DIFFICULT.HELL == (DUNGEON_DIFFICULT)config_sp.difficulty || DUNGEON_DIFFICULT.INFERNO == (DUNGEON_DIFFICULT)config_sp.difficulty)
            {
                if (null != NormalOrHeroTitle) NormalOrHeroTitle.SetActive(false);
                if (null != HellOrInfernoTitle) HellOrInfernoTitle.SetActive(true);
            }
        }

        // Change detection keeps the background gray check off the per-second path; it runs only
        // when the daily count or the player's vital changed since the last refresh.
        if (mPreDailyCount != counter.dailyCounter ||  mPreVital != hostTreasure.CurVital)
        {
            mPreDailyCount = counter.dailyCounter;
            mPreVital = hostTreasure.CurVital;

            CheckDungeonOpen();
        }

        if (null != ResetCost)
        {
            // Cost of the next reset (used count plus 1), in the same form ResetDungeon shows in
            // its prompt.
            ResetCost.text = dungeon.GetResetPrice((UEDungeon.DUNGEON_GRADE)config_sp.difficulty, GetRestNum() + 1).ToString();
        }

        if (null != ResetTime)
        {
            ResetTime.text = GetRestNum() + "/" + GetMaxRestNum();
        }

        if (null != NoOccupant && null != HaveOccupied)
        {
            // Looks up the league occupying this dungeon by the config's occupation id; a null or
            // empty name shows the no-occupant panel.
            string strName = UEGlobal.GetOccupationLeagueName(config_sp.league_occupy_inst_id);
            bool bFlag = string.IsNullOrEmpty(strName);
            if (!bFlag && !string.IsNullOrEmpty(strName))
            {
                NoOccupant.SetActive(false);
                HaveOccupied.SetActive(true);
                if (null != _leagueNameLabel)
                {
                    _leagueNameLabel.text = strName;
                }
            }
            else
            {
                NoOccupant.SetActive(true);
                HaveOccupied.SetActive(false);
            }
        }

        //更新通行证数量
        if (null != mPremiseItem)
        {
            // Refreshes the pass count in the same "owned/cost" form Init uses.
            int itemNum = (null == UEGlobal.GetHostPackSet()) ? 0 : UEGlobal.GetHostPackSet().GetItemNum((uint)config_sp.premise_item.id, true);
            PremiseNum.text = itemNum + "/" + config_sp.premise_item.cost;
        }
    }

    protected override void Tick()
    {
        // Frame time is turned into whole milliseconds, so 0.0167 s becomes 16. Once the counter
        // reaches its 1000 ms period, UpdateUI runs and the counter restarts.
        base.Tick();

        uint period = (uint)(Time.deltaTime * 1000);
        if (null != mTickCount && mTickCount.IncCounter(period))
        {
            UpdateUI();
            mTickCount.Reset(false);
        }
    }

    public void ShowOperateFlag()
    {
        // Turns on the flag that every Init hides again.
        if (null != OperateFlag)
        {
            OperateFlag.SetActive(true);
        }
    }

    protected override void OnDestroy()
    {
        // Drops the list references after base cleanup; callbacks still holding this row find
        // these lists null afterwards.
        base.OnDestroy();
        tidList = null;
        monsterList = null;
        CellData = null;
    }
}
