using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Event music tracks by MUSIC_DEF id, one Music element each (id, path, transSecond, endTime)
/// under the BackGroundMusicConfig root.
/// </summary>
public class UEBackGroundMusic : UEXmlConfigBase
{
    private Dictionary<int, UEBackGroundMusicConf> mMusics = new Dictionary<int, UEBackGroundMusicConf>();

    public UEBackGroundMusic()
    {
    }

    protected override void ParseData(XmlDocument document)
    {
        mMusics.Clear();
        XmlElement root = document["BackGroundMusicConfig"];

        foreach (XmlElement element in root)
        {
            UEBackGroundMusicConf music = new UEBackGroundMusicConf();
            music.InstID = UEXmlTools.GetInt(element, "id");
            music.Path = UEXmlTools.GetStr(element, "path");
            music.TransSecond = UEXmlTools.GetFloat(element, "transSecond", false);
            music.EndTime = UEXmlTools.GetFloat(element, "endTime", false);
            mMusics[music.InstID] = music;
        }
    }

    /// <summary>
    /// Null when no track is configured for the id.
    /// </summary>
    public UEBackGroundMusicConf GetInstanceInfo(int id)
    {
        UEBackGroundMusicConf music = null;
        mMusics.TryGetValue(id, out music);
        return music;
    }
}
