/*
 * Compares the host player's fight power in each category with a target taken from a per-level
 * table and decides when to pop up the fight-power notice. The gap to the target, multiplied by a
 * weight, drives both the star rating per category and the order of mFightPowerDifferList. Events
 * request the notice through setOpenType. Tick opens the notice when CanShowDialog allows it, then
 * starts a cooldown whose length SetCoolDownFightPower picks from the player's level. Init must
 * run first, and mFightPower needs an entry for every category before any difference-based call.
 */
using UnityEngine;

using System.Linq;
using System.Collections.Generic;

public class UEFightPowerMan {

    public enum FPType{
        EQUIP = 0,
        SKILL = 1,
        SERVANT = 2,
        MOUNT = 3,
        WING = 4,
        GEM = 5,
        /// <summary>
        /// COUNT is the loop bound in setFPDifferList, so new categories must go before it.
        /// </summary>
        COUNT,
    }

    public enum OpenType
    {
        NOTTRIGGER = -1,
        DUNGEON = 0,
        PKLOSEPVP = 1,
        PKLOSE3V3 = 2,
        REVIVE = 3,
        COUNT ,
    }

    //战力详细数据
    public Dictionary<FPType, int> mFightPower;
    //优先级列表
    public Dictionary<FPType, float> mFightPowerDifferList;
    /// <summary>
    /// The pending notice request; NOTTRIGGER means none is waiting.
    /// </summary>
    private UEFightPowerMan.OpenType mOpenType = UEFightPowerMan.OpenType.NOTTRIGGER;

    //冷却计时器 
    private bool isCool = false;
    private UECounter mUpdateCnt = new UECounter();

    //战力评估表数据
    private List<UIDataFPHelper> uiDataFPHelper;
	
    public UEFightPowerMan(){

    }

    public bool Init()
    {
        mFightPower = new Dictionary<FPType, int>();
        mFightPowerDifferList = new Dictionary<FPType, float>();
        uiDataFPHelper = UIDataUtil.GetLstFPHelper();
        return true;
    }

	//设置当前战力提升率冷却时间
    public void SetCoolDownFightPower() {
        int level = UEGlobal.GetHostPlayerLevel();
        UEClientSpecialConf clientConf = UEGlobal.GetClientSpecialConf();
        if (clientConf!=null){
            // Players at or below FightPowerHelpLvLimit use the low-level time. The configured
            // time is multiplied by 1000 to make the counter period. Without a config, the
            // previous period stays.
            if (level<=clientConf.FightPowerHelpLvLimit){
                mUpdateCnt.period = clientConf.FightPowerHelpLowLvTime * 1000;
            }else{
                mUpdateCnt.period = clientConf.FightPowerHelpHighLvTime * 1000;
            }
        }
    }

    //限制表的ID
    public int GetDialogLimitID(FPType type){
        // Returns 0 for COUNT or any category without a mapping.
        int LimitID = 0;
        switch (type) {
            case FPType.EQUIP:
                LimitID = (int)PLAYER_LIMIT.EQUIP_BODY;
                break;
            case FPType.GEM:
                LimitID = (int)PLAYER_LIMIT.GEM_FOUR;
                break;
            case FPType.MOUNT:
                LimitID = (int)PLAYER_LIMIT.RIDE;
                break;
            case FPType.SERVANT:
                LimitID = (int)PLAYER_LIMIT.SERVANT_INC_MAX;
                break;
            case FPType.SKILL:
                LimitID = (int)PLAYER_LIMIT.SPEC_SKILL;
                break;
            case FPType.WING:
                LimitID = (int)PLAYER_LIMIT.WING;
                break;
            default:
                break;
        }
        return LimitID;
    }

	//设置星星点亮个数
    public int getStarNum(FPType type){
        int length = getFightPowerStarLength(type);
        float differ = getFightPowerDiffer(type);
        if (length==0){//配置表出问题，这样就可以临时点亮五个星星了
            return 5;
        }
        if (differ<= -(length*2)){
             return 0;
        }
        if (differ<= -(length) &&  differ > -(length*2)){
            return 1;
        }
        if (differ <= 0 && differ > -(length)){
            return 2;
        }
        if (differ <= length  && differ > 0){
            return 3;
        }
        if (differ <= length*2 && differ > length){
            return 4;
        }
        if (differ > length*2){
            return 5;
        }
        return 0;
    }

	//进入游戏时获取一次
    public void setFPDifferList() {
        // Rebuilt from scratch on each call, one entry per category from EQUIP to GEM.
        mFightPowerDifferList = new Dictionary<FPType, float>();
        for (int i = 0; i < (int)FPType.COUNT; i++) {
            float differ = getFightPowerDiffer((FPType)i);
            mFightPowerDifferList.Add( (FPType)i, differ );
        }
        // Sorted ascending by difference, so the category furthest below its target comes first.
        mFightPowerDifferList = mFightPowerDifferList.OrderBy( o => o.Value ).ToDictionary( p => p.Key, p => p.Value );
    }

	//战力：玩家当前战力
    public int getFightMyPower(FPType type) {
        // Uses the indexer directly, so a category missing from mFightPower throws.
        return mFightPower[type];
    }

	//自己战力与目标战力差值
	private float getFightPowerDiffer(FPType type){
        int target = getFightPowerNorm(type);
        // Example: power 800, target 1000 and weight 0.5 give (800 - 1000) × 0.5 = -100. Without a
        // table row the weight is 0, so the difference is 0 at any power.
        return (getFightMyPower(type) - target) * getFightPowerWeight(type);
    }

    //战力：目标战力
    private int getFightPowerNorm(FPType type){
        int level = UEGlobal.GetHostPlayerLevel();
        // Row level - 1 holds the data for a given level, so the table needs at least as many rows
        // as the player's level; otherwise the target is 0.
        if (uiDataFPHelper != null && uiDataFPHelper.Count >= level && uiDataFPHelper[level - 1] != null){
            switch (type) {
                case FPType.EQUIP:
                    return uiDataFPHelper[level - 1].equipFP;
                case FPType.GEM:
                    return uiDataFPHelper[level - 1].gemFP;
                case FPType.MOUNT:
                    return uiDataFPHelper[level - 1].mountFP;
                case FPType.SERVANT:
                    return uiDataFPHelper[level - 1].servantFP;
                case FPType.SKILL:
                    return uiDataFPHelper[level - 1].skillFP;
                case FPType.WING:
                    return uiDataFPHelper[level - 1].wingFP;
                default:
                    return 0;
            }
        }
        return 0;
    }

    //战力：权重（优先级）
    private float getFightPowerWeight(FPType type){
        int level = UEGlobal.GetHostPlayerLevel();
        if (uiDataFPHelper != null && uiDataFPHelper.Count >= level && uiDataFPHelper[level-1] != null){
            switch (type) {
                case FPType.EQUIP:
                    return uiDataFPHelper[level - 1].equipFPWeight;
                case FPType.GEM:
                    return uiDataFPHelper[level - 1].gemFPWeight;
                case FPType.MOUNT:
                    return uiDataFPHelper[level - 1].mountFPWeight; 
                case FPType.SERVANT:
                    return uiDataFPHelper[level - 1].servantFPWeight;
                case FPType.SKILL:
                    return uiDataFPHelper[level - 1].skillFPWeight;
                case FPType.WING:
                    return uiDataFPHelper[level - 1].wingFPWeight;
                default:
                    return 0f;
            }
        }
        return 0f;
    }

    //战力：单个星星评判标准
    private int getFightPowerStarLength(FPType type){
        int level = UEGlobal.GetHostPlayerLevel();
        if (uiDataFPHelper != null && uiDataFPHelper.Count >= level && uiDataFPHelper[level - 1] != null){
            switch (type) {
                case FPType.EQUIP:
                    return uiDataFPHelper[level - 1].equipFPStarLength;
                case FPType.GEM:
                    return uiDataFPHelper[level - 1].gemFPStarLength;
                case FPType.MOUNT:
                    return uiDataFPHelper[level - 1].mountFPStarLength;
                case FPType.SERVANT:
                    return uiDataFPHelper[level - 1].servantFPStarLength;
                case FPType.SKILL:
                    return uiDataFPHelper[level - 1].skillFPStarLength;
                case FPType.WING:
                    return uiDataFPHelper[level - 1].wingFPStarLength;
                default:
                    return 0;
            }
        }
        return 0;
    }

    //判断是否展示界面
    private bool CanShowDialog(OpenType type){

        // Without a dungeon object no notice is shown, not even for REVIVE.
        if (UEGlobal.GetDungeon() == null) {
            return false;
        }

        switch (type) {
            case UEFightPowerMan.OpenType.REVIVE:
                return true;
            // The DUNGEON request is suppressed inside team or single instances, PKLOSE3V3 on the
            // central server, and PKLOSEPVP inside a PVP instance.
            case UEFightPowerMan.OpenType.DUNGEON://多人副本，天赋推荐不推荐
                //组队副本不推荐
                if (UEPlayerUtil.IsHostInInstance() && UEGlobal.GetDungeon() != null) {
                    if (UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.TEAM ||
                        UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.SINGLE ) {
                        return false;
                    }
                }
                return true;
            case OpenType.PKLOSE3V3:
                if (UEGlobal.IsServerCentral())
                {
                    return false;
                }
                return true;
            case OpenType.PKLOSEPVP:
                if (UEPlayerUtil.IsHostInInstance() && UEGlobal.GetDungeon() != null  && UEGlobal.GetDungeon().GetDungeonType() == UEDungeon.DUNGEON_TYPE.PVP)
                {
                    return false;
                }
                return true;
            default:
                return false;
        }

            
    }

    /// <summary>
    /// REVIVE is accepted only when nothing is pending and param is not the boxed int 1; the other
    /// request types always replace the pending one.
    /// </summary>
    public void setOpenType(UEFightPowerMan.OpenType type, object param = null){
        switch (type)
        {
            case UEFightPowerMan.OpenType.REVIVE:
                if (mOpenType == UEFightPowerMan.OpenType.NOTTRIGGER)
                {
                    if (null != param && ((int)param) == 1) return;
                    mOpenType = type;
                }
                break;
            case UEFightPowerMan.OpenType.DUNGEON:
                mOpenType = type;
                break;
            case UEFightPowerMan.OpenType.PKLOSE3V3:
               mOpenType = type;
                break;
            case UEFightPowerMan.OpenType.PKLOSEPVP:
               mOpenType = type;
                break;
        }
    }

    /// <summary>
    /// Pending requests are handled before the cooldown advances. A request that CanShowDialog
    /// rejects stays pending and is retried each tick, while one made during cooldown is discarded.
    /// </summary>
    public void Tick( uint delTime )
    {
        if (mOpenType != UEFightPowerMan.OpenType.NOTTRIGGER) {
            if(isCool){
                mOpenType = UEFightPowerMan.OpenType.NOTTRIGGER;
            }
            else if(CanShowDialog(mOpenType)){
                mOpenType = UEFightPowerMan.OpenType.NOTTRIGGER;
                isCool = true;
                UEGlobal.GetUIMan().OpenDialog<DlgFightPointNotice>(false);
            }
        }

        if( isCool && mUpdateCnt != null){
            mUpdateCnt.IncCounter( delTime );
            if( mUpdateCnt.IsFull() ){
                isCool = false;
                mUpdateCnt.Reset();
            }
        }
        // On the central server the notice is closed on every tick, even if it was just opened
        // above.
        if (UEGlobal.IsServerCentral()){
            UEGlobal.GetUIMan().CloseDialog<DlgFightPointNotice>();
        }

    }


}
