using UnityEngine;
/// <summary>
/// 坐骑界面
/// </summary>
public class DlgPet : DlgPanel
{
    /// <summary>
    /// 初始化
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        // 默认坐骑界面为打开状态
        DlgMount pane = GetDialog<DlgMount>();
        pane.Show();
    }
}
