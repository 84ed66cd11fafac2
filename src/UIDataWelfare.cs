/// <summary>
/// Holds one welfare entry: titles, icons, UI names, descriptions, link and push settings and a
/// hide flag. Reads do not follow declaration order: desc1 and desc2 follow pre_notice_time, while
/// desc3 to desc5 come near the end.
/// </summary>
public class UIDataWelfare : UIDataBase
{
    public string name;
    public string title1;
    public string title2;
    public string icon;
    public string icon2;
    public int active_id;
    public string award_ui_name;
    public string buy_ui_name;
    public int pre_notice_time;
    public string desc1;
    public string desc2;
    public string desc3;
    public string desc4;
    public string desc5;
    public string bg;
    public int link_id;
    public int push_priority;
    public string push_award_indexs;
    public string push_award_states;
    public bool hide_if_all_awards_geted;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadStringByID();
        title1 = ReadStringByID();
        title2 = ReadStringByID();
        icon = ReadString();
        icon2 = ReadString();
        active_id = ReadInt();
        award_ui_name = ReadString();
        buy_ui_name = ReadString();
        pre_notice_time = ReadInt();
        desc1 = ReadStringByID();
        desc2 = ReadStringByID();
        bg = ReadString();
        link_id = ReadInt();
        push_priority = ReadInt();
        push_award_indexs = ReadString();
        push_award_states = ReadString();
        // These three are read here, not beside desc1 and desc2; moving them up would shift bg,
        // link_id and the push fields onto the wrong values.
        desc3 = ReadStringByID();
        desc4 = ReadStringByID();
        desc5 = ReadStringByID();
        // Any positive stored value sets the flag; zero or a negative value leaves it false.
        hide_if_all_awards_geted = ReadInt() > 0;

        return true;
    }
}
