/*
 * Base for XML-backed config tables. LoadData reads a TextAsset's bytes as XML with comments
 * dropped, then passes the document to the subclass's ParseData. An exception in either step is
 * logged with the asset name and returned as false.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;
using BelraVex;

/// <summary>
/// 所有XML配置表的基类
/// </summary>
public abstract class UEXmlConfigBase
{
    /// <summary>
    /// 导入具体数据
    /// </summary>
    /// <param name="document"></param>
    protected abstract void ParseData(XmlDocument document);

    /// <summary>
    /// 导入文件数据
    /// </summary>
    /// <param name="textAsset"></param>
    /// <returns></returns>
    public bool LoadData(TextAsset textAsset)
    {
        // A null asset returns false before any reader is created.
        if (textAsset == null)
        {
            return false;
        }
        XmlDocument document = new XmlDocument();
        XmlReaderSettings xmlReadSettings = new XmlReaderSettings();
        xmlReadSettings.IgnoreComments = true;
        // Dropping comments means subclasses that loop over children typed as XmlElement do not
        // meet comment nodes, which would fail that cast.
        XmlReader reader = XmlReader.Create(new MemoryStream(textAsset.bytes), xmlReadSettings);
        try
        {
            if (textAsset != null)
            {
                document.Load(reader);
            }
            else
            {
                return false;
            }
        }
        catch (Exception ex)
        {
            UELogMan.LogError("Load " + textAsset.name + " error: " + ex.ToString(), LoggerFile.LF_DEFAULT);
            return false;
        }
        try
        {
            // A subclass that throws partway can leave its fields partly filled, even though the
            // result is false.
            ParseData(document);
        }
        catch (Exception ex)
        {
            UELogMan.LogError("Parse Xml conf Error " + textAsset.name + " error: " + ex.ToString(), LoggerFile.LF_DEFAULT);
            return false;
        }
        return true;
    }
}
