// Stand-in for NGUI: UIWidgetContainer, the base of controls made of several widgets.
using UnityEngine;

public abstract class UIWidgetContainer : MonoBehaviour
{
}
