// Stand-in for NGUI: TweenPosition, moves its object from `from` to `to` (local, or world with worldSpace).
using UnityEngine;

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;
	public bool worldSpace = false;

	// Game's addition: puts the object at the end position, leaving enabled as it is.
	public void RestToEnd()
	{
		ForceResetToEnd();
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Vector3 pos = from * (1f - factor) + to * factor;
		if (worldSpace) transform.position = pos;
		else transform.localPosition = pos;
	}
}
