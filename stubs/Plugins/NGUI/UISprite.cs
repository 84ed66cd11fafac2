// Stand-in for NGUI: UISprite, a widget drawing one named sprite of an atlas.
using UnityEngine;

public class UISprite : UIBasicSprite
{
	// Serialized, as in NGUI, so a view can name its sprite in its atlas.
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName;

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}

	// Whole pixels, and the size the sprite has in its atlas.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		UISpriteData sp = GetAtlasSprite();
		if (sp != null) SetDimensions(sp.width, sp.height);
	}

	// The atlas entry of the current sprite, or null.
	public UISpriteData GetAtlasSprite()
	{
		return mAtlas != null ? mAtlas.GetSprite(mSpriteName) : null;
	}
}
