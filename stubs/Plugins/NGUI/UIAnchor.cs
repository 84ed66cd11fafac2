// Stand-in for NGUI: UIAnchor, keeps its object placed against the screen; each placing is an
// update, after which the game's callback runs. With runOnlyOnce it turns itself off after one.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public bool runOnlyOnce = true;

	System.Action mOnUpdated;
	bool mUpdateAnchor = true;

	// Game's addition: a callback run after each update of the anchor.
	public void SetOnUpdatedCallback(System.Action callback)
	{
		mOnUpdated = callback;
	}

	// Game's addition: whether the anchor updates at all.
	public void SetUpdateAnchor(bool isUpdate)
	{
		mUpdateAnchor = isUpdate;
	}

	protected virtual void Update()
	{
		if (!mUpdateAnchor) return;
		if (mOnUpdated != null) mOnUpdated();
		if (runOnlyOnce) enabled = false;
	}
}
