/*
 * Plays a sprite-sheet animation on the main texture. Start scales the texture to one cell of a
 * countX by countY grid and precomputes an offset for each cell, and UpdateFrame applies the
 * offset for the frame index it is given.
 */
using UnityEngine;

/// <summary>
/// Change sprite UV.
/// </summary>
public class ChangeSpriteUVAnim : SpriteFrameAnimationBase
{
    /// <summary>
    /// 图像列数
    /// </summary>
    public int countX = 4;
    /// <summary>
    /// 图像行数
    /// </summary>
    public int countY = 2;

    private Vector2[] offsetArray;

    /// <summary>
    /// void Start()
    /// </summary>
    void Start()
    {
        if (renderer != null && renderer.sharedMaterial != null)
        {
            // This writes to sharedMaterial, so every renderer that shares this material shows the
            // same scale and the same frame.
            renderer.sharedMaterial.mainTextureScale = new Vector2(1f / countX, 1f / countY);
            
        	offsetArray = new Vector2[countX * countY];			
			for (int i = 0; i < offsetArray.Length; ++i)
			{
				float x = (i % countX) * 1f / countX;
				// For a 4x2 grid, i=5 gives x=(5%4)/4=0.25 and y=1-2/2=0. Cells run left to right,
				// starting with the top row (y=0.5).
				float y = 1 - ((i / countX + 1) * 1)/(float)countY;
				offsetArray[i] = new Vector2(x,y);
			}
	
			Init(offsetArray.Length);
        }
        else
        {
            Debug.LogError("renderer == null || renderer.sharedMaterial == null || renderer.sharedMaterial.mainTextureScale == null");
        }
    }

	
	public override void UpdateFrame(int ainmIndex)
	{
		if (renderer != null && renderer.sharedMaterial != null)
        {
			renderer.sharedMaterial.SetTextureOffset("_MainTex", offsetArray[ainmIndex]);
		}
        else
        {
            Debug.LogError("renderer == null || renderer.sharedMaterial == null");
        }
	}
}
