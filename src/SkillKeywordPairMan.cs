/*
 * Maps keyword text found in expressions to functions that return floats, and rewrites the
 * expression with their results before it is evaluated. The constructor fills the table from
 * SkillKeywordPairConfig. ReplaceKeyword goes through every registered keyword. A plain keyword is
 * replaced by the result of a single call. A keyword ending in "()" has each call in the text
 * parsed for up to three arguments, which are stored in the shared KeywordValue; the function is
 * then invoked and the whole call text is replaced with its result.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 表达式中关键字和函数指针的对应
/// </summary>
public class SkillKeywordPairMan
{
    /// <summary>
    /// 函数指针对应的参数结构体
    /// </summary>
    public class KeywordValue
    {
        public delegate float DelegateSkillKeyword(string arg1, string arg2, string arg3);        // 技能调用Api的定义

        public DelegateSkillKeyword skillDelegate;
        public string arg1;
        public string arg2;
        public string arg3;

        public KeywordValue(DelegateSkillKeyword skillDelegate, string arg1, string arg2, string arg3)
        {
            this.skillDelegate = skillDelegate;
            this.arg1 = arg1;
            this.arg2 = arg2;
            this.arg3 = arg3;
        }

        /// <summary>
        /// Returns -1 when no function is attached.
        /// </summary>
        public float CallDelegate()
        {
            if (skillDelegate != null)
                return skillDelegate(arg1, arg2, arg3);

            return -1;
        }
    }

    /// <summary>
    /// Keyed by the exact registered text, including the trailing "()" for keywords that take
    /// arguments.
    /// </summary>
    private Dictionary<string, KeywordValue>     mKeywordDic;                    // 内部保存的keyword和函数指针个数

    /// <summary>
    /// For Interface
    /// </summary>
    public SkillKeywordPairMan()
    {
        mKeywordDic = new Dictionary<string, KeywordValue>();

        SkillKeywordPairConfig.RegisterKeywordPair(this);
    }

    /// <summary>
    /// 注册表达式关键字和函数指针对应的关系
    /// </summary>
    /// <param name="keyword">既表达式中带有参数的关键字</param>
    /// <param name="keywordDelegate">函数指针指向的函数调用的是SkillApi中的函数</param>
    public void Register(string keyword, KeywordValue.DelegateSkillKeyword keywordDelegate)
    {
        // Dictionary.Add throws on a duplicate keyword. Argument fields start out null.
        mKeywordDic.Add(keyword, new KeywordValue(keywordDelegate, null, null, null));
    }

    /// <summary>
    /// 根据表达式替换该表达式中带有关键字的子串
    /// 主要用于替换rand player.buff_level() 等等表达式中的关键字
    /// </summary>
    /// <param name="exp">需要替换的表达式.</param>
    /// <returns>替换后的表达式</returns>
    public string ReplaceKeyword(string exp)
    {
        // Replacements build up in ret, but the checks for whether a keyword is present look at
        // the original exp.
        string ret = exp;
        Dictionary<string, KeywordValue>.Enumerator it = mKeywordDic.GetEnumerator();

        while (it.MoveNext())
        {
            string keyword = it.Current.Key;

            // 如果以()结尾，认为是带参数的关键字
            if (keyword.EndsWith("()"))
            {
                // 去掉结尾的()
                string search = keyword.Substring(0, keyword.Length - 2);

                KeywordValue keywordValue;
                if (exp.Contains(search) && mKeywordDic.TryGetValue(keyword, out keywordValue))
                {
                    // Each pass handles the first call still left in the text. For example, in
                    // "player.buff_level(5)*2" the "(" is at 17 and the ")" at 19, so the argument
                    // is 5 and the call text is player.buff_level(5). If the level is 3, the text
                    // becomes "3*2".
                    while (ret.Contains(search))
                    {
                        // 寻找参数
                        int beginIndex = ret.IndexOf(search, 0, ret.Length);

                        // 寻找左(
                        int indexParamStart = ret.IndexOf("(", beginIndex, ret.Length - beginIndex);

                        // 寻找右)
                        int indexParamEnd = ret.IndexOf(")", beginIndex, ret.Length - beginIndex);

                        string strArg = ret.Substring(indexParamStart, indexParamEnd - indexParamStart + 1);
                        string stretch = ret.Substring(beginIndex, indexParamEnd - beginIndex + 1);

                        // 去掉左右括号
                        strArg = strArg.TrimStart(new char[] { '(' });
                        strArg = strArg.TrimEnd(new char[] { ')' });

                        // 分割参数个数
                        string[] arrStr = strArg.Split(new char[] { ',' });

                        if (arrStr != null && arrStr.Length > 0)
                        {
                            // 存储到keyword结构体的参数里
                            for (int i = 0; i < arrStr.Length; i++)
                            {
                                if (i == 0)
                                {
                                    keywordValue.arg1 = arrStr[i];
                                }
                                else if (i == 1)
                                {
                                    keywordValue.arg2 = arrStr[i];
                                }
                                else if (i == 2)
                                {
                                    keywordValue.arg3 = arrStr[i];
                                }
                                else
                                {
                                    BelraVex.UELogMan.LogError("Params count is more than 3!");
                                }
                            }
                        }
                        else
                        {
                            BelraVex.UELogMan.LogError("No param!");
                        }                        
                        
                        // 替换每一个关键字
                        float result = keywordValue.CallDelegate();
                        // Replace swaps every identical copy of this call text at once, all with
                        // the same result.
                        ret = ret.Replace(stretch, result.ToString());
                    }
                }

            }
            // 如果不以()结尾，则不带任何参数
            else
            {
                KeywordValue keywordValue;
                // A single call's result replaces every occurrence. For example, "rand*10" becomes
                // "0.42*10", and every rand in the text gets that same value.
                if (exp.Contains(keyword) && mKeywordDic.TryGetValue(keyword, out keywordValue))
                {
                    float result = keywordValue.CallDelegate();

                    ret = ret.Replace(keyword, result.ToString());
                }
            }
        }

        return ret;
    }
}
