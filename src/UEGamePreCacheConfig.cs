/*
 * Builds a map from instance id to PreCacheInfo out of a GamePreCacheList document and then hands
 * that map to UEPreCacheMan.GamePreCacheMan. Each child element becomes one PreCacheInfo. Each of
 * its children becomes an UNBLOCK UEPreCacheItem that carries a path, a priority, a stay type and,
 * optionally, NPC ids. GetPreCacheInfo serves lookups afterward.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using BelraVex;

public class UEGamePreCacheConfig : UEXmlConfigBase
{
    protected Dictionary<int, PreCacheInfo> mCacheMap = new Dictionary<int, PreCacheInfo>();

    public UEGamePreCacheConfig()
    {
    }

    public PreCacheInfo GetPreCacheInfo(int instanceId)
    {
        PreCacheInfo cacheInfo = null;
        mCacheMap.TryGetValue(instanceId, out cacheInfo);

        // A miss is logged and null is returned, so callers must check the result.
        if (cacheInfo == null)
            UELogMan.LogError("couldn't get the PreCacheInfo info, id = " + instanceId, LoggerFile.LF_DEFAULT);
        return cacheInfo;
    }

    protected override void ParseData(XmlDocument document)
    {
        // Cleared first so that a second parse starts empty and ids from an earlier load are not
        // reported as duplicates.
        mCacheMap.Clear();

        XmlElement root = document["GamePreCacheList"];
        foreach (XmlElement xmlInst in root)
        {
            PreCacheInfo instanceInfo = new PreCacheInfo();
            instanceInfo.InstID = UEXmlTools.GetInt(xmlInst, "id");
            instanceInfo.Name = UEXmlTools.GetStr(xmlInst, "name");

            foreach (XmlElement xmlCacheItem in xmlInst)
            {
                // path
                string strPath = string.Empty;
                XmlElement xmlElePath = xmlCacheItem.SelectSingleNode("Path") as XmlElement;
                if (xmlElePath != null)
                    strPath = xmlElePath.InnerText;

                // priority
                int priority = UEXmlTools.GetInt(xmlCacheItem, "Priority");
                int stayType = UEXmlTools.GetInt(xmlCacheItem, "StayType");
                //load item
                UEPreCacheItem item = new UEPreCacheItem(strPath, PRECACHETYPE.UNBLOCK, (ASSET_STAY_TYPE)stayType, (LOADPRIORITY)priority);

                //NpcId
                XmlElement eleNpcId = xmlCacheItem.SelectSingleNode("NpcID") as XmlElement;
                if (eleNpcId != null)
                {
                    item.NpcTid = GetNpcTid(UEXmlTools.GetStr(eleNpcId, "tid"));
                }
                instanceInfo.LstCache.Add(item);
            }
            // When an id repeats, the first PreCacheInfo is kept; the later one, with all its
            // items, is logged and dropped.
            if (!mCacheMap.ContainsKey(instanceInfo.InstID))
                mCacheMap.Add(instanceInfo.InstID, instanceInfo);
            else
                UELogMan.LogError("Load game PreCacheInfo data error :　PreCacheInfo.ContainsKey, instanceInfo.InstID == " + instanceInfo.InstID, LoggerFile.LF_DEFAULT);
    }
        UEPreCacheMan.GamePreCacheMan.DicCacheInfo = mCacheMap;
    }


    /// <summary>
    /// Splits on '|', drops empty parts and keeps the parts that parse as int, so "12|x||30" gives
    /// [12, 30]. Null or empty input gives null, and input with no valid part gives an empty list.
    /// </summary>
    private List<int> GetNpcTid(string idstr)
    {
        if (string.IsNullOrEmpty(idstr))
            return null;

        string[] ids = idstr.Split(new string[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries);
        if (ids == null)
            return null;

        List<int> lstNpcTid = new List<int>();
        for (int i = 0; i < ids.Length; i++)
        {
            int tid = 0;
            if (int.TryParse(ids[i], out tid))
                lstNpcTid.Add(tid);
        }
       return lstNpcTid;
    }
}
