/*
 * Stores a refine preview: a name plus fixed arrays of 28 prop texts and 12 skill texts, each
 * filled through ReadStringByID. GetProps and GetSkills turn those arrays into lists that keep
 * only the non-empty entries, in their original order.
 */
using System.Collections.Generic;

public class UIDataEquipRefinePreview : UIDataBase
{

    public string name;
    public string[] props;
    public string[] skills;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadString();

        // The array sizes decide how many values are read, so changing 28 or 12 moves where every
        // later value comes from.
        props = new string[28];
        for (int i = 0; i < props.Length; i++)
        {
            props[i] = ReadStringByID();
        }

        skills = new string[12];
        for (int i = 0; i < skills.Length; i++)
        {
            skills[i] = ReadStringByID();
        }

        return true;
    }

    /// <summary>
    /// Builds a new list on each call; before ReadData runs, props is null and the result is an
    /// empty list. GetSkills does the same for skills.
    /// </summary>
    public List<string> GetProps()
    {
        List<string> propList = new List<string>();
        if (props != null)
        {
            for (int i = 0; i < props.Length; i++)
            {
                if (!string.IsNullOrEmpty(props[i]))
                {
                    propList.Add(props[i]);
                }
            }
        }
        return propList;
    }

    public List<string> GetSkills()
    {
        List<string> skillList = new List<string>();
        if (skills != null)
        {
            for (int i = 0; i < skills.Length; i++)
            {
                if (!string.IsNullOrEmpty(skills[i]))
                {
                    skillList.Add(skills[i]);
                }
            }
        }
        return skillList;
    }
}
