/*
 * Parses the rows of one sheet into objects created by UIDataMan.CreateTypeData for mType and
 * stores them in DataDict by id. Both the XML path and the text path skip the first TITLE_LINE_NUM
 * rows as headers. A blank row, a null created object or a negative id adds nothing; for a
 * duplicate id, the error is logged and the first row is kept.
 */
using System.Collections.Generic;
using System.Xml;

public class UIExcelSheet
{
    /// <summary>
    /// Rows before this index in a sheet are headers and are never turned into data.
    /// </summary>
    public const int TITLE_LINE_NUM = 4;

    public int index;

    public string name;

    private UIDataType mType;

    public UIExcelSheet(UIDataType type)
    {
        mType = type;
        DataDict = new Dictionary<int, UIDataBase>();
    }

    public Dictionary<int, UIDataBase> DataDict { get; set; }

    private string[] GetInnerTexts(XmlNode eachRow, XmlNamespaceManager nsMgr)
    {
        XmlNodeList cells = eachRow.SelectNodes("ns:Cell", nsMgr);
        List<string> texts = new List<string>();
        string ns = nsMgr.LookupNamespace("ns");
        for (int i = 0; i < cells.Count; i++)
        {
            XmlNode cell = cells[i];
            XmlElement cellElement = cell as XmlElement;
            int column;
            // ss:Index gives a cell's 1-based column when earlier cells are omitted. Padding with
            // nulls puts the cell's text at array index column - 1; for example, a cell A followed
            // by a cell with Index 4 gives [A, null, null, D].
            if (cellElement != null && int.TryParse(cellElement.GetAttribute("Index", ns), out column))
            {
                while (texts.Count < column - 1)
                {
                    texts.Add(null);
                }
            }
            XmlNode data = cell.SelectSingleNode("ns:Data", nsMgr);
            // Empty or missing Data becomes null, so ExistContent treats that cell as blank.
            if (data != null && !string.IsNullOrEmpty(data.InnerText))
            {
                texts.Add(data.InnerText.Trim());
            }
            else
            {
                texts.Add(null);
            }
        }
        return texts.ToArray();
    }

    private bool ExistContent(string[] innerTexts)
    {
        if (innerTexts == null)
        {
            return false;
        }
        for (int i = 0; i < innerTexts.Length; i++)
        {
            if (!string.IsNullOrEmpty(innerTexts[i]))
            {
                return true;
            }
        }
        return false;
    }

    public bool LoadData(XmlNodeList rows, XmlNamespaceManager nsMgr)
    {
        // LoadLine's result is not used here, so skipped or duplicate rows do not change the true
        // this method returns.
        for (int i = TITLE_LINE_NUM; i < rows.Count; i++)
        {
            string[] innerTexts = GetInnerTexts(rows[i], nsMgr);
            LoadLine(innerTexts);
        }
        return true;
    }

    /// <summary>
    /// Returns false for a blank row or a duplicate id. A row whose id comes out negative is parsed
    /// but not stored, and still returns true.
    /// </summary>
    private bool LoadLine(string[] lineDatas)
    {
        if (!ExistContent(lineDatas))
        {
            return false;
        }
        UIDataBase data = UIDataMan.CreateTypeData(mType);
        if (data != null)
        {
            data.LoadData(lineDatas);
            if (data.id >= 0)
            {
                if (DataDict.ContainsKey(data.id))
                {
                    BelraVex.UELogMan.LogError(mType + " already contains key : " + data.id, BelraVex.LoggerFile.LF_DEFAULT);
                    return false;
                }
                DataDict.Add(data.id, data);
            }
        }
        return true;
    }

    public UIDataBase GetData(int id)
    {
        UIDataBase data;
        DataDict.TryGetValue(id, out data);
        return data;
    }

    public bool LoadData(string[] lineDatas, int index)
    {
        if (index >= TITLE_LINE_NUM)
        {
            return LoadLine(lineDatas);
        }
        return true;
    }
}
