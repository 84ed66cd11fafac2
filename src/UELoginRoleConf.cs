/*
 * Loads, from a LoginRoleConf document, the character and camera placement for the role select
 * screen, plus one entry per profession and gender for role creation. Rotations are given as Euler
 * angles in the XML and stored as forward direction vectors. GetCreateRoleInfo scans the creation
 * list in order and returns the first match. GetSelectRoleInfo returns whatever the last parse
 * set, or null if no select data has been loaded.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// 说明：加载选角和创建配置文件: LoginRoleConf.deflate
/// </summary>
public class UELoginRoleConf : UEXmlConfigBase
{
    public class SelectRoleInfo
    {
        public Vector3 pos;				// 人物的位置
        public Vector3 dir;				// 人物的朝向
        public Vector3 camPos;			// 摄像机的位置
        public Vector3 camDir;			// 摄像机的朝向
    }

    /// <summary>
    /// These are plain int constants, not an enum, so open keeps whatever integer the XML supplies.
    /// </summary>
    public class ROLE_OPEN
    {
        public const int INVALID = 0;   // 不可用
        public const int COMMING = 1;   // 即将开出
        public const int OPEN = 2;      // 已开放
    }

    public class CreateRoleInfo
    {
        public int prof;				// 职业
        public int gender;				// 性别
        public int open;				// 是否开放
        public Vector3 pos;				// 位置
        public Vector3 dir;				// 朝向
        public uint skin;				// 皮肤
        public uint weapon;				// 武器
        public Vector3 camPos;			// 摄像机的位置
        public Vector3 camDir;			// 摄像机的朝向
        public string camAnimPath;		// 相机动画
        public string icon;				// 图标
    }

    /// <summary>
    /// Replaced only when a SelectRoleConf element exists; otherwise the previous value, or null,
    /// remains.
    /// </summary>
    private SelectRoleInfo mSelectRoleInfo;
    private List<CreateRoleInfo> mCreateRoleInfos = new List<CreateRoleInfo>();
    public UELoginRoleConf()
	{
	}

    protected override void ParseData(XmlDocument document)
    {
        XmlElement root = document["LoginRoleConf"];

        XmlNodeList list = root.GetElementsByTagName("SelectRoleConf");
        Vector3 dir = Vector3.zero;
        if ((list != null) && (list.Count > 0))
        {
            mSelectRoleInfo = new SelectRoleInfo();
            XmlElement element = list[0] as XmlElement;
            if (element != null)
            {
                mSelectRoleInfo.pos = UEXmlTools.GetVector3(element, "pos");
                dir = UEXmlTools.GetVector3(element, "rotate");
                // Euler angles in degrees become a facing vector: rotate 0,90,0 turns forward
                // (0,0,1) into about (1,0,0).
                mSelectRoleInfo.dir = Quaternion.Euler(dir) * Vector3.forward;
                mSelectRoleInfo.camPos = UEXmlTools.GetVector3(element, "campos");
                dir = UEXmlTools.GetVector3(element, "camrotate");
                mSelectRoleInfo.camDir = Quaternion.Euler(dir) * Vector3.forward;
            }
        }
        // The creation list is cleared on every parse, unlike the select info.
        mCreateRoleInfos.Clear();
        list = root.GetElementsByTagName("CreateRoleList");
        if ((list != null) && (list.Count > 0))
        {
            XmlNode nodeRoot = list[0];
            if (nodeRoot != null)
            {
                // Each child of CreateRoleList is a profession whose id is read from that outer
                // element. Every Player descendant under it adds one CreateRoleInfo carrying that
                // profession id.
                foreach (XmlElement element in nodeRoot)
                {
                    {
                        // 职业
                        XmlNodeList rolelist = element.GetElementsByTagName("Player");
                        foreach (XmlElement roleElement in rolelist)
                        {
                            CreateRoleInfo info = new CreateRoleInfo();
                            info.prof = UEXmlTools.GetInt(element, "id");
                            info.gender = UEXmlTools.GetInt(roleElement, "gender");
                            info.open = UEXmlTools.GetInt(roleElement, "open");
                            info.pos = UEXmlTools.GetVector3(roleElement, "pos");
                            dir = UEXmlTools.GetVector3(roleElement, "rotate");
                            info.dir = Quaternion.Euler(dir) * Vector3.forward;
                            info.skin = UEXmlTools.GetUInt(roleElement, "skin");
                            info.weapon = UEXmlTools.GetUInt(roleElement, "weapon");
                            info.icon = UEXmlTools.GetStr(roleElement, "icon");

                            // Camera and Animation are optional. Without them, camPos and camDir
                            // stay zero vectors and camAnimPath stays null.
                            XmlElement childElement = roleElement.SelectSingleNode("Camera") as XmlElement;
                            if (childElement != null)
                            {
                                info.camPos = UEXmlTools.GetVector3(childElement, "initpos");
                                dir = UEXmlTools.GetVector3(childElement, "initrotate");
                                info.camDir = Quaternion.Euler(dir) * Vector3.forward;
                            }

                            XmlElement animElement = roleElement.SelectSingleNode("Animation") as XmlElement;
                            if (animElement != null)
                            {
                                info.camAnimPath = animElement.InnerText;
                            }
                            mCreateRoleInfos.Add(info);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The first match in list order wins, so a repeated profession and gender pair later in the
    /// XML is never returned. Returns null when nothing matches.
    /// </summary>
    public CreateRoleInfo GetCreateRoleInfo(int prof, int gender)
    {
        if (mCreateRoleInfos != null)
        {
            for (int i = 0; i < mCreateRoleInfos.Count; i++)
            {
                if (mCreateRoleInfos[i].prof == prof && mCreateRoleInfos[i].gender == gender)
                {
                    return mCreateRoleInfos[i];
                }
            }
        }
        return null;
    }

    public SelectRoleInfo GetSelectRoleInfo()
    {
        return mSelectRoleInfo;
    }
}
