using UnityEngine;

/// <summary>
/// 敛嵌麻宙
/// </summary>
public class DlgGemOperate : MonoBehaviour
{

}
