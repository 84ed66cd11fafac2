/*
 * A singleton that loads an ID-to-expression table and resolves expressions by ID. GetResultByID
 * finds the text, replaces the pre-reference names t0 to t7 with the values passed in, and parses
 * the result with ExpressionTool. It caches a result only when it is a simple value that used no
 * pre-reference values. GetNumByID and GetStringByID unwrap the result to one type and log a
 * mismatch. Both Instance and InitData create and load the table on first use.
 */
using System;
using System.Collections.Generic;

public class SkillExpressionMan
{
    public const string DATA_PATH = "Data&skill_expression";

    private static SkillExpressionMan msInstance;

    /// <summary>
    /// The position of each name is its index into preRefParams: t0 takes preRefParams[0] and t7
    /// takes preRefParams[7].
    /// </summary>
    private static readonly string[] PRE_REF_EXPS = {"t0", "t1", "t2", "t3", "t4", "t5", "t6", "t7"};

    IDStringMap                  mIDStringMap;                        // ID-String数据
    /// <summary>
    /// Keyed by expression ID. Holds only constant results, which are the same on every call.
    /// </summary>
    Dictionary<uint, ExpressionTool.ExprResult> mExprResultCache;          // 已经计算过的表达式的结果的缓存

    /// <summary>
    /// For Interface
    /// </summary>
    private SkillExpressionMan()
    {
        mIDStringMap = new IDStringMap();
        mExprResultCache = new Dictionary<uint, ExpressionTool.ExprResult>();
    }

    public static SkillExpressionMan Instance
    {
        get
        {
            if (msInstance == null)
            {
                msInstance = new SkillExpressionMan();
                msInstance.LoadData(DATA_PATH);
            }
            return msInstance;
        }
    }

	/// <summary>
	/// Lets the table load up front instead of on first Instance access. Does nothing if the
	/// instance already exists.
	/// </summary>
	public static void InitData()
	{
		if (msInstance == null)
		{
			msInstance = new SkillExpressionMan();
			msInstance.LoadData(DATA_PATH);
		}
	}

    /// <summary>
    /// 根据表达式ID获取数据
    /// 技能ID直接作为ID来取
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <returns></returns>
    public string GetExpression(uint id)
    {
        return mIDStringMap.GetStringByID(id);
    }

    /// <summary>
    /// 替换表达式中前置参数(由前一个技能指定并传入后通过变量t+数字来指定)
    /// </summary>
    /// <param name="exp">The exp.</param>
    /// <param name="preRefParams">The pre ref params.</param>
    /// <param name="containsPreRefParam">if set to <c>true</c> [contains pre ref param].</param>
    /// <returns></returns>
    public string ReplacePreRefParams(string exp, float[] preRefParams, out bool containsPreRefParam)
    {
        // For example, "t0*2" with preRefParams[0] = 1.5 becomes "1.5*2", and containsPreRefParam
        // is set to true.
        if (CommonUtility.ContainsAnyString(exp, PRE_REF_EXPS))
        {
            // 如果参数为空
            if (preRefParams == null)
            {
                // 初始化preRefParams为8个参数的数组
                preRefParams = new float[PRE_REF_EXPS.Length];
                BelraVex.UELogMan.LogWarning("preRefParams == null, exp == " + exp);
            }

            // If the array length is wrong, the error is logged and the expression is returned
            // unchanged with containsPreRefParam false.
            if (preRefParams.Length != PRE_REF_EXPS.Length)
            {
                BelraVex.UELogMan.LogError("preRefParams.Length != strs.Length, exp == " + exp);
            }
            else
            {
                for (int i = 0; i < PRE_REF_EXPS.Length; i++)
                {
                    exp = exp.Replace(PRE_REF_EXPS[i], preRefParams[i].ToString());
                }

                containsPreRefParam = true;
                return exp;
            }
        }

        containsPreRefParam = false;
        return exp;

    }

    /// <summary>
    /// 加载数据文件中的
    /// </summary>
    /// <param name="path">数据文件路径.</param>
    /// <returns></returns>
    public bool LoadData(string path)
    {
        return mIDStringMap.LoadData(path, IDStringMap.StringFormat.UNICODE);
    }

    /// <summary>
    /// 通过ID得到表达式的结果, 如果没有找到则返回NULL
    /// </summary>
    /// <param name="expID">The exp Id.</param>
    /// <param name="preRefParams">前置参数列表(可选)</param>
    /// <returns></returns>
    public ExpressionTool.ExprResult GetResultByID(uint expID, float[] preRefParams = null)
    {
        // 如果命中缓存则从缓存中获取
        ExpressionTool.ExprResult result;
        // A cache hit returns the same ExprResult object to every caller.
        if (!mExprResultCache.TryGetValue(expID, out result))
        {
            string exp = GetExpression(expID);

            // 替换基础参数
            bool containsPreRefParam;
            exp = ReplacePreRefParams(exp, preRefParams, out containsPreRefParam);

            // 解析表达式得到结果
            bool isSimpleValue;
            result = ExpressionTool.Parse(exp, out isSimpleValue);

            // 只有结果不包含前置参数而且结果简单时才缓存
            bool needCache = !containsPreRefParam && isSimpleValue;

            if (needCache)
            {
                // Add cannot meet an existing key here, because this line only runs after
                // TryGetValue has missed.
                mExprResultCache.Add(expID, result);
            }
        }

        return result;
    }

    /// <summary>
    /// 根据ID获取exp表达式的结果(结果是double)
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="preRefParams">The pre ref params.</param>
    /// <returns></returns>
    public double GetNumByID(uint id, float[] preRefParams = null)
    {
        ExpressionTool.ExprResult expResult = GetResultByID(id, preRefParams);

        // An empty or missing expression gives 0.
        if (expResult == null)
            return 0;

        // A string result is logged but still returns num, which a string result never sets.
        if (expResult.isNum == false)
            BelraVex.UELogMan.LogError("GetNumByID Error ,expResult.is string : " + expResult.str + ", id == " + id);

        return expResult.num;
    }

    /// <summary>
    /// 根据ID获取exp表达式的结果(结果是string)
    /// </summary>
    /// <param name="id">The identifier.</param>
    /// <param name="preRefParams">The pre ref params.</param>
    /// <returns></returns>
    public string GetStringByID(uint id, float[] preRefParams = null)
    {
        ExpressionTool.ExprResult expReault = GetResultByID(id, preRefParams);

        if (expReault == null)
            return string.Empty;

        // A numeric result is logged and returns str, which a numeric result leaves null.
        if (expReault.isNum == true)
            BelraVex.UELogMan.LogError("GetStringByID Error ,expResult.isNum : " + expReault.num + ", id == " + id);

        return expReault.str;
    }
}
