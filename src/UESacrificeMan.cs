using System.Collections.Generic;

/// <summary>
/// League sacrifice of the host: the five altars (ALTAR_CONFIG records, in template id order),
/// the award each altar's task gives, the help limit, and the time of the last altar refresh as
/// the server sends it with the sacrifice data.
/// </summary>
public class UESacrificeMan
{
    /// <summary>
    /// Who completed an altar: the host itself, or another league member who helped.
    /// </summary>
    public enum SacrificeState
    {
        Complete_Selt,
        Complete_Other,
    }

    /// <summary>
    /// Seconds before the altar refresh from which the red point warns that time is running out.
    /// </summary>
    private const int REMAINING_TIME_WARNING = 3600;

    /// <summary>
    /// Server time (seconds) of the last altar refresh; 0 until the sacrifice data has arrived.
    /// </summary>
    public long mRefreshTime = 0;

    private List<ALTAR_CONFIG> mAltarConfigs = null;
    private Dictionary<uint, UEIvtrItem> mAwardItems = new Dictionary<uint, UEIvtrItem>();

    public UESacrificeMan()
    {
    }

    public bool Init()
    {
        mRefreshTime = 0;
        mAltarConfigs = null;
        mAwardItems.Clear();
        return true;
    }

    public void Tick(uint delTime)
    {
    }

    /// <summary>
    /// The first item award of the task for the host's profession and level, created once per
    /// task and kept. Null when the task or its item award is missing.
    /// </summary>
    public UEIvtrItem GetSacrificeAward(uint taskId)
    {
        UEIvtrItem item = null;
        if (mAwardItems.TryGetValue(taskId, out item))
        {
            return item;
        }

        UETaskMan taskMan = UEGlobal.GetTaskMan();
        UEHostPlayer host = UEGlobal.GetHostPlayer();
        if (taskMan == null || host == null)
        {
            return null;
        }

        UETaskDef.UETask task = taskMan.GetTaskTempByID(taskId);
        if (task == null)
        {
            return null;
        }

        uint count = 0;
        uint itemId = task.GetFirstItemAwardID(host.Profession, ref count, host.Level);
        if (itemId != 0)
        {
            item = UEIvtrItem.CreateItem(itemId, 0, (int)count);
        }

        if (item != null)
        {
            mAwardItems[taskId] = item;
        }
        return item;
    }

    /// <summary>
    /// How many times a day the host may help other members' altars.
    /// </summary>
    public int GetMaxHelpNum()
    {
        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        return config != null ? config.sacrifice_max_help_num : 0;
    }

    /// <summary>
    /// The altar at the given grid position, the position the server uses for its altar ids.
    /// </summary>
    public ALTAR_CONFIG GetAltarConfigByIndex(int index)
    {
        List<ALTAR_CONFIG> configs = GetAltarConfigs();
        if (index < 0 || index >= configs.Count)
        {
            return null;
        }
        return configs[index];
    }

    /// <summary>
    /// True for a league member while the current altar period has less than an hour left.
    /// </summary>
    public bool IsRemainingTimeWarning()
    {
        if (mRefreshTime <= 0 || UEGlobal.GetHostLeague() == null || UEGlobal.GetGame() == null)
        {
            return false;
        }

        SPECIAL_ID_CONFIG config = UEDataUtil.GetSpecialIDConfig();
        if (config == null)
        {
            return false;
        }

        long remaining = mRefreshTime + config.sacrifice_refresh_interval - UEGlobal.GetGame().GetServGMTTime();
        return remaining > 0 && remaining <= REMAINING_TIME_WARNING;
    }

    /// <summary>
    /// The altar records are found once by walking the template ids of the config space until
    /// every record of the space has been seen; they keep ascending id order.
    /// </summary>
    private List<ALTAR_CONFIG> GetAltarConfigs()
    {
        if (mAltarConfigs != null)
        {
            return mAltarConfigs;
        }

        List<ALTAR_CONFIG> configs = new List<ALTAR_CONFIG>();
        DataMan dataMan = UEGlobal.GetDataMan();
        if (dataMan == null)
        {
            return configs;
        }

        int total = dataMan.GetDataNum(ID_SPACE.ID_SPACE_CONFIG);
        int found = 0;
        for (uint tid = 0; found < total && tid < uint.MaxValue; ++tid)
        {
            DATA_TYPE dt = dataMan.GetDataType(tid, ID_SPACE.ID_SPACE_CONFIG);
            if (dt == DATA_TYPE.DT_INVALID)
            {
                continue;
            }

            ++found;
            if (dt == DATA_TYPE.DT_ALTAR_CONFIG)
            {
                ALTAR_CONFIG config = dataMan.GetData(tid, ID_SPACE.ID_SPACE_CONFIG, out dt) as ALTAR_CONFIG;
                if (config != null)
                {
                    configs.Add(config);
                }
            }
        }

        mAltarConfigs = configs;
        return mAltarConfigs;
    }
}
