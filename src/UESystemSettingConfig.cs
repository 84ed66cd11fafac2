/*
 * Turns a system settings XML document into per-level display and performance settings. Each
 * Setting element becomes a DetailSetting keyed by its level attribute, and a LowLevelSetting
 * element fills one shared object. The texture and effect path lists are written to lists reached
 * through the DetailSetting type. The base class LoadData calls ParseData, and GetDetailSetting
 * reads the dictionary afterwards.
 */
using System.Collections.Generic;
using System.Xml;

public class UESystemSettingConfig : UEXmlConfigBase
{
    /// <summary>
    /// Keyed by the level attribute of each Setting element. Add throws on a repeated level, and
    /// LoadData catches that and reports the whole load as failed.
    /// </summary>
    Dictionary<int, DetailSetting> mDictSettings = new Dictionary<int, DetailSetting>();

    /// <summary>
    /// Kept across parses and never reset, so a document without a LowLevelSetting element leaves
    /// the previous values in place.
    /// </summary>
    public LowLevelSetting mLowLevelSetting = new LowLevelSetting();

    public UESystemSettingConfig()
    {

    }

    /// <summary>
    /// Returns null for a level that no Setting element declared, because TryGetValue leaves the
    /// out value at its default.
    /// </summary>
    public DetailSetting GetDetailSetting(int level)
    {
        DetailSetting setting = null;
        mDictSettings.TryGetValue(level, out setting);
        return setting;
    }

    //解析
    protected override void ParseData(XmlDocument document)
    {
        // Cleared first so that loading the document again does not hit duplicate-key errors from
        // the earlier parse.
        mDictSettings.Clear();
        // If the root element is absent this is null, and the foreach below throws; LoadData turns
        // that into a false result.
        XmlElement element = document["SystemSettingList"];

        foreach (XmlElement child in element)
        {
            if (child.Name.Equals("Setting"))
            {
                int level = child.GetInt("level", true);
                DetailSetting ds = new DetailSetting();
                ds.EffectLevel = child.GetInt("effect", true);
                ds.ShadowLevel = child.GetInt("shadow", true);
                ds.PlayerMaxShowNum = child.GetInt("playernum", true);
                ds.NPCMaxShowNum = child.GetInt("npcnum", true);
                ds.MatterViewRadius = child.GetFloat("matterradius", true);
                ds.GrassViewRadius = child.GetFloat("grassradius", true);
                ds.NameShowRadius = child.GetFloat("nameradius", true);
                ds.NpcNameMaxNum = child.GetInt("npcnamemax", true);

                string str_chatMsgMaxNum = child.GetStr("chatMsgMaxNum", true);
                // Starts as an empty array so readers get a non-null array when the attribute is
                // missing or empty.
                ds.ChatMsgMaxNums = new int[0];
                if (!string.IsNullOrEmpty(str_chatMsgMaxNum))
                {
                    // The array length follows the comma fields. "20,abc,30" gives [20, 0, 30],
                    // because an unparsable field leaves its zero-initialised slot untouched.
                    string[] strs = str_chatMsgMaxNum.Split(',');
                    if (strs != null && strs.Length > 0)
                    {
                        ds.ChatMsgMaxNums = new int[strs.Length];
                        for (int i = 0; i < strs.Length; i++ )
                        {
                            int n;
                            if (int.TryParse(strs[i], out n))
                            {
                                ds.ChatMsgMaxNums[i] = n;
                            }
                        }
                            
                    }
                }

                // Only the value 1 means true; 0, 2 or any other number gives false.
                ds.IsLoadUITexture = child.GetInt("isLoadUITexture", true) == 1;
                ds.IsCacheDemoPlayer = child.GetInt("isCacheDemoPlayer", true) == 1;

                // Same variable reused for a differently named attribute. It is parsed the same
                // way, but into flags.
                str_chatMsgMaxNum = child.GetStr("isLoadUIModels", true);
                ds.IsLoadUIModels = new bool[0];
                if (!string.IsNullOrEmpty(str_chatMsgMaxNum))
                {
                    string[] strs = str_chatMsgMaxNum.Split(',');
                    if (strs != null && strs.Length > 0)
                    {
                        ds.IsLoadUIModels = new bool[strs.Length];
                        for (int i = 0; i < strs.Length; i++)
                        {
                            int n;
                            if (int.TryParse(strs[i], out n))
                            {
                                // "1,0,2" gives [true, false, false]. Unparsable fields stay
                                // false.
                                ds.IsLoadUIModels[i] = n == 1;
                            }
                        }

                    }
                }

                // Unlike the two lists above, IsLoadEffects is not assigned here when the
                // attribute is missing or empty.
                str_chatMsgMaxNum = child.GetStr("isLoadEffects", true);
                if (!string.IsNullOrEmpty(str_chatMsgMaxNum))
                {
                    string[] strs = str_chatMsgMaxNum.Split(',');
                    if (strs != null && strs.Length > 0)
                    {
                        ds.IsLoadEffects = new bool[strs.Length];
                        for (int i = 0; i < strs.Length; i++)
                        {
                            int n;
                            if (int.TryParse(strs[i], out n))
                            {
                                ds.IsLoadEffects[i] = n == 1;
                            }
                        }

                    }
                }
                

                ds.IsMusicOn = child.GetInt("isMusicOn", true) == 1;
                ds.IsSoundOn = child.GetInt("isSoundOn", true) == 1;

                // Added only after every attribute has been read, so an exception in any read
                // leaves this level out.
                mDictSettings.Add(level, ds);
            }
            else if (child.Name.Equals("LowLevelSetting"))
            {
                // If several LowLevelSetting elements exist, the last one read supplies the
                // values.
                mLowLevelSetting.maxShowEffectPlayerNum = child.GetInt("maxShowEffectPlayerNum", true);
                mLowLevelSetting.maxShowSubObjPlayerNum = child.GetInt("maxShowSubObjPlayerNum", true);
                mLowLevelSetting.playerEffectCheckPeriod = child.GetInt("playerEffectCheckPeriod", true);
            }
        }

        //常驻贴图配置表
        DetailSetting.ConstTextures = new List<string>();
        // Both lists are created anew on every parse, so paths from an earlier load are dropped.
        // GetElementsByTagName searches all descendants, and only the first match is read.
        XmlNodeList nods_ds = element.GetElementsByTagName("ConstTextureList");
        if (nods_ds != null && nods_ds.Count > 0)
        {
           XmlNode nod_ds = nods_ds[0];
           foreach (XmlElement child in nod_ds)
            {
                string path = child.GetStr("texturePath", true);
                if (!string.IsNullOrEmpty(path))
                {
                    // Backslashes become '&', the separator used by asset keys such as
                    // "Config&SystemSettingConf". For example, "UI\Tex\a" is stored as "UI&Tex&a".
                    DetailSetting.ConstTextures.Add(path.Replace('\\', '&'));
                }
            }
        }

        DetailSetting.EffectList = new List<string>();
        XmlNodeList nods_El = element.GetElementsByTagName("EffectList");
        if (nods_El != null && nods_El.Count > 0)
        {
            XmlNode nod_El = nods_El[0];
            foreach (XmlElement child in nod_El)
            {
                string path = child.GetStr("effectPath", true);
                if (!string.IsNullOrEmpty(path))
                {
                    // Same conversion as the texture list, applied to the effectPath attribute of
                    // each child of the first EffectList element.
                    DetailSetting.EffectList.Add(path.Replace('\\', '&'));
                }
            }
        }
    }
}
