// Stand-in for NGUI: UITexture, a widget drawing a whole texture with an optional material.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	Texture mTexture;
	Material mMaterial;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Material material
	{
		get { return mMaterial; }
		set { mMaterial = value; }
	}

	// Whole pixels, and the size of the texture.
	public override void MakePixelPerfect()
	{
		base.MakePixelPerfect();
		if (mTexture != null) SetDimensions(mTexture.width, mTexture.height);
	}

	public Shader shader
	{
		get { return mMaterial != null ? mMaterial.shader : null; }
	}
}
