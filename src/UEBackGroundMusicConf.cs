/// <summary>
/// One event music track: the MUSIC_DEF id it plays for, the music path, the cross-fade time and
/// how long it plays before the instance's default music comes back (0 or less: until stopped).
/// </summary>
public class UEBackGroundMusicConf
{
    public int InstID;
    public string Path;
    public float TransSecond;
    public float EndTime;
}
