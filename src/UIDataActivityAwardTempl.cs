/// <summary>
/// Stores one award-template record, read field by field after the base class reads its own part.
/// The list-like values, such as threshold_list and award_content_id_list, stay as the raw strings
/// read, with no splitting here, so any code using them has to parse them itself.
/// </summary>
public class UIDataActivityAwardTempl : UIDataBase
{
    public string name;
    public int open_time_type;
    public string time_begin;
    public string time_end;
    public int delay;
    public int period;
    public int award_cond;
    public int award_cond_param1;
    public int award_cond_param2;
    public string threshold_list;
    public string award_content_id_list;
    public string award_double_vip_list;
    public string award_charge_id_list;
    public string award_show_vip_level;

    protected override bool ReadData()
    {
        base.ReadData();

        name = ReadString();
        open_time_type = ReadInt();
        time_begin = ReadString();
        time_end = ReadString();
        delay = ReadInt();
        period = ReadInt();
        award_cond = ReadInt();
        award_cond_param1 = ReadInt();
        award_cond_param2 = ReadInt();
        threshold_list = ReadString();
        award_content_id_list = ReadString();
        award_double_vip_list = ReadString();
        award_charge_id_list = ReadString();
        award_show_vip_level = ReadString();

        return true;
    }
}
