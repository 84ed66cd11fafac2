/// <summary>
/// Stores one VIP level: a name, gift_id and ten numbered privilege slots. Each slot is read as six
/// values in a row, level, name, desc, icon, link id and isrecommand, before the next slot starts.
/// The name and desc go through ReadStringByID and the icon through ReadString. ReadData reads 62
/// values in one fixed order after the base part.
/// </summary>
public class UIDataVip : UIDataBase
{
    public string name;
    public int gift_id;
    public int privilege_level1;
    public string privilege_name1;
    public string privilege_desc1;
    public string privilege_ico1;
    public int privilege_linkid1;
    public int privilege_isrecommand1;
    public int privilege_level2;
    public string privilege_name2;
    public string privilege_desc2;
    public string privilege_ico2;
    public int privilege_linkid2;
    public int privilege_isrecommand2;
    public int privilege_level3;
    public string privilege_name3;
    public string privilege_desc3;
    public string privilege_ico3;
    public int privilege_linkid3;
    public int privilege_isrecommand3;
    public int privilege_level4;
    public string privilege_name4;
    public string privilege_desc4;
    public string privilege_ico4;
    public int privilege_linkid4;
    public int privilege_isrecommand4;
    public int privilege_level5;
    public string privilege_name5;
    public string privilege_desc5;
    public string privilege_ico5;
    public int privilege_linkid5;
    public int privilege_isrecommand5;
    public int privilege_level6;
    public string privilege_name6;
    public string privilege_desc6;
    public string privilege_ico6;
    public int privilege_linkid6;
    public int privilege_isrecommand6;
    public int privilege_level7;
    public string privilege_name7;
    public string privilege_desc7;
    public string privilege_ico7;
    public int privilege_linkid7;
    public int privilege_isrecommand7;
    public int privilege_level8;
    public string privilege_name8;
    public string privilege_desc8;
    public string privilege_ico8;
    public int privilege_linkid8;
    public int privilege_isrecommand8;
    public int privilege_level9;
    public string privilege_name9;
    public string privilege_desc9;
    public string privilege_ico9;
    public int privilege_linkid9;
    public int privilege_isrecommand9;
    public int privilege_level10;
    public string privilege_name10;
    public string privilege_desc10;
    public string privilege_ico10;
    public int privilege_linkid10;
    public int privilege_isrecommand10;

    protected override bool ReadData()
    {
        base.ReadData();

        // The record's own name comes from ReadString, unlike the privilege names and
        // descriptions.
        name = ReadString();
        gift_id = ReadInt();
        // Slot 1 starts at the third value read, and each slot spans six, so slot n begins at
        // value 3 + 6 × (n − 1). For example, slot 10 begins at value 57, and its isrecommand is
        // value 62, the last one.
        privilege_level1 = ReadInt();
        // Keep each slot's ReadInt and ReadStringByID calls in this order; swapping any two would
        // misalign every later slot.
        privilege_name1 = ReadStringByID();
        privilege_desc1 = ReadStringByID();
        privilege_ico1 = ReadString();
        privilege_linkid1 = ReadInt();
        // isrecommand stays a raw integer; nothing here turns it into a bool.
        privilege_isrecommand1 = ReadInt();
        privilege_level2 = ReadInt();
        privilege_name2 = ReadStringByID();
        privilege_desc2 = ReadStringByID();
        privilege_ico2 = ReadString();
        privilege_linkid2 = ReadInt();
        privilege_isrecommand2 = ReadInt();
        privilege_level3 = ReadInt();
        privilege_name3 = ReadStringByID();
        privilege_desc3 = ReadStringByID();
        privilege_ico3 = ReadString();
        privilege_linkid3 = ReadInt();
        privilege_isrecommand3 = ReadInt();
        privilege_level4 = ReadInt();
        privilege_name4 = ReadStringByID();
        privilege_desc4 = ReadStringByID();
        privilege_ico4 = ReadString();
        privilege_linkid4 = ReadInt();
        privilege_isrecommand4 = ReadInt();
        privilege_level5 = ReadInt();
        privilege_name5 = ReadStringByID();
        privilege_desc5 = ReadStringByID();
        privilege_ico5 = ReadString();
        privilege_linkid5 = ReadInt();
        privilege_isrecommand5 = ReadInt();
        privilege_level6 = ReadInt();
        privilege_name6 = ReadStringByID();
        privilege_desc6 = ReadStringByID();
        privilege_ico6 = ReadString();
        privilege_linkid6 = ReadInt();
        privilege_isrecommand6 = ReadInt();
        privilege_level7 = ReadInt();
        privilege_name7 = ReadStringByID();
        privilege_desc7 = ReadStringByID();
        privilege_ico7 = ReadString();
        privilege_linkid7 = ReadInt();
        privilege_isrecommand7 = ReadInt();
        privilege_level8 = ReadInt();
        privilege_name8 = ReadStringByID();
        privilege_desc8 = ReadStringByID();
        privilege_ico8 = ReadString();
        privilege_linkid8 = ReadInt();
        privilege_isrecommand8 = ReadInt();
        privilege_level9 = ReadInt();
        privilege_name9 = ReadStringByID();
        privilege_desc9 = ReadStringByID();
        privilege_ico9 = ReadString();
        privilege_linkid9 = ReadInt();
        privilege_isrecommand9 = ReadInt();
        // The tenth slot is the last. An eleventh would need six more fields, read here after
        // privilege_isrecommand10 so that earlier slots keep their positions.
        privilege_level10 = ReadInt();
        privilege_name10 = ReadStringByID();
        privilege_desc10 = ReadStringByID();
        privilege_ico10 = ReadString();
        privilege_linkid10 = ReadInt();
        privilege_isrecommand10 = ReadInt();

        return true;
    }
}
