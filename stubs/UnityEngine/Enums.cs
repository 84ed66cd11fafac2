// Stand-in for the Unity engine: small enums shared by several engine types.

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum HideFlags
	{
		None = 0,
		HideAndDontSave = 61
	}
}
