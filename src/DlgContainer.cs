using BelraVex;
using UnityEngine;

/// <summary>
/// 容器类,可以存储任意对象
/// </summary>
public class DlgContainer : DlgBase
{
}
