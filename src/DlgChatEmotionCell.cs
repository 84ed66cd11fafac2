/*
 * Holds one emotion name for selection and shows it as an animated sprite stepping every
 * SPRITE_ANIM_DELTA_TIME seconds.
 */
using UnityEngine;

public class DlgChatEmotionCell : DlgGridCell
{
    public UISprite EmotionSprite;

    public string EmotionName;

    public void Init(string emotionName)
    {
        EmotionName = emotionName;
        if (EmotionSprite != null)
        {
            EmotionSprite.spriteName = emotionName;
            UEUITools.MakeDynamicSprite(EmotionSprite, DlgChatEmotion.SPRITE_ANIM_DELTA_TIME);
        }
    }
}
