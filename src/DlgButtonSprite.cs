/*
 * Shows a pressed sprite on the target while the button is held, and on release restores the
 * sprite name captured in Start.
 */
using UnityEngine;

public class DlgButtonSprite : MonoBehaviour
{
	public UISprite TargetSprite;
    public string SpriteName;

    private string mOrgSpriteName;

    void Start()
    {
        if (TargetSprite == null)
        {
            TargetSprite = GetComponent<UISprite>();
        }

        if (TargetSprite != null)
        {
            mOrgSpriteName = TargetSprite.spriteName;
        }
    }

    void OnPress(bool isPressed)
    {
        // No swap without a target or a pressed sprite name.
        if (TargetSprite == null || string.IsNullOrEmpty(SpriteName))
            return;
        if (enabled)
        {
            TargetSprite.spriteName = isPressed ? SpriteName : mOrgSpriteName;
        }
    }
}
