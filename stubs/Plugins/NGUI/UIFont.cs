// Stand-in for NGUI: UIFont, a bitmap font asset set on labels and popup lists.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
