/*
 * Loads UI reject rules from an XML document into lookup tables. These hold debug switches and
 * message texts, the MustRecoverDlgList names, and for each main dialog the dialogs excepted from
 * rejection plus its needRecoverAll flag. They also hold the reject map with its reverse index.
 * ParseData reads the sections in a fixed order because the ConstDlgList names must be known
 * before ExceptRejectList appends them to every entry. Only the first element of each section tag
 * is used, and GetElementsByTagName finds it at any depth below Root.
 */
using System.Collections.Generic;
using System.Xml;
using BelraVex;
using UnityEngine;

public class UIRejectConf : UEXmlConfigBase
{

    public bool ShowDebug;
    public string DebugMsgAddReject;
    public string DebugMsgCannotRecover;
    public string DebugMsgForceRecover;
    public string DebugMsgSucceedToRecover;
    public string DebugRemoveRecoverMsg;
    public string DebugRejectBeginMsg;
    public string DebugRecoverBeginMsg;

    //主面板关联面板
    public Dictionary<string, List<string>> ExceptRejectDic = new Dictionary<string, List<string>>();

    //主面板中需要根据走恢复逻辑的底层面板
    public Dictionary<string, bool> ExceptRecoverDic = new Dictionary<string, bool>();
    //一定要恢复的面板列表
    public List<string> MustRecoverDlgs = new List<string>();

    //正向拒绝映射，new,del根据当前弹框进行一次查询
    public Dictionary<string, List<UIRejectMan.UIRejectInfo>> RejectDic = new Dictionary<string, List<UIRejectMan.UIRejectInfo>>();
    //反向拒绝映射，恢复根据配置进行一次查询
    public Dictionary<string, List<string>> RejectReverseDic = new Dictionary<string, List<string>>();

    protected override void ParseData(XmlDocument document)
    {
        // The indexer returns the first child element named Root, or null if there is none, so the
        // document must have a Root element for anything below to run.
        var rootElement = document["Root"];
        //-----------------------读取debug msg配置---------------------------//
        var debugList = rootElement.GetElementsByTagName("Debug");
        if (debugList != null && debugList.Count > 0)
        {
            var debugTag = debugList[0];    //跳过root
            // An absent ShowDebug attribute leaves debugging off, and an absent message attribute
            // leaves its field null.
            ShowDebug = UEXmlTools.GetBool((XmlElement)debugTag, "ShowDebug", true);
            DebugMsgAddReject = UEXmlTools.GetStr((XmlElement)debugTag, "AddRejectMsg", true);
            DebugMsgCannotRecover = UEXmlTools.GetStr((XmlElement)debugTag, "CannotRecoverMsg", true);
            DebugMsgForceRecover = UEXmlTools.GetStr((XmlElement)debugTag, "ForceRecoverMsg", true);
            DebugMsgSucceedToRecover = UEXmlTools.GetStr((XmlElement)debugTag, "SucceedToRecoverMsg", true);
            DebugRemoveRecoverMsg = UEXmlTools.GetStr((XmlElement)debugTag, "RemoveRecoverMsg", true);
            DebugRejectBeginMsg = UEXmlTools.GetStr((XmlElement)debugTag, "RejectBeginMsg", true);
            DebugRecoverBeginMsg = UEXmlTools.GetStr((XmlElement)debugTag, "RecoverBeginMsg", true);
        }

        //-----------------------读取ConstDlgList配置---------------------------//
        //有些界面，需要拒绝所有，且恢复时不会恢复的（hud，快捷按钮，快捷框）等等
        var constDlgList = new List<string>();
        var constDlgListXmlList = rootElement.GetElementsByTagName("ConstDlgList");
        if (constDlgListXmlList != null && constDlgListXmlList.Count > 0)
        {
            var constListTag = constDlgListXmlList[0]; //跳过root
            // Enumerating an element yields all its child nodes, so each child must be an element:
            // a comment or text node inside the list fails the XmlElement cast.
            foreach (XmlElement childNode in constListTag)
            {
                // A child without dlgName adds null to the list.
                constDlgList.Add(UEXmlTools.GetStr(childNode, "dlgName", true));
            }
        }

        //-----------------------读取MustRecoverDlgList配置---------------------------//
        var mustRecoverList = rootElement.GetElementsByTagName("MustRecoverDlgList");
        if (mustRecoverList != null && mustRecoverList.Count > 0)
        {
            var constListTag = mustRecoverList[0]; //跳过root
            foreach (XmlElement childNode in constListTag)
            {
                MustRecoverDlgs.Add(UEXmlTools.GetStr(childNode, "dlgName", true));
            }
        }

        //-----------------------读取ExceptRejectList配置---------------------------//
        var exceptList = rootElement.GetElementsByTagName("ExceptRejectList");
        if (exceptList != null && exceptList.Count > 0)
        {
            var exceptListTag = exceptList[0];  //跳过root
            foreach (XmlElement dlgTag in exceptListTag)
            {
                var mainDlgName = UEXmlTools.GetStr(dlgTag, "dlgName", true);
                // needRecoverAll is on only when it is exactly "true"; a missing attribute or any
                // other text gives false.
                var needRecoverAll = UEXmlTools.GetBool(dlgTag, "needRecoverAll", true);
                var exceptRejectInfoList = dlgTag.GetElementsByTagName("ExceptRejectInfo");
                var exceptedDlgList = new List<string>();
                foreach (XmlElement pInfoTag in exceptRejectInfoList)
                {
                    exceptedDlgList.Add(UEXmlTools.GetStr(pInfoTag, "dlgName", true));
                }
                // Const dialogs go after the listed ones, so with ConstDlgList [Hud] and
                // ExceptRejectInfo [Bag] the entry becomes [Bag, Hud]; a name in both lists
                // appears twice.
                exceptedDlgList.AddRange(constDlgList);
                // A repeated main dialog keeps its first entry, and later ones are logged and
                // skipped. ExceptRecoverDic is only added alongside, so both dictionaries hold the
                // same keys.
                if (ExceptRejectDic.ContainsKey(mainDlgName))
                {
                    UELogMan.LogError("ExceptRejectDic.ContainsKey(mainPanelName) : " + mainDlgName);
                    continue;
                }
                ExceptRejectDic.Add(mainDlgName, exceptedDlgList);
                ExceptRecoverDic.Add(mainDlgName, needRecoverAll);
            }
        }

        //-----------------------读取RejectList配置---------------------------//
        var rejectList = rootElement.GetElementsByTagName("RejectList");
        if (rejectList != null && rejectList.Count > 0)
        {
            var rejectTag = rejectList[0];  //跳过root
            foreach (XmlElement dlgTag in rejectTag)
            {
                var mainDlgName = UEXmlTools.GetStr(dlgTag, "dlgName", true);
                // This is a descendant search, so RejectInfo elements nested deeper under this
                // dialog are collected too.
                var rejectInfoList = dlgTag.GetElementsByTagName("RejectInfo");
                var tmpList = new List<UIRejectMan.UIRejectInfo>();
                foreach (XmlElement pInfoTag in rejectInfoList)
                {
                    var rejectInfo = new UIRejectMan.UIRejectInfo();
                    rejectInfo.rejectedDlgName = UEXmlTools.GetStr(pInfoTag, "dlgName", true);
                    rejectInfo.needRecover = UEXmlTools.GetBool(pInfoTag, "needRecover", true);
                    tmpList.Add(rejectInfo);
                    //构造反向索引
                    List<string> mainDlgList;
                    // Builds the reverse map from each rejected dialog to the main dialogs that
                    // reject it: if A rejects B and C and D rejects B, the result is B: [A, D] and
                    // C: [A]. This runs before the duplicate check below, so a repeated main
                    // dialog that is skipped still adds its names here.
                    if (RejectReverseDic.TryGetValue(rejectInfo.rejectedDlgName, out mainDlgList))
                    {
                        mainDlgList.Add(mainDlgName);
                    }
                    else
                    {
                        mainDlgList = new List<string>();
                        mainDlgList.Add(mainDlgName);
                        RejectReverseDic.Add(rejectInfo.rejectedDlgName, mainDlgList);
                    }
                }
                // A duplicate main dialog keeps the first reject list; the later list is discarded
                // after logging.
                if (RejectDic.ContainsKey(mainDlgName))
                {
                    UELogMan.LogError("RejectDic.ContainsKey(mainDlgName) : " + mainDlgName);
                    continue;
                }
                RejectDic.Add(mainDlgName, tmpList);
            }
        }
    }
}
