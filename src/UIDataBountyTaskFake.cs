/// <summary>
/// Keeps one bounty task entry: a name through ReadStringByID, then taskId, adventureLV, the bgIcon
/// string and traceCondition, in that order.
/// </summary>
public class UIDataBountyTaskFake : UIDataBase
{
    public string name;
    public int taskId;
    public int adventureLV;
    public string bgIcon;
    public int traceCondition;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        taskId = ReadInt();
        adventureLV = ReadInt();
        bgIcon = ReadString();
        traceCondition = ReadInt();

        return true;
    }
}
