/*
 * Holds the sheets of one data table of type mType. The sheets are loaded either from
 * SpreadsheetML worksheet nodes or from tab-separated text lines, where a single-cell line such as
 * "<Name>" starts a new sheet. In both paths each sheet is handed to UIExcelSheet, which turns its
 * rows into UIDataBase objects keyed by id. The accessors address sheets by their position in load
 * order, and GetDataList copies one sheet's values into a new typed list on every call.
 */
using System.Collections.Generic;
using System.Xml;

public class UIExcel
{
    private UIDataType mType;

    /// <summary>
    /// Sheets in load order. A position here is the sheetIndex the accessors take, so an index at
    /// or beyond SheetCount throws.
    /// </summary>
    private List<UIExcelSheet> mLstSheet = new List<UIExcelSheet>();

    public UIExcel(UIDataType type)
    {
        mType = type;
    }

    public int SheetCount
    {
        get { return mLstSheet.Count; }
    }

    public UIDataBase GetData(int id, int sheetIndex)
    {
        return mLstSheet[sheetIndex].GetData(id);
    }

    public string GetSheetName(int sheetIndex)
    {
        return mLstSheet[sheetIndex].name;
    }

    public UIExcelSheet GetSheet(int sheetIndex)
    {
        return mLstSheet[sheetIndex];
    }

    public Dictionary<int, UIDataBase> GetDataDic(int sheetIndex)
    {
        return mLstSheet[sheetIndex].DataDict;
    }

    /// <summary>
    /// Copies one sheet's values into a new list in the dictionary's enumeration order. A value
    /// that is not a T becomes a null entry because of the as cast.
    /// </summary>
    public List<T> GetDataList<T>(int sheetIndex = 0) where T : UIDataBase
    {
        List<T> list = new List<T>();
        Dictionary<int, UIDataBase> dict = GetDataDic(sheetIndex);
        foreach (KeyValuePair<int, UIDataBase> pair in dict)
        {
            list.Add(pair.Value as T);
        }
        return list;
    }

    public List<List<T>> GetDataLists<T>() where T : UIDataBase
    {
        List<List<T>> lists = new List<List<T>>();
        for (int i = 0; i < SheetCount; i++)
        {
            lists.Add(GetDataList<T>(i));
        }
        return lists;
    }

    /// <summary>
    /// Each worksheet node becomes one sheet. The result turns false once any sheet's LoadData
    /// reports failure and stays false, while later sheets are still loaded.
    /// </summary>
    public bool LoadData(XmlNodeList sheets, XmlNamespaceManager nsMgr)
    {
        bool result = true;
        for (int i = 0; i < sheets.Count; i++)
        {
            XmlNode sheetNode = sheets[i];
            UIExcelSheet sheet = new UIExcelSheet(mType);
            XmlNodeList rows = sheetNode.SelectNodes("ns:Table/ns:Row", nsMgr);
            if (!sheet.LoadData(rows, nsMgr) && result)
            {
                result = false;
            }
            sheet.index = i;
            XmlElement element = sheetNode as XmlElement;
            // GetAttributeNode matches by qualified name, so the name is found only when the file
            // uses the ss prefix; otherwise the sheet's name stays null.
            XmlAttribute nameAttr = element.GetAttributeNode("ss:Name");
            if (nameAttr != null)
            {
                sheet.name = nameAttr.Value;
            }
            mLstSheet.Add(sheet);
        }
        return result;
    }

    public bool LoadData(List<string> lines)
    {
        if (lines != null)
        {
            int lineIndex = 0;
            UIExcelSheet sheet = null;
            int sheetCount = 0;
            for (int i = 0; i < lines.Count; i++)
            {
                // Blank lines are skipped without advancing lineIndex, so they never count toward
                // a sheet's title rows.
                if (string.IsNullOrEmpty(lines[i]))
                {
                    continue;
                }
                string[] cells = lines[i].Split('\t');
                string sheetName;
                if (IsSheetName(cells, out sheetName))
                {
                    sheetCount++;
                    sheet = new UIExcelSheet(mType);
                    sheet.index = sheetCount - 1;
                    sheet.name = GetSheetName(sheetName);
                    // lineIndex restarts at each marker, so UIExcelSheet skips the first
                    // TITLE_LINE_NUM lines of each sheet rather than of the whole file.
                    lineIndex = 0;
                    mLstSheet.Add(sheet);
                }
                else if (sheet != null)
                {
                    // Lines before the first marker have no sheet and are dropped.
                    sheet.LoadData(cells, lineIndex);
                    lineIndex++;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// A numeric name is treated as a text id. "12" is replaced by the text UIDataMan.GetTextByID
    /// returns for 12, or stays "12" if that text is empty; because the id is reparsed, "007" falls
    /// back to "7".
    /// </summary>
    private string GetSheetName(string sheetName)
    {
        uint textId;
        if (uint.TryParse(sheetName, out textId))
        {
            string text = UIDataMan.GetTextByID(mType, textId);
            if (!string.IsNullOrEmpty(text))
            {
                return text;
            }
            return textId.ToString();
        }
        return sheetName;
    }

    /// <summary>
    /// A sheet marker is a line with exactly one cell wrapped in angle brackets: "&lt;Main&gt;"
    /// yields Main, and "&lt;&gt;" yields an empty name.
    /// </summary>
    private bool IsSheetName(string[] lineText, out string sheetName)
    {
        sheetName = null;
        if (lineText != null && lineText.Length == 1 && !string.IsNullOrEmpty(lineText[0])
            && lineText[0].StartsWith("<") && lineText[0].EndsWith(">"))
        {
            sheetName = lineText[0].Substring(1, lineText[0].Length - 2);
            return true;
        }
        return false;
    }
}
