/*
 * Evaluates skill data expressions. Parse returns plain numbers and simple strings directly.
 * Anything else has its registered keywords replaced by computed values and goes to an embedded
 * Lua state through Compute. That Lua state is created on the first Compute and shared by all
 * later calls, and each result comes back through the Lua global expResult. The isSimpleValue flag
 * tells callers whether the result needed evaluation, which SkillExpressionMan uses to decide
 * whether to cache it.
 */
using System;
using UnityEngine;
using UniLua;

public class ExpressionTool
{
    public const bool SHOW_LOG = false;

    /// <summary>
    /// 返回的表达式计算结果
    /// 如果是字符串, 则isNum为false, num无意义, 计算结果保存于str中
    /// 如果是数字, 则isNum为true, str无意义, 计算结果保存于num中
    /// </summary>
    public class ExprResult
    {
        public bool isNum;
        public double num;
        public string str;
    }

    /// <summary>
    /// Static, so the keyword table is registered once for the whole program. Its argument fields
    /// are reused by every expression that calls a keyword.
    /// </summary>
    private static SkillKeywordPairMan msKeywordPair = new SkillKeywordPairMan();                           // 替换关键字的管理类

    /// <summary>
    /// One Lua state shared by every Compute call. It is created on first use.
    /// </summary>
    private static ILuaState mLua = null;

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="exp">The exp.</param>
    /// <param name="isSimpleValue">if set to <c>true</c> [is simple value].</param>
    /// <returns></returns>
    public static ExpressionTool.ExprResult Parse(string exp, out bool isSimpleValue)
    {
        // Null or empty input gives a null result, so callers must check for null.
        if (string.IsNullOrEmpty(exp))
        {
            isSimpleValue = false;
            return null;
        }

        ExpressionTool.ExprResult result;

        double num;
        // For example, "12.5" becomes a number result of 12.5 without Lua being involved.
        if (double.TryParse(exp, out num))
        {
            // 如果完全是数字, 则结果是数字
            result = new ExpressionTool.ExprResult();
            result.isNum = true;
            result.num = num;
            isSimpleValue = true;
        }
        else
        {
            string str;
            if (TryParseString(exp, out str))
            {
                // 如果完全是字符串, 则结果是字符串
                result = new ExpressionTool.ExprResult();
                result.isNum = false;
                result.str = str;
                isSimpleValue = true;
            }
            else
            {
                // 到这里, 表达式是一个完整的复杂表达式, 需要计算
                exp = msKeywordPair.ReplaceKeyword(exp);        // 替换关键字

                result = Compute(exp);

                isSimpleValue = false;
            }
        }
        return result;
    }

    /// <summary>
    /// 尝试解析为字符串, 解析规则如下
    /// 1. 含有"时, 起始和结束必须是", 中间不能再有", 否则不是字符串
    /// 2. 不含"时, 不含 ( ) + - * / ? : 中任何字符的整体被解析为字符串
    /// 任意一种规则匹配, 即返回true. 当解析成功时, 结果为函数参数result中的字符串
    /// 如果没有匹配任何规则, 则返回false, 此时返回的字符串无效
    /// </summary>
    /// <param name="exp">The exp.</param>
    /// <param name="result">正确解析后的字符串</param>
    /// <returns></returns>
    private static bool TryParseString(string exp, out string result)
    {
        // 规则1
        if (exp.Contains("\""))
        {
            // For example, "abc" written with its quotes splits into an empty piece, abc and an
            // empty piece, and gives abc. Text that has quotes but fails this check skips rule 2
            // because of the else-if, so it returns false.
            string[] arr = exp.Split('"');
            if (arr.Length == 3 && arr[0] == string.Empty && arr[2] == string.Empty)
            {
                result = arr[1];
                return true;
            }
        }

        // 规则2
        else if (!CommonUtility.ContainsAnyChar(exp, "()+-*/?:"))
        {
            result = exp;
            return true;
        }

        result = null;
        return false;
    }
    /// <summary>
    /// 表达式计算引擎
    /// </summary>
    /// <param name="exp">The exp.</param>
    /// <returns></returns>
    public static ExpressionTool.ExprResult Compute(string exp)
    {
        if (mLua == null)
        {
            mLua = UniLua.LuaAPI.NewState();
            mLua.L_OpenLibs();
        }

        //lua的and or处理，这里计算的结果中包含 ? : 所以需要去掉
        ExpressionTool.ExprResult result = new ExpressionTool.ExprResult();

        String strExpression = exp;
        // Lua has no ternary operator, so "a ? b : c" becomes "a and b or c". That yields c
        // whenever b is false or nil. Every ? and : is replaced, including ones inside quoted
        // text.
        strExpression = strExpression.Replace("?", " and ");
        strExpression = strExpression.Replace(":", " or ");

        try
        {
            // The expression is run as an assignment to the global expResult. On failure, Lua
            // leaves the error message on the stack; it is logged and popped to keep the stack
            // balanced. The caller then gets a result with isNum false and str null.
            ThreadStatus status = mLua.L_DoString("expResult = " + strExpression);
            if (status != ThreadStatus.LUA_OK)
            {
                BelraVex.UELogMan.LogError("cannot parse exp : " + exp + " " + mLua.ToString(-1));
                mLua.Pop(1);
                return result;
            }
        }
        catch (Exception exception)
        {
            BelraVex.UELogMan.LogError("cannot parse exp : " + exp);
            return result;
        }

        // 表达式结果是字符串
        if (strExpression.Contains("\""))
        {
            result.isNum = false;
            try
            {
                mLua.GetGlobal("expResult");
                result.str = mLua.ToString(-1);
                mLua.Pop(1);
            }
            catch (Exception exception)
            {
                BelraVex.UELogMan.LogError("exp cannot return a string value : " + exp);
            }
        }

        // 表达式结果是数字
        else
        {
            result.isNum = true;
            try
            {
                mLua.GetGlobal("expResult");
                result.num = mLua.ToNumber(-1);
                mLua.Pop(1);
            }
            catch (Exception exception)
            {
                BelraVex.UELogMan.LogError("exp cannot return a num value : " + exp);
            }
        }

        return result;
    }
}
