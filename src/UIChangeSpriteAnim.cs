/*
 * Frame animation that swaps a UISprite's sprite name through a list of names, falling back to the
 * sprite on this object.
 */
using UnityEngine;

public class UIChangeSpriteAnim : FrameAnimationBase
{
    public UISprite _animSprite;
	public string[] _animSpriteNames;
	
	
    void Start()
    {
        if (_animSprite == null)
        {
            _animSprite = gameObject.GetComponent<UISprite>();
        }
        Reset();
    }

    /// <summary>
    /// Re-runs Init with the current list length, which also resets the playing state from
    /// playAutomatically.
    /// </summary>
    public void Reset()
    {
        Init(_animSpriteNames.Length);
    }

    public override void UpdateFrame(int ainmIndex)
	{
        if (ainmIndex >= 0 && ainmIndex < _animSpriteNames.Length)
        {
            _animSprite.spriteName = _animSpriteNames[ainmIndex];
        }
        else
        {
            BelraVex.UELogMan.LogError("ainmIndex == " + ainmIndex + "," + CommonUtility.ConvertListToString(_animSpriteNames), BelraVex.LoggerFile.LF_DEFAULT);
        }
	}
}
