using System;
using System.Collections.Generic;
using BelraVex;
using UnityEngine;


/// <summary>
/// 英雄伙伴
/// </summary>
public class UEHostServant
{
    /// <summary>
    /// Holds the same ServantItem objects as mDictServantItem. AddServantItem and Clear always
    /// change both together. Only this list is reordered by SortItemList.
    /// </summary>
    private List<ServantItem> mLstServantItem;//列表,所有的伙伴
    /// <summary>
    /// Gives lookup by tid for GetServantItem. Its entries match those of mLstServantItem because
    /// AddServantItem adds to both.
    /// </summary>
    private Dictionary<uint, ServantItem> mDictServantItem;//字典,所有的伙伴
    /// <summary>
    /// Slot index equals summon location and null marks an empty slot. SummonServant and
    /// GetSummonServant only use indices below Mathf.Min(SummonLocationNum, 5), but the totals,
    /// averages and RequestRecallAllServant scan all five entries.
    /// </summary>
    private ServantItem[] mArrSummonServant;
    /// <summary>
    /// Filled by AddServantShape, which does not check for duplicates.
    /// </summary>
    private List<SERVANT_SHAPE_CONFIG> mLstServantShape;
    /// <summary>
    /// Used as a set of activated shape ids. The stored value is always true and only key presence
    /// is tested.
    /// </summary>
    private Dictionary<uint, bool> mDictActiveShape;
    /// <summary>
    /// Filled by GetRequireServants. Clear does not empty it, so cached results for a shape id last
    /// for the life of this object.
    /// </summary>
    private Dictionary<uint, SERVANT_SHAPE_CONFIG.SERVANT_REQ[]> mRequireServantsCache = new Dictionary<uint, SERVANT_SHAPE_CONFIG.SERVANT_REQ[]>();
    public UEHostServant()
    {
        mLstServantItem = new List<ServantItem>();
        mDictServantItem = new Dictionary<uint, ServantItem>();
        // The fixed length of 5 matches the Mathf.Min(SummonLocationNum, 5) caps used by the slot
        // methods.
        mArrSummonServant = new ServantItem[5];
        mLstServantShape = new List<SERVANT_SHAPE_CONFIG>();
        mDictActiveShape = new Dictionary<uint, bool>();
    }
    /// <summary>
    /// 列表,所有的伙伴
    /// </summary>
    public List<ServantItem> LstServantItem
    {
        get
        {
            return mLstServantItem;
        }
    }
    /// <summary>
    /// 可召唤的个数
    /// </summary>
    public int SummonLocationNum { get; set; }
    /// <summary>
    /// Returns the live list, so callers see later AddServantShape and Clear calls.
    /// </summary>
    public List<SERVANT_SHAPE_CONFIG> LstServantShape
    {
        get
        {
            return mLstServantShape;
        }
    }
    /// <summary>
    /// Returns the backing array itself, so a write through this property changes the slots for
    /// every other method here.
    /// </summary>
    public ServantItem[] ArrSummonedServant
    {
        get
        {
            return mArrSummonServant;
        }
    }
    /// <summary>
    /// Stores the sort type after SortItemList's substitution, not the value the caller passed.
    /// </summary>
    public UEServantDef.SORT_TYPE CurSortType { get; set; }
    /// <summary>
    /// Empties the roster, the slots, the shapes and the active-shape set. SummonLocationNum and
    /// mRequireServantsCache are left as they are.
    /// </summary>
    public void Clear()
    {
        mLstServantItem.Clear();
        mDictServantItem.Clear();
        for (int i = 0; i < mArrSummonServant.Length; i++)
        {
            mArrSummonServant[i] = null;
        }
        CurSortType = UEServantDef.SORT_TYPE.SORT_NULL;
        mLstServantShape.Clear();
        mDictActiveShape.Clear();
    }
    /// <summary>
    /// Returns false when either UIDataUtil list is null. A null shape list returns before any
    /// servant is added. Init does not call Clear, so repeated calls skip known servant ids but add
    /// shape configs again.
    /// </summary>
    public bool Init()
    {
        List<UIDataServantItem> list=UIDataUtil.GetLstServantItem();
        if(list==null)
            return false;
        List<UIDataServantShape> listShape = UIDataUtil.GetLstServantShape();
        if (listShape == null)
            return false;      
        //初始化为所有
        for (int i = 0; i < list.Count; i++)
        {
            // AddServantItem skips ids already present and ids with no SERVANT_CONFIG, so the
            // roster can end up shorter than list.
            AddServantItem(list[i].tid);
        }

        for (int i = 0; i < listShape.Count; i++)
        {
            AddServantShape(listShape[i].tid);
        }
        return true;
    }
    /// <summary>
    ///取得伙伴
    /// </summary>
    /// <param name="tid"></param>
    /// <returns></returns>
    public ServantItem GetServantItem(uint tid)
    {
        // item stays null when tid is not in the dictionary, so an unknown id returns null.
        ServantItem item = null;
        mDictServantItem.TryGetValue(tid, out item);
        return item;
    }

    /// <summary>
    /// Each call asks UIDataUtil again. Nothing is cached here.
    /// </summary>
    public List<UIDataServantShape> GetProfServantShapes()
    {
        return UIDataUtil.GetLstServantShape();
    }

    /// <summary>
    /// 具备解锁幻形的外观(不能已激活幻形)
    /// </summary>
    /// <returns></returns>
    public bool CanUnlockServantShape()
    {
        // Returns true at the first shape that CanUnlockServantShape(uint) accepts.
        List<UIDataServantShape> profShapes = GetProfServantShapes();
        for (int i = 0; i < profShapes.Count; i++)
        {
            if (CanUnlockServantShape(profShapes[i].tid))
                return true;
        }
        return false;
    }

    /// <summary>
    /// 可激活幻形
    /// </summary>
    /// <returns></returns>
    public bool CanActiveServantShape()
    {
        // A shape counts when it is activated and either the host player has no current servant,
        // or that servant has a shape config whose id differs from this shape. Example: shapes 11
        // and 12 activated and the current servant uses 11 gives true via shape 12. If the current
        // servant's ShapeConf is null, no shape counts.
        List<UIDataServantShape> profShapes = GetProfServantShapes();
        for (int i = 0; i < profShapes.Count; i++)
        {
            if (IsShapeActived(profShapes[i].tid) && UEGlobal.GetHostPlayer() != null
                                                  && (UEGlobal.GetHostPlayer().Servant == null || (UEGlobal.GetHostPlayer().Servant.ShapeConf != null && profShapes[i].tid != UEGlobal.GetHostPlayer().Servant.ShapeConf.id)))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 解锁幻形
    /// </summary>
    /// <returns></returns>
    public bool CanUnlockServantShape(uint tid)
    {
        // Checks activation first, so an activated shape is never reported as unlockable.
        if (IsShapeActived(tid))//已经激活,不能解锁
            return false;
        // Null means the shape id has no SERVANT_SHAPE_CONFIG. A known shape with no requirements
        // yields an empty array, and the loop then leaves the result true.
        SERVANT_SHAPE_CONFIG.SERVANT_REQ[] arrReq = GetRequireServants(tid);
        if (arrReq == null)
            return false;
        for (int i = 0; i < arrReq.Length; i++)
        {
            // A required servant missing from the roster is skipped rather than failing the check.
            // Only servants that are present must meet their star and level requirement.
            ServantItem item = GetServantItem(arrReq[i].req_unlock_servant_id);
            if (item != null)
            {
                if (!item.IsMeetUnlockShapeRequire(arrReq[i]))
                    return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Matches servantID against the filtered requirement array from GetRequireServants, so an id
    /// of 0 never matches.
    /// </summary>
    public bool IsShapeRequireServant(uint shapeID, uint servantID)
    {
        SERVANT_SHAPE_CONFIG.SERVANT_REQ[] arrReq = GetRequireServants(shapeID);
        if (arrReq == null)
            return false;
        for (int i = 0; i < arrReq.Length; i++)
        {
            if (arrReq[i].req_unlock_servant_id == servantID)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Results are cached per shape id, and only requirements with a nonzero servant id are kept.
    /// An unknown shape returns null and is not cached.
    /// </summary>
    public SERVANT_SHAPE_CONFIG.SERVANT_REQ[] GetRequireServants(uint tid)
    {
        // TryGetValue sets arrRet even on a miss, and the miss branch then replaces it.
        SERVANT_SHAPE_CONFIG.SERVANT_REQ[] arrRet = null;
        if (!mRequireServantsCache.TryGetValue(tid, out arrRet))
        {
            SERVANT_SHAPE_CONFIG conf = GetShapeConf(tid);
            if (conf == null)
                return null;
            List<SERVANT_SHAPE_CONFIG.SERVANT_REQ> lstRet = new List<SERVANT_SHAPE_CONFIG.SERVANT_REQ>();
            for (int i = 0; i < conf.servant_requires.Length; i++)
            {
                // Entries whose req_unlock_servant_id is 0 are dropped, so callers only ever see
                // nonzero servant ids.
                if (conf.servant_requires[i].req_unlock_servant_id > 0)
                    lstRet.Add(conf.servant_requires[i]);
            }
            arrRet = lstRet.ToArray();
            // A known shape with no valid requirements caches an empty array, so later calls
            // return that array without looking up the config again.
            mRequireServantsCache.Add(tid, arrRet);
        }
        return arrRet;
    }

    /// <summary>
    /// 增加伙伴
    /// </summary>
    /// <param name="tid"></param>
    public void AddServantItem(uint tid)
    {
        // Duplicate ids are ignored. If CreateServantItem returns null, nothing is added.
        if (GetServantItem(tid) != null)
            return;
        // CreateServantItem returns null when tid has no SERVANT_CONFIG in the data manager.
        ServantItem item = ServantItem.CreateServantItem(tid);
        if (item == null)
            return;
        // The list and the dictionary must be updated together, because GetNearServant finds items
        // by list position and then reads them back through the dictionary.
        mLstServantItem.Add(item);
        mDictServantItem.Add(tid, item);
    }
    /// <summary>
    /// isInCollection chooses between the plain comparers and the *ForSummon comparers. Each branch
    /// first replaces SORT_NULL and one other type with a default for that mode. Any type not in
    /// the switch leaves the list unsorted but is still stored.
    /// </summary>
    public void SortItemList(UEServantDef.SORT_TYPE sorttype, bool isInCollection = false)
    {
        if (isInCollection)
        {
            if (sorttype == UEServantDef.SORT_TYPE.SORT_NULL || sorttype == UEServantDef.SORT_TYPE.SORT_BY_STAR)
            {
                // After this substitution the SORT_BY_STAR case is not taken in collection mode.
                // For example, SORT_BY_STAR sorts with ServantItemDefaultCampare.
                sorttype = UEServantDef.SORT_TYPE.SORT_BY_DEFAULT;
            }
            switch (sorttype)
            {
                case UEServantDef.SORT_TYPE.SORT_BY_DEFAULT:
                    mLstServantItem.Sort(UEServantUitl.ServantItemDefaultCampare);
                    break;
                case UEServantDef.SORT_TYPE.SORT_BY_STAR:
                    mLstServantItem.Sort(UEServantUitl.ServantItemStarNumCampare);
                    break;
                case UEServantDef.SORT_TYPE.SORT_BY_FIGHTPOWER:
                    mLstServantItem.Sort(UEServantUitl.ServantItemFightPowerCampare);
                    break;
                case UEServantDef.SORT_TYPE.SORT_BY_ATTACK:
                    mLstServantItem.Sort(UEServantUitl.ServantItemAttackCampare);
                    break;
                case UEServantDef.SORT_TYPE.SORT_BY_DEFENCE:
                    mLstServantItem.Sort(UEServantUitl.ServantItemDefenceCampare);
                    break;
                case UEServantDef.SORT_TYPE.SORT_BY_HP:
                    mLstServantItem.Sort(UEServantUitl.ServantItemHPCampare);
                    break;
                default:
                    break;
            }
        }
        else
        {
            if (sorttype == UEServantDef.SORT_TYPE.SORT_NULL || sorttype == UEServantDef.SORT_TYPE.SORT_BY_DEFAULT)
            {
                // After this substitution the SORT_BY_DEFAULT case is not taken in summon mode.
                // SORT_NULL and SORT_BY_DEFAULT both sort with ServantItemStarNumCampareForSummon.
                sorttype = UEServantDef.SORT_TYPE.SORT_BY_STAR;
            }

            switch (sorttype)
            {
                case UEServantDef.SORT_TYPE.SORT_BY_DEFAULT:
                    mLstServantItem.Sort(UEServantUitl.ServantItemAttackCampareForSummon);
                    break;
                case UEServantDef.SORT_TYPE.SORT_BY_STAR:
                    mLstServantItem.Sort(UEServantUitl.ServantItemStarNumCampareForSummon);
                    break;
                case UEServantDef.SORT_TYPE.SORT_BY_FIGHTPOWER:
                    mLstServantItem.Sort(UEServantUitl.ServantItemFightPowerCampareForSummon);
                    break;
                case UEServantDef.SORT_TYPE.SORT_BY_ATTACK:
                    mLstServantItem.Sort(UEServantUitl.ServantItemAttackCampareForSummon);
                    break;
                case UEServantDef.SORT_TYPE.SORT_BY_DEFENCE:
                    mLstServantItem.Sort(UEServantUitl.ServantItemDefenceCampareForSummon);
                    break;
                case UEServantDef.SORT_TYPE.SORT_BY_HP:
                    mLstServantItem.Sort(UEServantUitl.ServantItemHPCampareForSummon);
                    break;
                default:
                    break;
            }
        }

        // The substituted type is stored. For example, SortItemList(SORT_NULL) leaves CurSortType
        // at SORT_BY_STAR.
        CurSortType = sorttype;
    }
    /// <summary>
    /// 召唤伙伴
    /// </summary>
    /// <param name="tid"></param>
    /// <param name="idx"></param>
    public void SummonServant(uint tid, int idx)
    {
        //清理现有的召唤
        if (idx < 0 || idx >= Mathf.Min(SummonLocationNum, 5))
        {
            // An out-of-range idx means the caller wants tid cleared. The slot holding tid is
            // found and emptied only if it lies within the unlocked range. Example:
            // SummonLocationNum 3 and tid in slot 1, then a call with idx -1 nulls slot 1.
            int curidx = GetSummonIndex(tid);
            if (curidx >= 0 && curidx < Mathf.Min(SummonLocationNum, 5))
            {
                mArrSummonServant[curidx] = null;
            }
            return;
        }
        //搜索召唤
        ServantItem item = GetServantItem(tid);
        if (item == null)
        {
            // An unknown tid is logged and leaves the slots unchanged.
            UELogMan.LogError("Summon Servant Error! Cannot find:" + tid.ToString(), LoggerFile.LF_DEFAULT);
            return;
        }

        // Writes the slot without clearing any other slot that already holds the same item.
        mArrSummonServant[idx] = item;
    }
    /// <summary>
    /// Returns the lowest empty index below both SummonLocationNum and the array length of 5, or -1
    /// when every unlocked slot is occupied.
    /// </summary>
    public int GetFreeSummonSlot()
    {
        for (int i = 0; i < mArrSummonServant.Length; i++)
        {
            if (mArrSummonServant[i] == null && i < SummonLocationNum)
                return i;
        }
        return -1;
    }
    public ServantItem GetSummonServant(int idx)
    {
        // Returns null for any index outside the unlocked range, even when the array holds an item
        // there.
        if (idx < 0 || idx >= Mathf.Min(SummonLocationNum, 5))
            return null;
        return mArrSummonServant[idx];
    }
    /// <summary>
    /// Scans all five entries, including slots beyond SummonLocationNum, and returns the first slot
    /// whose config id equals tid, or -1.
    /// </summary>
    public int GetSummonIndex(uint tid)
    {
        int index = -1;
        for (int i = 0; i < mArrSummonServant.Length; i++)
        {
            if ((mArrSummonServant[i] != null) && (mArrSummonServant[i].BaseConf.id == tid))
            {
                index = i;
                break;
            }               
        }
        return index;
    }

    /// <summary>
    /// Counts every non-null entry of the five, not only unlocked slots.
    /// </summary>
    public int GetCurSummonNum()
    {
        int ret = 0;
        for (int i = 0; i < mArrSummonServant.Length; i++)
        {
            if (mArrSummonServant[i] != null)
                ret++;
        }
        return ret;
    }

    /// <summary>
    /// Shapes with no SERVANT_SHAPE_CONFIG are skipped. The config is looked up a second time for
    /// the add.
    /// </summary>
    public void AddServantShape(uint tid)
    {
        SERVANT_SHAPE_CONFIG conf = GetShapeConf(tid);
        if (conf == null)
            return;
        mLstServantShape.Add(GetShapeConf(tid));
    }
    public SERVANT_SHAPE_CONFIG GetShapeConf(uint tid)
    {
        DATA_TYPE dataType;
        // The data manager returns an untyped object, so the as cast yields null both for an
        // unknown id and for an id whose config is of another type.
        object tmpConf = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dataType);
        return tmpConf as SERVANT_SHAPE_CONFIG;
    }
    public bool IsShapeActived(uint tid)
    {
        return mDictActiveShape.ContainsKey(tid);
    }

    /// <summary>
    /// Activation is idempotent, and nothing here removes a shape from the set.
    /// </summary>
    public void ActiveServantShape(uint tid)
    {
        if (mDictActiveShape.ContainsKey(tid))
            return;
        mDictActiveShape.Add(tid, true);
    }    

    /// <summary>
    /// Sums FightPower over every non-null entry of the five slots. With no summoned servants the
    /// result is 0.
    /// </summary>
    public int GetSummonedTotalFightPower()
    {
        if (mArrSummonServant == null || mArrSummonServant.Length == 0)
           return 0;
        ServantItem[] summoneds = ArrSummonedServant;
        int ret = 0;
        for (int i = 0; i < summoneds.Length; i++)
        {
            if (summoneds[i] != null)
                ret += summoneds[i].FightPower;
        }
        return ret;
    }
    public int GetActivedServantNum()
    {
        int ret = 0;
        for (int i = 0; i < mLstServantItem.Count; i++)
        {
            // Actived is set by SetServantStarNum or by other callers of the property.
            if (mLstServantItem[i].Actived)
                ret++;
        }
        return ret;
    }
    public List<ServantItem> GetActivedServants()
    {
        // Builds a new list in the current roster order, so after SortItemList the result follows
        // that sort.
        List<ServantItem> ret = new List<ServantItem>();
        for (int i = 0; i < mLstServantItem.Count; i++)
        {
            if (mLstServantItem[i].Actived)
                ret.Add(mLstServantItem[i]);
        }
        return ret;
    }
    /// <summary>
    /// The returned index is a position in the activated subset, not in the full roster. Example:
    /// roster A(inactive), B(active) gives index 0 for B.
    /// </summary>
    public int GetActivedServantIndex(uint tid)
    {
        List<ServantItem> ret = GetActivedServants();
        for (int i = 0; i < ret.Count; i++)
        {
            if (ret[i] != null && ret[i].GetID() == tid)
                return i;
        }
        return -1;
    }

    public List<ServantItem> GetActivedAndUnsummonServants()
    {
        List<ServantItem> ret = new List<ServantItem>();
        for (int i = 0; i < mLstServantItem.Count; i++)
        {
            // IsSummoned looks up slots through UEGlobal.GetHostServant(), not through this
            // instance's array directly.
            if (mLstServantItem[i].Actived && !mLstServantItem[i].IsSummoned())
                ret.Add(mLstServantItem[i]);
        }
        return ret;
    }

    //可激活的伙伴
    public List<ServantItem> GetCanActiveServants()
    {
        // CanActive compares the stones in the pack with the cost of reaching the servant's
        // initial star.
        List<ServantItem> ret = new List<ServantItem>();
        for (int i = 0; i < mLstServantItem.Count; i++)
        {
            if (mLstServantItem[i] != null && mLstServantItem[i].CanActive())
            {
                ret.Add(mLstServantItem[i]);
            }
        }      
        return ret;
    }

    public List<ServantItem> GetCanUpgradeServants()
    {
        // CanUpgrade needs an activated servant below 5 stars with enough stones for the next
        // star.
        List<ServantItem> ret = new List<ServantItem>();
        for (int i = 0; i < mLstServantItem.Count; i++)
        {
            if (mLstServantItem[i] != null && mLstServantItem[i].CanUpgrade())
            {
                ret.Add(mLstServantItem[i]);
            }
        }       
        return ret;
    }

    public int GetSummonedAverageStartNum()
    {
        if (mArrSummonServant == null || mArrSummonServant.Length == 0)
            return 0;
        float fTotalStarNum = 0.0f;
        int number = 0;
        for (int i = 0; i < mArrSummonServant.Length; i++)
        {
            if (mArrSummonServant[i] != null)
            {
                fTotalStarNum += mArrSummonServant[i].StarNum;
                number++;
            }
        }
        if (number == 0)
            return 0;
        // Adding 0.5 and then truncating rounds the positive average to the nearest whole number.
        // Example: stars 3, 3 and 4 give 10/3 ≈ 3.33, then 3.83, then 3. Stars 3 and 4 give 3.5,
        // then 4.0, then 4.
        return (int)(fTotalStarNum / number + 0.5f);
    }

    public int GetSummonedAverageLevel()
    {
        if (mArrSummonServant == null || mArrSummonServant.Length == 0)
            return 0;
        float fTotalLevel = 0.0f;
        int number = 0;
        for (int i = 0; i < mArrSummonServant.Length; i++)
        {
            if (mArrSummonServant[i] != null)
            {
                fTotalLevel += mArrSummonServant[i].Level;
                number++;
            }
        }
        if (number == 0)
            return 0;
        // Uses the same rounding as the star average. Example: levels 10 and 13 give 11.5, then
        // 12.0, then 12.
        return (int)(fTotalLevel / number + 0.5f);
    }
    /// <summary>
    /// Sums Attack over all non-null slots. GetSummonedTotalDefence and GetSummonedTotalHP repeat
    /// this with Defence and HP.
    /// </summary>
    public int GetSummonedTotalAttack()
    {
        if (mArrSummonServant == null || mArrSummonServant.Length == 0)
            return 0;
        int ret = 0;
        for (int i = 0; i < mArrSummonServant.Length; i++)
        {
            if (mArrSummonServant[i]!=null)
                ret += mArrSummonServant[i].Attack;
        }
        return ret;
    }
    public int GetSummonedTotalDefence()
    {
        if (mArrSummonServant == null || mArrSummonServant.Length == 0)
            return 0;
        int ret = 0;
        for (int i = 0; i < mArrSummonServant.Length; i++)
        {
            if (mArrSummonServant[i] != null)
                ret += mArrSummonServant[i].Defence;
        }
        return ret;
    }
    public int GetSummonedTotalHP()
    {
        if (mArrSummonServant == null || mArrSummonServant.Length == 0)
            return 0;
        int ret = 0;
        for (int i = 0; i < mArrSummonServant.Length; i++)
        {
            if (mArrSummonServant[i] != null)
                ret += mArrSummonServant[i].HP;
        }
        return ret;
    }
    /// <summary>
    /// 伙伴技能列表
    /// </summary>
    /// <returns></returns>
    public List<SERVANT_SKILL> GetServantSkillList(uint tid)
    {
        // Returns null for an unknown servant, for a servant with no shown skill points, or when
        // the common config is missing. GetShowSkillPoints is called up to three times here, and
        // each call builds a new list for an inactive servant.
        ServantItem item = GetServantItem(tid);
        if (item == null || item.GetShowSkillPoints() == null || item.GetShowSkillPoints().Count <= 0)
            return null;
        SERVANT_COMMNON_CONFIG conf = UEDataUtil.GetServantCommonConfig();
        if (conf == null)
            return null;
        List<ServantItem.SkillPoint> showSkills = item.GetShowSkillPoints();
        List<SERVANT_SKILL> arrRet = new List<SERVANT_SKILL>();
        for (int i = 0; i < showSkills.Count; i++)
        {
            SERVANT_SKILL newSkill = new SERVANT_SKILL();
            // ServantID lets SERVANT_SKILL.GetSkillLevel find this servant again through the host
            // servant object.
            newSkill.ServantID = tid;
            newSkill.SkillID = showSkills[i].SkillID;
            newSkill.TotalPoint = showSkills[i].Point;
            newSkill.Level = 0;
            // Level counts the leading thresholds that the points meet and stops at the first one
            // that is missed. Example: thresholds [10, 30, 60] and 35 points give level 2.
            for (int j = 0; j < conf.skill_level_point_req.Length; j++)
            {
                if (showSkills[i].Point >= conf.skill_level_point_req[j])
                    newSkill.Level++;
                else
                    break;
            }
            arrRet.Add(newSkill);
        }
        return arrRet;
    }
    /// <summary>
    /// 生成召唤列表
    /// </summary>
    /// <returns></returns>
    public List<SERVANT_SKILL> BuildSummonedSkillList()
    {
        // Merges the skill points of every summoned servant by skill id, summing the points, and
        // then derives one level per skill. Example: one servant has skill 7 with 10 points and
        // another has skill 7 with 25, giving a single entry with 35 points.
        if (mArrSummonServant == null || mArrSummonServant.Length == 0)
            return null;
        //找出本月队的技能
        List<ServantItem.SkillPoint> lstSkillPoints = new List<ServantItem.SkillPoint>();
        for (int i = 0; i < mArrSummonServant.Length; i++)
        {
            ServantItem item = mArrSummonServant[i];
            // Reads SkillPoints rather than GetShowSkillPoints, so only points stored through
            // SetSkillPoint count and config defaults are ignored.
            if (item == null || item.SkillPoints == null || item.SkillPoints.Count <= 0)
                continue;
            for (int j = 0; j < item.SkillPoints.Count; j++)
            {
                // Skill id 0 entries are not merged.
                if (item.SkillPoints[j].SkillID == 0)
                    continue;
                ServantItem.SkillPoint curSP = null;
                if(lstSkillPoints!=null)
                    curSP = lstSkillPoints.Find(sp => (item != null && item.SkillPoints != null && j >= 0 && j < item.SkillPoints.Count && sp.SkillID == item.SkillPoints[j].SkillID));
                if (curSP == null)
                {
                    if (j >= 0 && j < item.SkillPoints.Count)
                    {
                        // A new SkillPoint is created rather than the servant's own one being
                        // added. Otherwise the += below would change that servant's stored points
                        // when a second servant shares the skill.
                        ServantItem.SkillPoint newSp = new ServantItem.SkillPoint();
                        newSp.SkillID = item.SkillPoints[j].SkillID;
                        newSp.Point = item.SkillPoints[j].Point;
                        lstSkillPoints.Add(newSp);
                    }
                }
                else
                {
                    curSP.Point += item.SkillPoints[j].Point;
                }
            }
        }

        SERVANT_COMMNON_CONFIG conf = UEDataUtil.GetServantCommonConfig();
        // Returns null when nothing was merged or the common config is missing, not an empty list.
        if (lstSkillPoints.Count <= 0 || conf == null)
            return null;
        List<SERVANT_SKILL> arrRet = new List<SERVANT_SKILL>();
        for (int i = 0; i < lstSkillPoints.Count; i++)
        {
            SERVANT_SKILL newSkill = new SERVANT_SKILL();
            newSkill.SkillID = lstSkillPoints[i].SkillID;
            newSkill.TotalPoint = lstSkillPoints[i].Point;
            newSkill.Level = 0;
            // Uses the same threshold rule as GetServantSkillList, applied to the merged totals.
            for (int j = 0; j < conf.skill_level_point_req.Length; j++)
            {
                if (lstSkillPoints[i].Point >= conf.skill_level_point_req[j])
                    newSkill.Level++;
                else
                    break;
            }
            arrRet.Add(newSkill);
        }

        return arrRet;
    }
    /// <summary>
    /// 创建出兵
    /// </summary>
    /// <param name="tid"></param>
    public void RequestSummonServant(uint tid)
    {
        // GetEmptySlot returns the lowest slot below SummonLocationNum that GetSummonServant
        // reports as empty. The local array is not changed here.
        int idx = GetEmptySlot();
        if (idx < 0)
        {
            // When no slot is free, a notice is shown and no command is sent.
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_SUMMON_SLOT_FULL"), DlgTipMan.MessageType.ERROR);
            return;
        }
        List<UEGSC2SSummonServant.SUMMON_INFO> arrInfos = new List<UEGSC2SSummonServant.SUMMON_INFO>();
        {
            UEGSC2SSummonServant.SUMMON_INFO summonInfo = new UEGSC2SSummonServant.SUMMON_INFO();
            summonInfo.tid = tid;
            // idx is below 5 here, so the cast to sbyte keeps its value.
            summonInfo.location = (sbyte)idx;
            arrInfos.Add(summonInfo);
        }
        // The command is sent first. The growthy EQUIP report then follows only when tid is in the
        // roster.
        if (arrInfos.Count > 0)
            UEC2SCmd.CmdSummonServant(arrInfos.ToArray());

        /***********商业化***********/
        if (GetServantItem(tid) != null)
            UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.PET, GROWTHY_USERITEM_STATETYPE.EQUIP, tid.ToString(), GetServantItem(tid).Level.ToString());
    }
    /// <summary>
    /// Sends a single entry with location -1, the same value RequestRecallAllServant uses, and then
    /// a growthy DELETE report for known tids. The slot array is not changed here.
    /// </summary>
    public void RequestRecallServant(uint tid)
    {
        List<UEGSC2SSummonServant.SUMMON_INFO> arrInfos = new List<UEGSC2SSummonServant.SUMMON_INFO>();
        {
            UEGSC2SSummonServant.SUMMON_INFO summonInfo = new UEGSC2SSummonServant.SUMMON_INFO();
            summonInfo.tid = tid;
            summonInfo.location = -1;
            arrInfos.Add(summonInfo);
        }
        if (arrInfos.Count > 0)
            UEC2SCmd.CmdSummonServant(arrInfos.ToArray());
        /***********商业化***********/
        if (GetServantItem(tid) != null)
            UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.PET, GROWTHY_USERITEM_STATETYPE.DELETE, tid.ToString(), GetServantItem(tid).Level.ToString());
    }
    /// <summary>
    /// Builds a new lineup. It puts tids first, then the servants already summoned in unlocked
    /// slots that are not in tids, and stops adding once the unlocked slot count (at most 5) is
    /// reached. Everything is recalled,
    /// then the lineup is summoned into locations 0..n-1.
    /// </summary>
    public void SummonAllServant(uint[] tids)
    {
        if (tids == null || tids.Length == 0)
            return;
        // A copy is taken so the membership test below checks only the caller's original tids.
        // Duplicates within tids are kept.
        List<uint> newTids = new List<uint>(tids);
        int slots = Mathf.Min(SummonLocationNum, 5);
        for (int i = 0; i < ArrSummonedServant.Length; i++)
        {
            // This checks the count before the current slot is added, so tids that already fill
            // the unlocked slots adds nothing.
            if (newTids.Count >= slots)
                break;

            // Slots at or beyond SummonLocationNum are not carried into the new lineup, even
            // though RequestRecallAllServant still recalls them. Example: SummonLocationNum 3,
            // tids [A], slots [B, null, C, D] gives newTids [A, B, C], and D is recalled but not
            // summoned again.
            if (i >= SummonLocationNum || ArrSummonedServant[i] == null)
                continue;
            bool exsit = false;
            for (int j = 0; j < tids.Length; j++)
            {
                if (ArrSummonedServant[i].GetID() == tids[j])
                {
                    exsit = true;
                    break;
                }
            }
            if (!exsit)
                newTids.Add(ArrSummonedServant[i].GetID());
        }
        // The recall command is sent before the summon command, as two separate requests.
        RequestRecallAllServant();
        List<UEGSC2SSummonServant.SUMMON_INFO> arrInfos = new List<UEGSC2SSummonServant.SUMMON_INFO>();
        {
            // The i < slots test caps the lineup when tids alone is longer than the unlocked slot
            // count.
            for (int i = 0; i < newTids.Count && i < slots; i++)
            {
                UEGSC2SSummonServant.SUMMON_INFO summonInfo = new UEGSC2SSummonServant.SUMMON_INFO();
                summonInfo.tid = newTids[i];
                summonInfo.location = (sbyte)i;
                arrInfos.Add(summonInfo);

                /****商业化***/
                if (GetServantItem(summonInfo.tid) != null)
                    UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.PET, GROWTHY_USERITEM_STATETYPE.EQUIP, summonInfo.tid.ToString(), GetServantItem(summonInfo.tid).Level.ToString());
            }
        }
        if (arrInfos.Count > 0)
            UEC2SCmd.CmdSummonServant(arrInfos.ToArray());
    }

    /// <summary>
    /// Builds one recall entry for every non-null slot, including slots beyond SummonLocationNum,
    /// sends a growthy DELETE for each known servant, and sends nothing when all slots are empty.
    /// </summary>
    private void RequestRecallAllServant()
    {
        List<UEGSC2SSummonServant.SUMMON_INFO> arrInfos = new List<UEGSC2SSummonServant.SUMMON_INFO>();
        for (int i = 0; i < ArrSummonedServant.Length; i++)
        {
            if (ArrSummonedServant[i] != null)
            {
                UEGSC2SSummonServant.SUMMON_INFO summonInfo = new UEGSC2SSummonServant.SUMMON_INFO();
                summonInfo.tid = ArrSummonedServant[i].GetID();
                summonInfo.location = -1;
                arrInfos.Add(summonInfo);

                /*****************商业化***/
                if (GetServantItem(summonInfo.tid) != null)
                    UEGrowthyMan.SendUserItemInfo(GROWTHY_USERITEM_CLASS.PET, GROWTHY_USERITEM_STATETYPE.DELETE, summonInfo.tid.ToString(), GetServantItem(summonInfo.tid).Level.ToString());
            }
        }
        if (arrInfos.Count > 0)
            UEC2SCmd.CmdSummonServant(arrInfos.ToArray());
    }

    /// <summary>
    /// Unlike GetFreeSummonSlot, this goes through GetSummonServant, so a slot counts as empty
    /// whenever that method returns null.
    /// </summary>
    private int GetEmptySlot()
    {
        for (int i = 0; i < SummonLocationNum; i++)
        {
            if (GetSummonServant(i) == null)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// The first nonzero star for an inactive servant also activates it. Example: StarNum 0, not
    /// activated, then setting 2 makes it activated with 2 stars. Setting 0 never deactivates a
    /// servant. An unknown tid is ignored.
    /// </summary>
    public void SetServantStarNum(uint tid,int starNum)
    {
        ServantItem item = GetServantItem(tid);
        if (item != null)
        {
            if (item.StarNum == 0 && starNum > 0 && !item.Actived)
                item.Actived = true;
            item.StarNum = starNum;
        }
    }

    /// <summary>
    /// The price array is indexed by the current slot count, so it gives the cost of the next slot.
    /// Example: SummonLocationNum 2 reads summon_pos_unlock_price[2]. Returns -1 when the config,
    /// the array or the index is missing.
    /// </summary>
    public int GetUnlockSummonLocationCost()
    {
        SERVANT_COMMNON_CONFIG conf = UEDataUtil.GetServantCommonConfig();
        if (conf != null && conf.summon_pos_unlock_price != null)
        {
            int idx = SummonLocationNum;
            if (idx >= 0 && idx < conf.summon_pos_unlock_price.Length)
                return conf.summon_pos_unlock_price[idx];
        }
        return -1;
    }
    /// <summary>
    /// Returns -1 when the config or array is missing or slot is out of range.
    /// </summary>
    public int GetUnlockSummonLocationRequireLevel(int slot)
    {
        SERVANT_COMMNON_CONFIG conf = UEDataUtil.GetServantCommonConfig();
        if (conf != null && conf.summon_pos_unlock_level != null
            && slot >= 0 && slot < conf.summon_pos_unlock_level.Length)
            return conf.summon_pos_unlock_level[slot];
        return -1;
    }

    /// <summary>
    /// True only when fewer than five slots are unlocked, the player's level reaches the next
    /// slot's requirement, there are more activated servants than slots, and the player can pay for
    /// the slot. The money check is skipped when there is no host treasure.
    /// </summary>
    public bool CanShowSlotRedPoint()
    {
        if (SummonLocationNum >= 5)
            return false;
        if (!UIUtility.CheckPlayerLevel(GetUnlockSummonLocationRequireLevel(SummonLocationNum), false))
            return false;
        // Example: 3 unlocked slots and 3 activated servants gives false, because a new slot would
        // have nobody extra to hold.
        if (GetActivedServantNum() <= SummonLocationNum)//判断有足够多的伙伴解锁
            return false;
        if (UEGlobal.GetHostTreasure() != null && !UEGlobal.GetHostTreasure().CheckMoney(GetUnlockSummonLocationCost(), false))
            return false;
        return true;
    }

    /// <summary>
    /// Steps one position at a time through LstServantItem in the chosen direction and returns the
    /// first item found again through the dictionary. Returns null at either end of the list
    /// without wrapping, and null when id is not in the list.
    /// </summary>
    public ServantItem GetNearServant(uint id, bool isNext)
    {
        ServantItem servantItem = null;
        int index = GetServantItemIndex(id);
        if (index == -1)
            return null;
        while (true)
        {
            if (isNext)
                index++;
            else
                index--;
            if (index < 0 || index >= LstServantItem.Count)
                break;
            // While the list and the dictionary hold the same items, this lookup succeeds on the
            // first step.
            servantItem = GetServantItem(LstServantItem[index].BaseConf.id);
            if (servantItem != null)
                break;
        }
        return servantItem;
    }

    /// <summary>
    /// Linear search by config id, returning -1 when no item matches.
    /// </summary>
    int GetServantItemIndex(uint id)
    {
        for (int i = 0; i < LstServantItem.Count; i++)
        {
            if (LstServantItem[i].BaseConf.id == id)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Sorts the roster in summon mode, takes the activated servants in that order, and assigns
    /// them to slots 0 to SummonLocationNum-1. Only slots whose occupant would change are sent.
    /// </summary>
    public void AutoSummonServant(UEServantDef.SORT_TYPE sorttype)
    {
        if (GetActivedServantNum() <= 0)
        {
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_NO_ACTIVE"), DlgTipMan.MessageType.ERROR);
            return;
        }
        // SortItemList is called with isInCollection false, so sorttype SORT_NULL or
        // SORT_BY_DEFAULT sorts by star.
        SortItemList(sorttype);
        List<ServantItem> lstServants = GetActivedServants();
        if (this == null || lstServants == null || lstServants.Count <= 0)
            return;
        ServantItem[] arrSummonItem = ArrSummonedServant;
        if (SummonLocationNum <= 0 || arrSummonItem == null || arrSummonItem.Length <= 0)
            return;
        //有变动的列表
        List<UEGSC2SSummonServant.SUMMON_INFO> arrInfos = new List<UEGSC2SSummonServant.SUMMON_INFO>();
        int idx;
        UEGSC2SSummonServant.SUMMON_INFO summonInfo = new UEGSC2SSummonServant.SUMMON_INFO();
        for (idx = 0; idx < SummonLocationNum; idx++)
        {
            // With fewer activated servants than slots, the remaining slots get no entry and keep
            // their current occupant.
            if (idx >= lstServants.Count)
                continue;
            if (lstServants[idx].BaseConf == null)
                continue;
            summonInfo.tid = lstServants[idx].BaseConf.id;
            // A slot that already holds the servant chosen for it is skipped, so an unchanged
            // lineup produces no entries.
            if (idx < arrSummonItem.Length && arrSummonItem[idx] != null && arrSummonItem[idx].BaseConf != null && arrSummonItem[idx].BaseConf.id == summonInfo.tid)//已经有新的列表召唤
                continue;

            summonInfo.location = (sbyte)idx;
            arrInfos.Add(summonInfo);
        }
        // When every slot already matched, a no-change notice is shown instead of sending a
        // command.
        if (arrInfos.Count > 0)
            UEC2SCmd.CmdSummonServant(arrInfos.ToArray());
        else
            UEGlobal.ShowNotify(UEGlobal.GetString("SERVANT_SUMMON_NO_CHANGE"), DlgTipMan.MessageType.ERROR);
    }


    /// <summary>
    /// 伙伴技能
    /// </summary>
    public class SERVANT_SKILL
    {
        /// <summary>
        /// Set by GetServantSkillList. BuildSummonedSkillList does not assign it.
        /// </summary>
        public uint ServantID;
        public uint SkillID;
        /// <summary>
        /// Count of config point thresholds met, as computed by the builders above. It is separate
        /// from GetSkillLevel, which reads the servant's stars.
        /// </summary>
        public int Level;
        public int TotalPoint;
        public SERVANT_SKILL()
        {
        }
        /// <summary>
        /// 技能具体等级
        /// </summary>
        /// <param name="specificStar"></param>
        /// <returns></returns>
        public int GetSkillLevel(int specificStar = -1)
        {
            // The level comes from the servant's star count through UEServantUitl.GetSkillLevel,
            // not from Level. A specificStar above 0 replaces the shown stars. Returns 0 when the
            // servant cannot be found.
            ServantItem item = (UEGlobal.GetHostServant() != null) ? UEGlobal.GetHostServant().GetServantItem(ServantID) : null;
            return item != null ? UEServantUitl.GetSkillLevel((specificStar > 0) ? specificStar : item.GetShowStarNum()) : 0;
        }
        /// <summary>
        /// 技能战斗力
        /// </summary>
        /// <param name="specificStar"></param>
        /// <returns></returns>
        public int GetFightPower(int specificStar = -1)
        {
            SkillExpTypes.SKILL_ESSENCE essence = UEGlobal.GetSkillMan().GetEssence(SkillID);
            // Fight power is the essence's fight value times GetSkillLevel, and 0 when the skill
            // has no essence.
            return (essence != null) ? essence.GetFightValue() * GetSkillLevel(specificStar) : 0;
        }
    }
    public class ServantItem
    {
        /// <summary>
        /// Stays null until the first SetSkillPoint call, so SkillPoints may return null.
        /// </summary>
        private List<SkillPoint> mSkillPoints;
        /// <summary>
        /// Lazily built cache for GetInitServantSkills.
        /// </summary>
        private List<SERVANT_CONFIG.SERVANT_SKILL> mInitServantSkills;
        public ServantItem(SERVANT_CONFIG conf)
        {
            // Reset clears BaseConf, so BaseConf must be assigned after it.
            Reset();
            BaseConf = conf;
        }
        public SERVANT_CONFIG BaseConf { get; private set; }
        public bool Actived { get; set; }
        public int StarNum { get; set; }
        public int Level { get; set; }
        public long Exp { get; set; }
        public int FightPower { get; set; }
        public Int32 Attack { get; set; }
        public Int32 Defence { get; set; }
        public Int32 HP { get; set; }
        public List<SkillPoint> SkillPoints
        {
            get
            {
                return mSkillPoints;
            }
        }
        /// <summary>
        /// Attack, Defence, HP and the skill point lists are not reset.
        /// </summary>
        public void Reset()
        {
            BaseConf = null;
            Actived = false;
            StarNum = 0;
            Level = 0;
            Exp = 0;
            FightPower = 0;
        }
        /// <summary>
        /// Returns 0 when there is no config.
        /// </summary>
        public uint GetID()
        {
            if (BaseConf != null)
                return BaseConf.id;
            return 0;
        }

        public SERVANT_CONFIG.SERVANT_SKILL GetSkillConf(uint skillID)
        {
            if (BaseConf != null)
            {
                for (int i = 0; i < BaseConf.skills.Length; i++)
                {
                    if (BaseConf.skills[i].skill_id == skillID)
                        return BaseConf.skills[i];
                }
            }
            return null;
        }
        public int GetShowStarNum()
        {
            // Activated servants show their live values, and inactive ones show config defaults.
            // GetShowAttack, GetShowDefence and GetShowHP follow the same rule.
            if (Actived)
                return StarNum;
            else if (BaseConf != null)
                return BaseConf.init_star;
            return 0;
        }
        public Int32 GetShowAttack()
        {
            if (Actived)
                return Attack;
            else if (BaseConf != null)
                return BaseConf.init_attack;
            return 0;
        }
        public Int32 GetShowDefence()
        {
            if (Actived)
                return Defence;
            else if (BaseConf != null)
                return BaseConf.init_defense;
            return 0;
        }
        public Int32 GetShowHP()
        {
            if (Actived)
                return HP;
            else if (BaseConf != null)
                return BaseConf.init_hp;
            return 0;
        }
        /// <summary>
        /// An inactive servant's power is estimated from its configured base stats at level 1 and
        /// its initial star. When GetServantSkillList returns null, for example when the servant
        /// has no skills, no skill power is counted.
        /// </summary>
        public int GetShowFightPower()
        {
            if (Actived)
                return FightPower;
            List<SERVANT_SKILL> skills = UEGlobal.GetHostServant().GetServantSkillList(GetID());
            int skillsource = 0;
            for (int i = 0; skills != null && i < skills.Count; i++)
            {
                skillsource += skills[i].GetFightPower();
            }
            // Because Actived is false here, GetShowLevel returns 1 and GetShowStarNum returns
            // init_star.
            int curattack = UEServantUitl.GetServantItemProp(BaseConf.init_attack, BaseConf.attack_grow, GetShowLevel(), GetShowStarNum());
            int curdefence = UEServantUitl.GetServantItemProp(BaseConf.init_defense, BaseConf.defense_grow, GetShowLevel(), GetShowStarNum());
            int curhp = UEServantUitl.GetServantItemProp(BaseConf.init_hp, BaseConf.hp_grow, GetShowLevel(), GetShowStarNum());
            return UEServantUitl.GetServantItemFightPower(skillsource, curattack, curdefence, curhp);
        }
        public int GetShowLevel()
        {
            if (Actived)
                return Level;
            return 1;
        }
        /// <summary>
        /// 伙伴技能
        /// </summary>
        /// <returns></returns>
        public List<SkillPoint> GetShowSkillPoints()
        {
            // An activated servant returns the live list, which may be null. An inactive one gets
            // a new list built from config on every call, with skill id 0 entries left out.
            if (Actived)
                return mSkillPoints;
            else
            {
                if (BaseConf != null)
                {
                    List<SkillPoint> lstSkills = new List<SkillPoint>();
                    for (int i = 0; i < BaseConf.skills.Length; i++)
                    {
                        if (BaseConf.skills[i].skill_id > 0)
                        {
                            SkillPoint sp = new SkillPoint();
                            sp.SkillID = BaseConf.skills[i].skill_id;
                            sp.Point = BaseConf.skills[i].init_point;
                            lstSkills.Add(sp);
                        }
                    }
                    return lstSkills;
                }
            }
            return null;
        }
        public void AddExp(long expadd)
        {
            Exp += expadd;
        }
        /// <summary>
        /// Updates the entry for skill if one exists and adds one otherwise, so each skill id
        /// appears once. Calls are ignored while there is no config.
        /// </summary>
        public void SetSkillPoint(uint skill, int point)
        {
            if (BaseConf == null)
                return;
            if (mSkillPoints == null)
                mSkillPoints = new List<SkillPoint>();
            SkillPoint curpoint = null;
            for (int i = 0; i < mSkillPoints.Count; i++)
            {
                if (mSkillPoints[i].SkillID == skill)
                {
                    curpoint = mSkillPoints[i];
                    break;
                }
            }
            if (curpoint == null)//重新构建
            {
                curpoint = new SkillPoint();
                curpoint.SkillID = skill;
                mSkillPoints.Add(curpoint);
            }
            curpoint.Point = point;
        }
        /// <summary>
        /// Returns the first entry for skill, or null.
        /// </summary>
        public SkillPoint GetSkillPoint(uint skill)
        {
            SkillPoint ret = null;
            for (int i = 0; i < mSkillPoints.Count; i++)
            {
                if (mSkillPoints[i].SkillID == skill)
                {
                    ret = mSkillPoints[i];
                    break;
                }
            }
            return ret;
        }

        public string GetIcon()
        {
            if (BaseConf != null)
                return UIUtility.GetIconName(BaseConf.icon_path);
            return null;
        }
        public string GetName()
        {
            if (BaseConf != null)
                return BaseConf.name;
            return null;
        }

        /// <summary>
        /// Reads slots through the global host servant. Its GetSummonServant returns null beyond
        /// SummonLocationNum, so only unlocked slots are matched, by config id.
        /// </summary>
        public int GetSummonSlot()
        {
            if (UEGlobal.GetHostServant() != null)
            {
                ServantItem retItem = null;
                for (int i = 0; i < 5; i++)
                {
                    retItem = UEGlobal.GetHostServant().GetSummonServant(i);
                    if (retItem != null && retItem.BaseConf != null && BaseConf != null && retItem.BaseConf.id == BaseConf.id)
                        return i;
                }
            }
            return -1;
        }
        public bool IsSummoned()
        {
            // An inactive servant is never reported as summoned, even if a slot holds it.
            return Actived && GetSummonSlot() >= 0;
        }

        public int GetCurStoneCount()
        {
            int currnum = 0;
            if (BaseConf != null && UEGlobal.GetHostPackSet() != null)
                currnum = UEGlobal.GetHostPackSet().GetItemNum(BaseConf.stone_id, true);
            return currnum;
        }

        public bool CanActive()
        {
            // Uses the total stone cost of reaching init_star, because GetUpgradeCostStoneCount
            // takes the inactive branch here.
            if (!Actived && GetCurStoneCount() >= GetUpgradeCostStoneCount())
                return true;
            return false;
        }
        private bool CanStarUpgrade()
        {
            // Requires that a cost exists for the current star and that fewer than 5 stars are
            // reached.
            return GetUpgradeCostStoneCount() != -1 && !IsUpgradeStarToMax();
        }
        public bool IsUpgradeStarToMax()
        {
            // The star cap of 5 is fixed here, not read from config.
            return StarNum >= 5;
        }
        public bool CanUpgrade()
        {
            return Actived && CanStarUpgrade() && GetCurStoneCount() >= GetUpgradeCostStoneCount();
        }
        /// <summary>
        /// An activated servant costs star_conf[StarNum] for its next star. An inactive one costs
        /// the sum of star_conf[0] to star_conf[init_star-1]. Example: costs [10, 20, 40] give 30
        /// for init_star 2 and 40 for activated star 2. Returns -1 when the config or index is
        /// missing.
        /// </summary>
        public int GetUpgradeCostStoneCount()
        {
            SERVANT_COMMNON_CONFIG conf = UEDataUtil.GetServantCommonConfig();
            if (conf != null)
            {
                if (Actived)
                {
                    if (conf.star_conf != null && StarNum >= 0 && StarNum < conf.star_conf.Length)
                        return conf.star_conf[StarNum].cost_stone_num;
                }
                else
                {
                    int idx = 0;
                    if (BaseConf != null)
                        idx = BaseConf.init_star - 1;
                    if (conf.star_conf != null && idx >= 0 && idx < conf.star_conf.Length)
                    {
                        int stoneCount = 0;
                        for (int i = 0; i <= idx; i++)
                        {
                            stoneCount += conf.star_conf[i].cost_stone_num;
                        }
                        return stoneCount;
                    }
                }
            }
            return -1;
        }
        public int GetMaxLevel()
        {
            SERVANT_LEVELEXP_CONFIG conf = UEDataUtil.GetServantLevelExpConfig();
            if (conf != null)
            {
                // The level cap is the lower of the player's level and the number of need_exp
                // entries.
                return Mathf.Min(UEGlobal.GetHostPlayerLevel(), conf.need_exp.Length);
            }
            return -1;
        }
        public long GetMaxLevelExp()
        {
            SERVANT_LEVELEXP_CONFIG conf = UEDataUtil.GetServantLevelExpConfig();
            if (conf != null)
            {
                // need_exp is indexed by the current Level, giving the experience needed at this
                // level.
                int idx = Level;
                if (conf.need_exp != null && idx >= 0 && idx < conf.need_exp.Length)
                {
                    return conf.need_exp[idx];
                }
            }
            return -1;
        }

        public List<SERVANT_CONFIG.SERVANT_SKILL> GetInitServantSkills()
        {
            // Built once on first call from BaseConf.skills, leaving out skill id 0, and then
            // reused.
            if (mInitServantSkills == null)
            {
                mInitServantSkills = new List<SERVANT_CONFIG.SERVANT_SKILL>();
                if (BaseConf != null && BaseConf.skills != null)
                {
                    for (int i = 0; i < BaseConf.skills.Length; i++)
                    {
                        if (BaseConf.skills[i].skill_id > 0)
                            mInitServantSkills.Add(BaseConf.skills[i]);
                    }
                }
            }
            return mInitServantSkills;
        }

        public bool IsMeetUnlockShapeRequire(SERVANT_SHAPE_CONFIG.SERVANT_REQ req)
        {
            // Requires activation and at least the required star and level. Meeting the
            // requirement exactly is enough.
            return Actived && StarNum >= req.req_servant_star && Level >= req.req_servant_level;
        }

        public class SkillPoint
        {
            public uint SkillID;
            public int Point;
            public SkillPoint() { }
        }

        public static ServantItem CreateServantItem(uint tid)
        {
            DATA_TYPE tmpDataType;
            // The as cast gives null for a missing id or a config of another type, and then no
            // item is created.
            SERVANT_CONFIG conf = UEGlobal.GetDataMan().GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out tmpDataType) as SERVANT_CONFIG;
            if (conf == null)
                return null;
            return new ServantItem(conf);
        }

        /// <summary>
        /// Shows only for an activated, summoned servant more than ServantLevelDiff levels below
        /// the player, whose pack of experience stones covers the rest of the current level.
        /// Example: player level 30 and diff 5 give false at level 25 and continue at level 24.
        /// </summary>
        public bool CanShowUpgradeRedPoint()
        {
            if (!Actived)
            {
                return false;
            }
            if (!IsSummoned())
            {
                return false;
            }
            UEClientSpecialConf conf = UEGlobal.GetClientSpecialConf();
            if (conf != null && Level >= UEGlobal.GetHostPlayerLevel() - conf.ServantLevelDiff)
            {
                return false;
            }
            if (GetExpStoneAllExp() < GetMaxLevelExp() - Exp)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sums item count times the experience per stone for each stone type, starting at Stone1
        /// and stopping before the type whose value is 3. A missing pack counts as zero stones.
        /// </summary>
        private int GetExpStoneAllExp()
        {
            int sum = 0;
            for (UEServantDef.ExpStoneType stoneType = UEServantDef.ExpStoneType.Stone1; (int)stoneType < 3; stoneType++)
            {
                uint stoneID = UEServantUitl.GetServantExpStoneID(stoneType);
                int nowCount = (UEGlobal.GetHostPackSet() != null) ? UEGlobal.GetHostPackSet().GetItemNum(stoneID, true) : 0;
                sum += nowCount * UEServantUitl.GetAddExp(stoneType);
            }
            return sum;
        }

    }
}
