using UnityEngine;

/// <summary>
/// 坐骑系统帮助
/// </summary>
public class DlgMountHelp : DlgPanel {
}
