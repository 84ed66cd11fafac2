/*
 * Child dialog that moves itself to the top 2D UI camera layer each time it is enabled.
 */
using UnityEngine;

public class DlgWingUpgradeItem : DlgChild
{
	protected override void OnEnable()
	{
		base.OnEnable();
		SetLayer(DlgCamLayer.UI_2D_Top);
	}
}
