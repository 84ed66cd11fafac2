/*
 * Builds two tables from a SkillShortcutList document. The first holds shortcut sets, each a tree
 * of button macros, rune positions and ranked skill cells. The second holds per-profession maps
 * from branch number to a shortcut set id. GetSkillShortcutByProfessionAndBranch joins the two by
 * looking up the profession, then the branch, then the set, and returns null if any step misses.
 * Both tables are cleared at the start of ParseData, and top-level elements other than shortcutSet
 * and profession are ignored.
 */
using System.Collections.Generic;
using BelraVex;
using System.Xml;
using UnityEngine;

public class ProfessionSkillShortcut
{
    public int professionId;
    public string name;
    public Dictionary<int, ProfessionBranch> shortCuts = new Dictionary<int, ProfessionBranch>();//branch === ProfessionBranch.branch
}


public class ProfessionBranch
{
    public int branch;
    /// <summary>
    /// Refers to SkillShortcutSet.id in ShortcutsetDic. The link is resolved only at lookup time,
    /// so a set id that does not exist yields null then.
    /// </summary>
    public int shortcutsetID;
}


public class SkillShortcutSet
{
    public int id;
    public Dictionary<int, SkillMacro> skillMacroDic = new Dictionary<int, SkillMacro>();

    public SkillMacro GetSkillMacro(int btnID)
    {
        SkillMacro skillMacro;
        if (skillMacroDic.TryGetValue(btnID, out skillMacro))
        {
            return skillMacro;
        }
        return null;
    }
}

public class RuneSkill
{
    public int runePos;
    public int defaultSkillId;
    public int[] postSkillIDs; // 受技能选择影响的技能ID表
    public List<RuneSkillCell> skillCellList = new List<RuneSkillCell>();
}

public class SkillMacro
{
    public int btnId;
    public Dictionary<int, RuneSkill> runeSkillDic = new Dictionary<int, RuneSkill>();

    public RuneSkill GetRuneSkill(int runePos)
    {
        RuneSkill runeSkill;
        if (runeSkillDic.TryGetValue(runePos, out runeSkill))
        {
            return runeSkill;
        }
        return null;
    }
}

public class RuneSkillCell
{
    public int skillId;
    public int priority;
    public int premiseSkillId;
    /// <summary>
    /// Never negative, because ParseData clamps the value it reads at 0 before the uint cast.
    /// </summary>
    public uint premiseSkillActiveTime;
}

public class UESkillShortcutConfig : UEXmlConfigBase
{
    /// <summary>
    /// Keyed by SkillShortcutSet.id and rebuilt by every ParseData.
    /// </summary>
    public Dictionary<int, SkillShortcutSet> ShortcutsetDic = new Dictionary<int, SkillShortcutSet>();
    public Dictionary<int, ProfessionSkillShortcut> ProfessionshortcutConfig = new Dictionary<int, ProfessionSkillShortcut>();

    public UESkillShortcutConfig()
    {
    }

    /// <summary>
    /// 根据职业获取职业对应的快捷键配置
    /// </summary>
    public SkillShortcutSet GetSkillShortcutByProfessionAndBranch(int professionId, int branch)
    {
        ProfessionSkillShortcut skillShortcut = null;
        ProfessionshortcutConfig.TryGetValue(professionId, out skillShortcut);
        if (skillShortcut != null)
        {
            ProfessionBranch professionBranch = null;
            skillShortcut.shortCuts.TryGetValue(branch, out professionBranch);
            if (professionBranch != null)
            {
                return GetShortcutsetByID(professionBranch.shortcutsetID);
            }
        }
        return null;
    }


    public SkillShortcutSet GetShortcutsetByID(int id)
    {
        SkillShortcutSet skillShortcutset = null;
        ShortcutsetDic.TryGetValue(id, out skillShortcutset);
        return skillShortcutset;
    }

    #region 解析xml


    protected override void ParseData(XmlDocument document)
    {
        ShortcutsetDic.Clear();
        ProfessionshortcutConfig.Clear();

        XmlElement root = document["SkillShortcutList"];

        foreach (XmlElement element in root)
        {
            if (element.Name == "shortcutSet")
            {
                SkillShortcutSet skillShortcutset = new SkillShortcutSet();
                skillShortcutset.id = UEXmlTools.GetInt(element, "id");
                // Every child of a shortcutSet is taken as a button macro, every grandchild as a
                // rune position and every great-grandchild as a skill cell. Tag names below
                // shortcutSet are not checked.
                foreach (XmlElement node in element)
                {
                    SkillMacro skillMacro = new SkillMacro();
                    skillMacro.btnId = UEXmlTools.GetInt(node, "id");
                    foreach (XmlElement runeNode in node)
                    {
                        RuneSkill runeSkill = new RuneSkill();
                        runeSkill.runePos = UEXmlTools.GetInt(runeNode, "id");
                        runeSkill.defaultSkillId = UEXmlTools.GetInt(runeNode, "defaultSkillId");
                        runeSkill.postSkillIDs = UEXmlTools.GetIntArray(runeNode, "postSkillIDs", false);
                        foreach (XmlElement cellNode in runeNode)
                        {
                            RuneSkillCell skillCell = new RuneSkillCell();
                            skillCell.skillId = UEXmlTools.GetInt(cellNode, "skillId");
                            skillCell.priority = UEXmlTools.GetInt(cellNode, "priority");
                            skillCell.premiseSkillId = UEXmlTools.GetInt(cellNode, "premiseSkillId", false);
                            // Mathf.Max turns a negative activeTime into 0 before the uint cast,
                            // so -5 becomes 0 instead of wrapping to a huge value.
                            skillCell.premiseSkillActiveTime = (uint)Mathf.Max(0, UEXmlTools.GetInt(cellNode, "activeTime", false));
                            runeSkill.skillCellList.Add(skillCell);
                        }
                        // A repeated rune id within one button is logged and the later one
                        // dropped. Repeated button ids and set ids below go through Dictionary.Add
                        // and throw instead.
                        if (!skillMacro.runeSkillDic.ContainsKey(runeSkill.runePos))
                        {
                            skillMacro.runeSkillDic.Add(runeSkill.runePos, runeSkill);
                        }
                        else
                        {
                            UELogMan.LogError("already contains key : runeSkill.runePos = " + runeSkill.runePos);
                        }
                    }
                    skillShortcutset.skillMacroDic.Add(skillMacro.btnId, skillMacro);
                }
                ShortcutsetDic.Add(skillShortcutset.id, skillShortcutset);

            }
            else if (element.Name == "profession")
            {
                ProfessionSkillShortcut professionSkillShortcut = new ProfessionSkillShortcut();
                professionSkillShortcut.professionId = UEXmlTools.GetInt(element, "id");
                professionSkillShortcut.name = UEXmlTools.GetStr(element, "name");
                foreach (XmlElement node in element)
                {
                    ProfessionBranch professionBranch = new ProfessionBranch();
                    professionBranch.branch = UEXmlTools.GetInt(node, "branch");
                    professionBranch.shortcutsetID = UEXmlTools.GetInt(node, "shortcutsetID");
                    // Warns when two branches of one profession point at the same shortcut set,
                    // but still adds the branch. The check is a linear scan of the branches read
                    // so far.
                    foreach (KeyValuePair<int,ProfessionBranch> kv in professionSkillShortcut.shortCuts)
	                {
                        if (kv.Value.shortcutsetID == professionBranch.shortcutsetID)
                        {
                            UELogMan.LogError("shortcutsetID ("+professionBranch.shortcutsetID+ ") already exist in profession " + professionSkillShortcut.name+"(id:"+professionSkillShortcut.professionId+")");
                            break;
                        }
	                }
                    // Add throws ArgumentException on a repeated branch number here, and on a
                    // repeated profession id below.
                    professionSkillShortcut.shortCuts.Add(professionBranch.branch, professionBranch);
                }
                ProfessionshortcutConfig.Add(professionSkillShortcut.professionId, professionSkillShortcut);
            }
        }
    }
    #endregion
}
