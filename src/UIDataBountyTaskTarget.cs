/// <summary>
/// Stores a bounty target's name, read through ReadStringByID, and its bgIcon string.
/// </summary>
public class UIDataBountyTaskTarget : UIDataBase
{
    public string name;
    public string bgIcon;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        bgIcon = ReadString();

        return true;
    }
}
