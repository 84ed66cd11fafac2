/// <summary>
/// Describes one batch award: a name, an icon id, sixteen numbered slots of award_id, award_mount
/// and award_prof, and a closing desc. ReadData reads them in one fixed sequence after the base
/// part. Nothing here skips or checks empty slots, so telling used slots from unused ones is left
/// to the code that reads these fields.
/// </summary>
public class UIDataBatchAward : UIDataBase
{
    public string name;
    public int ico_path_id;
    public int award_id1;
    public int award_mount1;
    public int award_prof1;
    public int award_id2;
    public int award_mount2;
    public int award_prof2;
    public int award_id3;
    public int award_mount3;
    public int award_prof3;
    public int award_id4;
    public int award_mount4;
    public int award_prof4;
    public int award_id5;
    public int award_mount5;
    public int award_prof5;
    public int award_id6;
    public int award_mount6;
    public int award_prof6;
    public int award_id7;
    public int award_mount7;
    public int award_prof7;
    public int award_id8;
    public int award_mount8;
    public int award_prof8;
    public int award_id9;
    public int award_mount9;
    public int award_prof9;
    public int award_id10;
    public int award_mount10;
    public int award_prof10;
    public int award_id11;
    public int award_mount11;
    public int award_prof11;
    public int award_id12;
    public int award_mount12;
    public int award_prof12;
    public int award_id13;
    public int award_mount13;
    public int award_prof13;
    public int award_id14;
    public int award_mount14;
    public int award_prof14;
    public int award_id15;
    public int award_mount15;
    public int award_prof15;
    public int award_id16;
    public int award_mount16;
    public int award_prof16;
    public string desc;

    protected override bool ReadData()
    {
        base.ReadData();

        // name goes through ReadStringByID, while desc at the end uses plain ReadString.
        name = ReadStringByID();
        ico_path_id = ReadInt();
        // Each slot is read as id, then mount, then prof before the next slot starts. For example,
        // name is value 1, ico_path_id is value 2 and award_id1 to award_prof1 are values 3 to 5,
        // so award_id2 is value 6.
        award_id1 = ReadInt();
        award_mount1 = ReadInt();
        award_prof1 = ReadInt();
        award_id2 = ReadInt();
        award_mount2 = ReadInt();
        award_prof2 = ReadInt();
        award_id3 = ReadInt();
        award_mount3 = ReadInt();
        award_prof3 = ReadInt();
        award_id4 = ReadInt();
        award_mount4 = ReadInt();
        award_prof4 = ReadInt();
        award_id5 = ReadInt();
        award_mount5 = ReadInt();
        award_prof5 = ReadInt();
        award_id6 = ReadInt();
        award_mount6 = ReadInt();
        award_prof6 = ReadInt();
        award_id7 = ReadInt();
        award_mount7 = ReadInt();
        award_prof7 = ReadInt();
        award_id8 = ReadInt();
        award_mount8 = ReadInt();
        award_prof8 = ReadInt();
        award_id9 = ReadInt();
        award_mount9 = ReadInt();
        award_prof9 = ReadInt();
        award_id10 = ReadInt();
        award_mount10 = ReadInt();
        award_prof10 = ReadInt();
        award_id11 = ReadInt();
        award_mount11 = ReadInt();
        award_prof11 = ReadInt();
        award_id12 = ReadInt();
        award_mount12 = ReadInt();
        award_prof12 = ReadInt();
        award_id13 = ReadInt();
        award_mount13 = ReadInt();
        award_prof13 = ReadInt();
        award_id14 = ReadInt();
        award_mount14 = ReadInt();
        award_prof14 = ReadInt();
        award_id15 = ReadInt();
        award_mount15 = ReadInt();
        award_prof15 = ReadInt();
        award_id16 = ReadInt();
        award_mount16 = ReadInt();
        award_prof16 = ReadInt();
        // desc is read only after all 48 slot integers, which makes it the 51st value after the
        // base part.
        desc = ReadString();

        return true;
    }
}
