// Stand-in for NGUI: UIEventListener, whose delegate type the game names.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
}
