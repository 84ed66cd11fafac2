using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Element-power display (UIBuffLevelShowConfig root): LevelBuff elements (id) are the buffs whose
/// level the power panel shows, BtnBuff elements (id) the buffs that light the power button, and
/// Profession elements (prof, branch, sprite, levelMaxRes, btnRes) the sprite and effects of the
/// panel per profession and branch.
/// </summary>
public class UEBuffLevelShowConfig : UEXmlConfigBase
{
    private class ProfessionRes
    {
        public int profession;
        public int branch;
        public string spriteName;
        public string buffLevelMaxRes;
        public string btnRes;
    }

    private Dictionary<int, BuffLevelShowInfo> mLevelShowInfos = new Dictionary<int, BuffLevelShowInfo>();
    private Dictionary<int, BuffLevelShowInfo> mBtnShowInfos = new Dictionary<int, BuffLevelShowInfo>();
    private List<ProfessionRes> mProfessionRes = new List<ProfessionRes>();

    public UEBuffLevelShowConfig()
    {
    }

    protected override void ParseData(XmlDocument document)
    {
        mLevelShowInfos.Clear();
        mBtnShowInfos.Clear();
        mProfessionRes.Clear();
        XmlElement root = document["UIBuffLevelShowConfig"];

        foreach (XmlElement element in root)
        {
            if (element.Name == "LevelBuff" || element.Name == "BtnBuff")
            {
                BuffLevelShowInfo info = new BuffLevelShowInfo();
                info.id = UEXmlTools.GetInt(element, "id");
                if (element.Name == "LevelBuff")
                {
                    mLevelShowInfos[info.id] = info;
                }
                else
                {
                    mBtnShowInfos[info.id] = info;
                }
            }
            else if (element.Name == "Profession")
            {
                ProfessionRes res = new ProfessionRes();
                res.profession = UEXmlTools.GetInt(element, "prof");
                res.branch = UEXmlTools.GetInt(element, "branch", false);
                res.spriteName = UEXmlTools.GetStr(element, "sprite", false);
                res.buffLevelMaxRes = UEXmlTools.GetStr(element, "levelMaxRes", false);
                res.btnRes = UEXmlTools.GetStr(element, "btnRes", false);
                mProfessionRes.Add(res);
            }
        }
    }

    /// <summary>
    /// Null when the buff's level is not shown on the power panel.
    /// </summary>
    public BuffLevelShowInfo GetBuffLevelShowInfo(int buffId)
    {
        BuffLevelShowInfo info = null;
        mLevelShowInfos.TryGetValue(buffId, out info);
        return info;
    }

    /// <summary>
    /// Null when the buff does not light the power button.
    /// </summary>
    public BuffLevelShowInfo GetBuffBtnShowInfo(int buffId)
    {
        BuffLevelShowInfo info = null;
        mBtnShowInfos.TryGetValue(buffId, out info);
        return info;
    }

    /// <summary>
    /// Fills the sprite name, the max-level effect and the button effect of the profession and
    /// branch; they keep their values when no entry matches.
    /// </summary>
    public void GetResPathByProfession(int profession, int branch, ref string spriteName, ref string buffLevelMaxRes, ref string btnRes)
    {
        for (int i = 0; i < mProfessionRes.Count; i++)
        {
            ProfessionRes res = mProfessionRes[i];
            if (res.profession == profession && res.branch == branch)
            {
                spriteName = res.spriteName;
                buffLevelMaxRes = res.buffLevelMaxRes;
                btnRes = res.btnRes;
                return;
            }
        }
    }
}
