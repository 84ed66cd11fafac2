using UnityEngine;


/// <summary>
/// 竞技场3V3帮助界面
/// </summary>
public class DlgArena3V3Help : DlgPanel
{

}
