/// <summary>
/// Holds one title: name, titleID, an image path, unlock and timeLimit texts through
/// ReadStringByID, titleType, a color string and titleFightPower, read in that order.
/// </summary>
public class UIDataTitle : UIDataBase
{
    public string name;
    public int titleID;
    public string imgPath;
    public string unlock;
    public string timeLimit;
    public int titleType;
    public string titleColor;
    public int titleFightPower;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        titleID = ReadInt();
        imgPath = ReadString();
        unlock = ReadStringByID();
        timeLimit = ReadStringByID();
        titleType = ReadInt();
        titleColor = ReadString();
        titleFightPower = ReadInt();

        return true;
    }
}
