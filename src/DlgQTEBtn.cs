/*
 * Wraps a QTE button that reports its own clicks through a callback and can shrink its timer
 * sprite. Init stores the sprite's starting width, and SetScale sizes both dimensions from that
 * stored width, e.g. 120 at scale 0.5 gives 60.
 */
using UnityEngine;

public class DlgQTEBtn : DlgChild
{
    public DlgButton _btn;
    public UISprite _timeSprite;
    public Transform _effectNode;
    private int _dimensionSize;

    private DelegateWithOneQTEBtn _callBack;

    public void Init(DlgPanel parentPane, DelegateWithOneQTEBtn callBack)
    {
        Init(parentPane);
        _callBack = callBack;
        _dimensionSize = _timeSprite.width;

        _btn.SetOnClickCallback(OnClickCallBack);
    }

    /// <summary>
    /// 设置大小比例
    /// </summary>
    /// <param name="scale">小于1.0</param>
    public void SetScale(float scale)
    {
        int dismension = (int)(_dimensionSize * scale);
        _timeSprite.SetDimensions(dismension, dismension);
    }

    /// <summary>
    /// 单击回调
    /// </summary>
    private void OnClickCallBack()
    {
        if (_callBack != null)
        {
            _callBack(this);
        }
    }
}
