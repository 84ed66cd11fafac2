/*
 * Keeps a static two-way registry between panel names and DlgPanel subclasses. Register writes
 * into both dictionaries, so a name resolves to one type while one type can collect several names.
 * Lookups only read these dictionaries and return null when nothing fits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Dlg和type映射关系
/// </summary>

public class DlgPanelMapping
{

    // key:panelName, value:PanelType
    private static Dictionary<string, Type> mNameDic = new Dictionary<string, Type>();
    // key:PanelType, value:panel name, 一个界面多个名称
    private static Dictionary<Type, List<string>> mTypeDic = new Dictionary<Type, List<string>>();

    /// <summary>
    /// 注册类type
    /// </summary>
    public static void Register<T>(string name) where T : DlgPanel
    {
        Type type = typeof(T);
        //Key: 界面名称 Value: 界面类型
        AddNameDic(name, type);
        //Key: 界面类型 Value: 界面名称 
        AddTypeDic(type, name);
    }

    
    private static void AddNameDic(string key, Type value)
    {
        // Dictionary.Add throws ArgumentException if the name is already registered, so each name
        // can belong to only one type.
        mNameDic.Add(key, value);
    }
    private static void AddTypeDic(Type key, string value)
    {
        List<string> tempList;
        // A type seen before gets the name appended to its existing list, so registering "A" and
        // then "B" for the same type yields ["A", "B"].
        if (mTypeDic.TryGetValue(key, out tempList))
        {
            tempList.Add(value);
        }
        else // 一个界面可能有多个名称
        {
            tempList = new List<string>();
            tempList.Add(value);
            mTypeDic.Add(key, tempList);
        }
    }
    /// <summary>
    /// 通过类型找字符串
    /// </summary>
    public static string GetNameByType<T>()
    {
        string tempName = null;
        Type tempType = typeof(T);
        List<string> tempList = GetNamesByType<T>();
        if (tempList == null || tempList.Count == 0)
        {
            return tempName;
        }

        // A type with two names, such as ["A", "B"], is ambiguous, so the method logs an error and
        // returns null instead of picking one.
        if (tempList.Count == 1)
        {
            tempName = tempList[0];
        }
        else // > 1
        {
            BelraVex.UELogMan.LogError("Multi UI use Type " + tempType.Name + " : " + CommonUtility.ConvertListToString(tempList));
        }

        return tempName;
    }

    private static List<string> GetNamesByType<T>()
    {
        List<string> temp;
        mTypeDic.TryGetValue(typeof(T), out temp);
        return temp;
    }
    /// <summary>
    /// 通过字符串找类型
    /// </summary>
    public static Type GetTypeByName(string uiName)
    {
        // Names made only of whitespace are rejected as well, since Trim turns them into an empty
        // string.
        if (uiName == null || string.IsNullOrEmpty(uiName.Trim()))
        {
            BelraVex.UELogMan.LogError("uiName is null or empty !");
            return null;
        }

        Type temp;
        // TryGetValue leaves temp null for an unregistered name, and that null is returned to the
        // caller.
        mNameDic.TryGetValue(uiName, out temp);

        return temp;
    }
}
