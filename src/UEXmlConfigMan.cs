/*
 * Single shared holder of all XML config tables, one slot per ConfigType value. LoadAll first
 * loads the localised text map, because parsers call GetConfigText while parsing. It then goes
 * through the types in enum order: CreateConfig picks the class and asset key, the asset is
 * fetched and parsed, the config is stored, and the asset is released. GetConfig<T> returns a
 * stored instance afterwards.
 */
using System;
using UnityEngine;

public class UEXmlConfigMan
{
    #region static Var.

    /// <summary>
    /// Asset keys use '&amp;' as a path separator, the same form the parsers produce when they
    /// replace backslashes in paths.
    /// </summary>
    public const string CLIENT_SPECIAL_CONF     = "Config&ClientSpecialConf";
    public const string UI_MISC_CONF			= "Config&UIMiscConf";
    public const string UI_REJECT_CONF          = "Config&UIRejectConf";
    public const string LOGIN_ROLE_CONF         = "Config&LoginRoleConf";
    public const string LINK_OPERATE_CONF       = "Config&LinkOperate";
    public const string SERVER_INFO_CONF        = "Config&ServerInfoConfig";
    public const string INST_INFO_CONF          = "Config&InstanceInfoConfig";
    public const string BUFF_LEVEL_SHOW_CONF    = "Config&UIBuffLevelShowConfig";
    public const string UI_STAGE_CONF           = "Config&UIStageConfig";
    public const string BUFF_VISUAL_CONF        = "Config&BuffVisualConfig";
    public const string ACTION_NAME_CONF        = "Config&ActionNameConfig";
    public const string SKILL_SHORTCUT_INFO_CONF = "Config&SkillShortcutConfig";
    public const string HELP_HINT_CONF          = "Config&HelpHintConfig";
    public const string HELP_EVENT_CONF         = "Config&HelpEventConfig";
    public const string WEAPON_ENHANCE_CONF     = "Config&WeaponEnhanceConf";
    public const string BACKGROUND_MUSIC_CONF = "Config&BackGroundMusicConfig";
    public const string SCN_PRECACHE_CONF = "Config&ScnPreLoadConfig";
    public const string Game_PRECACHE_CONF = "Config&GamePreLoadConfig";
    public const string SYSTEM_SETTING_CONF = "Config&SystemSettingConf";

    public const string ITME_PRICE_CONF = "Config&ItemPriceConfig";
    public const string AUCTION_CONF = "Config&AuctionConfig";
    public const string AUCTION_PRICE_CONF = "Config&AuctionPriceConfig";

    public const string LOCAL_NOTIRY = "Config&LocolNotifyConfig"; // 本地消息通知
    public const string GEM_COMPOSE = "Config&GemCompose";

    public const string CHARGE = "Config&Charge";

    public const string UI_EVENT_CONF = "Config&UIEventConf";//多线程UI 事件发送配置

	public const string HOME_INSTANCE_CONF = "Config&HomeInstanceConf";
    /// <summary>
    /// Each value is an index into mXmlConfigs and sets the load order in LoadAll. Count must stay
    /// last because it sizes the array.
    /// </summary>
    public enum ConfigType
    {
        /// <summary>
        /// 动作别名
        /// </summary>
        ActionName,
        /// <summary>
        /// Buff模型特效
        /// </summary>
        BuffVisual,
        /// <summary>
        /// BUff显示等级
        /// </summary>
        BuffLevelShow,
        /// <summary>
        /// 副本信息
        /// </summary>
        Instance,
        /// <summary>
        /// 技能快捷键
        /// </summary>
        SkillShortcut,
        /// <summary>
        /// 固定点传送
        /// </summary>
        LinkOperate,
        /// <summary>
        /// 登陆角色
        /// </summary>
        LoginRole,
        /// <summary>
        /// UI包括规则
        /// </summary>
        UIRejectConf,
        /// <summary>
        /// 点击按钮时的提示信息
        /// </summary>
        HelpInfo,
        /// <summary>
        /// 点击提示信息派发的时间
        /// </summary>
        HelpEvent,
        /// <summary>
        /// 武器强化
        /// </summary>
        WeaponEnhance,
        
        /// <summary>
        /// 坐骑配置
        /// </summary>
        Mount,

        /// <summary>
        /// 背景音乐配置
        /// </summary>
        BackGroundMusic,
        /// <summary>
        /// 场景预加载配置
        /// </summary>
        ScnPreCache,
        
        /// <summary>
        /// 游戏预加载配置
        /// </summary>
        GamePreCache,

        /// <summary>
        /// 系统设置
        /// </summary>
        SystemSetting,

        /// <summary>
        /// 物品价格
        /// </summary>
        ItemPrice,

        /// <summary>
        /// 拍卖配置
        /// </summary>
        Auction,

        /// <summary>
        /// 拍卖价格
        /// </summary>
        AuctionPrice,


        /// <summary>
        /// 宝石合成配置
        /// </summary>
        GemCompose,

        /// <summary>
        /// 充值
        /// </summary>
        Charge,

        // UE专属配置表（单独的表用于区分服务器配置表和UE配置表）
        UEClientSpecialConf,

		UIMiscConf,

		LocalNotify,

        UEUIEventConf,//UIEvent发送配置

		/// <summary>
		/// CreateConfig has no case for this value or for Mount, so LoadAll skips them and their
		/// slots stay null.
		/// </summary>
		HomeInstanceConf, //需要跨服的副本
		
        /// <summary>
        /// Not a config; used only as the array size and the loop bound.
        /// </summary>
        Count
    }

    /// <summary>
    /// A slot is null until its config has loaded successfully.
    /// </summary>
    UEXmlConfigBase[] mXmlConfigs;

    /// <summary>
    /// Filled by LoadAll before any table is parsed, and read through GetConfigText.
    /// </summary>
    StringsMap mConfigTextMap = new StringsMap();
    #endregion


    public UEXmlConfigMan()
    {
        mXmlConfigs = new UEXmlConfigBase[(int)ConfigType.Count];
    }

    #region singleton

    /// <summary>
    /// Created by the static initializer, so GetInstance never returns null.
    /// </summary>
    static UEXmlConfigMan msInstance = new UEXmlConfigMan();

    public static UEXmlConfigMan GetInstance()
    {
        return msInstance;
    }
    #endregion

    public string GetConfigText(string key)
    {
        return mConfigTextMap.GetString(key);
    }
    public bool LoadAll()
    {
        // The text file path is chosen by the current language.
        string local_path = UELanguage.Get().GetLocalizeFilePath("Config&Language&xmlconf_text");
        if (!mConfigTextMap.LoadData(local_path))
        {
            BelraVex.UELogMan.LogError("load file error! path=" + local_path, BelraVex.LoggerFile.LF_DEFAULT);
            return false;
        }

        // On a LoadData failure the method returns false at once, so later types are not loaded.
        // An exception thrown in one iteration is only logged and the loop moves on, so LoadAll
        // can still return true.
        for (ConfigType type = ConfigType.ActionName; type < UEXmlConfigMan.ConfigType.Count; ++type)
        {
            try
            {
                string assetPath;
                UEXmlConfigBase config = CreateConfig(type, out assetPath);
                if (config != null)
                {

                    // A missing or non-text asset gives null here, and LoadData then returns
                    // false.
                    TextAsset textAsset = BelraVex.BelraVexRoot.ResMgr.GetAsset(assetPath) as TextAsset;
                    if (!config.LoadData(textAsset))
                    {
                        BelraVex.UELogMan.LogError("Load xml config error : " + type, BelraVex.LoggerFile.LF_DEFAULT);
                        return false;
                    }
                    else
                    {
                        // Stored only after a successful parse.
                        mXmlConfigs[(int)type] = config;
                    }
                    textAsset = null;
                    // The parsed values already live in the config object, so the asset can be
                    // released after parsing.
                    BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(assetPath, true);
                }
            }
            catch (Exception ex)
            {
                BelraVex.UELogMan.LogError("Load xml config error : " + type + "\n" + ex.ToString(), BelraVex.LoggerFile.LF_DEFAULT);
            }
        }
        return true;
    }

    /// <summary>
    /// Types without a case return null with an empty asset path, and LoadAll skips them.
    /// </summary>
    UEXmlConfigBase CreateConfig(ConfigType type, out string assetPath)
    {
        assetPath = string.Empty;
        UEXmlConfigBase config = null;
        switch (type)
        {
            case ConfigType.ActionName:
                config = new UEActionNameConf();
                assetPath = ACTION_NAME_CONF;
                break;
            case ConfigType.BuffVisual:
                config = new UEBuffVisualConfig();
                assetPath = BUFF_VISUAL_CONF;
                break;
            case ConfigType.BuffLevelShow:
                config = new UEBuffLevelShowConfig();
                assetPath = BUFF_LEVEL_SHOW_CONF;
                break;
            case ConfigType.Instance:
                config = new UEInstance();
                assetPath = INST_INFO_CONF;
                break;
            case ConfigType.SkillShortcut:
                config = new UESkillShortcutConfig();
                assetPath = SKILL_SHORTCUT_INFO_CONF;
                break;
            case ConfigType.LinkOperate:
                config = new UELinkOperateConfig();
                assetPath = LINK_OPERATE_CONF;
                break;
            case ConfigType.LoginRole:
                config = new UELoginRoleConf();
                assetPath = LOGIN_ROLE_CONF;
                break;
            case ConfigType.UIRejectConf:
                config = new UIRejectConf();
                assetPath = UI_REJECT_CONF;
                break;
            case ConfigType.UEClientSpecialConf:
                config = new UEClientSpecialConf();
                assetPath = CLIENT_SPECIAL_CONF;
                break;
			case ConfigType.UIMiscConf:
				config = new UEUIMiscConf();
				assetPath = UI_MISC_CONF;
				break;
            case ConfigType.HelpInfo:
                config = new UEHelpInfoConf();
                assetPath = HELP_HINT_CONF;
                break;
            case ConfigType.HelpEvent:
                config = new UEHelpEventConf();
                assetPath = HELP_EVENT_CONF;
                break;
            case ConfigType.WeaponEnhance:
                config = new UEWeaponEnhanceConf();
                assetPath = WEAPON_ENHANCE_CONF;
                break;
            case ConfigType.BackGroundMusic:
                config = new UEBackGroundMusic();
                assetPath = BACKGROUND_MUSIC_CONF;
                break;
            case ConfigType.ScnPreCache:
                config = new UEScnPreCacheConfig();
                assetPath = SCN_PRECACHE_CONF;
                break;
            case ConfigType.GamePreCache:
                config = new UEGamePreCacheConfig();
                assetPath = Game_PRECACHE_CONF;
                break;

            case ConfigType.SystemSetting:
                config = new UESystemSettingConfig();
                assetPath = SYSTEM_SETTING_CONF;
                break;

            case ConfigType.ItemPrice:
                config = new UEItemPriceConf();
                assetPath = ITME_PRICE_CONF;
                break;

            case ConfigType.Auction:
                config = new UEAuctionConf();
                assetPath = AUCTION_CONF;
                break;
            case ConfigType.AuctionPrice:
                config = new UEAuctionPriceConf();
                assetPath = AUCTION_PRICE_CONF;
                break;
            case ConfigType.LocalNotify:
                config = new UELocalNotifyConf();
                assetPath = LOCAL_NOTIRY;
                break;
            case ConfigType.GemCompose:
                config = new UEGemComposeConf();
                assetPath = GEM_COMPOSE;
                break;
            case ConfigType.Charge:
                config = new UEChargeConf();
                assetPath = CHARGE;
                break;
            case ConfigType.UEUIEventConf:
                config = new UEUIEventConf();
                assetPath = UI_EVENT_CONF;
                break;
            default:
                break;
        }
        return config;
    }


    /// <summary>
    /// Returns null for a slot that never loaded. The cast throws if T does not match the stored
    /// class, and ConfigType.Count is out of the array's range.
    /// </summary>
    public T GetConfig<T>(ConfigType type) where T : UEXmlConfigBase
    {
        var config = mXmlConfigs[(int)type];
        return (T)config;
    }
}
