/*
 * Keeps the client's list of player titles and their display flags. Init builds the list once from
 * UI title data joined with TITLE_PROP_CONFIG records, including prop descriptions from addon
 * packages. getList applies the full owned-title list from the server, and AddTitle and
 * DeleteTitle apply single changes. Each of these three then refreshes the title red point and
 * recomputes the highest-power mark. Tick counts down timed titles and disables them when they run
 * out, and SortTitle orders the list for display. UETitleMan is a singleton reached through Get.
 */
using System.Collections.Generic;

/// <summary>
/// Name, image, props and power are fixed at Init. CanUse, isUsing, isHighestpower, isRed, needTick
/// and duratioon change with server messages and Tick.
/// </summary>
public class UETitleInfo
{
    /// <summary>
    /// Taken from config.id_title. getList, AddTitle, DeleteTitle and getTitleInfo all match server
    /// title ids against this value.
    /// </summary>
    public int id;
    public string name;
    public string imgPath;
    public string unLock;
    public string timeLimit;
    //时效称号的持续时间，为0为常驻称号
    public double duratioon;
    //称号类型
    public int type;
    //颜色
    public string color;
    //属性提升内容
    public List<string> propInfo;
    //战力提升内容
    public int fightPower;
    //---------显示数据--------
    //是否激活
    public bool CanUse;
    //其中的称号是否是正在使用的
    public bool isUsing;
    //最高战力修饰
    public bool isHighestpower;
    //红点修饰
    public bool isRed;
    //持续时间每秒减少
    public bool needTick;
}

public class UETitleMan
{
    public List<UETitleInfo> titleInfo;
    /// <summary>
    /// Init runs inside mInstance's static initializer, so the UI and config tables are read the
    /// first time this type is used.
    /// </summary>
    protected UETitleMan()
    {
        Init();
    }
    private static UETitleMan mInstance = new UETitleMan();
    /// <summary>
    /// Creates a new instance only when mInstance is null. Release does not clear it.
    /// </summary>
    public static UETitleMan Get()
    {
        if (mInstance == null)
        {
            mInstance = new UETitleMan();
        }
        return mInstance;
    }
    public void Release()
    {
    }

    /// <summary>
    /// Replaces titleInfo with a new list. Loading stops at the first null UI entry, which is
    /// logged, or at the first title without a config, so titles after that point are never added.
    /// '&amp;' in names becomes a space. needTick starts true, but CanUse is false, so Tick skips
    /// the title until the server grants it.
    /// </summary>
    public void Init()
    {
        List<UIDataTitle> lstTitle = UIDataUtil.GetLstTitle();
        titleInfo = new List<UETitleInfo>();
        for (int i = 0; i < lstTitle.Count; i++)
        {
            if (lstTitle[i] == null)
            {
                BelraVex.UELogMan.LogError(
                    "title xml is error", BelraVex.LoggerFile.LF_DEFAULT);
                return;
            }
            DATA_TYPE unused;
            TITLE_PROP_CONFIG config = UEGlobal.GetDataMan().GetData(
                (uint)lstTitle[i].titleID, 
                ID_SPACE.ID_SPACE_CONFIG, out unused) as TITLE_PROP_CONFIG;
            if (config == null)
            {
                return;
            }
            UETitleInfo info = new UETitleInfo();
            info.id = (int)config.id_title;
            info.imgPath = lstTitle[i].imgPath;
            info.name = lstTitle[i].name;
            info.name = info.name.Replace("&"," ");
            info.duratioon = config.duration;
            info.timeLimit = lstTitle[i].timeLimit;
            info.unLock = lstTitle[i].unlock;
            //属性提升显示
            info.propInfo = GetAddonPropsByAddonPackID(config.id_prop);
            //战力显示
            info.fightPower = lstTitle[i].titleFightPower;
            info.type = lstTitle[i].titleType;
            info.color = lstTitle[i].titleColor;
            info.CanUse = false;
            info.isUsing = false;
            info.isHighestpower = false;
            info.isRed = false;
            info.needTick = true;
            titleInfo.Add(info);
        }
    }
    /// <summary>
    /// An id of 0 gives an empty list. Addon ids &lt;= 0 are skipped. param_type 0 uses the int
    /// value, and any other type uses the float value. Each matching addon adds one description
    /// string.
    /// </summary>
    public List<string> GetAddonPropsByAddonPackID(uint addonPackID)
    {
        List<string> stringProps = new List<string>();
        if (addonPackID != 0)
        {
            DATA_TYPE dt;
            ADDON_PACKAGE_CONFIG config = UEGlobal.GetDataMan().GetData(
                addonPackID, ID_SPACE.ID_SPACE_CONFIG, out dt) as ADDON_PACKAGE_CONFIG;
            if (config != null
                && dt == DATA_TYPE.DT_ADDON_PACKAGE_CONFIG)
            {
                for (int i = 0; i < config.id_addon_prop.Length; i++)
                {
                    if (config.id_addon_prop[i] <= 0) continue;
                    PROPERTY_ADDON propAddon = (PROPERTY_ADDON)UEGlobal.GetDataMan().GetData(
                        (uint)config.id_addon_prop[i], ID_SPACE.ID_SPACE_ADDON, out dt);
                    if (propAddon != null
                        && dt == DATA_TYPE.DT_PROPERTY_ADDON)
                    {
                        UEIvtrEquip.AddonProp addProp = new UEIvtrEquip.AddonProp();
                        addProp.type = (uint)propAddon.addon_type;
                        addProp.isInt = propAddon.param_type == 0;
                        if (propAddon.param_type == 0)
                        {
                            addProp.intValue = propAddon.int_value;
                        }
                        else
                        {
                            addProp.floatValue = propAddon.float_value;
                        }
                        stringProps.Add(addProp.GetDesc());
                    }
                }
            }
        }
        return stringProps;
    }
    /// <summary>
    /// For example, color "[ff0000]" and name "A" give "[ff0000]A[-]". A null or empty name is
    /// returned unchanged.
    /// </summary>
    public string setNameLabelColor(string name, string color)
    {
        string coloredName = name;
        if (!string.IsNullOrEmpty(name))
        {
            coloredName = color + name + "[-]";
        }
        return coloredName;
    }
    /// <summary>
    /// When the first red-point level entry's title_limit is limited, no red point shows. Otherwise
    /// it shows if any usable title is still unviewed.
    /// </summary>
    public bool isRedShow()
    {
        List<UIDataRedPointLevel> lstRedPointLvlData = UIDataUtil.GetLstRedPointLevel();
        int playerLevel = UEGlobal.GetHostPlayerLevel();
        if (lstRedPointLvlData != null
               && lstRedPointLvlData.Count > 0
               && UEGlobal.IsLimited(lstRedPointLvlData[0].title_limit))
        {
            return false;
        }
        for (int i = 0; i < titleInfo.Count; i++)
        {
            if (titleInfo[i].isRed && titleInfo[i].CanUse)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Linear search by config id. Returns null when no title matches.
    /// </summary>
    public UETitleInfo getTitleInfo(int id)
    {
        for (int i = 0; i < titleInfo.Count; i++)
        {
            if(titleInfo[i].id == id)
            {
                return titleInfo[i];
            }
        }
        return null;
    }
    /// <summary>
    /// deltime is milliseconds, turned into seconds. For example, 2.0 seconds left and deltime 500
    /// leave 1.5. Once the time reaches zero or less, the title becomes unusable and stops ticking.
    /// The red point and highest-power mark are not refreshed here.
    /// </summary>
    public void Tick(uint deltime)
    {
        for (int i = 0; i < titleInfo.Count; i++)
        {
            if (titleInfo[i].CanUse && titleInfo[i].needTick)
            {
                if (titleInfo[i].duratioon > 0)
                {
                    titleInfo[i].duratioon -= (deltime * 0.001);
                }
                else
                {
                    titleInfo[i].CanUse = false;
                    titleInfo[i].needTick = false;
                    continue;
                }
            }
        }
    }
    /// <summary>
    /// The strict comparison keeps the first usable title among equal powers. With no usable title,
    /// nothing is marked.
    /// </summary>
    public void setHighestFightPower()
    {
        int maxFightPower = -1;
        int maxTitleID = 0;
        for (int i = 0; i < titleInfo.Count;i++)
        {
            if(titleInfo[i].CanUse &&  maxFightPower < titleInfo[i].fightPower)
            {
                maxFightPower = titleInfo[i].fightPower;
                maxTitleID = titleInfo[i].id;
            }
        }
        for (int i = 0; i < titleInfo.Count; i++)
        {
            titleInfo[i].isHighestpower = false;
            if (titleInfo[i].CanUse && titleInfo[i].id == maxTitleID)
            {
                titleInfo[i].isHighestpower = true;
            }
        }
    }
    /// <summary>
    /// Leaves needTick and duratioon as they were.
    /// </summary>
    public void clearShowInfo()
    {
        for(int i =0;i < titleInfo.Count;i++)
        {
            titleInfo[i].CanUse = false;
            titleInfo[i].isUsing = false;
            titleInfo[i].isHighestpower = false;
            titleInfo[i].isRed = false;
        }
    }
    /// <summary>
    /// A null title array leaves all state untouched. Titles absent from the list stay cleared. A
    /// timeout of 0 or 1 means no countdown. A larger timeout is an absolute server GMT time turned
    /// into remaining seconds: timeout 1000 with now 400 gives 600. A timeout above 1 whose config
    /// duration is not positive leaves the title unusable.
    /// </summary>
    public void getList(UEGSS2CTitleList cmd)
    {
        UEGSS2CTitleList.PlayerTitle[] playerTitles = cmd.titles;
        if (playerTitles == null)
        {
            return;
        }
        clearShowInfo();
        for (int i = 0; i < playerTitles.Length; i++)
        {
            UEGSS2CTitleList.PlayerTitle pt = playerTitles[i];
            for (int j = 0; j < titleInfo.Count; j++)
            {
                if (titleInfo[j].id == pt.title)
                {
                    //永久获得的称号
                    if (pt.timeout == 0)
                    {
                        titleInfo[j].CanUse = true;
                        titleInfo[j].isRed = !pt.viewed;
                        titleInfo[j].needTick = false;
                    }
                    //获得称号在系统列表中没有剩余时间显示时间设置为0（例如排行榜）
                    if (pt.timeout == 1)
                    {
                        titleInfo[j].CanUse = true;
                        titleInfo[j].isRed = !pt.viewed;
                        titleInfo[j].needTick = false;
                    }
                    //获得称号的持续时间
                    if (pt.timeout > 1 && getConfigDuration(titleInfo[j].id) > 0)
                    {
                        titleInfo[j].CanUse = true;
                        titleInfo[j].isRed = !pt.viewed;
                        int now = UEGlobal.GetGame().GetServGMTTime();
                        int timeDiff = (int)(pt.timeout - now);
                        titleInfo[j].duratioon = timeDiff;
                        titleInfo[j].needTick = true;

                    }
                    //获取列表的当前佩戴称号
                    if (titleInfo[j].id == cmd.cur_title_id)
                    {
                        titleInfo[j].isUsing = true;
                        //将称号信息存入Player;
                        UEGlobal.GetHostPlayer().mTitleInfo = titleInfo[j];
                    }
                }
            }
        }
        if (UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(
                UERedPointMan.RedPointNewType.Title, isRedShow());
        }
        setHighestFightPower();
    }
    /// <summary>
    /// Clears isUsing on every title before marking the match, so at most the titles with that id
    /// are worn. The host player's mTitleInfo is not updated here.
    /// </summary>
    public void setCurTitle(int id)
    {
        for (int i = 0; i < titleInfo.Count; i++)
        {
            //激活称号但未使用
            titleInfo[i].isUsing = false;
             if (titleInfo[i].id == id)
            {
                //激活称号且用了
                titleInfo[i].isUsing = true;
            }
        }
    }
    /// <summary>
    /// Unlike getList, this marks the title usable and red for any timeout. For timeout above 1
    /// without a positive config duration, needTick and duratioon keep their previous values.
    /// </summary>
    public void AddTitle(UEGSS2CPlayerAddTitle cmd)
    {
        int addId = cmd.title;
        for (int i = 0; i < titleInfo.Count; i++)
        {
            if (titleInfo[i].id == addId)
            {
                titleInfo[i].CanUse = true;
                titleInfo[i].isRed = true;
                if (cmd.timeout == 1 || cmd.timeout == 0)
                {
                    //永久持续或者不需要显示持续时间
                    titleInfo[i].needTick = false;
                }
                // Same timeout rules as getList. The config duration must be positive for this
                // to apply.
                if (cmd.timeout > 1 && getConfigDuration(titleInfo[i].id) > 0)
                {
                    int now = UEGlobal.GetGame().GetServGMTTime();
                    int timeDiff = (int)(cmd.timeout - now);
                    titleInfo[i].duratioon = timeDiff;
                    titleInfo[i].needTick = true;

                }
            }
        }
        if (UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(
                UERedPointMan.RedPointNewType.Title, isRedShow());
        }
        setHighestFightPower();
    }
    /// <summary>
    /// Clears CanUse, isRed and isUsing for the matching title. The host player's mTitleInfo is not
    /// changed here.
    /// </summary>
    public void DeleteTitle(UEGSS2CPlayerDelTitle cmd)
    {
        for (int i = 0; i < titleInfo.Count; i++)
        {
            for (int j = 0; j < titleInfo.Count; j++)
            {
                if (titleInfo[i].id == cmd.title)
                {
                    titleInfo[i].CanUse = false;
                    titleInfo[i].isRed = false;
                    if (titleInfo[i].isUsing)
                    {
                        titleInfo[i].isUsing = false;
                    }

                }
            }
        }
        if (UEGlobal.GetRedPointMan() != null)
        {
            UEGlobal.GetRedPointMan().ShowNewRedPoint(
                UERedPointMan.RedPointNewType.Title, isRedShow());
        }
        setHighestFightPower();
    }
    /// <summary>
    /// Uses the flags as they stand, so the order reflects the last getList, AddTitle, DeleteTitle
    /// or Tick. List.Sort is not stable.
    /// </summary>
    public void SortTitle()
    {
        titleInfo.Sort(sortTitle);
    }
    /// <summary>
    /// Returns 0 when no config exists for the id. Callers treat that as "no countdown".
    /// </summary>
    private double getConfigDuration(int id)
    {
        DATA_TYPE unused;
        TITLE_PROP_CONFIG config = UEGlobal.GetDataMan().GetData(
            (uint)id, ID_SPACE.ID_SPACE_CONFIG, out unused) as TITLE_PROP_CONFIG;
        return config != null ? config.duration : 0;
    }
    /// <summary>
    /// Order: usable before unusable, unusable by id, then worn, then highest power, then red
    /// point, then id. Equal ids compare as 0.
    /// </summary>
    private int sortTitle(UETitleInfo a, UETitleInfo b)
    {
        //已佩戴
        if (a.CanUse && !b.CanUse)
        {
            return -1;
        }
        if (!a.CanUse && b.CanUse)
        {
            return 1;
        }
        if (!a.CanUse && !b.CanUse)
        {
            return a.id.CompareTo(b.id);
        }
        //使用中
        if (a.isUsing && !b.isUsing)
        {
            return -1;
        }
        if (b.isUsing && !a.isUsing)
        {
            return 1;
        }
        // Two worn titles compare equal without looking at id, and the same holds at the
        // highest-power step, so their relative order is left to the sort.
        if (b.isUsing && a.isUsing)
        {
            return 0;
        }
        //有最高战力
        if (a.isHighestpower && !b.isHighestpower)
        {
            return -1;
        }
        if (b.isHighestpower && !a.isHighestpower)
        {
            return 1;
        }
        if (b.isHighestpower && a.isHighestpower)
        {
            return 0;
        }
        //红点
        if (a.isRed && !b.isRed)
        {
            return -1;
        }
        if (b.isRed && !a.isRed)
        {
            return 1;
        }
        return a.id.CompareTo(b.id);
    }
}
