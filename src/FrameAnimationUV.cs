/*
 * Animates a sprite-sheet texture by shifting the material's UV offset across a countX by countY
 * grid of tiles, one tile per frame.
 */
using UnityEngine;

public class FrameAnimationUV : FrameAnimationBase
{
	public int countX = 4;
	public int countY = 2;
	private Vector2[] offsetArray;

	void Start()
	{
		renderer.material.mainTextureScale = new Vector2(1f / countX, 1f / countY);

		offsetArray = new Vector2[countX * countY];
		for (int i = 0; i < offsetArray.Length; i++)
		{
			float offsetX = (float)i / countX;
			//y从上往下
			float offsetY = -(i - i % countX) / (float)(countY * countX);
			offsetArray[i] = new Vector2(offsetX, offsetY);
		}

		Init(offsetArray.Length);
	}


	public override void UpdateFrame(int ainmIndex)
	{
		renderer.material.SetTextureOffset("_MainTex", offsetArray[ainmIndex]);
	}
}
