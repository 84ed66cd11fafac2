/// <summary>
/// 装备帮助界面
/// </summary>
public class DlgEquipHelp : DlgPanel
{

}
