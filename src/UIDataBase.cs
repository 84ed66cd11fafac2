/*
 * Base for one row of a UI data table: LoadData stores the row's string cells, resets a cursor,
 * reads the id from the first cell and then calls the subclass's ReadData, whose Read calls must
 * follow the column order because each consumes the next cell. Cells that are empty or the text
 * "null" read as empty. SetField is a separate path that sets a public field by name through
 * reflection without touching the cursor.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using BelraVex;

public class UIDataBase
{
    public int id;
    /// <summary>
    /// Chooses which per-type text map ReadStringByID uses; UIDataMan.CreateTypeData sets it.
    /// </summary>
    public UIDataType dataType;

    protected string[] mData;
    protected int mCurIdx;

    private static Dictionary<string, int> hc;

    public bool SetField(string fieldName, string fieldType, string fieldValue)
    {
        object data = null;

        try
        {
            if (string.IsNullOrEmpty(fieldType))
            {
                UELogMan.LogError("fieldValue error : fieldName == " + fieldName + ", fieldType is empty !!! fieldValue == " + fieldValue, LoggerFile.LF_DEFAULT);
                return false;
            }

            bool bIsEmpty = string.IsNullOrEmpty(fieldValue);

            // Type names match case-insensitively; strings read empty or "null" as empty, int and
            // float fall back to 0 on a blank or unparsable value, and any other type keeps the
            // raw text. Example: type "Int" with value "x" stores 0.
            switch (fieldType.ToLower())
            {
                case "string":
                    data = (bIsEmpty || fieldValue.Equals("null")) ? string.Empty : fieldValue;
                    break;
                case "int":
                    int i;
                    if (bIsEmpty || !int.TryParse(fieldValue, out i))
                    {
                        i = 0;
                    }
                    data = i;
                    break;
                case "float":
                    float f;
                    if (bIsEmpty || !float.TryParse(fieldValue, out f))
                    {
                        f = 0;
                    }
                    data = f;
                    break;
                default:
                    data = fieldValue;
                    break;
            }

        }
        catch (Exception e)
        {
            UELogMan.LogError("fieldValue error : fieldName == " + fieldName + ", fieldType == " + fieldType + ", fieldValue == " + fieldValue + ", " + e.ToString(), LoggerFile.LF_DEFAULT);
        }

        FieldInfo field = this.GetType().GetField(fieldName);
        if (field == null)
        {
            UELogMan.LogError("cannot find field " + fieldName + " in class " + this.GetType().ToString(), LoggerFile.LF_DEFAULT);
            return false;
        }
        // The field must be public and named exactly as fieldName; the converted value is then
        // coerced to the field's declared type.
        field.SetValue(this, Convert.ChangeType(data, field.FieldType));

        return true;
    }

    public bool LoadData(string[] data)
    {
        mData = data;
        mCurIdx = 0;

        ReadBase();
        ReadData();

        return true;
    }

    void ReadBase()
    {
        id = ReadInt();
    }

    protected virtual bool ReadData()
    {
        return true;
    }

    protected int ReadInt()
    {
        int result;
        if (int.TryParse(GetNextValue(), out result))
        {
            return result;
        }
        else
        {
            return 0;
        }
    }

    protected uint ReadUInt()
    {
        uint result;
        if (uint.TryParse(GetNextValue(), out result))
        {
            return result;
        }
        else
        {
            return 0;
        }
    }

    protected string ReadString()
    {
        return GetNextValue();
    }

    /// <summary>
    /// A numeric cell is a text ID: "42" returns the text found for 42, or "42" itself when the
    /// lookup is empty; a blank or non-numeric cell returns an empty string.
    /// </summary>
    protected string ReadStringByID()
    {
        uint result;
        if (uint.TryParse(GetNextValue(), out result))
        {
            string s = UIDataMan.GetTextByID(dataType, result);
            if (!string.IsNullOrEmpty(s))
            {
                return s;
            }
            else
            {
                return result.ToString();
            }
        }
        else
        {
            return string.Empty;
        }
    }

    protected float ReadFloat()
    {
        float result;
        if (float.TryParse(GetNextValue(), out result))
        {
            return result;
        }
        else
        {
            // Unlike the integer readers, a blank or unparsable float reads as -1, not 0.
            return -1;
        }
    }

    string GetNextValue()
    {
        if (mData != null)
        {
            // The cursor advances even when the index is out of range, so each later read also
            // logs and returns empty.
            mCurIdx++;

            int index = mCurIdx - 1;

            if (index >= 0 && index < mData.Length)
            {
                if (!string.IsNullOrEmpty(mData[index]) && !mData[index].Equals("null"))
                {
                    return mData[index];
                }
            }
            else
            {
                UELogMan.LogError(
                    this.GetType().ToString() +
                    ", id == " + this.id +
                    ", UIData load error , index == " + index +
                    ", mData.Length == " + mData.Length +
                    ", mData == " + CommonUtility.ConvertListToString(mData),
                    LoggerFile.LF_DEFAULT);
            }
        }

        return string.Empty;
    }
}
