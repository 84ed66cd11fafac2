/*
 * Animates a UILabel's text as a number moving from fromValue to toValue. The base class's Update
 * supplies t each frame, and ChangeTarget writes the formatted value. GetCurrentNumber reads the
 * number back by removing the format's fixed text around {0}.
 */
using UnityEngine;
using System;

/// <summary>
/// 改变一个UILabel的数字
/// </summary>
public class UIChangeLabelNumber : UIChangeBase
{
    #region 公共变量

    public float fromValue;

    public float toValue = 1;

    /// <summary>
    /// 数字格式，{0}代表文号位置，此数必填
    /// </summary>
    public string numberFormat = "253{0}adf";

    /// <summary>
    /// 是否显示整数
    /// </summary>
    public bool isShowInt = true;
    #endregion

    #region 私有变量
    /// <summary>
    /// 数字格式中的由变量替代的
    /// </summary>
    private const string numberFlag = "{0}";
    #endregion


    #region 重载方法
    public override void ChangeTarget(float t)
    {

        UILabel label = target.GetComponent<UILabel>();

        // With fromValue 10, toValue 20 and t 0.25, curValue is 12.5, or 12 once truncated.
        float curValue = t * (toValue - fromValue) + fromValue;

        if (isShowInt)
        {
            // The cast truncates toward zero, so 12.9 shows as 12 and -3.7 as -3.
            curValue = (int)curValue;
        }

        label.text = numberFormat.Replace(numberFlag, curValue.ToString());
    }
    #endregion
    #region 公共方法
    /// <summary>
    /// 获取UILabel中的数字
    /// </summary>
    /// <returns></returns>
    public float GetCurrentNumber()
    { 
        // The text before {0} lands in strs[0] and the text after it in strs[1], so the format
        // needs the {0} marker to have a second part.
        string[] strs = numberFormat.Split(new string[]{numberFlag }, StringSplitOptions.None);

        string strHead = strs[0];
        string strTail = strs[1];


        UILabel label = target.GetComponent<UILabel>();

        string labelStr  = label.text;


        if (!string.IsNullOrEmpty(strHead))
        { 
            // Replace strips every occurrence of the prefix anywhere in the text, not only at the
            // start.
            labelStr = labelStr.Replace(strHead, string.Empty);   
        }

        if (!string.IsNullOrEmpty(strTail))
        {
            labelStr = labelStr.Replace(strTail, string.Empty);
        }

        float outValue = 0;
        // Text that does not parse as a float reads back as 0.
        if (!float.TryParse(labelStr, out outValue))
        { 
            outValue = 0;
        }

        return outValue;
    }
    #endregion
}
