/*
 * Reads typed values out of XML attributes and child-element text, and writes attributes and child
 * elements back, all as static helpers. The attribute readers (Get*) take a flag that can silence
 * their logging. They return a neutral value (0, null or Vector3.zero) when the attribute is
 * missing or empty, and any number that fails to parse becomes 0 because TryParse leaves its out
 * value at zero. The tag readers (TagGet*) find a child with an XPath query and log a missing node
 * regardless. The writers join lists with commas in the invariant culture, which the
 * comma-splitting, invariant-parsing array readers read back.
 */
using System.Collections;
using System.Globalization;
using System.Xml;
using BelraVex;
using UnityEngine;
public class UEXmlTools
{
    /// <summary>
    /// A missing attribute logs an error and an empty value logs a warning, and both return 0. Text
    /// that int.TryParse rejects, such as "1.5" or a number beyond int range, also gives 0 but with
    /// no log, so a result of 0 cannot tell a real zero from bad input.
    /// </summary>
    public static int GetInt(XmlElement element, string key, bool showErrorLog = true)
    {
        var attribute = element.GetAttributeNode(key);
        if (attribute == null)
        {
            if (showErrorLog) UELogMan.LogError("Xml error : cannot find key " + key);
            return 0;
        }
        var val = attribute.Value;
        if (string.IsNullOrEmpty(val))
        {
            if (showErrorLog) UELogMan.LogWarning("Xml error : value is null or empty " + key);
            return 0;
        }
        var returnValue = 0;
        int.TryParse(val, out returnValue);
        return returnValue;
    }
    /// <summary>
    /// Same flow as GetInt for unsigned values; a negative number such as "-3" fails uint.TryParse
    /// and silently becomes 0.
    /// </summary>
    public static uint GetUInt(XmlElement element, string key, bool showErrorLog = true)
    {
        var attribute = element.GetAttributeNode(key);
        if (attribute == null)
        {
            if (showErrorLog) UELogMan.LogError("Xml error : cannot find key " + key);
            return 0;
        }
        var val = attribute.Value;
        if (string.IsNullOrEmpty(val))
        {
            if (showErrorLog) UELogMan.LogWarning("Xml error : value is null or empty " + key);
            return 0;
        }
        uint returnValue = 0;
        uint.TryParse(val, out returnValue);
        return returnValue;
    }
    /// <summary>
    /// A missing attribute gives null and is logged as an error, while a present but empty one
    /// gives the empty string and is logged as a warning.
    /// </summary>
    public static string GetStr(XmlElement element, string key, bool showErrorLog = true)
    {
        var attribute = element.GetAttributeNode(key);
        if (attribute == null)
        {
            if (showErrorLog) UELogMan.LogError("Xml error : cannot find key " + key);
            return null;
        }
        var val = attribute.Value;
        if (string.IsNullOrEmpty(val))
        {
            if (showErrorLog) UELogMan.LogWarning("Xml error : value is null or empty " + key);
            return val;
        }
        return val;
    }
    public static bool GetBool(XmlElement element, string key, bool showErrorLog = true)
    {
        // Both a null from a missing key and empty text end at false below.
        var stringValue = GetStr(element, key, showErrorLog);
        if (string.IsNullOrEmpty(stringValue))
        {
            if (showErrorLog) UELogMan.LogWarning("Xml error : value is null or empty " + key);
            return false;
        }
        // The match is exact and case-sensitive: "True" or "1" is logged as an error even when
        // showErrorLog is false, and then reads as false because only the literal "true" returns
        // true.
        if (!stringValue.Equals("true") && !stringValue.Equals("false"))
        {
            UELogMan.LogError("Xml error : load bool value(" + key + ") error : " + stringValue + " is not true/false");
        }
        return stringValue.Equals("true");
    }
    /// <summary>
    /// float.TryParse with the invariant culture, so '.' is always the decimal separator.
    /// </summary>
    private static bool TryParseFloat(string val, out float value)
    {
        // AllowThousands lets a comma act as a group separator, so "1,234.5" parses as 1234.5; the
        // array readers split on commas first, so no comma reaches this call from them.
        return float.TryParse(val, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
    }
    public static float GetFloat(XmlElement element, string key, bool showErrorLog = true)
    {
        var attribute = element.GetAttributeNode(key);
        if (attribute == null)
        {
            if (showErrorLog) UELogMan.LogError("Xml error : cannot find key " + key);
            return 0;
        }
        var val = attribute.Value;
        if (string.IsNullOrEmpty(val))
        {
            // Unlike GetInt, an empty value here is logged as an error rather than a warning.
            if (showErrorLog) UELogMan.LogError("Xml error : value is null or empty " + key);
            return 0;
        }
        float returnValue = 0;
        TryParseFloat(val, out returnValue);
        return returnValue;
    }
    public static int[] GetIntArray(XmlElement element, string key, bool showErrorLog = true)
    {
        var attribute = element.GetAttributeNode(key);
        if (attribute == null)
        {
            if (showErrorLog) UELogMan.LogError("Xml error : cannot find key " + key);
            return null;
        }
        var val = attribute.Value;
        if (string.IsNullOrEmpty(val))
        {
            if (showErrorLog) UELogMan.LogError("Xml error : value is null or empty " + key);
            return null;
        }
        // Each comma-separated piece becomes one element, so "1,,3" gives [1, 0, 3] and a trailing
        // comma adds a final 0. Surrounding spaces are accepted by int.TryParse, and pieces that
        // fail to parse stay 0 without a log.
        var strArray = val.Split(',');
        var rtnArray = new int[strArray.Length];
        for (int i = 0; i < strArray.Length; i++)
        {
            var intValue = 0;
            int.TryParse(strArray[i], out intValue);
            rtnArray[i] = intValue;
        }
        return rtnArray;
    }
    public static float[] GetFloatArray(XmlElement element, string key, bool showErrorLog = true)
    {
        var attribute = element.GetAttributeNode(key);
        if (attribute == null)
        {
            if (showErrorLog) UELogMan.LogError("Xml error : cannot find key " + key);
            return null;
        }
        var val = attribute.Value;
        if (string.IsNullOrEmpty(val))
        {
            if (showErrorLog) UELogMan.LogError("Xml error : value is null or empty " + key);
            return null;
        }
        // Same splitting rules as GetIntArray, with each piece parsed by the invariant-culture
        // float parser.
        var strArray = val.Split(',');
        var rtnArray = new float[strArray.Length];
        for (int i = 0; i < strArray.Length; i++)
        {
            float floatValue = 0.0f;
            TryParseFloat(strArray[i], out floatValue);
            rtnArray[i] = floatValue;
        }
        return rtnArray;
    }
    public static Vector3 GetVector3(XmlElement element, string key, bool showErrorLog = true)
    {
        var attribute = element.GetAttributeNode(key);
        if (attribute == null)
        {
            if (showErrorLog) UELogMan.LogError("Xml error : cannot find key " + key);
            return Vector3.zero;
        }
        var val = attribute.Value;
        if (string.IsNullOrEmpty(val))
        {
            if (showErrorLog) UELogMan.LogError("Xml error : value is null or empty " + key);
            return Vector3.zero;
        }
        // Accepts both a parenthesised form such as "(1.5, 2, 3)" and a bare "1.5,2,3"; only one
        // outer pair of parentheses is stripped.
        val = val.Trim();
        if (val.StartsWith("(") && val.EndsWith(")"))
        {
            val = val.Substring(1, val.Length - 2);
        }
        var strArray = val.Split(',');
        if (strArray != null)
        {
            float x = 0.0f;
            float y = 0.0f;
            float z = 0.0f;
            // Two parts fill x and y and leave z at 0, so "4,5" gives (4, 5, 0); one part, or four
            // or more, falls through to the format error below. A component that fails to parse is
            // logged and stays 0 while the others are kept.
            if (strArray.Length == 2 || strArray.Length == 3)
            {
                if (!TryParseFloat(strArray[0].Trim(), out x) && showErrorLog) UELogMan.LogError("Xml error : x Parse error " + strArray[0]);
                if (!TryParseFloat(strArray[1].Trim(), out y) && showErrorLog) UELogMan.LogError("Xml error : y Parse error " + strArray[1]);
                if (strArray.Length == 3 && !TryParseFloat(strArray[2].Trim(), out z) && showErrorLog) UELogMan.LogError("Xml error : z Parse error " + strArray[2]);
                return new Vector3(x, y, z);
            }
        }
        if (showErrorLog) UELogMan.LogError("Xml error : format error " + val);
        return Vector3.zero;
    }
    public static void AddElement(XmlTextWriter writer, string key, string val)
    {
        // Writes an attribute onto the element the writer currently has open, so it must follow
        // WriteStartElement and come before that element's child content.
        writer.WriteStartAttribute(key, null);
        writer.WriteString(val);
        writer.WriteEndAttribute();
    }
    public static void AddArray(XmlTextWriter writer, string key, IList valList)
    {
        string val = string.Empty;
        for (int i = 0; i < valList.Count; i++)
        {
            // The invariant culture keeps '.' as the decimal point, so the floats 1.5 and 2 are
            // written as "1.5,2" and read back through GetFloatArray. An empty list writes an
            // empty value, which GetIntArray and GetFloatArray read back as null.
            val += System.Convert.ToString(valList[i], CultureInfo.InvariantCulture);
            if (i < valList.Count - 1) val += ",";
        }
        AddElement(writer, key, val);
    }
    public static void AddTagElement(XmlTextWriter writer, string key, string val)
    {
        // Writes a child element holding the value as its text, the form the TagGet* methods read
        // back.
        writer.WriteStartElement(key);
        writer.WriteValue(val);
        writer.WriteEndElement();
    }
    public static void AddTagArray(XmlTextWriter writer, string key, IList valList)
    {
        string val = string.Empty;
        for (int i = 0; i < valList.Count; i++)
        {
            // Same comma join as AddArray, stored as element text for TagGetIntArray and
            // TagGetFloatArray to split again.
            val += System.Convert.ToString(valList[i], CultureInfo.InvariantCulture);
            if (i < valList.Count - 1) val += ",";
        }
        AddTagElement(writer, key, val);
    }
    public static int TagGetInt(XmlElement element, string key)
    {
        // key is an XPath expression evaluated relative to element, so a plain name finds the
        // first direct child with that name. A missing node is always logged, and empty text
        // returns 0 silently.
        XmlNode tag = element.SelectSingleNode(key);
        if (tag == null)
        {
            UELogMan.LogError("Xml error : cannot find key " + key);
            return 0;
        }
        var val = tag.InnerText;
        if (string.IsNullOrEmpty(val)) return 0;
        var returnValue = 0;
        int.TryParse(val, out returnValue);
        return returnValue;
    }
    public static string TagGetStr(XmlElement element, string key)
    {
        XmlNode tag = element.SelectSingleNode(key);
        if (tag == null)
        {
            UELogMan.LogError("Xml error : cannot find key " + key);
            return null;
        }
        // InnerText joins the text of all descendants, so nested markup inside the tag is
        // flattened into one string.
        return tag.InnerText;
    }
    public static float TagGetFloat(XmlElement element, string key)
    {
        XmlNode tag = element.SelectSingleNode(key);
        if (tag == null)
        {
            UELogMan.LogError("Xml error : cannot find key " + key);
            return 0;
        }
        var val = tag.InnerText;
        if (string.IsNullOrEmpty(val)) return 0;
        float returnValue = 0;
        TryParseFloat(val, out returnValue);
        return returnValue;
    }

    public static int[] TagGetIntArray(XmlElement element, string key)
    {
        XmlNode tag = element.SelectSingleNode(key);
        if (tag == null)
        {
            UELogMan.LogError("Xml error : cannot find key " + key);
            // The tag array readers return an empty array rather than null when the node or its
            // text is missing, so callers can iterate without a null check.
            return new int[0];
        }
        var val = tag.InnerText;
        if (string.IsNullOrEmpty(val)) return new int[0];
        string[] strArray = val.Split(',');
        var rtnArray = new int[strArray.Length];
        for (int i = 0; i < strArray.Length; i++)
        {
            var intValue = 0;
            int.TryParse(strArray[i], out intValue);
            rtnArray[i] = intValue;
        }
        return rtnArray;
    }

    public static float[] TagGetFloatArray(XmlElement element, string key)
    {
        XmlNode tag = element.SelectSingleNode(key);
        if (tag == null)
        {
            UELogMan.LogError("Xml error : cannot find key " + key);
            return new float[0];
        }
        var val = tag.InnerText;
        if (string.IsNullOrEmpty(val)) return new float[0];
        var strArray = val.Split(',');
        var rtnArray = new float[strArray.Length];
        for (int i = 0; i < strArray.Length; i++)
        {
            float floatValue = 0;
            TryParseFloat(strArray[i], out floatValue);
            rtnArray[i] = floatValue;
        }
        return rtnArray;
    }

    public static Vector2[] TagGetPosArray(XmlElement element, string key)
    {
        XmlNode tag = element.SelectSingleNode(key);
        if (tag == null)
        {
            UELogMan.LogError("Xml error : cannot find key " + key);
            return new Vector2[0];
        }
        var val = tag.InnerText;
        if (string.IsNullOrEmpty(val)) return new Vector2[0];
        // Points are separated by ';' and coordinates by ',', and each coordinate is parsed as an
        // int, so "1.5,2" gives x = 0.
        var posArray = val.Split(';');
        var rtnArray = new Vector2[posArray.Length];
        var index = 0;
        foreach (var posStr in posArray)
        {
            var xyArray = posStr.Split(',');
            // A point with fewer than two coordinates keeps the default (0, 0) but still takes its
            // slot, so "1,2;3;4,5" yields (1,2), (0,0), (4,5). The result length always equals the
            // number of ';'-separated parts.
            if (xyArray.Length >= 2)
            {
                var xValue = 0;
                int.TryParse(xyArray[0], out xValue);
                var yValue = 0;
                int.TryParse(xyArray[1], out yValue);
                rtnArray[index] = new Vector2(xValue, yValue);
            }
            index++;
        }
        return rtnArray;
    }
}
