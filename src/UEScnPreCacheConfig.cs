/*
 * Maps instance ids to lists of assets to preload, parsed from a ScnPreCacheList document, and
 * looks them up by id. ParseData clears the map and builds one PreCacheInfo per top-level element,
 * with one UEPreCacheItem per child. For a repeated id it keeps the first entry and logs the later
 * ones.
 */
using System.Collections.Generic;
using System.Xml;
using BelraVex;


public class PreCacheInfo
{
    public int InstID;
    public string Name;
    public List<UEPreCacheItem> LstCache = new List<UEPreCacheItem>();
}

public class UEScnPreCacheConfig : UEXmlConfigBase
{
    protected Dictionary<int, PreCacheInfo> mCacheMap = new Dictionary<int, PreCacheInfo>();

    public UEScnPreCacheConfig()
    {
    }

    /// <summary>
    /// Returns null and logs an error when the id has no entry.
    /// </summary>
    public PreCacheInfo GetPreCacheInfo(int instanceId)
    {
        PreCacheInfo info = null;
        mCacheMap.TryGetValue(instanceId, out info);
        if (info == null)
        {
            UELogMan.LogError("couldn't get the PreCacheInfo info, id = " + instanceId);
        }
        return info;
    }

    protected override void ParseData(XmlDocument document)
    {
        mCacheMap.Clear();
        XmlElement root = document["ScnPreCacheList"];

        foreach (XmlElement element in root)
        {
            PreCacheInfo preCacheInfo = new PreCacheInfo();
            preCacheInfo.InstID = UEXmlTools.GetInt(element, "id");
            preCacheInfo.Name = UEXmlTools.GetStr(element, "name");
            // Each child's text is the asset path, and its three integer attributes are cast
            // straight to the preload, residency and priority enums. A value outside an enum's
            // defined members is kept as it is.
            foreach (XmlElement aNode in element)
            {
                string assetPath = aNode.InnerText;
                int precacheType = UEXmlTools.GetInt(aNode, "PreCacheType");//预加载类型
                int stayType = UEXmlTools.GetInt(aNode, "StayType");//强驻留类型
                int priority = UEXmlTools.GetInt(aNode, "Priority");//优先级
                UEPreCacheItem item = new UEPreCacheItem(assetPath, (PRECACHETYPE)precacheType, (ASSET_STAY_TYPE)stayType, (LOADPRIORITY)priority);
                preCacheInfo.LstCache.Add(item);
            }
            if (!mCacheMap.ContainsKey(preCacheInfo.InstID))
            {
                mCacheMap.Add(preCacheInfo.InstID, preCacheInfo);
            }
            else
            {
                UELogMan.LogError("Load scn PreCacheInfo data error :　PreCacheInfo.ContainsKey, instanceInfo.InstID == " + preCacheInfo.InstID);
            }
        }
    }
}
