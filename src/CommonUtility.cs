using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// Small helpers shared by the UI and data code: list printing, fixed-size UTF-16 strings of the
/// data files, config value parsing, file names, dates and synchronous asset loads.
/// </summary>
public static class CommonUtility
{
    /// <summary>
    /// The items joined with ',' ("null" for a missing list).
    /// </summary>
    public static string ConvertListToString<T>(IEnumerable<T> list)
    {
        if (list == null)
        {
            return "null";
        }
        StringBuilder sb = new StringBuilder();
        bool first = true;
        foreach (T item in list)
        {
            if (!first)
            {
                sb.Append(',');
            }
            sb.Append(item == null ? "null" : item.ToString());
            first = false;
        }
        return sb.ToString();
    }

    /// <summary>
    /// Reads a fixed field of charCount UTF-16 characters and returns the text before the first
    /// '\0'.
    /// </summary>
    public static string ReadUnicodeString(BinaryReader br, int charCount)
    {
        byte[] bytes = br.ReadBytes(charCount * 2);
        string text = Encoding.Unicode.GetString(bytes);
        int end = text.IndexOf('\0');
        return end >= 0 ? text.Substring(0, end) : text;
    }

    /// <summary>
    /// "true"/"false" in any case, or a number (non-zero is true); anything else is false.
    /// </summary>
    public static bool GetBool(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return false;
        }
        string text = str.Trim();
        bool b;
        if (bool.TryParse(text, out b))
        {
            return b;
        }
        double d;
        return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out d) && d != 0;
    }

    /// <summary>
    /// The integer in str, 0 if there is none.
    /// </summary>
    public static int GetInt(string str)
    {
        int value;
        if (string.IsNullOrEmpty(str) || !int.TryParse(str.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out value))
        {
            return 0;
        }
        return value;
    }

    /// <summary>
    /// A vector written "x,y,z" (missing or bad parts are 0; two parts give z = 0).
    /// </summary>
    public static Vector3 GetVector(string str)
    {
        Vector3 v = Vector3.zero;
        if (string.IsNullOrEmpty(str))
        {
            return v;
        }
        string[] parts = str.Trim().Trim('(', ')').Split(',');
        for (int i = 0; i < parts.Length && i < 3; ++i)
        {
            float f;
            if (float.TryParse(parts[i].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            {
                v[i] = f;
            }
        }
        return v;
    }

    /// <summary>
    /// Whether str is a whole number.
    /// </summary>
    public static bool IsNum(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return false;
        }
        for (int i = 0; i < str.Length; ++i)
        {
            if (str[i] < '0' || str[i] > '9')
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Whether c is an ASCII letter or digit.
    /// </summary>
    public static bool IsLetterOrNum(char c)
    {
        return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
    }

    public static bool ContainsAnyString(string str, string[] values)
    {
        if (string.IsNullOrEmpty(str) || values == null)
        {
            return false;
        }
        for (int i = 0; i < values.Length; ++i)
        {
            if (!string.IsNullOrEmpty(values[i]) && str.Contains(values[i]))
            {
                return true;
            }
        }
        return false;
    }

    public static bool ContainsAnyChar(string str, string chars)
    {
        if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(chars))
        {
            return false;
        }
        return str.IndexOfAny(chars.ToCharArray()) >= 0;
    }

    /// <summary>
    /// The last part of a path ('/' or '\' separated), without its extension when asked.
    /// </summary>
    public static string GetFileName(string path, bool withoutExtension = false)
    {
        if (string.IsNullOrEmpty(path))
        {
            return string.Empty;
        }
        int slash = path.LastIndexOfAny(new char[] { '/', '\\' });
        string name = slash >= 0 ? path.Substring(slash + 1) : path;
        if (withoutExtension)
        {
            int dot = name.LastIndexOf('.');
            if (dot > 0)
            {
                name = name.Substring(0, dot);
            }
        }
        return name;
    }

    public static int CompareDateTime(DateTime a, DateTime b)
    {
        return DateTime.Compare(a, b);
    }

    /// <summary>
    /// Parses a date and time such as "2016-05-01 10:00:00"; DateTime.MinValue when the text is
    /// empty or not a date (logged when logError).
    /// </summary>
    public static DateTime ConverStringToDateTime(string str, bool logError = true)
    {
        DateTime result;
        if (!string.IsNullOrEmpty(str) && DateTime.TryParse(str.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
        {
            return result;
        }
        if (logError)
        {
            BelraVex.UELogMan.LogError("ConverStringToDateTime bad time: " + str, LoggerFile.LF_DEFAULT);
        }
        return DateTime.MinValue;
    }

    /// <summary>
    /// Loads an asset from Resources now (path without extension); null if it is missing,
    /// logged when logError.
    /// </summary>
    public static UnityEngine.Object GetAsset(string path, bool logError = true)
    {
        UnityEngine.Object obj = Resources.Load(path);
        if (obj == null && logError)
        {
            BelraVex.UELogMan.LogError("CommonUtility.GetAsset missing: " + path, LoggerFile.LF_DEFAULT);
        }
        return obj;
    }
}
