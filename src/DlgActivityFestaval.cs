using UnityEngine;

/// <summary>
/// 活跃界面：节日活动. The festival tab of DlgActivityMain; its content is laid out in the prefab.
/// </summary>
public class DlgActivityFestaval : DlgPanel
{
}
