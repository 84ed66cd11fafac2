/*
 * Fills the QTE result view with the result name, an optional damage-increase line built from a
 * localized format and the percent, and the background tint color.
 */
using UnityEngine;
using System.Text;

public class DlgQTEResult : DlgChild
{
    public UILabel _result;
    public UILabel _content;
    public UISprite _contentBg;

    public void SetSpriteName(string name, int percent, Color color)
    {
        _result.text = name;
        // Below 1% the bonus line is hidden; otherwise it is shown again.
        if (percent < 1)
        {
            _content.enabled = false;
        }
        else
        {
            _content.enabled = true;
            _content.text = string.Format(UEGlobal.GetString("QTE_DAMAGE_INCREASE"), (percent));
        }
        _contentBg.color = color;
    }
}
