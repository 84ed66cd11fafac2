using System.Xml;

/// <summary>
/// The UEXmlTools attribute readers as extension methods of XmlElement, the form some config
/// parsers call them in (element.GetInt("id", true)). They log and default the same way.
/// </summary>
public static class UEXmlElementExtension
{
    public static int GetInt(this XmlElement element, string key, bool showErrorLog)
    {
        return UEXmlTools.GetInt(element, key, showErrorLog);
    }

    public static float GetFloat(this XmlElement element, string key, bool showErrorLog)
    {
        return UEXmlTools.GetFloat(element, key, showErrorLog);
    }

    public static string GetStr(this XmlElement element, string key, bool showErrorLog)
    {
        return UEXmlTools.GetStr(element, key, showErrorLog);
    }
}
