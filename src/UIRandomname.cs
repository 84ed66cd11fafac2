/*
 * Builds random player names from three one-name-per-line lists (male, female, neuter), loaded on
 * the first call. RenameInit loads the lists and turns the number of names each of six combination
 * rules can produce into a cumulative probability table per gender. GetRandomName draws a uniform
 * value and picks the first rule whose weight reaches it. RandomName then assembles a name under
 * that rule, redrawing until it fits UEDistrictConf's maximum length. All state is static and
 * shared by every caller.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using BelraVex;

/// <summary>
/// 名字随机组合
/// </summary>
class UIRandomname
{
    const string maleNamePath = "Config&Language&male_names";
    const string femaleNamePath = "Config&Language&female_names";
    const string neuterNamePath = "Config&Language&neuter_names";

    static List<string> maleNames = new List<string>();

    static List<string> femaleNames = new List<string>();

    static List<string> neuterNames = new List<string>();

    /// <summary>
    /// Cumulative weights, one per rule, rising to exactly 1; entry i is the chance that a draw
    /// selects rule i or an earlier one.
    /// </summary>
    static float[] randomMaleNameWeight = new float[NAME_GEN_METHOD_NUM];

    static float[] randomFemaleNameWeight = new float[NAME_GEN_METHOD_NUM];

    // 名字生成方式数量
    const int NAME_GEN_METHOD_NUM = 6;

    /// <summary>
    /// Only RenameInit clears this flag, so the lists load once and are not reloaded on later
    /// calls.
    /// </summary>
    static bool isFirstInit = true;

    static void RenameInit()
    {
        maleNames.Clear();
        femaleNames.Clear();
        neuterNames.Clear();

        string filePath = UELanguage.Get().GetLocalizeFilePath(maleNamePath);
        LoadNames(maleNames, filePath);
        filePath = UELanguage.Get().GetLocalizeFilePath(femaleNamePath);
        LoadNames(femaleNames, filePath);
        filePath = UELanguage.Get().GetLocalizeFilePath(neuterNamePath);
        LoadNames(neuterNames, filePath);
       
        // Each rule's weight is its count of possible names, e.g. 10 male and 5 neuter give 10, 5,
        // 50, 50, 90, 20; rules 4 and 5 mirror the pairs RandomName builds with distinct indices.
        int[] discreateValueMale = new int[NAME_GEN_METHOD_NUM]{maleNames.Count, neuterNames.Count, maleNames.Count*neuterNames.Count
            , maleNames.Count * neuterNames.Count, maleNames.Count * (maleNames.Count-1), neuterNames.Count*(neuterNames.Count-1)};
        // With those counts the cumulative table becomes 10/225, 15/225 and so on up to 1.
        DistributeProbFunction(randomMaleNameWeight, discreateValueMale, NAME_GEN_METHOD_NUM);
        int[] discreateValueFemale = new int[NAME_GEN_METHOD_NUM] { femaleNames.Count, neuterNames.Count, femaleNames.Count*neuterNames.Count
            , femaleNames.Count*neuterNames.Count, femaleNames.Count * (femaleNames.Count - 1), neuterNames.Count*(neuterNames.Count - 1) };
        DistributeProbFunction(randomFemaleNameWeight, discreateValueFemale, NAME_GEN_METHOD_NUM);

        isFirstInit = false;
    }

    /// <summary>
    /// Turns counts into a cumulative distribution: each entry is the running sum divided by the
    /// total. The last entry is forced to 1, so float rounding cannot leave the top of the range
    /// uncovered.
    /// </summary>
    static void DistributeProbFunction(float[] pWeights, int[] pDiscreateValues, int iValueNum)
    {
        int iSum = 0;
        for (int i = 0; i < iValueNum; ++i)
        {
            iSum += pDiscreateValues[i];
        }
        pWeights[0] = (float)(pDiscreateValues[0]) / iSum;
        for (int i = 1; i < iValueNum - 1; ++i)
        {
            pWeights[i] = pWeights[i - 1] + (float)pDiscreateValues[i] / iSum;
        }
        pWeights[iValueNum - 1] = 1;
    }

    /// <summary>
    /// 从Config名字库读取名字
    /// </summary>
    /// <param name="nameList">读到的名字列表</param>
    /// <param name="filePath">存放名字信息的Config文件路径</param>
    static void LoadNames(List<string> nameList, string filePath)
    {
        string strLine = null;

        // Each line of the UTF-8 asset becomes one name, blank lines included. The asset is
        // released afterwards whether or not it loaded.
        UnityEngine.TextAsset assetNameFile = BelraVex.BelraVexRoot.ResMgr.GetAsset(filePath) as TextAsset;
        if (assetNameFile != null)
        {
            UETextFile file = new UETextFile(System.Text.Encoding.UTF8);
            if (file.OpenRead(assetNameFile.bytes))
            {
                // The loop adds the line read on the previous pass before reading the next, so the
                // null that ends the file is never added.
                do
                {
                    if (strLine != null)
                    {
                        nameList.Add(strLine);
                    }
                    strLine = file.Reader.ReadLine();
                } while (strLine != null);
            }
            file.Close();
        }
        BelraVex.BelraVexRoot.ResMgr.ReleaseAsset(filePath, true);
    }
    /// <summary>
    /// 随机生成名字
    /// </summary>
    /// <returns>名字字符串</returns>
    public static string GetRandomName()
    {
        if (isFirstInit)
            RenameInit();

        UEHostPlayer player = UEGlobal.GetHostPlayer();
        if (player == null)
        {
            // Without a host player there is no gender to choose by, so an empty name is returned.
            return string.Empty;
        }
        string strName = string.Empty;
        // The float overload of Random.Range includes both ends, so fProb can be exactly 1.0,
        // which the final weight of 1 still covers.
        float fProb = UnityEngine.Random.Range(0.0f, 1.0f);
        int cRandRuleIndex = 0;  //表示随机命名的方式，共6种方式随机，分别是男从男名，中，男从男名+中名，中从男名+中名，男男，中中
        // Picks the first rule whose cumulative weight is at least fProb: with weights 0.5, 0.75
        // and 1, a draw of 0.6 picks rule 1. Gender 0 reads the male table, and any other value
        // reads the female one.
        for (int i = 0; i < NAME_GEN_METHOD_NUM; ++i)
        {
            // 名字生成采用不同的概率来生成,当是男性的时候,判断是男性的名字库,女性类似
            if (player.Gender == 0)
            {
                if (fProb <= randomMaleNameWeight[i])
                {
                    cRandRuleIndex = i; break;
                }
            }
            else   //女性
            {
                if (fProb <= randomFemaleNameWeight[i])
                {
                    cRandRuleIndex = i; break;
                }
            }
        }
        // The same gender test picks the name list, so the rule's table and the list always belong
        // to one gender.
        RandomName(cRandRuleIndex, (player.Gender == 0 ? maleNames : femaleNames), ref strName);
        return strName;
    }

    /// <summary>
    /// 按照指定的规则命名
    /// </summary>
    /// <param name="iRuleIndex">命名规则</param>
    public static void RandomName(int iRuleIndex, List<string> vecNames, ref string strName)
    {
        // The chosen rule is repeated with fresh draws until the name's length is within
        // UEDistrictConf.GetMaxNameLen().
        do
        {
            switch (iRuleIndex)
            {
                case 0:
                    // The integer overload of Random.Range excludes the upper bound, so the index
                    // runs from 0 to Count - 1.
                    strName = vecNames[UnityEngine.Random.Range(0, vecNames.Count)];
                    break;
                case 1:
                    strName = neuterNames[UnityEngine.Random.Range(0, neuterNames.Count)];
                    break;
                case 2:
                    strName = vecNames[UnityEngine.Random.Range(0, vecNames.Count)] + neuterNames[UnityEngine.Random.Range(0, neuterNames.Count)];
                    break;
                case 3:
                    strName = neuterNames[UnityEngine.Random.Range(0, neuterNames.Count)] + vecNames[UnityEngine.Random.Range(0, vecNames.Count)];
                    break;
                case 4:
                    {
                        int index1 = UnityEngine.Random.Range(0, vecNames.Count);
                        // The second index is redrawn until it differs from the first, so the two
                        // parts come from different list entries, though their text may be equal.
                        while (true)
                        {
                            int index2 = UnityEngine.Random.Range(0, vecNames.Count);
                            if (index1 != index2) { strName = vecNames[index1] + vecNames[index2]; break; }
                        }
                    }
                    break;
                case 5:
                    {
                        int index1 = UnityEngine.Random.Range(0, neuterNames.Count);
                        while (true)
                        {
                            int index2 = UnityEngine.Random.Range(0, neuterNames.Count);
                            if (index1 != index2) { strName = neuterNames[index1] + neuterNames[index2]; break; }
                        }
                    }
                    break;
                default:
                    // An unknown rule index returns at once and leaves strName as it was.
                    return;
            }
        } while (strName.Length > UEDistrictConf.GetMaxNameLen());
    }

}
