// Stand-in for NGUI: TweenFinishSound (the game's own addition), put beside tweens to name the UI
// sound that goes with their end; the game reads soundName to preload it.
using UnityEngine;

public class TweenFinishSound : MonoBehaviour
{
	public string soundName;
}
