// Stand-in for NGUI: UIPopupList, a drop-down list; it keeps the atlas and font its items are drawn with.
using UnityEngine;

public class UIPopupList : UIWidgetContainer
{
	public UIAtlas atlas;
	public UIFont bitmapFont;
	// Either a bitmap font or a dynamic font asset.
	public Object ambigiousFont;
}
