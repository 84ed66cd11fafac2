/*
 * Turns an InstanceList XML document into a map from instance id to InstanceInfo and serves
 * lookups from that map. ParseData, which overrides the parse step of UEXmlConfigBase, clears the
 * map first, so each parse replaces everything loaded before. For each top-level element it reads
 * the scalar attributes and resolves the display name through the shared text config. It then
 * reads the path and music children and walks every child once, filling the matching block by tag
 * name. GetInstanceInfo is the read side: for an id that was never loaded it returns null and logs
 * an error.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using BelraVex;
using System.IO;
using System;

public class UEInstance : UEXmlConfigBase
{
    /// <summary>
    /// Keyed by InstanceInfo.InstID. It is public, so callers can read or change it directly, and
    /// ParseData empties it on every call.
    /// </summary>
    public Dictionary<int, InstanceInfo> _instanceContainer = new Dictionary<int, InstanceInfo>();
    public UEInstance()
    {
    }

    /// <summary>
    /// Returns the loaded entry or null. A missing id raises no exception, only a logged error, so
    /// callers must null-check the result.
    /// </summary>
    public InstanceInfo GetInstanceInfo(int instanceId)
    {
        InstanceInfo instanceInfo = null;
        _instanceContainer.TryGetValue(instanceId, out instanceInfo);
        if (instanceInfo == null)
        {
            UELogMan.LogError("couldn't get the instance info, id = " + instanceId);
        }
        return instanceInfo;
    }

    protected override void ParseData(XmlDocument document)
    {
        // Cleared before filling, so a second parse does not mix in entries from an older
        // document.
        _instanceContainer.Clear();
        XmlElement root = document["InstanceList"];

        // Each direct child of InstanceList is treated as one instance entry, and its tag name is
        // not checked.
        foreach (XmlElement element in root)
        {
            InstanceInfo instanceInfo = new InstanceInfo();

            instanceInfo.InstID = UEXmlTools.GetInt(element, "id");
            // The display name comes from text config, not from this XML: id 101 gives the key
            // INST_NAME_101.
            String strNameID = String.Format("INST_NAME_{0}", instanceInfo.InstID);
            instanceInfo.Name = UEXmlConfigMan.GetInstance().GetConfigText(strNameID);
            instanceInfo.NameEn = UEXmlTools.GetStr(element, "nameEn", false);

            instanceInfo.DataSet = UEXmlTools.GetUInt(element, "dataSetID");
            instanceInfo.needLv = UEXmlTools.GetInt(element, "needlevel", false);
            // Any value above zero counts as true, so 1 and 5 both enable line switching while 0
            // and -1 do not. The same rule applies to forbidride below.
            instanceInfo.canswitchLine = UEXmlTools.GetInt(element, "canswitchline", false) > 0 ? true : false;
            instanceInfo.leagueWarLine = UEXmlTools.GetInt(element, "leagueWarLine", false);
            instanceInfo.ForbidRide = UEXmlTools.GetInt(element, "forbidride", false) > 0 ? true : false;
            instanceInfo.NoLoading = UEXmlTools.GetBool(element, "noLoading", false);

            XmlNode lNode;

            // The path and music children are read through InnerText directly, so each entry is
            // expected to contain both.
            lNode = element.SelectSingleNode("path");
            instanceInfo.Path = lNode.InnerText;

            lNode = element.SelectSingleNode("music");
            instanceInfo.BackMusic = lNode.InnerText;

            // Single pass over all children, dispatching on tag name; path, music and unknown tags
            // match no branch and are skipped. A repeated tag overwrites the fields it sets,
            // except transPoint and mapPoint, which append to their lists.
            foreach (XmlElement aNode in element)
            {
                if (aNode.Name == "bloom")
                {
                    instanceInfo.bloomParam = new InstanceInfo.BloomParam();
                    instanceInfo.bloomParam.bloomIntensity = UEXmlTools.GetFloat(aNode, "intensity");
                    instanceInfo.bloomParam.bloomThreshhold = UEXmlTools.GetFloat(aNode, "threshhold");
                    // Color channels are stored as 0 to 255 in the XML and scaled to Unity's 0 to
                    // 1 range, so r=128 gives about 0.502. Alpha is never set, so it stays 0 from
                    // new Color().
                    instanceInfo.bloomParam.bloomThreshholdColor = new Color();
                    instanceInfo.bloomParam.bloomThreshholdColor.r = UEXmlTools.GetInt(aNode, "r") / 255.0f;
                    instanceInfo.bloomParam.bloomThreshholdColor.g = UEXmlTools.GetInt(aNode, "g") / 255.0f;
                    instanceInfo.bloomParam.bloomThreshholdColor.b = UEXmlTools.GetInt(aNode, "b") / 255.0f;
                    instanceInfo.bloomParam.bloomBlurIterations = UEXmlTools.GetInt(aNode, "iteration_Int");
                    instanceInfo.bloomParam.bloomBlurSpread = UEXmlTools.GetFloat(aNode, "blurSpread");
                }
                else if (aNode.Name == "shadow")
                {
                    instanceInfo.shadowRotationX = UEXmlTools.GetFloat(aNode, "rotationX", false);
                    instanceInfo.shadowRotationY = UEXmlTools.GetFloat(aNode, "rotationY", false);
                    // shadowEnable is overridden only when the attribute exists; otherwise the
                    // value InstanceInfo starts with is kept. Any non-zero value means enabled.
                    if (aNode.HasAttribute("enable"))
                    {
                        instanceInfo.shadowEnable = (UEXmlTools.GetInt(aNode, "enable") == 0) ? false : true;
                    }
                }
                else if (aNode.Name == "transPoint")
                {
                    InstanceInfo.TransPoint transPoint = new InstanceInfo.TransPoint();
                    transPoint.id = UEXmlTools.GetInt(aNode, "id");
                    transPoint.pos = new Vector3();
                    transPoint.pos.x = UEXmlTools.GetFloat(aNode, "posX");
                    transPoint.pos.y = UEXmlTools.GetFloat(aNode, "posY");
                    transPoint.pos.z = UEXmlTools.GetFloat(aNode, "posZ");
                    transPoint.radius = UEXmlTools.GetFloat(aNode, "radius");
                    // Every transPoint is appended in document order, and repeated ids are not
                    // checked.
                    instanceInfo.transPointList.Add(transPoint);
                }
                else if (aNode.Name == "leagueWarPoint")
                {
                    instanceInfo.leagueWarPoint.x = UEXmlTools.GetFloat(aNode, "posX", false);
                    instanceInfo.leagueWarPoint.y = UEXmlTools.GetFloat(aNode, "posY", false);
                    instanceInfo.leagueWarPoint.z = UEXmlTools.GetFloat(aNode, "posZ", false);
                }
                else if (aNode.Name == "nameText")
                {
                    instanceInfo.showPlayerName = UEXmlTools.GetInt(aNode, "playerNameShow") > 0;
                }
                else if (aNode.Name == "mapPostion")
                {
                    instanceInfo.mapPath = UEXmlTools.GetStr(aNode, "img");
                    // Only x and z are read for each map corner, so y stays 0 in all three corner
                    // vectors.
                    instanceInfo.coordinaterLD = new Vector3();
                    instanceInfo.coordinaterLD.x = UEXmlTools.GetFloat(aNode, "leftDownPosX");
                    instanceInfo.coordinaterLD.z = UEXmlTools.GetFloat(aNode, "leftDownPosZ");
                    instanceInfo.coordinaterRU = new Vector3();
                    instanceInfo.coordinaterRU.x = UEXmlTools.GetFloat(aNode, "rightUpX");
                    instanceInfo.coordinaterRU.z = UEXmlTools.GetFloat(aNode, "rightUpZ");
                    instanceInfo.coordinaterLU = new Vector3();
                    instanceInfo.coordinaterLU.x = UEXmlTools.GetFloat(aNode, "leftUpX");
                    instanceInfo.coordinaterLU.z = UEXmlTools.GetFloat(aNode, "leftUpZ");
                    instanceInfo.mapWidth = UEXmlTools.GetFloat(aNode, "width");
                    instanceInfo.mapHeight = UEXmlTools.GetFloat(aNode, "height");
                    instanceInfo.mapPos = new Vector2();
                    instanceInfo.mapPos.x = UEXmlTools.GetFloat(aNode, "mapPosX");
                    instanceInfo.mapPos.y = UEXmlTools.GetFloat(aNode, "mapPosY");
                    instanceInfo.mapScale = UEXmlTools.GetFloat(aNode, "scale");
                    // This is an exact float comparison: only a value that parses to exactly 1
                    // shows the instance on the world map, while 2 or 0.5 do not.
                    instanceInfo.IsShowInMap = UEXmlTools.GetFloat(aNode, "IsShowInWorldMap") == 1.0f;
                }
                else if (aNode.Name == "mapPoint")
                {
                    InstanceInfo.MapPoint mapPoint = new InstanceInfo.MapPoint();
                    mapPoint.id = UEXmlTools.GetInt(aNode, "ptid");
                    // Point names are text-config keys too: instance 101 with ptid 3 gives
                    // INST_101_POINT_3.
                    String strPointID = String.Format("INST_{0}_POINT_{1}", instanceInfo.InstID, mapPoint.id);
                    mapPoint.name = UEXmlConfigMan.GetInstance().GetConfigText(strPointID);
                    mapPoint.pos = new Vector3();
                    mapPoint.pos.x = UEXmlTools.GetFloat(aNode, "posX");
                    mapPoint.pos.y = UEXmlTools.GetFloat(aNode, "posY");
                    mapPoint.pos.z = UEXmlTools.GetFloat(aNode, "posZ");
                    mapPoint.imgPath = UEXmlTools.GetStr(aNode, "img");
                    // Any non-zero showInList puts the point in the list.
                    mapPoint.showInList = (UEXmlTools.GetInt(aNode, "showInList") == 0) ? false : true;
                    instanceInfo.mapPointList.Add(mapPoint);
                }
                else if (aNode.Name == "HangUp")
                {
                    // Each HangUp attribute is applied only when present, so one element can set
                    // some of these values and leave the others as InstanceInfo had them.
                    if (aNode.HasAttribute("enable"))
                    {
                        instanceInfo.hangUpTickEnable = (UEXmlTools.GetInt(aNode, "enable") == 0) ? false : true;
                    }
                    if (aNode.HasAttribute("autoClickReady"))
                    {
                        instanceInfo.autoClickReadyTick = UEXmlTools.GetUInt(aNode, "autoClickReady", false);
                    }
                    if (aNode.HasAttribute("clickInTick"))
                    {
                        instanceInfo.clickInTick = UEXmlTools.GetUInt(aNode, "clickInTick", false);
                    }
                    if (aNode.HasAttribute("autoInTick"))
                    {
                        instanceInfo.autoInTick = UEXmlTools.GetUInt(aNode, "autoInTick", false);
                    }
                }
            }

            // The first entry with a given id wins; later duplicates are logged and dropped, not
            // merged.
            if (!_instanceContainer.ContainsKey(instanceInfo.InstID))
            {
                _instanceContainer.Add(instanceInfo.InstID, instanceInfo);
            }
            else
            {
                UELogMan.LogError("Load UEInstance data error :　instanceContainer.ContainsKey, instanceInfo.InstID == " + instanceInfo.InstID);
            }
        }
    }
}
