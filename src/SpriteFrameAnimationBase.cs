using UnityEngine;

/// <summary>
/// Base of the frame animations that change a sprite sheet's UV (ChangeSpriteUVAnim,
/// ChangeSpriteUVAnimForDissoveShader); the frame timing is FrameAnimationBase's.
/// </summary>
public abstract class SpriteFrameAnimationBase : FrameAnimationBase
{
}
