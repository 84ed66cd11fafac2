// Stand-in for the Unity engine: KeyCode, the keys (with Unity's numbering) the game asks Input about.
namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Tab = 9,
		Escape = 27,
		Space = 32,
		BackQuote = 96,
		A = 97,
		C = 99,
		D = 100,
		E = 101,
		S = 115,
		T = 116,
		W = 119,
		UpArrow = 273,
		DownArrow = 274,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F10 = 291,
		F11 = 292,
		F12 = 293
	}
}
