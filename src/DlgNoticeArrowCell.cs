/*
 * A child element that only exposes one arrow sprite and has no logic.
 */
using UnityEngine;

public class DlgNoticeArrowCell : DlgChild {
	public UISprite _arrow;
}
