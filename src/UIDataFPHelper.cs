/// <summary>
/// Keeps per-level fight-power settings: name and level, then six groups, equip, skill, servant,
/// mount, wing and gem. Each group is read as an integer FP, a float weight and an integer star
/// length. The three values of a group must stay together and in that order, or every later group
/// takes the wrong values.
/// </summary>
public class UIDataFPHelper : UIDataBase
{
    public string name;
    public int level;
    public int equipFP;
    public float equipFPWeight;
    public int equipFPStarLength;
    public int skillFP;
    public float skillFPWeight;
    public int skillFPStarLength;
    public int servantFP;
    public float servantFPWeight;
    public int servantFPStarLength;
    public int mountFP;
    public float mountFPWeight;
    public int mountFPStarLength;
    public int wingFP;
    public float wingFPWeight;
    public int wingFPStarLength;

    public int gemFP;
    public float gemFPWeight;
    public int gemFPStarLength;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadString();
        level = ReadInt();
        equipFP = ReadInt();
        equipFPWeight = ReadFloat();
        equipFPStarLength = ReadInt();
        skillFP = ReadInt();
        skillFPWeight = ReadFloat();
        skillFPStarLength = ReadInt();
        servantFP = ReadInt();
        servantFPWeight = ReadFloat();
        servantFPStarLength = ReadInt();
        mountFP = ReadInt();
        mountFPWeight = ReadFloat();
        mountFPStarLength = ReadInt();
        wingFP = ReadInt();
        wingFPWeight = ReadFloat();
        wingFPStarLength = ReadInt();

        // The gem group is read last, right after the wing group.
        gemFP = ReadInt();
        gemFPWeight = ReadFloat();
        gemFPStarLength = ReadInt();

        return true;
    }
}
