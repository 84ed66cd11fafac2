/*
 * Runs the same grid animation as the main-texture version, but scales and offsets the shader's
 * "_dissoveTex" texture instead. It has no null checks, so the renderer and its shared material
 * must exist before Start.
 */
using UnityEngine;

/// <summary>
/// Change sprite UV.
/// </summary>
public class ChangeSpriteUVAnimForDissoveShader : SpriteFrameAnimationBase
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
        renderer.sharedMaterial.SetTextureScale("_dissoveTex", new Vector2(1f / countX, 1f / countY));

        offsetArray = new Vector2[countX * countY];
        for (int i = 0; i < offsetArray.Length; ++i)
        {
            float x = (i % countX) * 1f / countX;
            // Row math: for 4x2, i=0 gives (0, 0.5) and i=4 gives (0, 0), so the top row comes
            // first.
            float y = 1 - ((i / countX + 1) * 1) / (float)countY;
            offsetArray[i] = new Vector2(x, y);
        }

        Init(offsetArray.Length);
    }


    public override void UpdateFrame(int ainmIndex)
    {
        renderer.sharedMaterial.SetTextureOffset("_dissoveTex", offsetArray[ainmIndex]);
    }
}
