/*
 * Loads the binary skills table into five typed record lists: essence, process, effect, buff and
 * learn. Each list has a map from ID to list index, and the class serves typed lookups by ID.
 * LoadData reads the header, then for each type in enum order ReadData fills the list from
 * fixed-length records and LoadDataMap indexes it. The asset is released after parsing. A failed
 * lookup logs an error and returns null.
 */
using System.IO;
using System.Collections.Generic;
using System;
using UnityEngine;
using BelraVex;

public class SkillsMan
{	
	public const string			DATA_PATH = "Data&skills";		
	public const bool			SHOW_LOG = false;

    // 记录游戏开始时读入的技能数据
    private Dictionary <uint, int>[]				mSkillMaps = new Dictionary<uint, int>[5];
    protected List <SkillExpTypes.SKILL_DATA_BASE>[] mDataSkills = new List<SkillExpTypes.SKILL_DATA_BASE>[5];

	// for interface
	public SkillsMan()
	{
		for (int i = 0; i < 5; i++)
		{
			mSkillMaps[i]  = new Dictionary<uint, int>();
			mDataSkills[i] = new List<SkillExpTypes.SKILL_DATA_BASE>();
		}
	}

    public bool IsPassiveSkill(uint id)
    {
        SkillExpTypes.SKILL_ESSENCE se = GetEssence(id);
        // A skill counts as passive when its essence record has type 3. An unknown id gives false.
        return se != null && se.type == 3u;
    }

	public SkillExpTypes.SKILL_ESSENCE GetEssence(uint id)
	{
		return GetData(SkillExpTypes.SDATA_TYPE.SDT_SKILL_ESSENCE, id) as SkillExpTypes.SKILL_ESSENCE;
	}

    public SkillExpTypes.SKILL_PROCESS GetProcess(uint id)
    {
        return GetData(SkillExpTypes.SDATA_TYPE.SDT_SKILL_PROCESS, id) as SkillExpTypes.SKILL_PROCESS;
    }

    public SkillExpTypes.SKILL_EFFECT GetEffect(uint id)
    {
        return GetData(SkillExpTypes.SDATA_TYPE.SDT_SKILL_EFFECT, id) as SkillExpTypes.SKILL_EFFECT;
    }

	public SkillExpTypes.SKILL_BUFF GetBuff(uint id)
	{
		return GetData(SkillExpTypes.SDATA_TYPE.SDT_SKILL_BUFF, id) as SkillExpTypes.SKILL_BUFF;
	}

	public SkillExpTypes.SKILL_LEARN GetLearn(uint id)
	{
		return GetData(SkillExpTypes.SDATA_TYPE.SDT_SKILL_LEARN, id) as SkillExpTypes.SKILL_LEARN;
	}

	public SkillExpTypes.SKILL_DATA_BASE GetData(SkillExpTypes.SDATA_TYPE type, uint id)
	{
        int index;

		// A missing id logs an error and returns null, so every typed getter can return null.
		if(!mSkillMaps[(int)type].TryGetValue(id, out index))
		{
            BelraVex.UELogMan.LogError("cannot find skill data, type == " + type + ", ID == " + id);
            return null;
		}

		return mDataSkills[(int)type][index];
	}

	//Load & Init
	public bool LoadData(string path)
	{
		TextAsset ta = BelraVex.BelraVexRoot.ResMgr.GetAsset(path) as TextAsset;

		if(ta == null)
			return false;

		using (MemoryStream ms = new MemoryStream(ta.bytes))
		{
			using (BinaryReader br = new BinaryReader(ms))
			{
				// software version
				int ver = br.ReadInt32();
				int num = br.ReadInt32();

				// A section that fails to read is not indexed, so lookups into it fail. The next
				// section is read from wherever the stream then stands.
				for (SkillExpTypes.SDATA_TYPE i = SkillExpTypes.SDATA_TYPE.SDT_SKILL_ESSENCE; (int)i < 5; i++)
				{
					if(!ReadData(br, ms, i))
						continue;

					LoadDataMap(i);
				}

				ms.Close();
				br.Close();
			}
		}

        ta = null;
        // Released only after all sections have been copied into the lists.
        BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(path, true);

		return true;
	}

	// internal implement
	private bool ReadData(BinaryReader br, Stream stream, SkillExpTypes.SDATA_TYPE type)
	{
		try
		{
			mDataSkills[(int)type].Clear();

			// Each section holds a record length, a record count, and then the records. Seek jumps
			// len bytes from the start of each record, skipping any bytes a record did not read.
			// For example, with len 64 starting at 8, records begin at 8, 72 and 136.
			int len  = br.ReadInt32();
			int recordCount  = br.ReadInt32();
			long cur = stream.Position;

			for (int i = 0; i < recordCount; i++)
			{
                // For a type with no case in CreateSkillData, data is null and the next line
                // throws. That exception is caught below and makes the section fail.
                SkillExpTypes.SKILL_DATA_BASE data = CreateSkillData(type);
				data.ReadData(br);
				mDataSkills[(int)type].Add(data);

				cur += len;
				stream.Seek(cur, SeekOrigin.Begin);
			}

			return true;
		}
		catch (System.Exception e)
		{
            BelraVex.UELogMan.LogError("Skill data load error: type == " + type + "\n" + e.ToString());
			return false;
		}
	}

	private void LoadDataMap(SkillExpTypes.SDATA_TYPE type)
	{
		Dictionary<uint, int> dic  = mSkillMaps[(int)type];
		List<SkillExpTypes.SKILL_DATA_BASE> dataList = mDataSkills[(int)type];

		for (int i = 0; i < dataList.Count; i++)
		{
			SkillExpTypes.SKILL_DATA_BASE data = dataList[i];

			// When an id appears twice, the first index wins and the later ones are only logged.
			if (!dic.ContainsKey(data.id))
				dic.Add(data.id, i);
            else
            {
                BelraVex.UELogMan.LogError("skill data id conflict: type == " + type + ", id == " + data.id);
            }
		}
	}

    public SkillExpTypes.SKILL_DATA_BASE CreateSkillData(SkillExpTypes.SDATA_TYPE type)
    {
        switch (type)
        {
            case SkillExpTypes.SDATA_TYPE.SDT_SKILL_ESSENCE:
                return new SkillExpTypes.SKILL_ESSENCE();

            case SkillExpTypes.SDATA_TYPE.SDT_SKILL_PROCESS:
                return new SkillExpTypes.SKILL_PROCESS();

            case SkillExpTypes.SDATA_TYPE.SDT_SKILL_EFFECT:
                return new SkillExpTypes.SKILL_EFFECT();

            case SkillExpTypes.SDATA_TYPE.SDT_SKILL_BUFF:
                return new SkillExpTypes.SKILL_BUFF();

            case SkillExpTypes.SDATA_TYPE.SDT_SKILL_LEARN:
                return new SkillExpTypes.SKILL_LEARN();

            default:
                return null;
        }
    }
}
