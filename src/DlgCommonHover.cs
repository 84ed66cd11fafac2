/*
 * Positions a hover hint next to a base widget in screen space and closes it when the user touches
 * elsewhere. AlignWith stores the base's screen centre and size and picks a horizontal and a
 * vertical side so the hint fits on screen. It then sets the hint's bottom-left corner, which is
 * turned into the hint's centre and then into a world position through DlgRoot's 2D camera. While
 * the hint is shown, a touch-down handler is subscribed, and a touch outside both the hint and the
 * base rectangles closes the panel. Both rectangles are treated as centred on their stored
 * positions.
 */
using UnityEngine;

public class DlgCommonHover : DlgPanel
{
    public UIWidget BgWidget;

    public bool PreferLeft = true;
    public bool PreferTop = false;

    public bool AlineWithBaseX = false;
    public bool AlineWithBaseY = true;

    /// <summary>
    /// Screen-space centre of the base widget, set by SetBaseWorldPos and read by AlignWith and
    /// IsPosOnBase.
    /// </summary>
    protected Vector2 mBaseScreenPos;
    protected Vector2 mBaseScreenSize;
    /// <summary>
    /// Screen-space centre of the hint; the world position below is derived from it and applied to
    /// the transform.
    /// </summary>
    protected Vector2 mHintScreenPos;
    protected Vector2 mHintWorldPos;

    public void SetBaseWorldPos(Vector2 baseWorldPos)
    {
        mBaseScreenPos = DlgRoot.Instance.Camera2D.WorldToScreenPoint(baseWorldPos);
    }

    public void SetBaseScreenSize(Vector2 baseScreenSize)
    {
        mBaseScreenSize = baseScreenSize;
    }

    public void SetHintScreenCornerPos(Vector2 cornerSceenPos)
    {
        // Moves from the corner to the centre by half the hint size: a corner at (100,50) with
        // size (200,80) gives a centre at (200,90).
        this.SetHintScreenPos(cornerSceenPos + this.GetHintSceenSize() * 0.5f);
    }

    public void SetHintScreenPos(Vector2 hintSceenPos)
    {
        mHintScreenPos = hintSceenPos;
        mHintWorldPos = DlgRoot.Instance.Camera2D.ScreenToWorldPoint(mHintScreenPos);
        this.transform.position = mHintWorldPos;
    }

    public Vector2 GetBaseSceenPos()
    {
        return mBaseScreenPos;
    }

    public Vector2 GetBaseSceenSize()
    {
        return mBaseScreenSize;
    }

    public virtual Vector2 GetHintSceenSize()
    {
        // The layout and hit tests treat this local widget size as a size in screen pixels.
        return BgWidget.localSize;
    }

    public virtual Vector2 GetHintWorldPos()
    {
        return mHintWorldPos;
    }

    public virtual Vector2 GetHintScreenPos()
    {
        return mHintScreenPos;
    }

    public bool IsOnBaseLeft()
    {
        // True when the hint's centre lies left of the base's centre.
        return mHintScreenPos.x < mBaseScreenPos.x;
    }

    #region hover布局操作

    public virtual void AlignWith(UIWidget baseWidget)
    {
        if (baseWidget != null)
        {
            this.AlignWith(baseWidget.worldCenter, baseWidget.localSize);
        }
    }

    public virtual void AlignWith(DlgButton btn)
    {
        if (btn != null)
        {
            UIWidget widget = btn.GetComponent<UIWidget>();
            this.AlignWith(widget);
        }
    }

    /// <summary>
    /// 根据世界坐标，大小与base物体对齐
    /// </summary>
    /// <param name="baseWorldPos"></param>
    /// <param name="baseScreenSize"></param>
    public virtual void AlignWith(Vector2 baseWorldPos, Vector2 baseScreenSize)
    {
        this.SetBaseWorldPos(baseWorldPos);
        this.SetBaseScreenSize(baseScreenSize);

        Vector2 screenHintPos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
        Vector2 screenBasePos = this.GetBaseSceenPos();
        baseScreenSize = this.GetBaseSceenSize();
        float hintScreenWidth = this.GetHintSceenSize().x;
        float hintScreenHeight = this.GetHintSceenSize().y;
        // Half the base size locates its edges: the edges are at the base centre plus or minus the
        // half size.
        float halfWidth = baseScreenSize.x * 0.5f;
        float halfHeight = baseScreenSize.y * 0.5f;

        // 控制横坐标
        if (this.PreferLeft)
        {
            // Checks whether a hint placed past the base's right edge would cross the screen's
            // right edge. With a screen 1280 wide, a base at x 1200 and 100 wide, and a hint 200
            // wide, 1200 + 50 + 200 = 1450 > 1280, so the left placement is used.
            if ((screenBasePos.x + halfWidth + hintScreenWidth) > Screen.width)
            {
                // 从左侧放置
                if (this.AlineWithBaseX)
                {
                    // With AlineWithBaseX, the hint's right edge lines up with the base's right
                    // edge, so the hint overlaps the base.
                    screenHintPos.x = screenBasePos.x - hintScreenWidth + halfWidth;
                }
                else
                {
                    // The hint's right edge meets the base's left edge; in the example the corner
                    // x is 1200 - 200 - 50 = 950, so the hint spans 950 to 1150 and the base spans
                    // 1150 to 1250.
                    screenHintPos.x = screenBasePos.x - hintScreenWidth - halfWidth;
                }
                Mathf.Clamp(screenHintPos.x, 0f, float.MaxValue);
            }
            else
            {
                // 从右侧放置
                if (this.AlineWithBaseX)
                {
                    // With AlineWithBaseX, the hint's left edge lines up with the base's left
                    // edge.
                    screenHintPos.x = screenBasePos.x - halfWidth;
                }
                else
                {
                    // The hint's left edge meets the base's right edge.
                    screenHintPos.x = screenBasePos.x + halfWidth;
                }
                Mathf.Clamp(screenHintPos.x, float.MinValue, Screen.width);
            }
        }
        else
        {
            // The right placement is used only when the hint fits strictly inside the screen width
            // there; otherwise the hint goes left.
            if ((screenBasePos.x + halfWidth + hintScreenWidth) < Screen.width)
            {
                // 从右侧放置
                if (this.AlineWithBaseX)
                {
                    screenHintPos.x = screenBasePos.x - halfWidth;
                }
                else
                {
                    screenHintPos.x = screenBasePos.x + halfWidth;
                }
                Mathf.Clamp(screenHintPos.x, float.MinValue, Screen.width);
            }
            else
            {
                // 从左侧放置
                if (this.AlineWithBaseX)
                {
                    screenHintPos.x = screenBasePos.x - hintScreenWidth + halfWidth;
                }
                else
                {
                    screenHintPos.x = screenBasePos.x - hintScreenWidth - halfWidth;
                }
                Mathf.Clamp(screenHintPos.x, 0f, float.MaxValue);
            }
        }

        // Screen y grows upward, and each vertical case sets the y of the hint's bottom edge.
        if (this.PreferTop)
        {
            // Tests whether a hint whose bottom lines up with the base's bottom would stay below
            // the screen top.
            if ((screenBasePos.y - halfHeight + hintScreenHeight) < Screen.height)
            {
                // 从下侧放置
                if (this.AlineWithBaseY)
                {
                    // The hint's bottom edge sits on the base's bottom edge and the hint extends
                    // upward.
                    screenHintPos.y = screenBasePos.y - halfHeight;
                }
                else
                {
                    // The hint's bottom sits on the base's top edge, so the hint lies fully above
                    // the base.
                    screenHintPos.y = screenBasePos.y + halfHeight;
                }
                Mathf.Clamp(screenHintPos.y, 0f, float.MaxValue);
            }
            else if ((screenBasePos.y + halfHeight - hintScreenHeight) > 0)
            {
                // 从上侧放置
                if (this.AlineWithBaseY)
                {
                    // The hint's top edge lines up with the base's top edge and the hint extends
                    // downward.
                    screenHintPos.y = screenBasePos.y + halfHeight - hintScreenHeight;
                }
                else
                {
                    // The hint's top sits on the base's bottom edge, so the hint lies fully below
                    // the base.
                    screenHintPos.y = screenBasePos.y - halfHeight - hintScreenHeight;
                }
                Mathf.Clamp(screenHintPos.y, 0f, float.MaxValue);
            }
            else
            {
                // 从顶面放置
                screenHintPos.y = Screen.height - hintScreenHeight;
                Mathf.Clamp(screenHintPos.y, float.MinValue, Screen.height);
            }
        }
        else
        {
            // Checks that a hint whose top lines up with the base's top would stay above the
            // screen bottom. If not, the upward placement is tried, and if neither fits, the hint
            // is pinned to the screen top.
            if ((screenBasePos.y + halfHeight - hintScreenHeight) > 0)
            {
                // 从上侧放置
                if (this.AlineWithBaseY)
                {
                    screenHintPos.y = screenBasePos.y + halfHeight - hintScreenHeight;
                }
                else
                {
                    screenHintPos.y = screenBasePos.y - halfHeight - hintScreenHeight;
                }
                Mathf.Clamp(screenHintPos.y, 0f, float.MaxValue);
            }
            else if ((screenBasePos.y - halfHeight + hintScreenHeight) < Screen.height)
            {
                // 从下侧放置
                if (this.AlineWithBaseY)
                {
                    screenHintPos.y = screenBasePos.y - halfHeight;
                }
                else
                {
                    screenHintPos.y = screenBasePos.y + halfHeight;
                }
                Mathf.Clamp(screenHintPos.y, 0f, float.MaxValue);
            }
            else
            {
                // 从顶面放置
                screenHintPos.y = Screen.height - hintScreenHeight;
                Mathf.Clamp(screenHintPos.y, float.MinValue, Screen.height);
            }
        }

        // screenHintPos holds the hint's bottom-left corner here, not its centre.
        this.SetHintScreenCornerPos(screenHintPos);
    }

    #endregion

    public override void OnShow()
    {
        base.OnShow();
        // The handler is subscribed on show and removed on hide, so only a visible hover reacts to
        // touches.
        EasyTouch.On_TouchDown += On_TouchDown;
    }

    private void On_TouchDown(Gesture gesture)
    {
        // Tests where the touch started; a touch that starts on the hint or on the base keeps the
        // hover open.
        if (!IsPosOnHint(gesture.startPosition) && !IsPosOnBase(gesture.startPosition))
        {
            this.Close();
        }
    }

    public override void OnHide()
    {
        base.OnHide();
        EasyTouch.On_TouchDown -= On_TouchDown;
    }

    public bool IsPosOnBase(Vector2 screenPos)
    {
        Vector2 hintScreenSize = GetHintSceenSize();
        // The inequalities are strict, so a touch exactly on an edge counts as outside.
        if (screenPos.x > mBaseScreenPos.x - mBaseScreenSize.x * 0.5f
            && screenPos.x < mBaseScreenPos.x + mBaseScreenSize.x * 0.5f
            && screenPos.y > mBaseScreenPos.y - mBaseScreenSize.y * 0.5f
            && screenPos.y < mBaseScreenPos.y + mBaseScreenSize.y * 0.5f)
        {
            return true;
        }
        return false;
    }

    public bool IsPosOnHint(Vector2 screenPos)
    {
        Vector2 hintScreenSize = GetHintSceenSize();
        // The rectangle is centred on the hint's screen position and uses the hint's current size.
        if (screenPos.x > mHintScreenPos.x - hintScreenSize.x * 0.5f
            && screenPos.x < mHintScreenPos.x + hintScreenSize.x * 0.5f
            && screenPos.y > mHintScreenPos.y - hintScreenSize.y * 0.5f
            && screenPos.y < mHintScreenPos.y + hintScreenSize.y * 0.5f)
        {
            return true;
        }
        return false;
    }
}
