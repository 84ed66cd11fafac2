/// <summary>
/// Stores one 3v3 arena title: a name through ReadStringByID, titleId, an icon string, starLv and
/// rank kept as a raw string.
/// </summary>
public class UIDataArena3v3Title : UIDataBase
{
    public string name;
    public int titleId;
    public string iconSp;
    public int starLv;
    public string rank;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        titleId = ReadInt();
        iconSp = ReadString();
        starLv = ReadInt();
        rank = ReadString();

        return true;
    }
}
